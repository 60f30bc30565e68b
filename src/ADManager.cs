/*
 * Keeps one ADManager alive across scene loads, starts SuperSDK in Start, and stores the mode
 * number reported by its init callback in the static displayStatus, which other scripts also read.
 * In mode 4 a repeating timer shows an interstitial every 25 seconds, starting 1 second after
 * init. In modes 1 to 3 an interstitial is shown only when ShowInterstitial is called while
 * canShow is true. CalculateTime then blocks further calls for 60 seconds in mode 1 and 30 in mode
 * 2, and sets no wait in mode 3.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using APPTUTTi;


public class ADManager : MonoBehaviour
{
    public static ADManager Instance { get; private set; }
    public static selectionOfField field;
    public static int displayStatus = 0;
    public int interVal;
    public int BannerVal;
    public int RewardeVal;
    private bool canShow = true;

    static Action<string> cg;

    void Awake() {
        DontDestroyOnLoad(gameObject);
        if (Instance == null) {
            Instance = this;
        } else {
            Destroy(gameObject);
        }
    }

    void Start()
    {
        SuperSDK.Instance.Init(FzInitResult, (errorMsg) => {
            Debug.Log("init fail, errorMsg=" + errorMsg);
        });
    }
    void Update()
    {
    }
    #region 广告
    private void FzInitResult(int ggType, bool isSupportMoreGames)
    {

        displayStatus = ggType;
        Debug.Log("displayStatus = " + displayStatus);
        if (displayStatus == 4)
            InvokeRepeating("InvokeInterstitial",1,25);

    }
    void InvokeInterstitial()
    {
        SuperSDK.Instance.ShowInterstitial();
    }
    public void ShowInterstitial()
    {
        if ((displayStatus >= 1 && displayStatus <= 3) && canShow)
        {
            SuperSDK.Instance.ShowInterstitial();
            StartCoroutine(CalculateTime());
        }
    }
    IEnumerator CalculateTime() {
        float time = 0;
        switch (displayStatus)
        {
            case 1:
                time = 60;
                canShow = false;
                break;
            case 2:
                time = 30;
                canShow = false;
                break;
            case 3:
                yield return null;
                break;
            default:
                break;
        }
        // Real time, so the wait still runs when Time.timeScale is 0.
        yield return new WaitForSecondsRealtime(time);
        canShow = true;
    }
    #endregion
}
