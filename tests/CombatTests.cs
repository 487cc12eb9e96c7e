/*
 * Check combat in a started match through the Driver. It covers zombies closing in, bullets and
 * lightning hurting them, a killed zombie respawning after a drop, contact damage, the death
 * screen and countdown, dropped skill items, batteries and remote kills and hits. Tests trim the
 * zombies to the count they need and pin them with Driver.StillZombie.
 */
using System.Linq;
using com.jalnevo.zombieiomadness;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class CombatTests
    {
        /// <summary>
        /// Heights are dropped so distances are measured on the ground plane only.
        /// </summary>
        static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }

        [Fact]
        public void TwentyZombiesAppearInTheArenaAndCloseIn()
        {
            Driver.InGame();
            Zombie[] zombies = Object.FindObjectsOfType<Zombie>();
            Assert.Equal(20, zombies.Length);
            Assert.All(zombies, z => Assert.True(Mathf.Abs(z.transform.position.x) <= 32f && Mathf.Abs(z.transform.position.z) <= 18f));
            float before = zombies.Sum(z => Vector3.Distance(Flat(z.transform.position), Flat(Driver.Player.transform.position)));

            Engine.Run(1f);

            float after = zombies.Sum(z => Vector3.Distance(Flat(z.transform.position), Flat(Driver.Player.transform.position)));
            // Twenty zombies together must close more than 24 units in one second, 1.2 units each
            // on average.
            Assert.True(after < before - 20 * 1.2f);
        }

        [Fact]
        public void ShotZombieLeavesASplashAndABatteryAndComesBackWhole()
        {
            Driver driver = Driver.InGame(zombies: 1);
            Zombie zombie = Driver.StillZombie(0, new Vector3(0, 0, 4));
            Vector3 spot = zombie.transform.position;

            driver.Do("stick JoystickRotation 0 1", "wait 0.25");
            // A quarter second of fire at a zombie 4 units ahead takes it from 50 to 40 health.
            Assert.Equal(40, Driver.Health(zombie));
            driver.Do("wait 1.5", "release JoystickRotation");

            // By then the zombie has died and come back at full health away from where it fell,
            // leaving a battery within 0.15 units of that spot and a splash exactly on it.
            Assert.Equal(50, Driver.Health(zombie));
            Assert.True(Vector3.Distance(zombie.transform.position, spot) > 0.5f);
            Assert.True(Vector3.Distance(spot, Object.FindObjectOfType<ItemScript>().transform.position) < 0.15f);
            Assert.Equal(spot, Engine.Objects.Single(g => g.name == "DeadSplashPrefab(Clone)").transform.position);
        }

        [Fact]
        public void LightningHurtsEveryZombieInRange()
        {
            Driver driver = Driver.InGame(zombies: 3);
            Zombie near = Driver.StillZombie(0, new Vector3(2, 0, 0));
            Zombie other = Driver.StillZombie(1, new Vector3(0, 0, -2.5f));
            Zombie far = Driver.StillZombie(2, new Vector3(10, 0, 0));

            driver.Do("click LightningButton");

            // Zombies 2 and 2.5 units away drop from 50 to 10, while the one 10 units away is
            // untouched.
            Assert.Equal(10, Driver.Health(near));
            Assert.Equal(10, Driver.Health(other));
            Assert.Equal(50, Driver.Health(far));
            Assert.True(Driver.Health(Driver.Player) > 50);
        }

        [Fact]
        public void TouchingZombieHurtsThePlayerOnceASecond()
        {
            Driver driver = Driver.InGame(zombies: 1);
            Zombie zombie = Driver.StillZombie(0, new Vector3(20, 0, 0));
            driver.Do("wait 1.1");
            Driver.Player.HealthController.IsRegen = false;
            // Regeneration is off and health is set to 100 so contact is the only change; the
            // zombie started 20 units away, so no hits land during the first wait.
            Driver.Player.HealthController.CurrentHealth = 100;
            zombie.transform.position = Driver.Player.transform.position;

            driver.Do("wait 2.5");

            // Health falls from 100 to 85 over 2.5 seconds of contact, with hits spaced a second
            // apart.
            Assert.Equal(85, Driver.Health(Driver.Player));
        }

        [Fact]
        public void DeathShowsTheKillerCountsDownAndReturnsToTheLauncher()
        {
            Driver driver = Driver.InGame(zombies: 0);
            RealPlayer player = Driver.Player;
            Driver.Manager.SkillPoint = 3;
            PhotonNetwork.player.AddScore(20);

            player.TakeDamage(1000, -1);
            Assert.Equal("\"ZOMBIE KILLED YOU\"", driver.Shown("TextKilled"));
            // The countdown starts at 6 showing 1.00, and the lightning button leaves the screen,
            // so Shown gives null.
            Assert.Equal("Counter 6 1.00", driver.Shown("imageCounter"));
            Assert.Null(driver.Shown("LightningButton"));
            Assert.Equal("Dead Player Container", player.transform.parent.tag);
            Assert.True(player.GetComponent<Rigidbody>().isKinematic);
            driver.Do("wait 3");
            Assert.Equal("Counter 3 1.00", driver.Shown("imageCounter"));

            driver.Do("wait 4");
            // Seven seconds after death the launcher is back, and the 3 skill points and 20 score
            // are both reset to 0.
            Assert.Equal(GameProperties.LauncherSceneName, Engine.ActiveScene);
            Assert.Equal("\"0\"", driver.Shown("YourSkillPointText"));
            Assert.Equal(0, PhotonNetwork.player.GetScore());
        }

        [Theory]
        [InlineData("ReturnButton")]
        [InlineData("ReturnLauncherButton")]
        public void ReturnButtonsLeaveAtOnce(string button)
        {
            Driver driver = Driver.InGame(zombies: 0);
            Driver.Player.TakeDamage(1000, -1);

            // Either button reaches the launcher within 0.1 s instead of waiting out the
            // countdown.
            driver.Do("click " + button, "wait 0.1");

            Assert.Equal(GameProperties.LauncherSceneName, Engine.ActiveScene);
        }

        [Fact]
        public void DyingPlayerDropsItsSpentSkillPointsInsideTheArena()
        {
            Driver driver = Driver.InGame(zombies: 0);
            Object.FindObjectOfType<SkillPointController>().TotalSkillPoint = 3;
            // Three points are spent, one on speed and two on health, so death drops 3 skill
            // items.
            driver.Do("click PlayerSpeed", "click HealthMax", "click HealthMax");
            Driver.Player.transform.position = new Vector3(31.5f, 0, -17.5f);

            Driver.Player.TakeDamage(1000, -1);

            SkillItemScript[] items = Object.FindObjectsOfType<SkillItemScript>();
            Assert.Equal(3, items.Length);
            // From a spot half a unit inside the corner, every item must stay inside the arena
            // edge and within 5.68 units of the player.
            Assert.All(items, i => Assert.True(i.transform.position.x <= 32f && i.transform.position.z >= -18f
                && Vector3.Distance(i.transform.position, Driver.Player.transform.position) <= 4f * 1.42f));
        }

        [Fact]
        public void BatteryAddsItsPowerToTheLightning()
        {
            Driver driver = Driver.InGame(zombies: 0);
            PhotonNetwork.InstantiateSceneObject("Battery Prefab", Driver.Player.transform.position, Quaternion.identity, 0, new object[] { 20 });

            driver.Do("wait 0.1");

            // A battery of power 20 picked up where the player stands raises LightningPower to 120
            // and is removed.
            Assert.Equal(120, Object.FindObjectOfType<GameSceneViewController>().LightningPower);
            Assert.Null(Object.FindObjectOfType<ItemScript>());
        }

        [Fact]
        public void RemoteDeathsFeedTheKillBoardOnceAndHitsScoreTheShooter()
        {
            Driver driver = Driver.InGame(zombies: 0);
            PhotonPlayer bob = new PhotonPlayer(2, false) { NickName = "Bob" };
            PhotonNetwork.room.players.Add(bob);
            PhotonView bobView = PhotonNetwork.Instantiate("Real Player", Vector3.zero, Quaternion.identity, 0, new object[] { 0 }).GetComponent<PhotonView>();
            bobView.owner = bob;
            driver.Do("wait 0.1");

            // The same death reported twice adds a single line to the kill board; after Bob
            // disconnects, the same report adds a second line.
            bobView.RPC("DestroyRPC", PhotonTargets.AllViaServer, 1, 0);
            bobView.RPC("DestroyRPC", PhotonTargets.AllViaServer, 1, 0);
            Assert.Equal("\"Ada killed Bob\\n\"", driver.Shown("KillerBoardText"));
            Driver.Manager.OnPhotonPlayerDisconnected(bob);
            bobView.RPC("DestroyRPC", PhotonTargets.AllViaServer, 1, 0);
            Assert.Equal("\"Ada killed Bob\\nAda killed Bob\\n\"", driver.Shown("KillerBoardText"));

            Driver.Player.TakeDamage(10, 2);
            // A hit of 10 from player 2 gives Bob 10 points, and the lethal hit then brings his
            // score to 210.
            Assert.Equal(10, bob.GetScore());
            Driver.Player.TakeDamage(1000, 2);
            Assert.Equal(210, bob.GetScore());
        }
    }
}
