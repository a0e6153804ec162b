// Stands in for the ad networks' manager: each call writes one line naming the ad it would show
// or hide. It shows nothing and grants no reward.
using System;

public class AdsManager
{
    public static AdsManager Instance = new AdsManager();

    public void HideBanner() { Console.WriteLine("ad: hide banner"); }
    public void ShowBannerAtTop() { Console.WriteLine("ad: show banner at top"); }
    public void ShowUnityHeyzappApplovin() { Console.WriteLine("ad: show pause interstitial"); }
    public void showHeyzapAndApplovin() { Console.WriteLine("ad: show failed interstitial"); }
    public void ShowUnityAddAndApplovin() { Console.WriteLine("ad: show complete interstitial"); }
    public void ShowRewardedUnityAndApplovin() { Console.WriteLine("ad: show rewarded video"); }
}
