/*
 * Runs one particle effect from its blueprints and visual designs, keeping its own pool of 150
 * reusable particles. spawnNewEffect starts the base emitters, and spawnNewElement takes each new
 * particle from the pool, returning null once the pool is empty. killElement only queues a
 * particle. update moves base emitters to the effect's position, updates the live particles, then
 * returns queued particles to the pool. With DestroyWhenDone set, update hands the effect back to
 * cParticleSystem once only base emitters, or nothing, remain alive.
 */
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;
using Ionic.Zip;

namespace ChainReactionSDK.Engine
{
    public class cEffect
    {

        /// <summary>
        /// Owner that update notifies through removeEffectInstance when a DestroyWhenDone effect
        /// finishes.
        /// </summary>
        private cParticleSystem _parentSystem;

        public Vector2 BaseEmitterPosition
        {
            get { return _effectBasePosition; }
            set { _effectBasePosition = value; }
        }
        internal Vector2 _effectBasePosition;

        public float EmitRotationAdjustment
        {
            get { return _emitRotationAdjustment; }
            set { _emitRotationAdjustment = value; }
        }
        internal float _emitRotationAdjustment;

        public float EffectScale
        {
            get { return _effectScale; }
            set { _effectScale = value; }
        }
        internal float _effectScale;

        public bool EnableEmit
        {
            get { return _enableEmit; }
            set { _enableEmit = value; }
        }
        internal bool _enableEmit;

        public bool DestroyWhenDone
        {
            get { return _destroyWhenDone; }
            set { _destroyWhenDone = value; }
        }
        internal bool _destroyWhenDone;
        /// <summary>
        /// Set by every spawnNewElement call, even one that finds the pool empty; update uses it to
        /// tell a finished effect from one that has not spawned yet.
        /// </summary>
        internal bool _hasSpawned;

        public cVisualRepManager VisRepManager
        {
            get { return _visualManager; }
            set { _visualManager = value; }
        }
        private cVisualRepManager _visualManager;

        public cBlueprintManager BlueprintManager
        {
            get { return _blueprintManager; }
            set { _blueprintManager = value; }
        }
        private cBlueprintManager _blueprintManager;

        public Vector2 CamOffset = Vector2.Zero;

        /// <summary>
        /// Live particles. A particle spawned while update's loop runs is appended and, because the
        /// loop rereads Count, is also updated in that frame.
        /// </summary>
        private List<cParticle> _elements;
        private List<cParticle> _elementPool;
        /// <summary>
        /// Particles spawned from base-emitter blueprints; update pins each one to
        /// BaseEmitterPosition every frame.
        /// </summary>
        internal List<cParticle> _baseEmitters;

        /// <summary>
        /// Particles queued by killElement, drained at the end of update so _elements isn't changed
        /// while it is being iterated.
        /// </summary>
        private List<cParticle> _toKill;

        public cEffect(cParticleSystem parentSystem)
        {
            _parentSystem = parentSystem;

            _visualManager = new cVisualRepManager(parentSystem.EffectsPath);
            _blueprintManager = new cBlueprintManager();
            _elements = new List<cParticle>();

            // InitPool fills the list up to exactly this capacity, so each effect starts with 150
            // pooled particles.
            _elementPool = new List<cParticle>(150);
            _toKill = new List<cParticle>();
            _baseEmitters = new List<cParticle>();

            _effectBasePosition = Vector2.Zero;
            _emitRotationAdjustment = 0;
            _effectScale = 1;

            _enableEmit = true;
            _destroyWhenDone = false;

            InitPool();
        }


        private void InitPool()
        {
            for (int i = 0; i < _elementPool.Capacity; i++)
            {
                cParticle p = new cParticle();
                _elementPool.Add(p);

            }
        }

