/*
 * Drives the VehicleSelection scene through host commands and checks the buses, dialogs, cash,
 * prefs and sounds it leaves behind. Each test starts from the clean state built by Play, sets any
 * PlayerPrefs it needs, then issues load, click, set, wait or show commands through Run and reads
 * back scene objects by name, PlayerPrefs values, static flags and printed text.
 */
using System.Text.RegularExpressions;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class VehicleSelectionTests : Play
{
    static string Text(string name) => Find(name).GetComponent<Text>().text;

    [Fact]
    public void ScreenOpensOnBusOneAndInitialisesTheStoreOnce()
    {
        PlayerPrefs.SetInt("UserCash", 700);
        // The second load must not print "store initialised" again, so exactly one match is
        // expected; Music at 1 keeps the music silent until it is set back to 0 below.
        string printed = Run("load VehicleSelection", "set Music 1", "load VehicleSelection");
        Assert.Single(Regex.Matches(printed, "store initialised"));
        Assert.False(Playing("MUSIC"));
        Assert.Equal(" 700", Text("Cash"));
        Assert.NotNull(Find("Bus5"));
        Assert.Null(Find("Bus6") ?? Find("locked") ?? Find("Buy") ?? Find("Left"));
        Assert.Equal("", Text("BusPrice"));
        Assert.NotNull(Find("Video"));
        Run("set Music 0", "load VehicleSelection");
        Assert.True(Playing("MUSIC"));
    }

    [Fact]
    public void BrowsingShowsEachBusWithItsLockAndPrice()
    {
        // Owning the fourth bus leaves the last one, Bus8, with no lock or price; shown object
        // BusN+4 pairs with pref BusNStatus, as the purchase test's Bus6 and Bus2Status confirm.
        PlayerPrefs.SetInt("Bus4Status", 1);
        // Sound 1 keeps the button click silent; Sound 0 below lets it play.
        Run("set Sound 1", "load VehicleSelection", "click RightButtonClicked");
        Assert.False(Playing("buttonclick"));
        Assert.True(Find("Bus6") && Find("locked") && Find("Buy"));
        Assert.Equal("2000Xps", Text("BusPrice"));
        Run("set Sound 0", "click RightButtonClicked");
        Assert.True(Playing("buttonclick"));
        Assert.NotNull(Find("Bus7"));
        Assert.Equal("5000Xps", Text("BusPrice"));
        Run("click RightButtonClicked");
        Assert.NotNull(Find("Bus8"));
        Assert.Null(Find("Right") ?? Find("locked") ?? Find("Buy"));
        Assert.Equal("", Text("BusPrice"));
        Run("click LeftButtonClicked");
        Assert.True(Find("Bus7") && Find("Right") && Find("locked"));
    }

    [Fact]
    public void BuyingTakesThePriceAndUnlocksTheBus()
    {
        PlayerPrefs.SetInt("UserCash", 3000);
        // Bus6 costs 2000, so buying it from 3000 leaves 1000; the buy dialog hides both arrows
        // while open.
        Run("load VehicleSelection", "click RightButtonClicked", "click BuyButtonClicked");
        Assert.NotNull(Find("BuyDialog"));
        Assert.Null(Find("Left") ?? Find("Right"));
        Run("click YesButtonClickedBuyDialog");
        Assert.Equal(1000, Pref("UserCash"));
        Assert.Equal(1, Pref("Bus2Status"));
        Assert.Equal("1000", Text("Cash"));
        Assert.Null(Find("BuyDialog") ?? Find("locked") ?? Find("Buy"));
        Assert.True(Find("Left") && Find("Right"));
        Assert.False(AnimationEventHandler.IsExit);
    }

    [Fact]
    public void LockedBusWithoutCashOpensNotEnoughCashAndDialogsCloseWithNoChange()
    {
        PlayerPrefs.SetInt("UserCash", 100);
        // With 100 cash, selecting a locked bus opens NotEnoughCashDialog rather than the buy
        // dialog.
        Run("load VehicleSelection", "click RightButtonClicked", "click SelectButtonClicked");
        Assert.NotNull(Find("NotEnoughCashDialog"));
        Assert.Null(Find("Left") ?? Find("Right"));
        Run("click OkButtonNotEnoughCash");
        Assert.Null(Find("NotEnoughCashDialog"));
        Assert.NotNull(Find("locked"));
        PlayerPrefs.SetInt("UserCash", 3000);
        Run("click BuyButtonClicked", "click NoButtonClickedBuyDialog");
        Assert.Null(Find("BuyDialog"));
        Assert.Equal(3000, Pref("UserCash"));
        // A sum of zero shows neither a purchase nor a selection was stored.
        Assert.Equal(0, Pref("Bus2Status") + Pref("SelectedBus"));
        Assert.Equal("VehicleSelection", Application.loadedLevelName);
    }

    [Fact]
    public void SelectStoresTheBusAndLoadsTheCurrentLevel()
    {
        // CurrentLevel is unset, so PlayerPrefs gives 0 and the load targets Level0, which the
        // host reports as missing; the Loading image is enabled anyway.
        string printed = Run("load VehicleSelection", "click SelectButtonClicked");
        Assert.Contains("Error: Scene 'Level0'", printed);
        Assert.True(Find("Loading").GetComponent<Image>().enabled);
        Run("set CurrentLevel 2", "click SelectButtonClicked");
        Assert.Equal("Level2", Application.loadedLevelName);
        Assert.Equal(1, Pref("SelectedBus"));
    }

    [Fact]
    public void UnlockAllPaysOnlyWhenTheStoreIsPaid()
    {
        string printed = Run("load VehicleSelection", "click RightButtonClicked", "click unlockAllButtonClicked");
        Assert.Contains("unpaid", printed);
        Assert.True(Find("locked") && Find("unlockall"));
        // Paying for the no-ads lifetime product unlocks buses two to four, giving a sum of 3.
        StoreInventory.Pay(SoomlaIAPScript.NO_ADS_LIFETIME_PRODUCT_ID);
        Assert.Equal(3, Pref("Bus2Status") + Pref("Bus3Status") + Pref("Bus4Status"));
        Assert.Null(Find("locked") ?? Find("Buy") ?? Find("unlockall"));
        // Only PlayerPrefs is wiped here, not StoreInventory.balances, so the next load rebuilds
        // the three statuses from the store.
        PlayerPrefs.DeleteAll();
        Run("load VehicleSelection");
        Assert.Equal(3, Pref("Bus2Status") + Pref("Bus3Status") + Pref("Bus4Status"));
        Assert.Null(Find("unlockall"));
        Assert.Contains("restored", Run("click restoreButtonClicked"));
        Assert.Null(Find("inAppSheet"));
    }

    [Fact]
    public void OnlyAFinishedVideoPays()
    {
        // From an empty wallet a finished video gives 500; the Skipped and Failed results below
        // add nothing.
        Run("load VehicleSelection", "click watchvideobutton");
        Assert.Equal(500, Pref("UserCash"));
        Assert.Equal("500", Text("Cash"));
        Advertisement.result = ShowResult.Skipped;
        Run("click watchvideobutton");
        Advertisement.result = ShowResult.Failed;
        Run("click watchvideobutton");
        Assert.Equal(500, Pref("UserCash"));
        Advertisement.ready = false;
        Run("show");
        Assert.Null(Find("Video"));
    }

    [Fact]
    public void EngineUpgradeCostsFiveHundred()
    {
        // 700 minus 500 leaves 200, which is short of a second upgrade, so that click opens
        // NotEnoughCashDialog and cash stays at 200.
        PlayerPrefs.SetInt("UserCash", 700);
        Run("load VehicleSelection", "click EngineUpgradeButtonClicked");
        Assert.Equal(200, Pref("UserCash"));
        Assert.Equal(1, Pref("Car1EngineStatus"));
        Run("click EngineUpgradeButtonClicked");
        Assert.Equal(200, Pref("UserCash"));
        Assert.NotNull(Find("NotEnoughCashDialog"));
    }

    [Fact]
    public void BackShowsAnInterstitialAndLoadsLevelSelection()
    {
        Assert.Contains("showed an interstitial", Run("load VehicleSelection", "click BackButtonClicked"));
        Assert.Equal("LevelSelection", Application.loadedLevelName);
    }

    [Fact]
    public void TheShownBusTurnsThirtyDegreesASecondOfGameTime()
    {
        // At time scale 1 one second turns Bus5 by 30 degrees; at time scale 0 the next second
        // adds nothing.
        Run("load VehicleSelection", "wait 1");
        Assert.Equal(30, Find("Bus5").transform.eulerAngles.y);
        Time.timeScale = 0;
        Run("wait 1");
        Assert.Equal(30, Find("Bus5").transform.eulerAngles.y);
    }
}
