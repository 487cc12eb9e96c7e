// Stands in for the Google Mobile Ads Unity plugin's InterstitialAd: every request fills by the next frame.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private readonly string adUnitId;
        private bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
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
            // As in the plugin, an ad that has not loaded is not shown, and a shown ad is used up.
            if (!loaded)
            {
                return;
            }
            loaded = false;
            Debug.Log("Interstitial ad shown: " + adUnitId);
        }
    }
}
