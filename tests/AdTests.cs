/*
 * Drive the launcher and the game through the Driver's text commands and check the ad flows by
 * what the screen shows and what Player.log records. The flows are the rewarded video button,
 * interstitials after a match, the rewarded continue on the death screen, and the push
 * notification posted when a player is alone in a room.
 */
using System.Text.RegularExpressions;
using com.jalnevo.zombieiomadness;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AdTests
    {
        [Fact]
        public void RewardedAdPaysForWatchingAndClickingOncePerLauncherVisit()
        {
            Driver driver = new Driver();
            Assert.StartsWith("on", driver.Shown("RewardedVideoButton"));

            driver.Do("click RewardedVideoButton");
            // The button turns off while the ad plays and is on again after 0.1 s, when watching
            // has paid 6 skill points; an ad click then pays another 6, for 12.
            Assert.StartsWith("off", driver.Shown("RewardedVideoButton"));
            driver.Do("wait 0.1");
            Assert.Equal("\"6\"", driver.Shown("YourSkillPointText"));
            Assert.StartsWith("on", driver.Shown("RewardedVideoButton"));
            driver.Do("adclick");
            Assert.Equal("\"12\"", driver.Shown("YourSkillPointText"));

            // A second watch and click in the same visit adds nothing, and the 12 points carry
            // into the match.
            driver.Do("click RewardedVideoButton", "adclick", "wait 0.1");
            Assert.Equal("\"12\"", driver.Shown("YourSkillPointText"));

            driver.Do("type NicknameInputField Ada", "click PlayButton", "wait 1");
            Assert.Equal("\"12\"", driver.Shown("SkillPointText"));
        }

        [Fact]
        public void ReturnsToTheLauncherAfterPlayShowAnInterstitialAboutHalfTheTime()
        {
            // A fixed seed makes the random choice to show an interstitial repeat between runs;
            // about 10 are expected in 20 returns, so 5 to 15 are accepted.
            Random.InitState(7);
            Driver driver = new Driver();
            driver.Do("type NicknameInputField Ada");
            for (int i = 0; i < 20; i++) driver.Do("click PlayButton", "wait 0.2", "key Escape", "wait 0.2");

            Assert.Equal(GameProperties.LauncherSceneName, Engine.ActiveScene);
            Assert.InRange(Regex.Matches(Driver.Log, "Interstitial ad shown").Count, 5, 15);
        }

        [Fact]
        public void WatchAndContinueOnTheDeathScreenShowsTheRewardedAd()
        {
            Driver driver = Driver.InGame(zombies: 0);
            // Lethal damage opens the death screen with its continue button.
            Driver.Player.TakeDamage(1000, -1);

            driver.Do("click WatchRewardedAndContinueButton");

            Assert.True(Driver.Manager.Savior);
            Assert.Contains("Rewarded video ad shown", Driver.Log);
        }

        [Fact]
        public void EnteringARoomAlonePostsAPushAndAnOpenedOneGivesSkillPoints()
        {
            Driver driver = Driver.InGame(zombies: 0);
            Assert.Contains("One player in game... Region: ", Driver.Log);
            Assert.Contains("Notification posted successful", Driver.Log);

            driver.Do("key Escape", "wait 1", "notification SkillPoint 5");
            Assert.Equal("\"5\"", driver.Shown("YourSkillPointText"));
        }
    }
}
