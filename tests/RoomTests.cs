/*
 * Tests drive the launcher and game through a scripted Driver, checking how the Play button, room
 * names, leaving and the Savior flag move a player between Photon rooms and scenes. Each test
 * builds its own Driver, either at the launcher with new Driver() or already in a room through
 * Driver.InGame(), sends it text commands such as key, type, click and wait, then reads state back
 * from Driver.Manager, PhotonNetwork and Engine.ActiveScene.
 */
using System.Collections.Generic;
using com.jalnevo.zombieiomadness;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class RoomTests
    {
        [Fact]
        public void PlayWithoutARoomNameCreatesOneThenJoinsItAfterLeaving()
        {
            Driver driver = Driver.InGame();
            Assert.Equal(GameProperties.GameSceneName, Engine.ActiveScene);
            // The name the manager keeps for a room it created must match the Photon room, so the
            // rejoin below can be compared against it.
            string created = Driver.Manager.RoomName;
            Assert.Equal(PhotonNetwork.room.Name, created);

            // Escape leaves to the launcher, and Play with the room field still empty is expected
            // to rejoin the remembered room.
            driver.Do("key Escape", "wait 1", "click PlayButton", "wait 1");

            Assert.Equal(GameProperties.GameSceneName, Engine.ActiveScene);
            Assert.Equal(created, Driver.Manager.RoomName);
        }

        [Fact]
        public void PlayWithARoomNameJoinsOrCreatesItForTenPlayers()
        {
            Driver driver = new Driver();
            driver.Do("type NicknameInputField Ada", "type RoomNameInputField arena", "click PlayButton", "wait 1");

            Assert.Equal("arena", Driver.Manager.RoomName);
            Assert.Equal(10, PhotonNetwork.room.MaxPlayers);
        }

        [Fact]
        public void PlayTurnsOffAtTheFirstClick()
        {
            Driver driver = new Driver();
            // The second click lands while the first join is pending, so the output should report
            // the button off rather than join twice.
            string output = driver.Do("type NicknameInputField Ada", "click PlayButton", "click PlayButton");

            Assert.Contains("PlayButton is off", output);

            // A failed connection must turn the button back on so the player can retry.
            Driver.Manager.OnFailedToConnectToPhoton(DisconnectCause.ExceptionOnConnect);
            Assert.StartsWith("on", driver.Shown("PlayButton"));
        }

        [Fact]
        public void LeavingClearsSkillPointsAndScoreAndLoadsTheLauncher()
        {
            Driver driver = Driver.InGame();
            Driver.Manager.SkillPoint = 4;
            PhotonNetwork.player.AddScore(300);

            driver.Do("key Escape", "wait 1");

            Assert.Equal(GameProperties.LauncherSceneName, Engine.ActiveScene);
            Assert.Equal(0, Driver.Manager.SkillPoint);
            Assert.Equal(0, PhotonNetwork.player.GetScore());
            Assert.Equal("\"Ada\"", driver.Shown("NicknameInputField"));
            Assert.StartsWith("on", driver.Shown("PlayButton"));
        }

        [Fact]
        public void SaviorRejoinsTheSameRoomThroughTheSaviorScene()
        {
            Driver driver = Driver.InGame();
            string room = Driver.Manager.RoomName;
            var loaded = new List<string>();
            // Scene loads are recorded in order, so the check below proves the Savior scene comes
            // before the game scene.
            SceneManager.sceneLoaded += (scene, mode) => loaded.Add(scene.name);
            Driver.Manager.SkillPoint = 4;
            Driver.Manager.Savior = true;

            driver.Do("key Escape", "wait 1");

            Assert.Equal(new[] { GameProperties.SavoirSceneName, GameProperties.GameSceneName }, loaded);
            Assert.Equal(room, PhotonNetwork.room.Name);
            Assert.Equal(4, Driver.Manager.SkillPoint);
            Assert.False(Driver.Manager.Savior);
        }

        [Fact]
        public void PauseInTheGameAndQuittingDisconnect()
        {
            Driver driver = Driver.InGame();
            driver.Do("pause");
            Assert.False(PhotonNetwork.connected);

            // A fresh in-game driver is needed because the pause above already dropped the
            // connection.
            driver = Driver.InGame();
            driver.Do("quit");
            Assert.False(PhotonNetwork.connected);
        }
    }
}
