// Stand-in for the XNA Framework 3.1 (headless, see README): the storage device is a folder,
// XNA_STORAGE_ROOT when set, else SavedGames/<entry assembly name> in the user's home.
using System;
using System.IO;
using System.Reflection;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        internal StorageDevice(string folder)
        {
            Folder = folder;
        }

        internal string Folder;

        internal static string Root
        {
            get
            {
                string root = Environment.GetEnvironmentVariable("XNA_STORAGE_ROOT");
                if (!string.IsNullOrEmpty(root)) return root;
                Assembly entry = Assembly.GetEntryAssembly();
                return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "SavedGames"),
                                    entry == null ? "Game" : entry.GetName().Name);
            }
        }

        /// <summary>Connected when its folder exists or can be made.</summary>
        public bool IsConnected
        {
            get
            {
                try
                {
                    // Unlike XNA, reading IsConnected creates the folder as a side effect.
                    Directory.CreateDirectory(Folder);
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            string path = System.IO.Path.Combine(Folder, titleName);
            Directory.CreateDirectory(path);
            return new StorageContainer(path);
        }
    }

    public class StorageContainer : IDisposable
    {
        private readonly string path;

        internal StorageContainer(string path)
        {
            this.path = path;
        }

        public bool IsDisposed { get; private set; }

        public string Path
        {
            get
            {
                if (IsDisposed) throw new ObjectDisposedException("StorageContainer");
                return path;
            }
        }

        public void Dispose()
        {
            // Only sets the flag here; XNA commits the container's changes on dispose.
            IsDisposed = true;
        }
    }
}
