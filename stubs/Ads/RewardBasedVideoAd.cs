// Stands in for the Google Mobile Ads Unity plugin's RewardBasedVideoAd: every request fills by the next frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance = new RewardBasedVideoAd();

        private readonly AdSlot slot = new AdSlot();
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
            slot.Load(adUnitId, () => OnAdLoaded?.Invoke(this, EventArgs.Empty));
        }

        public bool IsLoaded()
        {
            return slot.Loaded;
        }

        public void Show()
        {
            if (!slot.Show("Rewarded video"))
            {
                return;
            }
            shown = true;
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
