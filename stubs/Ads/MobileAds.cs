// Stands in for the Google Mobile Ads Unity plugin's MobileAds: there is no ad network to set up.
namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }
}
