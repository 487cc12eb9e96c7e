using System.IO;
using System.Linq;
using com.jalnevo.zombieiomadness;
using Host;
using UnityEngine;

namespace Tests
{
    /// <summary>Runs the host as a player would, one command at a time, and reads what it prints.</summary>
    class Driver
    {
        readonly StringWriter output = new StringWriter();
        public readonly Session Session;

        public Driver(bool firstRun = true)
        {
            if (firstRun)
            {
                File.Delete(PlayerPrefs.PrefsFile);
                File.Delete(UnityEngine.Debug.LogFile);
            }
            Session = new Session(output);
            Session.Start();
        }

        /// <summary>A player named Ada who has pressed Play and waited for the match, with that many zombies left.</summary>
        public static Driver InGame(int zombies = 20)
        {
            Driver driver = new Driver();
            driver.Do("type NicknameInputField Ada", "click PlayButton", "wait 1");
            foreach (Zombie zombie in Object.FindObjectsOfType<Zombie>().Skip(zombies)) Object.Destroy(zombie.gameObject);
            Engine.Step();
            return driver;
        }

        /// <summary>A zombie that stands still at that offset from the player.</summary>
        public static Zombie StillZombie(int index, Vector3 offset)
        {
            Zombie zombie = Object.FindObjectsOfType<Zombie>()[index];
            zombie.Speed = 0f;
            zombie.transform.position = Player.transform.position + offset;
            return zombie;
        }

        public static int Health(Component body) { return (int)body.GetComponent<HealthController>().CurrentHealth; }

        public string Do(params string[] commands)
        {
            int start = output.GetStringBuilder().Length;
            foreach (string command in commands) Session.Execute(command);
            return output.ToString().Substring(start);
        }

        /// <summary>What `show` prints after NAME's colon, or null when NAME is not on the screen.</summary>
        public string Shown(string name)
        {
            string line = Do("show").Split('\n').FirstOrDefault(l => l.StartsWith(name + ": "));
            return line == null ? null : line.Substring(name.Length + 2).TrimEnd();
        }

        public static string Log { get { return File.Exists(UnityEngine.Debug.LogFile) ? File.ReadAllText(UnityEngine.Debug.LogFile) : ""; } }

        public static GameManager Manager { get { return GameManager.Instance; } }

        public static RealPlayer Player { get { return Object.FindObjectOfType<RealPlayer>(); } }

        public static T Named<T>(string name) where T : Component
        {
            return Engine.Objects.First(g => g.name == name).GetComponent<T>();
        }
    }
}
