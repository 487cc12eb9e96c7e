// Stands in for the Google Mobile Ads Unity plugin's InterstitialAd: every request fills by the next frame.
namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private readonly string adUnitId;
        private readonly AdSlot slot = new AdSlot();

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            slot.Load(adUnitId, null);
        }

        public bool IsLoaded()
        {
            return slot.Loaded;
        }

        public void Show()
        {
            slot.Show("Interstitial");
        }
    }
}
