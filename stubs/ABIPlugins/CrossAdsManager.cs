// Stand-in for the ABIPlugins plugin's cross-promotion manager: its config comes from the
// publisher's server, which is not here, so Config stays null (not loaded) and the floating ad
// only records whether it is shown.
namespace ABIPlugins
{
    public class CrossAdsManager : Singleton<CrossAdsManager>
    {
        public class CrossAdsConfig
        {
            public bool offCountSaveMe;
            public float[] combatPowerPvPRanges;
            public int bonusShipLimitMax;
        }

        public CrossAdsConfig Config { get; set; }
        public bool floatAdsShown { get; private set; }

        public void ShowFloatAds() { floatAdsShown = true; }
        public void HideFloatAds() { floatAdsShown = false; }
    }
}
