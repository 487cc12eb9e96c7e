using System;
using System.Collections.Generic;
using com.jalnevo.framework;
using GoogleMobileAds.Api;

namespace com.jalnevo.zombieiomadness
{
    /// <summary>
    /// Keeps an interstitial and a rewarded video loaded, and tells its subscribers when a
    /// rewarded video is ready, clicked or watched. Instance lives across scene loads, so the ads
    /// loaded in one scene can be shown in the next.
    /// </summary>
    class AdMobController : SingletonMonoBehaviour<AdMobController>, IPublisher
    {
        public string AppId = "YOUR_ADMOB_APP_ID";
        public string InterstitialAdUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        public string RewardedAdUnitId = "YOUR_REWARDED_AD_UNIT_ID";

        private InterstitialAd interstitial;
        private RewardBasedVideoAd rewardBasedVideo;
        private List<ISubscriber> subscribers = new List<ISubscriber>();

        public void AddSubscriber(ISubscriber subscriber)
        {
            subscribers.Add(subscriber);
        }

        /// <summary>
        /// Called once, by GameManager. The rewarded video is one object for the whole app, so its
        /// events are hooked here once and serve every later load.
        /// </summary>
        internal void Initialize()
        {
            MobileAds.Initialize(AppId);

            interstitial = new InterstitialAd(InterstitialAdUnitId);
            interstitial.LoadAd(new AdRequest.Builder().Build());

            rewardBasedVideo = RewardBasedVideoAd.Instance;
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;
            RequestRewardBasedVideo();
        }

        /// <summary>
        /// An interstitial that has not loaded yet is skipped rather than waited for.
        /// </summary>
        public void Show_InterstitialAd()
        {
            if (interstitial.IsLoaded())
            {
                interstitial.Show();
                // A shown ad is used up; the next one loads now so it is ready for the next visit.
                interstitial.LoadAd(new AdRequest.Builder().Build());
            }
        }

        public void Show_RewardBasedVideoAd()
        {
            if (rewardBasedVideo.IsLoaded())
            {
                rewardBasedVideo.Show();
                // The caller has disabled its button; the next load's event enables it again.
                RequestRewardBasedVideo();
            }
        }

        private void RequestRewardBasedVideo()
        {
            rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), RewardedAdUnitId);
        }

        private void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
        {
            Publish(GameEvents.AdMobRewardedLoaded);
        }

        private void HandleRewardBasedVideoRewarded(object sender, Reward reward)
        {
            Publish(GameEvents.AdMobRewardedAdWatched);
        }

        // The SDK has no click event; a click on the ad is what takes the player out of the app.
        private void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
        {
            Publish(GameEvents.AdMobRewardedAdClicked);
        }

        private void Publish(GameEvents gameEvent)
        {
            foreach (var subscriber in subscribers)
            {
                subscriber.Notify(this, gameEvent, EventArgs.Empty);
            }
        }
    }
}
