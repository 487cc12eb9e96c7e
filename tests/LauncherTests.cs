/*
 * Check the launcher: its start half a second into the session, the nickname that turns Play on
 * and survives into the next run through PlayerPrefs.txt, Escape leaving a match and then ending
 * the session, and the pulsing rewarded video button.
 */
using System.Collections.Generic;
using System.Linq;
using com.jalnevo.zombieiomadness;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class LauncherTests
    {
        [Fact]
        public void StartCreatesTheManagerAndShowsTheLauncherHalfASecondLater()
        {
            Driver driver = new Driver();

            Assert.Equal(GameProperties.LauncherSceneName, Engine.ActiveScene);
            // The launcher becomes active once game time reaches half a second.
            Assert.InRange(Time.time, 0.5f, 0.55f);
            Assert.NotNull(Driver.Manager.GetComponent<OneSignalController>());
            Assert.NotNull(Object.FindObjectOfType<AdMobController>());
            driver.Do("wait 1");
            Assert.Equal("\"0.0.22\"", driver.Shown("PhotonGameVersionText"));
            Assert.Equal("\"0\"", driver.Shown("YourSkillPointText"));
            Assert.StartsWith("off", driver.Shown("PlayButton"));
        }

        [Fact]
        public void NicknameTurnsPlayOnAndIsStoredForTheNextRun()
        {
            Driver driver = new Driver();

            driver.Do("type NicknameInputField Ada");
            Assert.StartsWith("on", driver.Shown("PlayButton"));
            // Typing with no name empties the field and turns Play off again.
            driver.Do("type NicknameInputField");
            Assert.StartsWith("off", driver.Shown("PlayButton"));
            driver.Do("type NicknameInputField Ada", "quit");

            // With firstRun false PlayerPrefs.txt is kept, so the new session reads the name
            // stored by the first one.
            Driver next = new Driver(firstRun: false);
            Assert.Equal("\"Ada\"", next.Shown("NicknameInputField"));
            Assert.StartsWith("on", next.Shown("PlayButton"));
        }

        [Fact]
        public void EscapeInTheLauncherQuitsThroughOnApplicationQuit()
        {
            Driver driver = Driver.InGame();
            driver.Do("key Escape", "wait 1");
            Assert.Equal(GameProperties.LauncherSceneName, Engine.ActiveScene);
            Assert.True(PhotonNetwork.connected);

            // A second Escape, now in the launcher, ends the session and disconnects from Photon.
            driver.Do("key Escape", "wait 0.1");

            Assert.True(driver.Session.Ended);
            Assert.False(PhotonNetwork.connected);
        }

        [Fact]
        public void RewardedVideoButtonPulsesUntilPlayIsPressed()
        {
            Driver driver = new Driver();
            Transform button = Driver.Named<Button>("RewardedVideoButton").transform;
            var scales = new List<float>();
            for (int i = 0; i < 120; i++)
            {
                Engine.Step();
                scales.Add(button.localScale.x);
            }
            // Over 120 frames the scale swings between about 0.9 and 1.1.
            Assert.InRange(scales.Min(), 0.89f, 0.91f);
            Assert.InRange(scales.Max(), 1.09f, 1.11f);

            driver.Do("type NicknameInputField Ada", "click PlayButton");
            // Once Play is pressed a further frame leaves the scale unchanged.
            float stopped = button.localScale.x;
            Engine.Step();
            Assert.Equal(stopped, button.localScale.x);
        }
    }
}
