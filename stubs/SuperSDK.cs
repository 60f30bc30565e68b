// Stand-in for the APPTUTTi SuperSDK, the ad and billing service that ADManager and selectionOfField
// call. It is not the SDK: it answers as an unpaid player's service would. Init succeeds with the ad
// type in adType; ShowInterstitial logs and counts each ad; OrderQuery reports no lost order; Pay
// always fails. Instance can be replaced and the methods are virtual, so a test can put a paid one
// in place.
using System;
using UnityEngine;

namespace APPTUTTi
{
    public class SuperSDK
    {
        public static SuperSDK Instance { get; set; } = new SuperSDK();

        /// <summary>The ad type that Init reports.</summary>
        public int adType = 1;
        public int interstitialsShown;

        public virtual void Init(Action<int, bool> success, Action<string> failure)
        {
            success(adType, false);
        }

        public virtual void ShowInterstitial()
        {
            interstitialsShown++;
            Debug.Log("interstitial shown");
        }

        public virtual void OrderQuery(Action<int> done)
        {
        }

        public virtual void Pay(int index, Action<int> success, Action<string> failure)
        {
            failure("not paid");
        }
    }
}
