/*
 * Keeps visual designs and finds them by label. Designs are parsed from XML held in a string or
 * from a file named by appending "designsTemp" to a path. Each "design" element creates a
 * representation that loads its texture on construction. Each "event" element adds a keyframe to
 * the most recent design.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChainReactionSDK.Engine
{
    public class cVisualRepManager
    {
        List<cVisualRepresentation> _reps;
		/// <summary>
		/// The string overload resolves sprite files under this folder plus "\\Images".
		/// </summary>
		string EffectsPath;
        public cVisualRepManager(string PathToEffects)
        {
			EffectsPath = PathToEffects;
            _reps = new List<cVisualRepresentation>();
        }

        /// <summary>
        /// Returns the first design whose label matches exactly, or null if none does.
        /// </summary>
        public cVisualRepresentation getRep(string labelName)
        {
            for (int i = 0; i < _reps.Count; i++)
            {
                if (_reps[i].Label == labelName)
                {
                    return _reps[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Parses designs held in a string. An event element must come after a design element,
        /// because curDesign starts out null.
        /// </summary>
        public void parseDesigns(string XMLData)
        {
            // DESIGNS	
            try
            {
                XmlTextReader reader = new XmlTextReader(new StringReader(XMLData));
                reader.XmlResolver = null;
                cVisualRepresentation curDesign = null;
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            string elementName = reader.Name;
                            
                            if (elementName == "design")
                            {
                                // For example, a base path "Effects" gives "Effects\\Images", and
                                // each sprite path is combined with that folder.
                                curDesign = new cVisualRepresentation(reader, EffectsPath + "\\Images");
                                _reps.Add(curDesign);
                            }
                            else if (elementName == "event")
                            {
                                curDesign.addEvent(reader);
                            }
                               
                            break;
                    }
                }
                reader.Close();
            }
            catch (XmlException ex)
            {
                Console.WriteLine("XML PARSE ERROR: " + ex.Message);
                throw;
            }
            Console.WriteLine();
        }

        /// <summary>
        /// The file overload reads URL + "designsTemp" and resolves sprites relative to URL itself,
        /// not an Images subfolder. The finally block closes the reader on both success and
        /// failure.
        /// </summary>
        public void parseDesigns(string URL, GraphicsDevice gd)
        {
            // DESIGNS
            XmlTextReader reader = null;
            try
            {
                reader = new XmlTextReader(URL + "designsTemp");
                reader.XmlResolver = null;
                cVisualRepresentation curDesign = null;
                while (reader.Read())
                {
                    switch (reader.NodeType)
                    {
                        case XmlNodeType.Element:
                            string elementName = reader.Name;

                            if (elementName == "design")
                            {
                                curDesign = new cVisualRepresentation(URL, reader, gd);
                                _reps.Add(curDesign);
                            }
                            else if (elementName == "event")
                            {
                                curDesign.addEvent(reader);
                            }

                            break;
                    }
                }
            }
            catch (XmlException ex)
            {
                Console.WriteLine("XML PARSE ERROR: " + ex.Message);
                throw;
            }
            finally
            {
                if (reader != null)
                    reader.Close();
            }
            Console.WriteLine();
        }
    }
}
