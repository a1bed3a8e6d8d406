using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game through the example's scenes and commands, with the tests' own PlayerPrefs file.
/// </summary>
static class Game
{
    static StringWriter sOutput;

    static Game()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "bike-rider-tests-playerprefs"));
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    /// <summary>
    /// What the game printed since the last launch.
    /// </summary>
    public static string Output => sOutput.ToString();

    /// <summary>
    /// A first run: nothing saved, the menu loaded.
    /// </summary>
    public static void Launch()
    {
        PlayerPrefs.DeleteAll();
        Relaunch();
    }

    /// <summary>
    /// A new run of the game that keeps what was saved.
    /// </summary>
    public static void Relaunch()
    {
        Host.Out = sOutput = new StringWriter();
        GameData.GameRunning = GameData.PlayedLevel = false;
        GameData.CurrentLevel = GameData.CurrentBike = 0;
        Time.timeScale = AudioListener.volume = 1;
        AudioListener.pause = Host.Quitting = StoreBilling.Paid = false;
        Host.Horizontal = 0;
        Host.Tilt = Vector3.zero;
        GameServicesManager.sAchievements.Clear();
        GameServicesManager.sLeaderboards.Clear();
        Player.Start();
    }

    /// <summary>
    /// Loads the ride scene on a first run, as the garage would.
    /// </summary>
    public static void Ride(int level, int bike = 0)
    {
        Launch();
        GameData.CurrentLevel = level;
        GameData.CurrentBike = bike;
        Load(1);
    }

    public static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        Play("wait 0.07");
    }

    public static void Play(params string[] commands) => Array.ForEach(commands, Player.Do);

    public static GameObject Find(string path) => Host.Find(path);
    public static T Get<T>(string path) => Host.Find(path).GetComponent<T>();
    public static bool Active(string path) => Host.Find(path).activeInHierarchy;
    public static string Text(string path) => Get<Text>(path).text;
    public static int Count(string printed) => Output.Split(printed).Length - 1;
}
