// Shared by the ad stand-ins: a requested ad fills by the next frame, and a shown ad is used up.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    internal class AdSlot
    {
        private string adUnitId;
        private bool loaded;

        public bool Loaded
        {
            get { return loaded; }
        }

        public void Load(string adUnitId, Action onLoaded)
        {
            this.adUnitId = adUnitId;
            // The network answers asynchronously, so the ad is ready only from the next frame.
            Engine.Post(() =>
            {
                loaded = true;
                onLoaded?.Invoke();
            });
        }

        /// <summary>Writes the shown ad to Player.log; an ad that has not loaded is not shown.</summary>
        public bool Show(string kind)
        {
            if (!loaded)
            {
                return false;
            }
            loaded = false;
            Debug.Log(kind + " ad shown: " + adUnitId);
            return true;
        }
    }
}
