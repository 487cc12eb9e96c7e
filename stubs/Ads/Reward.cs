// Stands in for the Google Mobile Ads Unity plugin's Reward, the payout of a watched rewarded video.
using System;

namespace GoogleMobileAds.Api
{
    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }
}
