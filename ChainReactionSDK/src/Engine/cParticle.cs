/*
 * A single live particle that moves, ages, runs its triggers and dies after maxAge milliseconds.
 * On death it first calls onDeath on every trigger, so explosions can spawn from it, and then the
 * effect removes it. draw reads the blueprint's visual design and finds the two events around the
 * current life percent. It interpolates size and colour between them, scales by the effect and the
 * camera, and can stretch and rotate the sprite along the velocity.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace ChainReactionSDK.Engine
{
    public class cParticle
    {
        internal cParticleBlueprint _blueprint;
        public int _age, _maxAge;
        public Vector2 _pos, _vel;
        public cEffect _effect;
        public List<iTrigger> _triggers;
        internal cEvent[] _events;
        /// <summary>
        /// Progress from 0 to 100 between the current pair of events. getDimensions writes it and
        /// getColor reads it, so getDimensions must run first.
        /// </summary>
        int _percentThroughTween;
		int _tweenLength;

        public int Age { get { return _age; } set { _age = value; } }
        public int MaxAge { get { return _maxAge; } set { _maxAge = value; } }
        public Vector2 Pos { get { return _pos; } set { _pos = value; } }
        public Vector2 Vel { get { return _vel; } set { _vel = value; } }
        public cEffect Effect { get { return _effect; } set { _effect = value; } }
        public List<iTrigger> Triggers { get { return _triggers; } set { _triggers = value; } }
        
        /// <summary>
        /// Subtracted from the position before the camera scale is applied in draw.
        /// </summary>
        public Vector2 CamOffset = Vector2.Zero;
        public cParticle(cParticleBlueprint bp)
        {
            _blueprint = bp;
            _age = 0;
        }

        public cParticle()
        {
            _age = 0;
        }

        /// <summary>
        /// Velocity is added once per update regardless of elapsed time, and gravity changes it
        /// after the move. For example, with vel (0,-2) and gravity 0.1 the particle moves by -2
        /// and vel becomes (0,-1.9) for the next frame.
        /// </summary>
        public void update(GameTime gameTime)
        {
            _pos += _vel;

            if (_blueprint.GravityAffected)
                _vel += new Vector2(0, _blueprint.GravityForce);

            _age += gameTime.ElapsedGameTime.Milliseconds;

            if (_triggers != null)
            {
                for (int i = 0; i < _triggers.Count; i++)
                {
                    _triggers[i].update(gameTime);
                }
            }

            // A maxAge of 0 or less means the particle never dies. Otherwise it dies on the first
            // update where age exceeds maxAge.
            if ((_maxAge < _age) && (_maxAge > 0))
            {
                if (_triggers != null)
                {
                    for (int i = 0; i < _triggers.Count; i++)
                    {
                        _triggers[i].onDeath();
                    }
                }
                _effect.killElement(this);
            }
        }

        public void draw(SpriteBatch batch, float CamScale)
        {
            // With no design or no texture, for instance a design labelled "None", nothing is
            // drawn.
            if (_blueprint.VisualRep != null && _blueprint.VisualRep.Texture != null)
            {
                Vector2 size = getDimensions();
                Vector4 colour = getColor();

                size *= _effect.EffectScale;

                float stretchAmount = 0.0f;
                // The stretch is added to the width only, and it is 0 when stretching is off.
                if (_blueprint.StretchToVelocity)
                {
                    stretchAmount = _vel.Length();
                }
                stretchAmount *= _blueprint.StretchToVelocityMultiplier;

                float orientation = 0.0f;
                if (_blueprint.OrientToVelocity)
                {
                    orientation = (float)Math.Atan2(_vel.Y, _vel.X);
                }

                Rectangle destRect = new Rectangle(
					(int)((_pos.X - CamOffset.X) * CamScale), 
					(int)((_pos.Y - CamOffset.Y) * CamScale), 
					(int)((size.X + stretchAmount) * CamScale), 
					(int)(size.Y * CamScale));

                // The origin is the texture centre, so the rectangle is placed around the particle
                // position and rotation turns about that point.
                batch.Draw(_blueprint.VisualRep.Texture, destRect, null, new Color(colour), orientation, new Vector2(_blueprint.VisualRep.Texture.Width / 2, _blueprint.VisualRep.Texture.Height / 2), SpriteEffects.None, 0);
            }
        }

        /// <summary>
        /// Linear blend between the two current events. For example, red (1,0,0,1) to blue
        /// (0,0,1,1) at 50 percent gives (0.5,0,0.5,1).
        /// </summary>
        private Vector4 getColor()
        {
            Vector4 vec = _events[1].Colour - _events[0].Colour;
			return (vec * (_percentThroughTween / 100.0f)) + _events[0].Colour;
        }
        
        private Vector2 getDimensions()
        {
			// Life percent, e.g. age 250 of maxAge 1000 is 25; a particle that never dies (maxAge 0
			// or below) stays at 0.
			float percentScalar = _maxAge > 0 ? 100.0f / _maxAge : 0;
            int lifePercent = (int)(_age * percentScalar);
			
			// The event pair is cached. It is looked up again only on the first call or once life
			// reaches the upper event's percent.
			if ( (_events == null) || (_events[1].Percent <= lifePercent) )
                _events = _blueprint.VisualRep.getSurroundingEvents(lifePercent);

			_tweenLength = (_events[1].Percent - _events[0].Percent);
            int diffScaleW = _events[1].ScaleW - _events[0].ScaleW;
            int diffScaleH = _events[1].ScaleH - _events[0].ScaleH;
			percentScalar = 100.0f / _tweenLength;
			_percentThroughTween = (int)((lifePercent - _events[0].Percent) * percentScalar);

            // Worked case: ScaleW going from 100 to 50 at 40 percent through gives -50 × 0.4 + 100
            // = 80. A design width of 32 then yields 25.6 before effect scaling.
            int scaleW = (int)(diffScaleW * (_percentThroughTween / 100.0f)) + _events[0].ScaleW;
            int scaleH = (int)(diffScaleH * (_percentThroughTween / 100.0f)) + _events[0].ScaleH;

            int repWidth = _blueprint.VisualRep.Width;
            int repHeight = _blueprint.VisualRep.Height;
            return new Vector2(repWidth * (scaleW / 100.0f), repHeight * (scaleH / 100.0f));
        }
    }
}
