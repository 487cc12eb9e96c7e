/*
 * Check the local player in a match through the Driver and direct field reads. It covers where the
 * player spawns, how the touch sticks and a gamepad move, aim and cast lightning, and the bullet
 * pool. It also covers skill points from the launcher, score and items, the eight skill upgrades
 * with their limits, lightning charges and health regeneration.
 */
using System.Linq;
using com.jalnevo.zombieiomadness;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PlayerTests
    {
        [Fact]
        public void SpawnPutsThePlayerInTheArenaWithItsPoolUnderTheCamera()
        {
            Driver driver = Driver.InGame(zombies: 0);
            RealPlayer player = Driver.Player;
            Vector3 at = player.transform.position;

            Assert.InRange(Mathf.Abs(at.x), 0f, 32f);
            Assert.InRange(Mathf.Abs(at.z), 0f, 18f);
            Assert.Matches("^Skin [1-6]$", driver.Shown("PlayerRotationObject"));
            Assert.Equal("\"Ada\"", driver.Shown("NicknameTextMesh"));
            // Full health of 100 shows 10 on the bar, and 45 shows 5 in the last test.
            Assert.Equal("Health 10", driver.Shown("Healthbar"));
            Assert.Equal(15, player.Bullets.Count);
            // All 15 pooled bullets are still queued, since nothing has fired yet.
            Assert.Equal(15, player.BulletQueue.Count);
            Assert.Equal(at.x, Camera.main.transform.position.x, 2);
            // The camera sits over the player on x and z, to two decimals.
            Assert.Equal(at.z, Camera.main.transform.position.z, 2);
            Assert.Equal("\"0\"", driver.Shown("ScoreText"));
            // The local player's own row on the score board is coloured green.
            Assert.Contains("#00ff00ff> 1.Ada", driver.Shown("ScoreBoardText"));
        }

        [Fact]
        public void StickMovesThePlayerAtSpeedFourInsideTheArena()
        {
            Driver driver = Driver.InGame(zombies: 0);
            VirtualPlayer body = Object.FindObjectOfType<VirtualPlayer>();
            // The body is moved to the centre first, so moving right at speed 4 for one second
            // ends near x 4.
            body.VirtualPlayerRigidbody.position = new Vector3(0, 0.5f, 0);

            driver.Do("stick JoystickPosition 1 0", "wait 1");
            Assert.InRange(body.transform.position.x, 3.9f, 4.1f);
            driver.Do("wait 10");
            Assert.InRange(Driver.Player.transform.position.x, 31.9f, 32f);
            driver.Do("release JoystickPosition", "wait 1");
            // Ten more seconds would carry it far past the edge, but x stops at 32, and after
            // release it stays there with zero velocity.
            Assert.InRange(Driver.Player.transform.position.x, 31.9f, 32f);
            Assert.Equal(Vector3.zero, body.VirtualPlayerRigidbody.velocity);
        }

        [Fact]
        public void AimingFiresPooledBulletsAheadUntilReleased()
        {
            Driver driver = Driver.InGame(zombies: 0);
            RealPlayer player = Driver.Player;

            driver.Do("stick JoystickRotation 0 1", "wait 1");
            Bullet[] flying = player.Bullets.Where(b => b.gameObject.activeSelf).ToArray();
            // After a second of aiming 2 to 4 bullets are in flight, each more than a unit ahead
            // of the player along z.
            Assert.InRange(flying.Length, 2, 4);
            Assert.All(flying, b => Assert.True(b.transform.position.z > player.transform.position.z + 1f));

            driver.Do("release JoystickRotation", "wait 1");
            // A second after release every bullet is inactive again, back in the pool.
            Assert.DoesNotContain(player.Bullets, b => b.gameObject.activeSelf);
        }

        [Fact]
        public void GamepadMovesFiresAndCastsLightning()
        {
            Driver driver = Driver.InGame(zombies: 0);
            VirtualPlayer body = Object.FindObjectOfType<VirtualPlayer>();
            body.VirtualPlayerRigidbody.position = new Vector3(0, 0.5f, 0);

            // A joystick named Pad is plugged in; the left horizontal axis moves the body like the
            // stick, and holding button 7 fires.
            driver.Do("gamepad Pad", "axis Samsung_Horizontal_Left 1", "hold JoystickButton7", "wait 1");
            Assert.InRange(body.transform.position.x, 3.9f, 4.1f);
            Assert.Contains(Driver.Player.Bullets, b => b.gameObject.activeSelf);

            // Button 0 casts lightning and turns the lightning button off.
            driver.Do("key JoystickButton0", "wait 0.1");
            Assert.True(Driver.Player.LightningEffect.activeSelf);
            Assert.StartsWith("off", driver.Shown("LightningButton"));

            driver.Do("axis Samsung_Horizontal_Right 1", "wait 1", "axis Samsung_Horizontal_Right 0", "wait 1");
            // The right axis turns the player to face +x, and the facing holds after the axis
            // returns to 0.
            Assert.InRange(Driver.Player.PlayerRotationObject.forward.x, 0.99f, 1.01f);

            ShootStops stops = Driver.Player.gameObject.AddComponent<ShootStops>();
            Driver.Player.TakeDamage(1000, -1);
            driver.Do("wait 1");
            // Death while button 7 is still held sends exactly one ShootStop RPC to the player's
            // object.
            Assert.Equal(1, stops.Count);
        }

        /// <summary>
        /// Counts the ShootStop RPCs that reach the player's object.
        /// </summary>
        class ShootStops : MonoBehaviour
        {
            public int Count;
            [PunRPC] void ShootStop() { Count++; }
        }

        [Fact]
        public void SkillPointsComeFromTheLauncherScoreAndItemsUpToTheCap()
        {
            Driver driver = new Driver();
            driver.Do("notification SkillPoint 5", "type NicknameInputField Ada", "click PlayButton", "wait 1");
            // Five points granted by a notification in the launcher carry into the match.
            Assert.Equal("\"5\"", driver.Shown("SkillPointText"));

            PhotonNetwork.player.AddScore(500);
            driver.Do("wait 0.1");
            // A score of 500 adds one point and a skill item another, and the picked-up item
            // leaves the screen.
            Assert.Equal("\"6\"", driver.Shown("SkillPointText"));
            PhotonNetwork.InstantiateSceneObject("Skill Item Prefab", Driver.Player.transform.position, Quaternion.identity, 0, null);
            driver.Do("wait 0.1");
            Assert.Equal("\"7\"", driver.Shown("SkillPointText"));
            Assert.Null(driver.Shown("Skill Item Prefab(Clone)"));

            Driver.Manager.SkillPoint = 35;
            PhotonNetwork.InstantiateSceneObject("Skill Item Prefab", Driver.Player.transform.position, Quaternion.identity, 0, null);
            PhotonNetwork.player.AddScore(500);
            driver.Do("wait 0.1");
            // With the manager's count set to 35, neither an item nor another 500 score raises the
            // shown count above 7.
            Assert.Equal("\"7\"", driver.Shown("SkillPointText"));
        }

        [Fact]
        public void EachSkillButtonSpendsAPointAndAppliesItsSkillSixTimesAtMost()
        {
            Driver driver = Driver.InGame(zombies: 0);
            RealPlayer player = Driver.Player;
            Object.FindObjectOfType<SkillPointController>().TotalSkillPoint = 20;

            driver.Do("click PlayerSpeed", "click LigthningRange", "click LigthningDamage", "click BulletSpeed",
                "click BulletReload", "click BulletDamage", "click HealthRegen", "click HealthMax");

            Assert.Equal(4.25f, Object.FindObjectOfType<VirtualPlayer>().Speed);
            Assert.Equal(3.2f, player.LightningDamageRange, 3);
            // The lightning effect's scale is twice the damage range, 6.4 for a range of 3.2.
            Assert.Equal(6.4f, player.LightningEffect.transform.localScale.x, 3);
            Assert.Equal(110f, player.LightningDamageAmount);
            Assert.All(player.Bullets, b => Assert.Equal(15.5f, b.Speed));
            Assert.Equal(0.28f, player.ShootRate, 3);
            Assert.All(player.Bullets, b => Assert.Equal(13f, b.DamageAmount));
            Assert.Equal(1.5f, player.HealthController.RegenarationAmount);
            Assert.Equal(130f, player.HealthController.MaximumHealth);
            Assert.Equal("PlayerSpeed Level 1 1.00", driver.Shown("PlayerSpeedBackground"));
            Assert.Equal("\"12\"", driver.Shown("SkillPointText"));
            Assert.Equal("Rank 1", driver.Shown("RankController"));

            driver.Do("click PlayerSpeed", "click PlayerSpeed", "click PlayerSpeed", "click PlayerSpeed", "click PlayerSpeed", "click PlayerSpeed");
            // Six more PlayerSpeed clicks stop at level 6, so only five are spent, taking points
            // from 12 to 7, and the rank rises to 2.
            Assert.Equal(6, Driver.Named<ButtonExtended>("PlayerSpeed").Counter);
            Assert.Equal("PlayerSpeed Level 6 1.00", driver.Shown("PlayerSpeedBackground"));
            Assert.Equal("\"7\"", driver.Shown("SkillPointText"));
            Assert.Equal("Rank 2", driver.Shown("RankController"));

            Object.FindObjectOfType<SkillPointController>().TotalSkillPoint = 0;
            driver.Do("click HealthMax");
            // With no points left a click changes nothing.
            Assert.Equal(130f, player.HealthController.MaximumHealth);
        }

        [Fact]
        public void LightningSpendsAChargeAndRefillsBetweenCharges()
        {
            Driver driver = Driver.InGame(zombies: 0);
            Assert.StartsWith("on", driver.Shown("LightningButton"));

            driver.Do("click LightningButton");
            Assert.True(Driver.Player.LightningEffect.activeSelf);
            Assert.StartsWith("off", driver.Shown("LightningButton"));

            PhotonNetwork.InstantiateSceneObject("Battery Prefab", Driver.Player.transform.position, Quaternion.identity, 0, new object[] { 250 });
            driver.Do("wait 0.1");
            // A battery of 250 brings the button's count to 2 charges.
            Assert.Equal("\"2\"", driver.Shown("LightningButtonText"));
            driver.Do("click LightningButton", "wait 1");
            // One second after casting, the button is off and shows 0.60; a second later it is on
            // again.
            Assert.Equal("off LightningButton 0.60", driver.Shown("LightningButton"));
            driver.Do("wait 1");
            Assert.StartsWith("on", driver.Shown("LightningButton"));
        }

        [Fact]
        public void HealthBarFollowsHealthThatRegeneratesToTheMaximum()
        {
            Driver driver = Driver.InGame(zombies: 0);
            HealthController health = Driver.Player.HealthController;

            health.CurrentHealth = 45;
            Assert.Equal("Health 5", driver.Shown("Healthbar"));
            driver.Do("wait 2");
            // Regeneration takes health from 45 to between 49 and 50 in two seconds.
            Assert.InRange(health.CurrentHealth, 49f, 50f);
            driver.Do("wait 40");
            // Forty more seconds fill it to exactly 100, the maximum, and the bar shows 10 again.
            Assert.Equal(100f, health.CurrentHealth);
            Assert.Equal("Health 10", driver.Shown("Healthbar"));
        }
    }
}