        /// <summary>
        /// Extracts every archive entry next to the archive and parses designs before blueprints,
        /// because blueprint parsing resolves visualRep names through VisRepManager. It then
        /// deletes the extracted files by entry name.
        /// </summary>
        internal void loadEffect(string effectURL, GraphicsDevice gd)
        {
            Encoding enc8 = Encoding.GetEncoding("UTF-8");
            string tempfolder = Path.GetDirectoryName(effectURL) + "\\";
            using (ZipFile zf = Ionic.Zip.ZipFile.Read(effectURL, new ReadOptions { Encoding = enc8 }))
            {
                foreach (ZipEntry e in zf)
                {
                    e.Extract(tempfolder);
                }

                _visualManager.parseDesigns(tempfolder, gd);
                _blueprintManager.parseBlueprints(tempfolder, this);
                foreach (ZipEntry e in zf)
                {
                    File.Delete(Path.Combine(tempfolder, e.FileName));
                }
            }
        }

        /// <summary>
        /// Same design-then-blueprint order as the archive loader, reading XML already loaded by
        /// the content pipeline.
        /// </summary>
        internal void loadEffect(cEffectContent EffectData)
        {
            _visualManager.parseDesigns(EffectData.DesignsXML);
            _blueprintManager.parseBluePrints(this, EffectData.BlueprintsXML);
        }

        internal void spawnNewEffect()
        {
            List<cParticleBlueprint> bps = _blueprintManager.Blueprints;
            for (int i = 0; i < bps.Count; i++)
            {
                // Only blueprints flagged baseEmitter start the effect; a null result means the
                // pool was empty, and that emitter is skipped.
                if (bps[i].BaseEmitter)
                {
                    cParticle p = spawnNewElement(bps[i]);
                    if (p != null)
                    {
                        _baseEmitters.Add(p);
                    }
                }
            }
        }

        internal cParticle spawnNewElement(cParticleBlueprint bp)
        {

            _hasSpawned = true;
            cParticle p = null;
            if (_elementPool.Count > 0)
            {

                // Takes the first pooled particle and reinitialises it in place from the blueprint
                // before moving it to the live list.
                p = _elementPool[0];
                bp.getNewElement(this, ref p);
                p.CamOffset = CamOffset;
                
                _elements.Add(p);
                _elementPool.RemoveAt(0);

            }
            return p;
        }



        internal void killElement(cParticle p)
        {
            // Zero age and an off-screen position of (-100, -100) keep the particle inert until
            // update returns it to the pool.
            p._age = 0;
            p._maxAge = 0;
            p._pos = -Vector2.One*100;
            _toKill.Add(p);
        }

        internal void update(GameTime gameTime)
        {
            for (int i = 0; i < _baseEmitters.Count; i++)
            {

                // Base emitters are placed before any particle updates in this frame.
                _baseEmitters[i].CamOffset = CamOffset;
                _baseEmitters[i].Pos = _effectBasePosition;
            }
            for (int i = 0; i < _elements.Count; i++)
            {
                _elements[i].CamOffset = CamOffset;
                _elements[i].update(gameTime);
            }



            for (int i = 0; i < _toKill.Count; i++)
            {
                _elementPool.Add(_toKill[i]);

                // List.Remove searches by reference, so each kill costs a scan of _elements.
                _elements.Remove(_toKill[i]);
            }
            if (_toKill.Count > 0)
            {
                _toKill.Clear();
            }
            if (_destroyWhenDone)
            {
                // Example: with 2 base emitters and 5 other particles alive, the counts 2 and 7
                // differ; once the other 5 die, 2 == 2 and the effect is returned. The second test
                // covers base emitters that have died too, but only after something has spawned.
                if (
                    _baseEmitters.Count == _elements.Count ||
                    (_hasSpawned == true && _elements.Count == 0)    
                    )
                    _parentSystem.removeEffectInstance(this);
            }
        }

        internal void draw(SpriteBatch batch, float CamScale)
        {
            for (int i = 0; i < _elements.Count; i++)
            {
                _elements[i].draw(batch, CamScale);
            }
        }
    }
}
