/*
 * One visual design: a label, a sprite path, a base pixel size, a texture and an ordered list of
 * event keyframes. Both constructors read the same attributes and differ only in the folder the
 * sprite path is combined with. A design labelled "None" loads no texture, and cParticle skips
 * drawing such designs. getSurroundingEvents picks the pair of keyframes around a life percent so
 * particles can interpolate between them.
 */
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

namespace ChainReactionSDK.Engine
{
    public class cVisualRepresentation
    {        
        /// <summary>
        /// Kept in XML order. The first two entries are the fallback pair in getSurroundingEvents,
        /// so a design needs at least two events and their order matters.
        /// </summary>
        List<cEvent> _events;
        string _label;
        string _spriteURL;
        /// <summary>
        /// The base size in pixels. An event scale of 100 means the full width or height.
        /// </summary>
        int _width,
            _height;
        Texture2D _texture;

        public string Label{get{return _label;}set{_label = value;}}
        public string SpriteURL{get{return _spriteURL;}set{_spriteURL = value;}}
        public int Width{get{return _width;}set{_width = value;}}
        public int Height{get{return _height;}set{_height = value;}}
        public Texture2D Texture{get{return _texture;}set{_texture = value;}}

        public cVisualRepresentation(string URL, XmlTextReader reader, GraphicsDevice gd)
        {
            _events = new List<cEvent>();
            if (reader.HasAttributes)
            {
                for(int i=0;i<reader.AttributeCount;i++)
                {
                    reader.MoveToAttribute(i);
                    if(reader.Name == "label"){_label = reader.Value;}
                    if(reader.Name == "spriteURL"){_spriteURL = reader.Value;}
                    if(reader.Name == "width"){_width = int.Parse(reader.Value, CultureInfo.InvariantCulture.NumberFormat);}
                    if(reader.Name == "height"){_height = int.Parse(reader.Value, CultureInfo.InvariantCulture.NumberFormat);}
                }
            }
			// Only the exact label "None" skips loading, so a design with no label attribute still
			// loads a texture. The texture manager singleton returns the entry whose Texture is
			// stored here.
			if(_label != "None")
				_texture = cTextureManager.Instance.addTexture(Path.Combine(URL, _spriteURL)).Texture;
		}

        public cVisualRepresentation(XmlTextReader reader, string ImagesPath)
        {
            _events = new List<cEvent>();
            if (reader.HasAttributes)
            {
                for (int i = 0; i < reader.AttributeCount; i++)
                {
                    reader.MoveToAttribute(i);
                    if (reader.Name == "label") { _label = reader.Value; }
                    if (reader.Name == "spriteURL") { _spriteURL = reader.Value; }
                    if (reader.Name == "width") { _width = int.Parse(reader.Value, CultureInfo.InvariantCulture.NumberFormat); }
                    if (reader.Name == "height") { _height = int.Parse(reader.Value, CultureInfo.InvariantCulture.NumberFormat); }
                }
            }
            if (_label != "None")
                _texture = cTextureManager.Instance.addTexture(Path.Combine(ImagesPath, _spriteURL)).Texture;
        }

        /// <summary>
        /// Returns the last event at or below percent and the first above it, up to 100. Needs at
        /// least two events or the indexing throws. Events at 0 or 1 percent never match the
        /// lower search, so the first two in the list stay as defaults.
        /// </summary>
        public cEvent[] getSurroundingEvents(int percent)
        {
            // Worked case with events at 0, 50 and 100. For percent 60 the pair is (50, 100). For
            // percent 20 no event qualifies as the lower one, so the default first event, 0,
            // stays, and the upper is 50.
            int minPercent = 1;
            int maxPercent = 101;
            cEvent[] returnEvents = new cEvent[2];
            returnEvents[0] = _events[0];
            returnEvents[1] = _events[1];
            for (int i = 0; i < _events.Count; i++)
            {
                cEvent curEvent = _events[i];
                int curPercent = curEvent.Percent;
                if (curPercent > minPercent && curPercent <= percent)
                {
                    returnEvents[0] = curEvent;
                    minPercent = curPercent;
                }
                if (curPercent > percent && curPercent < maxPercent)
                {
                    returnEvents[1] = curEvent;
                    maxPercent = curPercent;
                }
            }

            return returnEvents;
        }

        /// <summary>
        /// The reader must be on an event element; the new keyframe is appended to the end of the
        /// list.
        /// </summary>
        public void addEvent(XmlTextReader reader)
        {
            _events.Add(new cEvent(reader));
        }
    }
}
