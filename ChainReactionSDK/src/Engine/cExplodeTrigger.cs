/*
 * When its parent particle dies and explodeOnDeath is set, spawns emitHowMany particles of
 * blueprint emitID at the parent's position, each with a random velocity. An instance configured
 * through addProperty serves as a template, and clone binds a copy to each particle. cParticle
 * calls onDeath just before it asks the effect to remove the particle.
 */
using System.Globalization;
using Microsoft.Xna.Framework;
using System.Xml;
using ChainReactionSDK.Utils;

namespace ChainReactionSDK.Engine
{
	public class cExplodeTrigger : iTrigger
	{
		int _emitID;
		int _elementType;
		bool _explodeOnDeath;
		int _emitHowMany;
		float _minVelocity;
		float _maxVelocity;
		int _age;
		cEffect _effect;
		cParticle _parent;
		
		public cExplodeTrigger(cEffect effect)
		{
			_age = 0;
			_effect = effect;
		}
		
		public cExplodeTrigger(bool explodeOnDeath, int emitHowMany, float minVel, float maxVel, int emitID, int elType, cEffect effect, cParticle parent)
		{
			_minVelocity = minVel;
			_maxVelocity = maxVel;
			_emitHowMany = emitHowMany;
			_explodeOnDeath = explodeOnDeath;
			_emitID = emitID;
			_elementType = elType;
			_age = 0;
			_effect = effect;
			_parent = parent;
		}
		
		/// <summary>
		/// Same attribute pattern as the emit trigger, with property names min, max, emitID,
		/// elementType, emitHowMany and explodeOnDeath. bool.Parse accepts "true" or "false" in any
		/// letter case.
		/// </summary>
		public void addProperty(XmlTextReader reader)
		{
			if(reader.HasAttributes)
			{
				string propertyType, propertyValue, propertyName = propertyType = propertyValue = "";
				for(int i = 0; i < reader.AttributeCount; i++) 
				{
					reader.MoveToAttribute(i);
					if(reader.Name == "type") {propertyType = reader.Value;}
					if(reader.Name == "name") {propertyName = reader.Value;}
					if(reader.Name == "value") {propertyValue = reader.Value;}
				}
				switch(propertyName)
				{
					case "min":
						_minVelocity = float.Parse(propertyValue, CultureInfo.InvariantCulture.NumberFormat);
						break;
					case "max":
						_maxVelocity = float.Parse(propertyValue, CultureInfo.InvariantCulture.NumberFormat);
						break;
					case "emitID":
						_emitID = int.Parse(propertyValue, CultureInfo.InvariantCulture.NumberFormat);
						break;
					case "elementType":
						_elementType = int.Parse(propertyValue, CultureInfo.InvariantCulture.NumberFormat);
						break;
					case "emitHowMany":
						_emitHowMany = int.Parse(propertyValue, CultureInfo.InvariantCulture.NumberFormat);
						break;	
					case "explodeOnDeath":
						_explodeOnDeath = bool.Parse(propertyValue);
						break;
				}
			}
		}
		
		public void update(GameTime gameTime)
		{
			if(_effect.EnableEmit)
				_age += gameTime.ElapsedGameTime.Milliseconds;
		}

		/// <summary>
		/// Each particle first draws a speed in [min, max), then draws X and Y independently in
		/// [-speed, speed). For example, speed 2 gives each component in [-2, 2), so the resulting
		/// length can reach about 2.8. A null spawn is skipped and the loop goes on.
		/// </summary>
		private void trigger()
		{	
			if(_effect.EnableEmit)
			{
				for(int i=0; i<_emitHowMany; i++)
				{
					cParticle p = _effect.spawnNewElement(_effect.BlueprintManager.getByID(_emitID));
					if(p != null)
					{	
						float veloc = cMath.RandRange(_minVelocity, _maxVelocity);
						float velX = cMath.RandRange(-veloc, veloc);
						float velY = cMath.RandRange(-veloc, veloc);
						p.Vel = new Vector2(velX, velY);
						p.Pos = new Vector2(_parent.Pos.X, _parent.Pos.Y);    
					}
				}
			}
		}


		public void onDeath()
		{
			if(_explodeOnDeath)
				trigger();
		}
		
		public iTrigger clone(cParticle parent, cEffect effect)
		{
			// The copy starts at age 0 with this trigger's settings, bound to the given parent and
			// effect.
			return new cExplodeTrigger(_explodeOnDeath,  _emitHowMany, _minVelocity, _maxVelocity, _emitID, _elementType, effect, parent);
		}
	}
}
