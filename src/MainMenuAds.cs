/*
 * In modes 2 and 3 an interstitial is requested every time the menu starts; in mode 1 the first
 * start after launch is skipped, because the static isShow begins false.
 */
using UnityEngine;

public class MainMenuAds : MonoBehaviour
{
    private static bool isShow;
    void Start()
    {
        ShowAd();
    }

    private void ShowAd()
    {
        if (ADManager.displayStatus == 1)
        {
            if (isShow)
            {
                ADManager.Instance.ShowInterstitial();
            }
            else
                isShow = true;
        }
        else if (ADManager.displayStatus == 2 || ADManager.displayStatus == 3)
        {
            ADManager.Instance.ShowInterstitial();
        }
    }
}
