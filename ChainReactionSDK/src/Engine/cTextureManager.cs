using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ChainReactionSDK.Engine
{
    public class cTextureManager : IDisposable
    {
        public struct sTexture
        {
            private string _URL;

            public Texture2D Texture
            {
                get { return _texture; }
                set { _texture = value; }
            }
            private Texture2D _texture;

            public string URL
            {
                get { return _URL; }
                set { _URL = value; }
            }
        }

        public Game game;

        private static cTextureManager _instance;
        public static cTextureManager Instance
        {
            get { return _instance; }
        }

        private List<sTexture> _textures;

        public cTextureManager()
        {
            // The last manager constructed becomes Instance. Each cParticleSystem creates one.
            _instance = this;
            _textures = new List<sTexture>();
        }

        /// <summary>
        /// grabs a texture from the texture manager cache and if not found
        /// loads it from the content manager and adds it for next time
        /// </summary>
        /// <param name="URL">the URL of the file minus the extension</param>
        /// <returns></returns>
        public sTexture addTexture(string URL, GraphicsDevice gd)
        {

            for (int i = 0; i < _textures.Count; i++)
            {
                if (_textures[i].URL == URL.Split('.')[0].Remove(0, 8))
                {
                    return _textures[i];

                }

            }


            sTexture s = new sTexture();
            s.URL = URL;

            //Remove extension
            s.URL = URL.Split('.')[0];
            // Drops the first 8 characters of the path. A path shorter than 8 characters throws
            // here.
            s.URL = s.URL.Remove(0, 8);
            s.Texture = game.Content.Load<Texture2D>(s.URL);
            
            _textures.Add(s);
            return s;

        }
        /// <summary>
        /// grabs a texture from the texture manager cache and if not found
        /// loads it from the content manager and adds it for next time
        /// </summary>
        /// <param name="URL">the URL of the file minus the extension</param>
        /// <returns></returns>
        public sTexture addTexture(string URL)
        {

            for (int i = 0; i < _textures.Count; i++)
            {
                if (_textures[i].URL == URL.Split('.')[0])
                {
                    return _textures[i];

                }

            }


            sTexture s = new sTexture();
            s.URL = URL;

            //Remove extension
            s.URL = URL.Split('.')[0];
            s.Texture = game.Content.Load<Texture2D>(s.URL);

            _textures.Add(s);
            return s;

        }

        #region IDisposable Members
        ~cTextureManager()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                for (int i = 0; i < _textures.Count; i++)
                {
                    // Only textures loaded through this manager are disposed.
                    _textures[i].Texture.Dispose();
                }
            }
        }
        #endregion
    }
}
