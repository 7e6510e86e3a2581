/*
 * Periodically spawns a particle from blueprint _emitID at its parent particle's position. An
 * instance configured from XML through addProperty has no parent, and clone makes the per-particle
 * copy that actually runs. update adds elapsed milliseconds and fires somewhere between timeMin
 * and timeMax. trigger asks the effect for a new particle, then sets its velocity from the arc's
 * velocity with rotation, scale and a random sideways spread, and sets its position with a random
 * sideways offset. onDeath does nothing.
 */
using System;
using System.Globalization;
using Microsoft.Xna.Framework;
using System.Xml;
using ChainReactionSDK.Utils;

namespace ChainReactionSDK.Engine
{
    internal class cEmitTrigger : iTrigger
    {
        int _timeMin;
        int _timeMax;
        int _emitID;
        int _elementType;
        /// <summary>
        /// clone passes this same object on, so every copy made from one configured trigger shares
        /// a single arc.
        /// </summary>
        cEmitArc _arc;
        /// <summary>
        /// Milliseconds since the last firing. It is reset to 0 each time the trigger fires.
        /// </summary>
        int _age;
        cEffect _effect;
		/// <summary>
		/// Only the clone constructor sets this; the one-argument constructor leaves it null.
		/// trigger reads the parent's position, so only a clone can fire.
		/// </summary>
		cParticle _parent;

        public cEmitTrigger(cEffect effect)
        {
            _age = 0;
            _effect = effect;
        }

        public cEmitTrigger(int timeMin, int timeMax, int emitID, int elType, cEmitArc arc, cEffect effect, cParticle parent)
        {
            _timeMin = timeMin;
            _timeMax = timeMax;
            _emitID = emitID;
            _elementType = elType;
            _arc = arc;
            _age = 0;
            _effect = effect;
            _parent = parent;
        }

        /// <summary>
        /// Collects the type, name and value attributes in any order, then applies the value by
        /// name. Names are case-sensitive and unknown names are ignored. A malformed number throws
        /// FormatException from int.Parse.
        /// </summary>
        public void addProperty(XmlTextReader reader)
        {
            if (reader.HasAttributes)
            {
                // The chained assignment starts all three strings as "".
                string propertyType, propertyValue, propertyName = propertyType = propertyValue = "";
                for (int i = 0; i < reader.AttributeCount; i++)
                {
                    reader.MoveToAttribute(i);
                    if (reader.Name == "type") { propertyType = reader.Value; }
                    if (reader.Name == "name") { propertyName = reader.Value; }
                    if (reader.Name == "value") { propertyValue = reader.Value; }
                }
                switch (propertyName)
                {
                    case "timemin":
                        _timeMin = int.Parse(propertyValue, CultureInfo.InvariantCulture.NumberFormat);
                        break;
                    case "timemax":
                        _timeMax = int.Parse(propertyValue, CultureInfo.InvariantCulture.NumberFormat);
                        break;
                    case "emitID":
                        _emitID = int.Parse(propertyValue, CultureInfo.InvariantCulture.NumberFormat);
                        break;
                    case "elementType":
                        _elementType = int.Parse(propertyValue, CultureInfo.InvariantCulture.NumberFormat);
                        break;
                    case "arc":                        
                        _arc = new cEmitArc(propertyValue);                        
                        break;
                }
            }
        }

        public void update(GameTime gameTime)
        {
			_age += gameTime.ElapsedGameTime.Milliseconds;

            // Below timeMin nothing happens. For example, with timeMin 500 and timeMax 1500 the
            // trigger cannot fire before 500 ms, fires at random in between, and fires for certain
            // once age reaches 1500.
            if (_age >= _timeMin)
            {
				if(_age >= _timeMax)
				{
                    _age = 0;
					trigger();
				}
				else
				{
					// Between the two bounds it fires with chance about 1/howMany per frame,
					// spreading the spawn over the window. Example: window 1000 ms, 16 ms frames
					// gives howMany 62. A frame under 1 ms counts as 1 ms; a window narrower than
					// one frame gives howMany 0, and Random.Next(0, 0) returns 0 so it fires.
					int howMany = (_timeMax - _timeMin) / Math.Max(1, gameTime.ElapsedGameTime.Milliseconds);
					if(cMath.RandRange(0, howMany) == 0)
					{
                        _age = 0;
						trigger();
					}
				}
			}
        }

