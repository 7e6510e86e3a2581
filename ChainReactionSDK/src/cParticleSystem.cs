/*
 * Keeps named template effects and a pool of 80 reusable running effect instances. addEffect loads
 * a template from an archive or from the content pipeline. spawnEffect reinitialises a pooled
 * instance, points it at the template's blueprint and visual managers, and starts its base
 * emitters. A finished instance calls removeEffectInstance to return to the pool. Effects advance
 * only through the Update overload that takes a camera position, because the base GameComponent
 * Update is not overridden here.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ChainReactionSDK.Engine;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
namespace ChainReactionSDK
{
    /*
     * This class should be very simple and just manage the running effects
     * 
     */
    public class cParticleSystem : GameComponent
    {

        /// <summary>
        /// Assigned after InitPool, so pooled instances are built while it is still null;
        /// spawnEffect later replaces their visual manager with the template's.
        /// </summary>
        public string EffectsPath;

        public cTextureManager TextureManager
        {
            get { return _textureMan; }
        }
        public Vector2 CamOffset = Vector2.Zero;

        /// <summary>
        /// Pairs a name with an effect; used both for templates and for pool entries, whose name is
        /// overwritten on each spawn.
        /// </summary>
        private class sEffect
        {
            public string _name;
            public cEffect _effect;
        }

        cTextureManager _textureMan;

        private List<sEffect> _effects;
        private List<sEffect> _effectInstances;
        private List<sEffect> _effectInstancePool;

        public cParticleSystem(Game game, string PathToImages)
            : base(game)
        {
            _textureMan = new cTextureManager();
            _textureMan.game = game;

            _effects = new List<sEffect>();
            _effectInstances = new List<sEffect>();
            // 80 instances, each preallocating 150 particles in its cEffect constructor: 12,000
            // particles before any template is added.
            _effectInstancePool = new List<sEffect>(80);

            InitPool();
            EffectsPath = PathToImages;
        }
        private void InitPool()
        {
            for (int i = 0; i < _effectInstancePool.Capacity; i++)
            {
                sEffect s = new sEffect();
                s._effect = new cEffect(this);
                _effectInstancePool.Add(s);
            
            }
        }
        
        /// <summary>
        /// Handles removing an effect from the effect instance list back to the pool
        /// </summary>
        /// <param name="e"></param>
        public void removeEffectInstance(cEffect e)
        {

            // This is called from cEffect.update while Update is iterating _effectInstances,
            // which walks backwards so the removal shifts no instance still to be updated.
            for (int i = 0; i < _effectInstances.Count; i++)
            {
                if (_effectInstances[i]._effect == e)
                {
                    // Stops emission, parks the base position off-screen at (-100, -100) and drops
                    // the base emitter references before the instance goes back to the pool.
                    _effectInstances[i]._effect._enableEmit = false;
                    _effectInstances[i]._effect._effectBasePosition = -Vector2.One * 100;
                    _effectInstances[i]._effect._baseEmitters.Clear();
                    _effectInstancePool.Add(_effectInstances[i]);
                                    
                    

                    // Only the first match is removed; an effect that isn't in the running list is
                    // left untouched.
                    _effectInstances.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Loads an effect and associates it with a name
        /// </summary>
        /// <param name="name"></param>
        /// <param name="effectURL"></param>
        public void addEffect(string name, string effectURL, GraphicsDevice gd)
        {
            sEffect s = new sEffect();
            s._effect = new cEffect(this);
            s._effect.loadEffect(effectURL, gd);
            s._name = name;
            _effects.Add(s);
        }

        public void addEffect(string Name, string File)
        {
            // The asset name is File joined under EffectsPath with Path.Combine.
            cEffectContent ec = Game.Content.Load<cEffectContent>(Path.Combine(EffectsPath, File));
            sEffect s = new sEffect();
            s._effect = new cEffect(this);
            s._effect.loadEffect(ec);
            s._name = Name;
            _effects.Add(s);

        }
        /// <summary>
        /// Pulls an effect from the pool and initializes it into the running instance
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public cEffect spawnEffect(string name)
        {

            // Returns null when the pool is empty or no template has this name; with duplicate
            // names, the first template added wins.
            if (_effectInstancePool.Count > 0)
            {
                for (int i = 0; i < _effects.Count; i++)
                {
                    if (_effects[i]._name == name)
                    {

                        _effectInstancePool[0]._name = name;
                        // Every setting is reset because the pooled instance still carries values
                        // from its last run. DestroyWhenDone is forced on, so the instance returns
                        // itself to the pool when finished.
                        _effectInstancePool[0]._effect._effectBasePosition = Vector2.Zero;
                        _effectInstancePool[0]._effect._emitRotationAdjustment = 0;
                        _effectInstancePool[0]._effect._effectScale = 1;
                        _effectInstancePool[0]._effect._enableEmit = true;
                        _effectInstancePool[0]._effect._destroyWhenDone = true;
                        _effectInstancePool[0]._effect._hasSpawned = false;
                        // Managers are shared by reference with the template, so all instances of
                        // one name use the same blueprint and design objects. They must be set
                        // before spawnNewEffect, which reads the blueprints.
                        _effectInstancePool[0]._effect.BlueprintManager = _effects[i]._effect.BlueprintManager;
                        _effectInstancePool[0]._effect.VisRepManager = _effects[i]._effect.VisRepManager;
                        _effectInstancePool[0]._effect.spawnNewEffect();

                        _effectInstances.Add(_effectInstancePool[0]);
                        _effectInstancePool.RemoveAt(0);
                        // Returned so callers can move or configure the running instance, for
                        // example through BaseEmitterPosition.
                        return _effectInstances[_effectInstances.Count - 1]._effect;
                        
                    }
                }
            
            }
            return null;
        }


        public void Update(GameTime gameTime, Vector2 CamPos)
        {
            // The camera offset is pushed to every running instance, and each instance passes it
            // on to its particles in its own update.
            CamOffset = CamPos;
            for (int i = _effectInstances.Count - 1; i >= 0; i--)
            {
                _effectInstances[i]._effect.CamOffset = CamOffset;
                _effectInstances[i]._effect.update(gameTime);
            }
            
                
            base.Update(gameTime);
        }

        public void draw(SpriteBatch batch, float CamScale)
        {


            // Instances are drawn in the order they were spawned.
            for (int i = 0; i < _effectInstances.Count; i++)
            {
                _effectInstances[i]._effect.draw(batch, CamScale);
            }

        }
    }
}
