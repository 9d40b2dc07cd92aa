// Stand-in for Unity Ads and the AdMob plug-in: an ad "shows" and reports Finished on a later frame
// (a test may make it report Failed or Skipped); banners are loaded and destroyed.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        /// <summary>For tests: what the next ads report.</summary>
        internal static ShowResult result = ShowResult.Finished;
        internal static void Reset() { result = ShowResult.Finished; AdmobAd.Instance().bannerShown = false; }

        public static bool IsReady() { return true; }
        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("ad: " + placementId);
            ShowResult r = result;
            Engine.Later(() => showOptions?.resultCallback?.Invoke(r));
        }
    }
}

public class AdmobAd
{
    public enum BannerAdType { Banner }
    public enum AdLayout { bottom }

    static readonly AdmobAd instance = new AdmobAd();
    public static AdmobAd Instance() { return instance; }

    /// <summary>Whether a banner is shown now.</summary>
    public bool bannerShown { get; internal set; }
    public void LoadBannerAd(BannerAdType adType, AdLayout adLayout) { bannerShown = true; Console.WriteLine("ad: banner shown"); }
    public void DestroyBannerAd() { if (bannerShown) Console.WriteLine("ad: banner hidden"); bannerShown = false; }
}
