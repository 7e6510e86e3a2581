/*
 * Describes one particle type, read from an XML element's attributes, and turns it into particles.
 * The constructor sets the lifespan, gravity, velocity and base-emitter settings. It resolves the
 * visual representation through the effect's VisRepManager, so designs must already be parsed.
 * Triggers added later with addTrigger act as templates. Both getNewElement overloads give each
 * particle its own clones bound to that particle and effect, plus a lifespan drawn from the
 * min/max range.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ChainReactionSDK.Utils;
using Microsoft.Xna.Framework;
using System.Globalization;
namespace ChainReactionSDK.Engine
{
    /// <summary>
    /// The base particle that the rest of the particles 'hang' off
    /// </summary>
    public class cParticleBlueprint
    {
        private int _id;
        private bool _gravityAffected;
        private float _gravityForce;
        private int _lifespanMin;
        private int _lifespanMax;
        private bool _orientToVelocity;
        private bool _stretchToVelocity;
        private float _stretchToVelocityMultiplier;

        private cVisualRepresentation _rep;

        private bool _baseEmitter;

        /// <summary>
        /// Template triggers; particles never receive these instances, only the clones made by
        /// cloneTriggers.
        /// </summary>
        private List<iTrigger> _triggers;

        private Random _random;

        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public bool GravityAffected
        {
            get { return _gravityAffected; }
            set { _gravityAffected = value; }
        }

        public float GravityForce
        {
            get { return _gravityForce; }
            set { _gravityForce = value; }
        }

        public int LifespanMin
        {
            get { return _lifespanMin; }
            set { _lifespanMin = value; }
        }

        public int LifespanMax
        {
            get { return _lifespanMax; }
            set { _lifespanMax = value; }
        }

        public bool OrientToVelocity
        {
            get { return _orientToVelocity; }
            set { _orientToVelocity = value; }
        }

        public bool StretchToVelocity
        {
            get { return _stretchToVelocity; }
            set { _stretchToVelocity = value; }
        }

        public float StretchToVelocityMultiplier
        {
            get { return _stretchToVelocityMultiplier; }
            set { _stretchToVelocityMultiplier = value; }
        }

        public cVisualRepresentation VisualRep
        {
            get { return _rep; }
            set { _rep = value; }
        }

        public bool BaseEmitter
        {
            get { return _baseEmitter; }
            set { _baseEmitter = value; }
        }


        public List<iTrigger> Triggers
        {
            get { return _triggers; }
            set { _triggers = value; }
        }

        /// <summary>
        /// Reads the attributes of the element the reader is on; missing attributes keep their
        /// defaults (0, false, null) and unrecognised names are ignored. The loop leaves the reader
        /// positioned on the last attribute.
        /// </summary>
        public cParticleBlueprint(XmlTextReader reader, cEffect effect)
        {
            _random = new Random();

            _triggers = new List<iTrigger>();

            if (reader.HasAttributes)
            {
                for (int i = 0; i < reader.AttributeCount; i++)
                {
                    reader.MoveToAttribute(i);
                    //SET BP PROPERTIES FROM XML
                    if (reader.Name == "id")
                    {
                        // Unlike the numeric attributes below, id is parsed with the current
                        // culture; a non-integer value throws FormatException.
                        _id = int.Parse(reader.Value);
                    }
                    if (reader.Name == "gravityAffected")
                    {
                        // bool.Parse accepts "true" or "false" in any letter case and throws on
                        // anything else.
                        _gravityAffected = bool.Parse(reader.Value);
                    }
                    if (reader.Name == "gravityForce")
                    {
                        // Parsed with the invariant culture, so "0.5" reads as one half whatever
                        // the machine's locale.
                        _gravityForce = float.Parse(reader.Value, NumberFormatInfo.InvariantInfo);
                    }
                    if (reader.Name == "lifespanMin")
                    {
                        _lifespanMin = int.Parse(reader.Value, NumberFormatInfo.InvariantInfo);
                    }
                    if (reader.Name == "lifespanMax")
                    {
                        _lifespanMax = int.Parse(reader.Value, NumberFormatInfo.InvariantInfo);
                    }
                    if (reader.Name == "orientToVelocity")
                    {
                        _orientToVelocity = bool.Parse(reader.Value);
                    }
                    if (reader.Name == "stretchToVelocity")
                    {
                        _stretchToVelocity = bool.Parse(reader.Value);
                    }
                    if (reader.Name == "stretchToVelocityMultiplier")
                    {
                        _stretchToVelocityMultiplier = float.Parse(reader.Value, NumberFormatInfo.InvariantInfo);
                    }
                    if (reader.Name == "visualRep")
                    {
                        // Resolved at parse time, so the design named here must be loaded before
                        // blueprints are parsed.
                        _rep = effect.VisRepManager.getRep(reader.Value);
                    }
                    if (reader.Name == "baseEmitter")
                    {
                        _baseEmitter = bool.Parse(reader.Value);
                    }
                }
            }
        }

        public void addTrigger(iTrigger t)
        {
            _triggers.Add(t);
        }

        /// <summary>
        /// Allocating path that builds a new particle bound to this blueprint; cEffect's pooled
        /// spawning uses the ref overload instead.
        /// </summary>
        internal cParticle getNewElement(cEffect effect)
        {
            cParticle p = new cParticle(this);
            p.Effect = effect;
            p.Triggers = cloneTriggers(p, effect);
            p.MaxAge = cMath.RandRange(_lifespanMin, _lifespanMax); ;
            p.Vel = Vector2.Zero;
            return p;
        }

        /// <summary>
        /// Reinitialises a pooled particle in place: age, blueprint and event list are reset and
        /// triggers are recloned, so none of these carries state from the particle's previous life.
        /// Position is not set here.
        /// </summary>
        internal void getNewElement(cEffect effect, ref cParticle p)
        {

            p.Effect = effect;
            p.Age = 0;
            p._blueprint = this;
            if (p._events != null)
            {
               
                p._events = null;
            }
            p.Triggers = cloneTriggers(p, effect);
            // A fresh lifespan is drawn on each reuse from LifespanMin and LifespanMax through
            // cMath.RandRange.
            p.MaxAge = cMath.RandRange(_lifespanMin, _lifespanMax); ;
            p.Vel = Vector2.Zero;
        }
        /// <summary>
        /// Makes one clone per template trigger in the same order, each bound to the given
        /// particle; an empty template list yields an empty list.
        /// </summary>
        private List<iTrigger> cloneTriggers(cParticle parent, cEffect effect)
        {
            List<iTrigger> clones = new List<iTrigger>();
            for (int i = 0; i < _triggers.Count; i++)
            {
                clones.Add(_triggers[i].clone(parent, effect));
            }
            return clones;
        }

        
    }
}
