using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class VehicleSelectionTests : Play
{
    [Fact]
    public void ScreenOpensOnBusOneAndInitialisesTheStoreOnce()
    {
        PlayerPrefs.SetInt("UserCash", 700);
        string printed = Run("load VehicleSelection", "set Music 1", "load VehicleSelection");
        Assert.Single(Regex.Matches(printed, "store initialised"));
        Assert.False(Find("MUSIC").GetComponent<AudioSource>().isPlaying);
        Assert.Equal(" 700", Find("Cash").GetComponent<Text>().text);
        Assert.NotNull(Find("Bus5"));
        Assert.Null(Find("Bus6") ?? Find("locked") ?? Find("Buy") ?? Find("Left"));
        Assert.Equal("", Find("BusPrice").GetComponent<Text>().text);
        Assert.NotNull(Find("Video"));
        Run("set Music 0", "load VehicleSelection");
        Assert.True(Find("MUSIC").GetComponent<AudioSource>().isPlaying);
    }
}
