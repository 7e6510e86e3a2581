/*
 * Keeps a list of particle blueprints and fills it by walking blueprint XML with a forward-only
 * reader. The XML comes either from a string or from a file named by appending "blueprintsTemp" to
 * a path. A "blueprint" element creates a blueprint that becomes the current one, and a "trigger"
 * element attaches an emit or explode trigger to it. A "triggerProperty" element hands the reader
 * to the most recent trigger. Emit and explode triggers later fetch the blueprint they spawn
 * through getByID.
 */
using System.Collections.Generic;

using System.Xml;
using System.IO;

namespace ChainReactionSDK.Engine
{
    public class cBlueprintManager
    {
        /// <summary>
        /// Blueprints stay in insertion order. Both parse methods append without clearing, so
        /// parsing the same XML twice stores each blueprint twice.
        /// </summary>
        List<cParticleBlueprint> _particleBlueprints;
        
        public List<cParticleBlueprint> Blueprints { get { return _particleBlueprints; } set { _particleBlueprints = value; } }

        public cBlueprintManager()
        {
            _particleBlueprints = new List<cParticleBlueprint>();
        }

        /// <summary>
        /// Linear scan that returns the first blueprint whose Id matches, or null if none does. The
        /// triggers pass whatever this returns straight to spawnNewElement.
        /// </summary>
        public cParticleBlueprint getByID(int id)
        {
            for (int i = 0; i < _particleBlueprints.Count; i++)
            {
                if (_particleBlueprints[i].Id == id)
                    return _particleBlueprints[i];
            }
            return null;
        }

        /// <summary>
        /// Parses blueprint XML held in memory. curBP and curTrigger carry over from element to
        /// element, so a trigger element must follow a blueprint element and a triggerProperty
        /// element must follow a trigger.
        /// </summary>
        public void parseBluePrints(cEffect effect, string BPXML)
        {
            // BLUEPRINTS
            try
            {                
                XmlTextReader reader = new XmlTextReader(new StringReader(BPXML));
                // With no resolver, external resources named in the XML, such as DTDs or entities,
                // are not fetched.
                reader.XmlResolver = null;
                cParticleBlueprint curBP = null;
                iTrigger curTrigger = null;
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:

                            string elementName = reader.Name;

                            if (elementName == "blueprint")
                            {
                                // The constructor receives the reader positioned on the blueprint
                                // element, and the new blueprint collects every trigger that
                                // appears until the next blueprint.
                                curBP = new cParticleBlueprint(reader, effect);
                                _particleBlueprints.Add(curBP);
                            }
                            else if (elementName == "trigger")
                            {
                                // Only the first attribute is checked, and it must be named
                                // "type". An unrecognised type value leaves curTrigger unchanged,
                                // so following properties go to the previous trigger.
                                reader.MoveToAttribute(0);
                                if (reader.Name == "type")
                                {
                                    if (reader.Value == "cEmitTrigger")
                                    {
                                        curTrigger = new cEmitTrigger(effect);
                                        curBP.addTrigger(curTrigger);
                                    }
                                    else if (reader.Value == "cExplodeTrigger")
                                    {
                                        curTrigger = new cExplodeTrigger(effect);
                                        curBP.addTrigger(curTrigger);
                                    }
                                }
                            }
                            else if (elementName == "triggerProperty")
                            {
                                // The trigger reads the attributes of this triggerProperty element
                                // itself.
                                curTrigger.addProperty(reader);
                            }

                            break;
                    }
                }
                reader.Close();
            }
            catch (XmlException ex)
            {
                // Logs the message and rethrows with "throw;", so the caller still gets the
                // original exception and stack trace.
                System.Console.WriteLine("XML PARSE ERROR: " + ex.Message);
                throw;
            }
            System.Console.WriteLine();
        }

        /// <summary>
        /// Reads the same element structure from a file instead of a string. The finally block
        /// closes the reader whether parsing succeeds or throws.
        /// </summary>
        public void parseBlueprints(string URL, cEffect effect)
        {
            // BLUEPRINTS
            XmlTextReader reader = null;
            try
            {
                // The path is joined with no separator, so a folder path must already end in one.
                // For example, "Effects/" becomes "Effects/blueprintsTemp".
                reader = new XmlTextReader(URL + "blueprintsTemp");
                reader.XmlResolver = null;
                cParticleBlueprint curBP = null;
                iTrigger curTrigger = null;
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:

                            string elementName = reader.Name;

                            if (elementName == "blueprint")
                            {
                                curBP = new cParticleBlueprint(reader, effect);
                                _particleBlueprints.Add(curBP);
                            }
                            else if (elementName == "trigger")
                            {
                                reader.MoveToAttribute(0);
                                if (reader.Name == "type")
                                {
                                    if (reader.Value == "cEmitTrigger")
                                    {
                                        curTrigger = new cEmitTrigger(effect);
                                        curBP.addTrigger(curTrigger);
                                    }
                                    else if (reader.Value == "cExplodeTrigger")
                                    {
                                        curTrigger = new cExplodeTrigger(effect);
                                        curBP.addTrigger(curTrigger);
                                    }
                                }
                            }
                            else if (elementName == "triggerProperty")
                            {
                                curTrigger.addProperty(reader);
                            }

                            break;
                    }
                }
            }
            catch (XmlException ex)
            {
                System.Console.WriteLine("XML PARSE ERROR: " + ex.Message);
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
            System.Console.WriteLine();
        }
    }
}
