// Stand-in for the ad service. Ads are on: no ad-free purchase is made here, and only a test's own
// call may set AdUtility.IsAd.
using UnityEngine;

public static class AdExtension
{
    public static class Singleton<T> where T : new()
    {
        public static T Instance { get; } = new T();
    }
}

public class AdManager
{
    public void BannerHide(string[] names) => Engine.Print("banner hidden: " + string.Join(", ", names));
}

public static class AdUtility
{
    public static bool IsAd { get; set; } = true;
}