        /// <summary>
        /// Scales vec to length len, keeping direction; a negative len flips it. A zero vector has
        /// no direction and stays zero.
        /// </summary>
        private Vector2 newLength(Vector2 vec, float len)
        {
            float scl = vec.Length();
            if (scl == 0)
                return vec;
            float x = vec.X;
            float y = vec.Y;
            x /= scl / len;
            y /= scl / len;
            vec.X = x;
            vec.Y = y;
            return vec;
        }

        /// <summary>
        /// Standard 2D rotation by amount in radians. newX is held in a temporary because the Y
        /// formula still needs the old X.
        /// </summary>
        private Vector2 rotateBy(Vector2 vec, float amount)
        {
            float cosR = (float)Math.Cos(amount);
            float sinR = (float)Math.Sin(amount);
            float newX = vec.X * cosR - vec.Y * sinR;
            vec.Y = (vec.X * sinR) + (vec.Y * cosR);
            vec.X = newX;
            return vec;
        }

		/// <summary>
		/// Worked case: arc velocity (0,100), rotation 0, scale 1, zero arc range. The velocity
		/// stays (0,100), is divided by 50 to give (0,2), and the Y flip makes it (0,-2). A
		/// particle the effect does not create (null) is skipped.
		/// </summary>
		private void trigger()
        {	
			if(_effect.EnableEmit)
			{
				cParticle p = _effect.spawnNewElement(_effect.BlueprintManager.getByID(_emitID));
				if(p != null)
				{	
					Vector2 pos = new Vector2(_parent.Pos.X, _parent.Pos.Y);
                    Vector2 vel = new Vector2(_arc.Velocity.X, _arc.Velocity.Y);                    
                    vel = rotateBy(vel, _effect.EmitRotationAdjustment);
                    vel = vel * _effect.EffectScale;

                    // The perpendicular of vel, with the same length. If vel is zero it stays
                    // zero, because newLength returns zero vectors unchanged, so there is then no
                    // spread.
                    Vector2 vecSideways = new Vector2(-vel.Y, vel.X);

                    // The spread width is the sum of ArcRange's two components times EffectScale,
                    // and the random offset lies in [-width/2, width/2). RandRange works in steps
                    // of 0.001.
                    float velRange = (_arc.ArcRange.X + _arc.ArcRange.Y) * _effect.EffectScale;
                    if (velRange != 0)
                    {
                        vecSideways = newLength(vecSideways, cMath.RandRange((-velRange / 2), (velRange / 2)));                               
                        
                        vel = vel + vecSideways;
                    }

                    // Both the spread and the division by 50 happen before the Y component is
                    // negated, so the negation applies to the final velocity.
                    vel = vel / 50;
                    vel.Y = -vel.Y;   
                    p.Vel = vel;

                    // The position offset reuses vecSideways. When velRange was 0 it is still the
                    // plain perpendicular of vel, and newLength only keeps its direction before
                    // giving it the new random length.
                    float posRange = (_arc.EmitRange.X + _arc.EmitRange.Y) * _effect.EffectScale;
					if(posRange != 0)
					{
                        vecSideways = newLength(vecSideways, cMath.RandRange((-posRange / 2), (posRange / 2)));                                
                        pos += vecSideways;
					}
					p.Pos = pos;
				}
			}
        }

        public void onDeath()
        {

        }

        /// <summary>
        /// The copy starts at age 0, is bound to the given parent and effect, and shares the arc
        /// with this instance.
        /// </summary>
        public iTrigger clone(cParticle parent, cEffect effect)
        {
            return new cEmitTrigger(_timeMin, _timeMax, _emitID, _elementType, _arc, effect, parent);
        }
    }
}
