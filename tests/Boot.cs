using System;
using System.IO;
using SydaTia.Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SydaTia.Tests
{
    /// <summary>
    /// Boots the game as the host does, in a fresh save folder, and runs host commands.
    /// </summary>
    public class Boot
    {
        public readonly GameHost host = new GameHost();
        public string lastScreen;

        public Boot(string saveDir = null)
        {
            Application.persistentDataPath = saveDir ?? NewSaveDir();
            host.Boot();
            lastScreen = host.Screen();
        }

        public static string NewSaveDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "flipjump-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>
        /// Runs the command lines in order and returns the screen after the last.
        /// </summary>
        public string Run(params string[] lines)
        {
            foreach (string line in lines)
            {
                host.Command(line);
                lastScreen = host.Screen();
            }
            return lastScreen;
        }
    }
}
