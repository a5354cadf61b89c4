using System;
using System.IO;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the game as the start command does (the menu loaded, no saved prefs) and drives it with
/// the host's typed commands.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        CrossPlatformInputManager.SetAxisValue("Vertical", 0);
        BridgeAnimation.is_animating = false;
        Boot(null);
    }

    protected static void Boot(string prefsFile) => Capture(() => Host.Boot(prefsFile));

    /// <summary>
    /// Runs the commands and returns what they printed.
    /// </summary>
    protected static string Run(params string[] commands) => Capture(() => Array.ForEach(commands, c => Host.Command(c)));

    static string Capture(Action action)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try
        {
            action();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    protected static GameObject Find(string name) => Engine.Find(name);
    protected static T Get<T>(string name) => Engine.Find(name).GetComponent<T>();
    protected static string SpriteOf(string name) => Get<UnityEngine.UI.Image>(name).sprite.name;
    protected static BoatController Player => Get<BoatController>("Player1(Clone)");
}
