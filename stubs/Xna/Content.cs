// Stand-in for the XNA Framework 3.1 (headless, see README): content loading from plain files
// beside the exe instead of compiled .xnb assets.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException(string message) : base(message) { }
        public ContentLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Loads Texture2D from name.png (size from the PNG header), SpriteFont from name.spritefont,
    /// Effect from name.fx, Song from a file of that name with any extension, and any other type
    /// from name.xml with XmlSerializer. Names are cached and resolved against RootDirectory,
    /// itself resolved against the exe's folder.
    /// </summary>
    public class ContentManager
    {
        private readonly Dictionary<string, object> loaded = new Dictionary<string, object>();

        public ContentManager(IServiceProvider serviceProvider)
        {
            RootDirectory = "";
        }

        public string RootDirectory { get; set; }

        public virtual T Load<T>(string assetName)
        {
            string key = assetName.Replace('\\', '/');
            object asset;
            if (loaded.TryGetValue(key, out asset)) return (T)asset;

            string path = Path.IsPathRooted(key) ? key
                : Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, RootDirectory.Replace('\\', '/')), key);
            try
            {
                asset = Read(typeof(T), path);
            }
            catch (Exception e)
            {
                throw new ContentLoadException("Error loading \"" + assetName + "\". " + e.Message, e);
            }
            loaded[key] = asset;
            return (T)asset;
        }

        private static object Read(Type type, string path)
        {
            if (type == typeof(Texture2D))
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(Existing(path + ".png"))))
                {
                    // The IHDR chunk follows the 8-byte signature and its own 8-byte header.
                    reader.ReadBytes(16);
                    int width = BigEndian(reader.ReadBytes(4));
                    int height = BigEndian(reader.ReadBytes(4));
                    return new Texture2D(width, height, Path.GetFileName(path));
                }
            }
            if (type == typeof(SpriteFont))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(Existing(path + ".spritefont"));
                return new SpriteFont(Number(doc, "Size", 12), Number(doc, "Spacing", 0));
            }
            if (type == typeof(Effect))
            {
                Existing(path + ".fx");
                return new Effect();
            }
            if (type == typeof(Song))
            {
                string folder = Path.GetDirectoryName(path);
                string[] found = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*") : new string[0];
                if (found.Length == 0) throw new FileNotFoundException("File not found: " + path + ".*");
                return new Song(Path.GetFileName(path), found[0]);
            }
            using (Stream stream = File.OpenRead(Existing(path + ".xml")))
                return new XmlSerializer(type).Deserialize(stream);
        }

        private static string Existing(string file)
        {
            if (!File.Exists(file)) throw new FileNotFoundException("File not found: " + file);
            return file;
        }

        private static int BigEndian(byte[] b)
        {
            return (b[0] << 24) | (b[1] << 16) | (b[2] << 8) | b[3];
        }

        private static float Number(XmlDocument doc, string element, float fallback)
        {
            XmlNodeList nodes = doc.GetElementsByTagName(element);
            return nodes.Count == 0 ? fallback : float.Parse(nodes[0].InnerText, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
