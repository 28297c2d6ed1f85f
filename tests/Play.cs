/*
 * Base fixture for the scene tests: its constructor wipes PlayerPrefs, store balances and the
 * static game flags, makes ads ready with a finished result, sets time scale 1, captures console
 * output and only then starts the host, so every test begins from the same state.
 */
using System;
using System.IO;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test is a new run of the example, with empty PlayerPrefs.</summary>
public abstract class Play
{
    readonly StringWriter output = new StringWriter();

    protected Play()
    {
        PlayerPrefs.DeleteAll();
        StoreInventory.balances.Clear();
        GameConstants.soomlaInit = false;
        AnimationEventHandler.IsExit = false;
        PauseMenuScript.isGamePaused = false;
        Advertisement.ready = true;
        Advertisement.result = ShowResult.Finished;
        Time.timeScale = 1;
        Console.SetOut(output);
        Host.Start();
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    protected string Run(params string[] commands)
    {
        // Clearing the shared buffer drops text from start-up and earlier runs, so each call
        // returns only its own commands' output.
        output.GetStringBuilder().Clear();
        foreach (string command in commands) Host.Command(command);
        return output.ToString();
    }

    protected static GameObject Find(string name) => GameObject.Find(name);
    protected static int Pref(string key) => PlayerPrefs.GetInt(key);
    protected static bool Playing(string name) => Find(name).GetComponent<AudioSource>().isPlaying;
}
