// Stands in for the Google Mobile Ads Unity plugin's RewardBasedVideoAd: every request fills by the next frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance = new RewardBasedVideoAd();

        private string adUnitId;
        private bool loaded;
        private bool shown;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        // A new run of the player starts with a new SDK, without the last run's handlers.
        static RewardBasedVideoAd()
        {
            Engine.Resetting += () => instance = new RewardBasedVideoAd();
        }

        // One rewarded video object for the whole app, as in the plugin.
        public static RewardBasedVideoAd Instance
        {
            get { return instance; }
        }

        private RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            // The network answers asynchronously, so the ad is ready only from the next frame.
            Engine.Post(() =>
            {
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            shown = true;
            Debug.Log("Rewarded video ad shown: " + adUnitId);
            // Nobody skips it here, so the video plays through and pays out. The amount is set per
            // ad unit in the AdMob console; with no console, every unit pays one.
            Engine.Post(() => OnAdRewarded?.Invoke(this, new Reward { Type = "Reward", Amount = 1 }));
        }

        /// <summary>
        /// Stand-in only, for the host's adclick: the player clicks the shown video, which opens
        /// the advertiser outside the app. Without a shown video, or once it was clicked, nothing
        /// happens.
        /// </summary>
        public void Click()
        {
            if (!shown)
            {
                return;
            }
            shown = false;
            OnAdLeavingApplication?.Invoke(this, EventArgs.Empty);
        }
    }
}
