// Stand-in for the outside Highscores2 library (see README). Storage does the real work: it keeps
// the scores, loads and saves them as a file on the storage device it is given, and answers
// queries. Network shares scores with other consoles over Xbox LIVE, a sign-in and network
// service, so here it is a plain stand-in that shares nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace Highscores2
{
    public class Highscore
    {
        /// <summary>For XmlSerializer.</summary>
        public Highscore() { }

        public Highscore(DateTime date, string gamertag, string gametype, int score, int statistic, string extra)
        {
            Date = date;
            Gamertag = gamertag;
            Gametype = gametype;
            Score = score;
            Statistic = statistic;
        }

        /// <summary>A score of the gamer signed in on that pad, dated now.</summary>
        public Highscore(PlayerIndex player, int score)
        {
            Date = DateTime.Now;
            SignedInGamer gamer = Gamer.SignedInGamers[player];
            Gamertag = gamer == null ? null : gamer.Gamertag;
            Score = score;
        }

        public DateTime Date { get; set; }
        public string Gamertag { get; set; }
        public string Gametype { get; set; }
        public int Score { get; set; }
        public int Statistic { get; set; }
    }

    public class HighscoreEventArgs : EventArgs
    {
    }

    public class Storage
    {
        private const string ContainerName = "Highscores2";
        private const string FileName = "Highscores.xml";

        private readonly List<Highscore> scores = new List<Highscore>();
        private StorageDevice device;

        public static Storage Instance { get; private set; }

        public event EventHandler HighscoresChanged;
        public event EventHandler LoadComplete;
        public event EventHandler SaveComplete;
        public event EventHandler StorageDeviceNeeded;
        public event EventHandler UserRefusedStorage;

        public bool HasLoaded { get; private set; }
        public bool IsLoading { get; private set; }

        private Storage() { }

        /// <summary>Gives the game its score store; one store a process.</summary>
        public static Storage Attach(Game game, bool loadOnDeviceSelected)
        {
            Instance = new Storage();
            return Instance;
        }

        /// <summary>Scores are kept under any game type, so nothing needs registering.</summary>
        public void AddGameType(string gameType)
        {
        }

        /// <summary>Loads the score file from the device; false while there is no device.</summary>
        public bool StartLoading()
        {
            if (device == null || !device.IsConnected) return false;
            IsLoading = true;
            StorageContainer container = device.OpenContainer(ContainerName);
            try
            {
                string file = Path.Combine(container.Path, FileName);
                if (File.Exists(file))
                    using (Stream stream = File.OpenRead(file))
                    {
                        scores.Clear();
                        scores.AddRange((List<Highscore>)new XmlSerializer(typeof(List<Highscore>)).Deserialize(stream));
                    }
            }
            finally
            {
                container.Dispose();
                IsLoading = false;
            }
            HasLoaded = true;
            Raise(LoadComplete);
            return true;
        }

        public void ReselectStorage()
        {
            Raise(StorageDeviceNeeded);
        }

        public void SetDevice(StorageDevice device)
        {
            this.device = device;
            if (!StartLoading())
            {
                this.device = null;
                Raise(UserRefusedStorage);
            }
        }

        public void AddHighscore(Highscore highscore, bool save)
        {
            scores.Add(highscore);
            Raise(HighscoresChanged);
            if (save) StartSaving();
        }

        /// <summary>Writes the score file to the device; nothing is written without one.</summary>
        public void StartSaving()
        {
            if (device == null || !device.IsConnected) return;
            StorageContainer container = device.OpenContainer(ContainerName);
            try
            {
                using (Stream stream = File.Create(Path.Combine(container.Path, FileName)))
                    new XmlSerializer(typeof(List<Highscore>)).Serialize(stream, scores);
            }
            finally
            {
                container.Dispose();
            }
            Raise(SaveComplete);
        }

        /// <summary>
        /// The best scores of a game type, of one gamertag when given, dated within the bounds
        /// when given, highest first, at most count.
        /// </summary>
        public Highscore[] QueryHighscores(string gamertag, string gameType, DateTime? from, DateTime? to, int count)
        {
            return scores.Where(h => h.Gametype == gameType
                                  && (gamertag == null || h.Gamertag == gamertag)
                                  && (from == null || h.Date >= from.Value)
                                  && (to == null || h.Date <= to.Value))
                         .OrderByDescending(h => h.Score)
                         .Take(count)
                         .ToArray();
        }

        private void Raise(EventHandler handler)
        {
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }

    public class Network
    {
        private Network() { }

        public event EventHandler SessionDisconnected { add { } remove { } }

        public static Network Attach(Game game)
        {
            return new Network();
        }

        /// <summary>No session is ever joined, so nothing is shared.</summary>
        public void ShareSomeHighscores() { }
    }
}
