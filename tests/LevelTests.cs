using UnityEngine;
using Xunit;

public class LevelTests : Play
{
    [Fact]
    public void LevelOpensFrozenWithTheFirstVehicle()
    {
        Run("load Level1");
        GameplayScript level = Object.FindObjectOfType<GameplayScript>();
        Assert.NotNull(level.nitrobutton.GetComponent<ButtonHoverScript>());
        Assert.NotNull(level.resetbutton.GetComponent<ButtonHoverScript>());
        Assert.NotNull(Find("MTB ENV(Clone)"));
        Assert.NotNull(Find("Vehicle"));
        Assert.True(Find("GPSound").GetComponent<AudioSource>().isPlaying);
        Assert.NotNull(Find("checkpoints"));
        Assert.NotNull(Find("TimeTrial"));
        Assert.Null(Find("GameButtons"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ModeOneHidesCheckpointsAndModeTwoTheTimeTrial()
    {
        Run("set SelectedMode 1", "load Level1");
        Assert.Null(Find("checkpoints"));
        Assert.NotNull(Find("TimeTrial"));
        Run("set SelectedMode 2", "load Level1");
        Assert.NotNull(Find("checkpoints"));
        Assert.Null(Find("TimeTrial"));
    }
}
