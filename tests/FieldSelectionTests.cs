using System;
using APPTUTTi;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FieldSelectionTests : Host
{
    class LostOrderSdk : SuperSDK
    {
        public override void OrderQuery(Action<int> done) => done(1);
    }

    class PaidSdk : SuperSDK
    {
        public int paidIndex = -1;
        public override void Pay(int index, Action<int> success, Action<string> failure) => success(paidIndex = index);
    }

    /// <summary>The selection screen, loaded and started.</summary>
    static selectionOfField Screen()
    {
        var o = Inactive("selection");
        var screen = o.AddComponent<selectionOfField>();
        foreach (var f in typeof(selectionOfField).GetFields())
            if (f.FieldType == typeof(GameObject))
                f.SetValue(screen, Inactive(f.Name));
        screen.hand.SetActive(true);
        o.SetActive(true);
        Frames(1);
        return screen;
    }

    static void AssertUnlockedWithTips(selectionOfField screen, int field)
    {
        Assert.False(screen.purchasePanel.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("levelNumber" + field + "Unlocked"));
        Assert.True(screen.tips.activeSelf);
        Frames(11);
        Assert.False(screen.tips.activeSelf);
    }

    static int Scene() => SceneManager.GetActiveScene().buildIndex;

    [Fact]
    public void ScreenResetsSoldFieldsShowsAnAdRestoresLostOrdersAndHidesTheHand()
    {
        new GameObject("ADManager").AddComponent<ADManager>();
        Frames(1);
        SuperSDK.Instance = new LostOrderSdk();
        SceneManager.LoadScene("selectionOfIeldScene");
        PlayerPrefs.SetInt("levelNumber", 4);
        PlayerPrefs.SetInt("levelNumber2", 3);
        PlayerPrefs.SetInt("levelNumber6", 4);
        PlayerPrefs.SetString("Harvester", "rented");
        var screen = Screen();
        Assert.Equal(0, PlayerPrefs.GetInt("levelNumber"));
        Assert.Equal(3, PlayerPrefs.GetInt("levelNumber2"));
        Assert.Equal(0, PlayerPrefs.GetInt("levelNumber6"));
        Assert.Equal("bought", PlayerPrefs.GetString("Harvester"));
        Assert.Equal(1, SuperSDK.Instance.interstitialsShown);
        Assert.Same(screen, ADManager.field);
        Assert.Equal(1, PlayerPrefs.GetInt("levelNumber3Unlocked"));
        Frames(1);
        Assert.True(screen.hand.activeSelf);
        Input.touches = new[] { new Touch { phase = TouchPhase.Began } };
        Frames(1);
        Assert.False(screen.hand.activeSelf);
    }

    [Fact]
    public void ChoosingAFieldLoadsItsLevel()
    {
        modeSelection.mode = "plough";
        var screen = Screen();
        screen.BtnHandler("field1");
        Assert.Equal(4, Scene());
        Assert.True(screen.loadingPanel.activeSelf);
        Assert.Equal("field1", selectionOfField.field);

        modeSelection.mode = "harvest";
        PlayerPrefs.SetInt("levelNumber2", 1);
        PlayerPrefs.SetInt("field2isReady", 1);
        SceneManager.LoadScene(3);
        Screen().BtnHandler("field2");
        Assert.Equal(4, Scene());
        Assert.Equal("field2", selectionOfField.field);
    }

    [Fact]
    public void ChoosingAFieldFollowsItsLockStageAndHarvester()
    {
        modeSelection.mode = "plough";
        var screen = Screen();
        screen.BtnHandler("field3");
        Assert.True(screen.purchasePanel.activeSelf);
        PlayerPrefs.SetInt("levelNumber5Unlocked", 1);
        PlayerPrefs.SetInt("levelNumber5", 3);
        PlayerPrefs.SetInt("levelNumber", 1);
        screen.BtnHandler("field5");
        screen.BtnHandler("field1");
        Assert.Equal(0, Scene());

        modeSelection.mode = "harvest";
        screen.BtnHandler("field1");
        Assert.True(screen.popup.activeSelf);
        Assert.Equal(0, Scene());
        PlayerPrefs.SetInt("field1isReady", 1);
        PlayerPrefs.SetString("Harvester", "");
        screen.BtnHandler("field1");
        Assert.Equal(5, Scene());
    }

    [Fact]
    public void BuyingAFieldUnlocksItOnlyWhenPaid()
    {
        modeSelection.mode = "plough";
        var screen = Screen();
        screen.BtnHandler("field4");
        screen.PayField();
        Assert.True(screen.purchasePanel.activeSelf);
        Assert.Equal(0, PlayerPrefs.GetInt("levelNumber4Unlocked"));

        var paid = new PaidSdk();
        SuperSDK.Instance = paid;
        screen.PayField();
        Assert.Equal(2, paid.paidIndex);
        AssertUnlockedWithTips(screen, 4);
    }

    [Fact]
    public void PurchaseCallbackUnlocksTheField()
    {
        var screen = Screen();
        screen.purchasePanel.SetActive(true);
        screen.Retry("3");
        AssertUnlockedWithTips(screen, 5);
    }

    [Fact]
    public void PanelsHideAndBackGoesToScene2()
    {
        var screen = Screen();
        screen.popup.SetActive(true);
        screen.purchasePanel.SetActive(true);
        screen.HidePopUp();
        screen.HidePurchasePanel();
        Assert.False(screen.popup.activeSelf || screen.purchasePanel.activeSelf);
        screen.Back();
        Assert.Equal(2, Scene());
    }
}
