/*
 * Drives the level scene through host commands and checks what the scripts leave behind:
 * PlayerPrefs, time scale, active objects, playing sounds and printed output. Started loads a
 * level with CurrentLevel set and then presses resume, since a level loads frozen; most tests
 * begin there. Run returns what its commands print, so ad calls are checked by the stubs' log
 * lines. Timing is checked in game seconds through wait, whose frames advance Time.time only while
 * timeScale is above zero.
 */
using EVP;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : Play
{
    /// <summary>
    /// CurrentLevel is set before the load so the level reads it; only the output of the extra
    /// commands is returned, so assertions on output see nothing of the load or resume.
    /// </summary>
    string Started(int level, params string[] commands)
    {
        PlayerPrefs.SetInt("CurrentLevel", level);
        Run("load Level" + level, "click ResumeButtonClicked");
        return Run(commands);
    }

    /// <summary>
    /// Looked up anew on each use, so after a reload it gives the new scene's component.
    /// </summary>
    static GameplayScript Level => Object.FindObjectOfType<GameplayScript>();

    [Fact]
    public void LevelOpensFrozenWithTheFirstVehicle()
    {
        // Without a resume the level stays frozen, with timeScale 0 and the game buttons hidden.
        Run("load Level1");
        Assert.NotNull(Level.nitrobutton.GetComponent<ButtonHoverScript>());
        Assert.NotNull(Level.resetbutton.GetComponent<ButtonHoverScript>());
        // A loaded resource gets its path as its name and its clone adds "(Clone)", so this checks
        // that the level instantiated "MTB ENV".
        Assert.NotNull(Find("MTB ENV(Clone)"));
        Assert.NotNull(Find("Vehicle"));
        Assert.True(Playing("GPSound"));
        Assert.True(Find("checkpoints") && Find("TimeTrial"));
        Assert.Null(Find("GameButtons"));
        Assert.False(GameplayScript.isGameStarted);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void ModeOneHidesCheckpointsAndModeTwoTheTimeTrial()
    {
        // The mode is set before each load because the level reads it while loading.
        Run("set SelectedMode 1", "load Level1");
        Assert.Null(Find("checkpoints"));
        Assert.NotNull(Find("TimeTrial"));
        Run("set SelectedMode 2", "load Level1");
        Assert.NotNull(Find("checkpoints"));
        Assert.Null(Find("TimeTrial"));
    }

    [Fact]
    public void ResumeStartsTheLevelAndPauseFreezesIt()
    {
        Started(1);
        Assert.True(GameplayScript.isGameStarted);
        Assert.NotNull(Find("GameButtons"));
        Assert.Equal(1, Time.timeScale);
        Assert.Contains("Unity Ads: showed", Run("click pausebuttonclicked"));
        Assert.True(PauseMenuScript.isGamePaused);
        Assert.Null(Find("GameButtons"));
        Assert.NotNull(Find("PauseDialog"));
        Assert.Equal(0, Time.timeScale);
        Run("click ResumeButtonClicked");
        Assert.False(PauseMenuScript.isGamePaused);
        Assert.Null(Find("PauseDialog"));
        Assert.NotNull(Find("GameButtons"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TimerCountsDownAndFailsTheRunAtZero()
    {
        // LevelTime is 120, so 10 seconds on leaves 110, shown as 1 minute 50; the wait of 110
        // reaches zero and the fail dialog is up within 5 seconds more.
        Started(1, "wait 10");
        Assert.Equal("1 : 50", Level.TimeText.text);
        Run("wait 110");
        Assert.True(GameplayScript.isGameComplete);
        Assert.Null(Find("Controls"));
        Run("wait 5");
        Assert.NotNull(Find("GameFailDialog"));
    }

    [Fact]
    public void CheckpointSoundsAndGoes()
    {
        // Both checkpoints share the tag, and the first made, Checkpoint1, is the one hit and
        // hidden.
        Started(1, "trigger checkpoint");
        Assert.True(Playing("CheckPointSound"));
        Assert.Null(Find("Checkpoint1"));
        Assert.NotNull(Find("Checkpoint2"));
    }

    [Fact]
    public void FinishPaysUnlocksTheNextLevelAndIgnoresALaterCrash()
    {
        PlayerPrefs.SetInt("totalLevels", 3);
        // Hit prints a line naming the tag only when no vehicle or no tagged object is active, so
        // this also requires both to stay active after the finish while the crash has no visible
        // effect.
        Assert.DoesNotContain("CrashPlane", Started(3, "trigger FinishPoint", "trigger CrashPlane"));
        Assert.Null(Camera.main.GetComponent<VehicleCameraController>().target);
        Assert.True(Find("LevelComplete").GetComponent<Image>().enabled);
        Assert.Null(Find("Controls"));
        // At 1.5 seconds the complete image gives way to PleaseWait, by 3 seconds the interstitial
        // shows, and by 5 seconds the reward is paid.
        Run("wait 1.5");
        Assert.False(Find("LevelComplete").GetComponent<Image>().enabled);
        Assert.True(Find("PleaseWait").GetComponent<Image>().enabled);
        Assert.Contains("showed an interstitial", Run("wait 1.5"));
        Run("wait 2");
        // Level 3 pays 3000 here, level 1 pays 1000 below; finishing level 3 with totalLevels 3
        // raises it to 4.
        Assert.Equal("3000", Level.RewardText.text);
        Assert.Equal(3000, Pref("UserCash"));
        Assert.Equal(4, Pref("totalLevels"));
        Assert.Equal(0, Time.timeScale);
        Assert.False(Playing("GPSound"));
        Assert.True(Playing("LevelCompleteSound"));
        Assert.Null(Find("GameFailDialog"));
    }

    [Fact]
    public void ReplayedLevelPaysButUnlocksNothing()
    {
        PlayerPrefs.SetInt("totalLevels", 3);
        // Level 1 is below totalLevels 3, so the count stays put while cash is still paid.
        Started(1, "trigger FinishPoint", "wait 5");
        Assert.Equal(1000, Pref("UserCash"));
        Assert.Equal(3, Pref("totalLevels"));
    }

    [Fact]
    public void CrashReleasesTheCameraAndShowsTheFailDialog()
    {
        Started(1, "collide CrashPlane");
        VehicleCameraController camera = Camera.main.GetComponent<VehicleCameraController>();
        Assert.Null(camera.target ?? camera.targetFixedPosition ?? camera.targetfrontPOS);
        Assert.Null(Find("Controls"));
        Run("wait 5");
        Assert.NotNull(Find("GameFailDialog"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(Playing("LevelFailsound"));
        // A trigger on the crash plane fails the run just as a collision does.
        Started(1, "trigger CrashPlane", "wait 5");
        Assert.NotNull(Find("GameFailDialog"));
    }

    [Fact]
    public void CompleteDialogGoesOnRestartsOrGoesHome()
    {
        Started(3, "trigger FinishPoint", "wait 5", "click NextButtonClicked");
        Assert.Equal("Level4", Application.loadedLevelName);
        Assert.Equal(4, Pref("CurrentLevel"));
        // Each new level loads frozen, so every round presses resume again before the finish.
        Run("click ResumeButtonClicked", "trigger FinishPoint", "wait 5", "click RestartButtonClicked");
        Assert.Equal("Level4", Application.loadedLevelName);
        Assert.Null(Find("GameCompleteDialog"));
        Run("click ResumeButtonClicked", "trigger FinishPoint", "wait 5", "click HomeButtonClicked");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NextAfterLevelNineGoesToMainMenu()
    {
        // No Level10 is in the build list; CurrentLevel still becomes 10 while the game returns to
        // MainMenu.
        Started(9, "trigger FinishPoint", "wait 5", "click NextButtonClicked");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(10, Pref("CurrentLevel"));
    }

    [Fact]
    public void FailDialogRestartsOrGoesHomeThroughAnAd()
    {
        Started(1, "collide CrashPlane", "wait 5", "click RestartButtonClicked");
        Assert.Equal("Level1", Application.loadedLevelName);
        Assert.Null(Find("GameFailDialog"));
        Assert.Contains("Unity Ads: showed", Run("click ResumeButtonClicked", "collide CrashPlane", "wait 5", "click HomeButtonClicked"));
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void NitroSoundsWhileHeld()
    {
        // Nitro works on a frozen level, so no resume is needed.
        Run("load Level1", "click NitroButtonClickedDown");
        Assert.True(Playing("NitroSound"));
        Run("click NitroButtonClickedUp");
        Assert.False(Playing("NitroSound"));
    }

    [Fact]
    public void ExitDialogClosesOnlyWhenIsExitIsSet()
    {
        // This relies on the main menu being the loaded scene when the test starts.
        GameObject dialog = Object.FindObjectOfType<MainMenuScript>().ExitDialog;
        dialog.SetActive(true);
        dialog.GetComponent<Animator>().SetBool("IsExit", true);
        // Show prints, but its command's frame is what delivers the closing event scheduled by
        // SetBool; with IsExit unset the handler leaves the dialog open.
        Run("show");
        Assert.True(dialog.activeSelf);
        AnimationEventHandler.IsExit = true;
        dialog.GetComponent<Animator>().SetBool("IsExit", true);
        Run("show");
        // With IsExit set the dialog closes and the flag is cleared again.
        Assert.False(dialog.activeSelf || AnimationEventHandler.IsExit);
    }
}
