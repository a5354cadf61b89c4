/*
 * Plays Level1 through the host's typed commands and checks what the scene holds afterwards:
 * objects found by name, UI bars and texts, player prefs and printed sound lines. Each test gets a
 * fresh boot from the GameTest constructor, so prefs set before "load Level1" are what the level
 * reads. Tests run one at a time, as set in GameTest, since they share static state such as
 * Time.timeScale and the UI singleton. Commands within one Run go in order, and later Run calls
 * carry on in the same scene, so each assert reads the state left by all the commands before it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Read anew on each use, so after a scene reload it gives whichever IngameUiManager.instance
    /// is current then.
    /// </summary>
    static IngameUiManager Ui => IngameUiManager.instance;
    /// <summary>
    /// Alpha of a material's _TintColor, the figure the speed test reads from the boat's wake
    /// materials.
    /// </summary>
    static float Tint(Material m) => m.GetColor("_TintColor").a;

    [Fact]
    public void LevelStartSpawnsBoatFadesInAndCaptainSpeaks()
    {
        // Prefs start empty after the boot, so TutorialComplete reads 0 and the full intro runs;
        // the beep is already printed within the first 1.1 seconds, before the captain speaks.
        string output = Run("load Level1", "wait 1.1");
        GameObject boat = Find("Player1(Clone)");
        Assert.Same(boat, Ui.Players[0]);
        Assert.Same(boat.transform, Find("BackCam").transform.parent);
        Assert.Same(boat, CamSwitchManager.instance.gameObject);
        Assert.Equal(0, PlayerPrefs.GetInt("TutorialComplete"));
        Assert.Contains("plays BEEPSOUND", output);
        // Two more seconds (3.1 in all) bring the popup down with the first line and voice clip,
        // and the black cover has faded to alpha 0.
        output = Run("wait 2");
        Assert.Equal("down", Get<Animator>("PopUp").lastTrigger);
        Assert.Equal("Welcome aboard, sailor.", Ui.captainsSpeechText.text);
        Assert.Contains("CaptainsVoice plays CaptainIntro1", output);
        Assert.Equal(0, Get<Image>("BlackBG").color.a, 3);
        // By 15.1 seconds the speech is over: text cleared, popup sent up, both horn objects shown
        // and the skip button hidden.
        Run("wait 12");
        Assert.Equal(string.Empty, Ui.captainsSpeechText.text);
        Assert.Equal("up", Get<Animator>("PopUp").lastTrigger);
        Assert.True(Find("horn").activeSelf && Find("Horn").activeSelf);
        Assert.False(Find("SkipButton").activeSelf);
    }

    [Fact]
    public void CompletedTutorialIsSkippedAndItsTimedHintsRemoved()
    {
        // Set before load so the level starts with the tutorial already done.
        PlayerPrefs.SetInt("TutorialComplete", 1);
        Run("load Level1", "wait 0.1");
        Assert.False(Find("IntroCam").activeSelf || Find("HelpColliders").activeSelf);
        Assert.True(new[] { "Steer", "Break", "PauseBtn", "Throttle", "Horn", "CameraBtn", "StarBlankTray" }.All(n => Find(n).activeSelf));
        Run("wait 1");
        Assert.Null(Find("Hints"));
        Assert.True(Find("RadarCam").activeSelf);
    }

    [Fact]
    public void SkipIntroSilencesTheCaptain()
    {
        // At 3.5 seconds the captain is mid-speech; SkipIntro must stop the intro camera and the
        // voice at once, and ten seconds on the text and popup end as after a full intro.
        Run("load Level1", "wait 3.5");
        Assert.NotEqual(string.Empty, Ui.captainsSpeechText.text);
        Run("send IngameUiManager SkipIntro");
        Assert.True(Find("horn").activeSelf);
        Assert.False(Find("IntroCam").activeSelf || SoundManager.instance.captainsVoice.isPlaying);
        Run("wait 10");
        Assert.Equal(string.Empty, Ui.captainsSpeechText.text);
        Assert.Equal("up", Get<Animator>("PopUp").lastTrigger);
    }

    [Fact]
    public void ThrottleAndWheelDriveTheBoat()
    {
        // With full throttle and steer 90, after three seconds the wheel reads 0.45, the boat is
        // past z = 20 and its yaw in 1..180 means its heading has swung toward +x.
        Run("load Level1", "send MainViewScroll HandleInput 1", "steer 90", "wait 3");
        Transform boat = Find("Player1(Clone)").transform;
        Assert.Equal(0.45f, SteeringWheel.instance.GetAngle(), 3);
        Assert.True(boat.position.z > 20);
        Assert.InRange(boat.eulerAngles.y, 1, 180);
        // 360 - 31.5 is 328.5, a local yaw of -31.5 degrees read in the 0..360 range.
        Assert.Equal(360 - 31.5f, Find("Motor1").transform.localEulerAngles.y, 1);
        // Releasing the wheel must bring its angle back to exactly 0 within a second.
        Run("release", "wait 1");
        Assert.Equal(0, SteeringWheel.instance.GetAngle());
    }

    [Fact]
    public void SpeedBuildsByInertiaCoastsDownAndReverseIsCapped()
    {
        // Throttle is changed through MainViewScroll.HandleInput and read back as wake tint: 0.24
        // after a second at full, 0.135 after half a second at half, then 0.305 on the reverse
        // wake after two seconds at zero.
        Run("load Level1", "send MainViewScroll HandleInput 1", "wait 1");
        Assert.Equal(0.24f, Tint(Player.particleMat), 3);
        Run("send MainViewScroll HandleInput 0.5", "wait 0.5");
        Assert.Equal(0.135f, Tint(Player.particleMat), 3);
        Run("send MainViewScroll HandleInput 0", "wait 2");
        Assert.Equal(0.305f, Tint(Player.reverseParticleMat), 3);
    }

    [Fact]
    public void FuelDrainsTurnsRedRefillsAndEndsTheLevel()
    {
        // At 139 seconds the bar is still green; by 141 it has dropped into 0.29..0.3 and turned
        // red (green 0).
        Run("load Level1", "wait 139");
        Image bar = Ui.fuelBar;
        Assert.Equal(1, bar.color.g);
        Run("wait 2");
        Assert.InRange(bar.fillAmount, 0.29f, 0.3f);
        Assert.Equal(0, bar.color.g);
        // Entering Fuel1 fills the bar back above 0.99, restores green and removes the pickup.
        Run("enter Fuel1", "wait 1");
        Assert.True(bar.fillAmount > 0.99f && bar.color.g == 1);
        Assert.Null(Find("Fuel1"));
        // Left alone another 206 seconds the fuel runs out; the level fails with the fuel message
        // and, unlike the damage ending, without the blast.
        Run("wait 206");
        Assert.True(Find("LevelFailed").activeSelf);
        Assert.Equal("Your Ship Fuel is Over!!", Ui.levelFailText);
        Assert.False(Find("Blast").activeSelf);
    }

    [Fact]
    public void DamageByTagEndsTheLevelWithTheBlast()
    {
        // Each tag takes a fixed share of the bar: a buoy 0.2 (1 to 0.8), a pier 0.3 (to 0.5), a
        // small boat 0.4 (to 0.1), and the rock the rest (to 0); the hit buoy is removed.
        Run("load Level1", "send MainViewScroll HandleInput 1", "wait 0.5", "hit Buoy", "wait 0.1");
        Image bar = Ui.damageBar;
        Assert.Equal(0.8f, bar.fillAmount, 3);
        Assert.Null(Find("Buoy"));
        Run("hit Pier");
        Assert.Equal(0.5f, bar.fillAmount, 3);
        Run("hit SmallBoat");
        Assert.Equal(0.1f, bar.fillAmount, 3);
        Run("hit Rock");
        // At zero damage the boat's drag is 10 and the Vertical axis is zeroed with no wait, so
        // the ending begins on the hit itself.
        Assert.Equal(0, bar.fillAmount);
        Assert.Equal(10, Find("Player1(Clone)").GetComponent<Rigidbody>().drag);
        Assert.Equal(0, CrossPlatformInputManager.GetAxis("Vertical"));
        // The blast comes 1.6 seconds after the last hit, with the boat's controller and buoyancy
        // off and the top camera shown; the failure panel follows two seconds later.
        Run("wait 1.6");
        Assert.True(Find("Blast").activeSelf);
        Assert.False(Player.enabled || Player.GetComponent<Boyant>().enabled);
        Assert.Equal("Engine Burst, Leave the Ship now!!", Ui.levelFailText);
        Assert.True(Find("TopCam").activeSelf);
        Run("wait 2");
        Assert.True(Find("LevelFailed").activeSelf);
    }

    [Fact]
    public void MedalsAddCoinsAndFillTheStarTray()
    {
        // Each medal adds 100 coins and lights the next star slot, and the CHUNG sound is printed.
        string output = Run("load Level1", "wait 0.1", "enter Medal1", "wait 0.8");
        Assert.Equal(100, Ui.coins);
        Assert.Null(Find("Medal1"));
        Assert.True(Find("StarObj1").activeSelf);
        Assert.Contains("plays CHUNG", output);
        Run("enter Medal2", "wait 0.8");
        Assert.Equal(200, Ui.coins);
        Assert.True(Find("StarObj2").activeSelf);
        Assert.Equal(2, Player.starCount);
    }

    [Fact]
    public void ParkingSlowlyInTheZoneCompletesTheLevel()
    {
        // Reaching Front at full throttle does not end the game; only after a second at half
        // throttle does it, so the finish depends on throttle in the zone.
        Run("load Level1", "send MainViewScroll HandleInput 1", "wait 1", "enter Front", "wait 0.1");
        Material zone = Get<MeshRenderer>("ParkHere").material;
        Assert.False(Ui.isGameOver);
        Run("send MainViewScroll HandleInput 0.5", "wait 1");
        Assert.True(Ui.isGameOver);
        // On success the zone tint turns pure green (0, 1, 0); leaving Front sets blue back to 1,
        // and the completion panel appears within three more seconds.
        Assert.Equal(new[] { 0f, 1f, 0f }, new[] { zone.GetColor("_TintColor").r, zone.GetColor("_TintColor").g, zone.GetColor("_TintColor").b });
        Run("exit Front");
        Assert.Equal(1, zone.GetColor("_TintColor").b);
        Run("wait 3");
        Assert.True(Find("LevelComplete").activeSelf);
    }

    [Fact]
    public void NamedTriggersSwitchTheLevelEvents()
    {
        // SkipIntro runs first; "PlaneCrash Sound" has a space in its name, so it is quoted.
        string output = Run("load Level1", "wait 0.1", "send IngameUiManager SkipIntro", "enter TideOn", "enter RainON", "enter PlaneTakeOff",
            "enter \"PlaneCrash Sound\"", "enter PlaneCrash", "enter StartAnimation", "enter DestinationHelp");
        Assert.True(new[] { "StormTide", "Rain", "Lightning", "Plane", "DestinationHint" }.All(n => Find(n).activeSelf));
        Assert.Contains("OtherSound plays PlaneCrash", output);
        Assert.True(BridgeAnimation.is_animating);
        Assert.True(Get<MeshRenderer>("Arrow").enabled && HelpManager.instance.faded.enabled);
        // A second entry into TideOn is expected to print an error instead of acting again.
        Assert.Contains("error: no contact", Run("enter TideOn"));
        // Tide and rain are switched off, then 5.1 seconds let the storm effects and the bridge
        // animation stop.
        Run("enter TideOff", "enter RainOff", "wait 5.1");
        Assert.False(Find("StormTide").activeSelf || Find("Rain").activeSelf || Find("Lightning").activeSelf);
        Assert.False(BridgeAnimation.is_animating);
        Run("wait 5", "enter EyesBlink", "enter DestinationTrigger", "wait 3.1");
        Assert.True(Find("Explosion1").activeSelf);
        Assert.Equal(1, Get<Image>("BlackBG").color.a, 3);
        Assert.Equal("Well done, we made it.", Ui.captainsSpeechText.text);
    }

    [Fact]
    public void TutorialStepsShowAndHideTheirHints()
    {
        // ThrottleHelp shows the throttle at once; two seconds on a notification plays and the
        // rest of the HUD and the pause and damage hints appear.
        Run("load Level1", "wait 0.1", "enter ThrottleHelp SpeedBoat");
        Assert.True(Find("Throttle").activeSelf);
        Assert.Contains("plays Notification", Run("wait 2"));
        Assert.True(new[] { "StarBlankTray", "PauseBtn", "RadarCam", "PauseHelp", "DamageHelp" }.All(n => Find(n).activeSelf));
        Run("enter CameraHelp");
        Assert.True(Find("camera").activeSelf && Find("CameraBtn").activeSelf && HelpManager.instance.faded.enabled);
        // The camera hint lasts about five seconds; afterwards it and the fade are off and
        // PauseHelp is gone.
        Run("wait 5.1");
        Assert.False(Find("camera").activeSelf || HelpManager.instance.faded.enabled);
        Assert.Null(Find("PauseHelp"));
        Run("enter SteerHelp");
        Assert.True(Find("Steer").activeSelf && Find("BackCam").activeSelf);
        // ParkHelp then StarHelp mark the tutorial done in prefs; the star hint is removed a tenth
        // of a second later.
        Run("enter ParkHelp", "enter StarHelp");
        Assert.Equal(1, PlayerPrefs.GetInt("TutorialComplete"));
        Assert.True(Find("star").activeSelf);
        Run("wait 0.1");
        Assert.Null(Find("star"));
    }

    [Fact]
    public void ComputerBoatLoopsItsWaypointsAndBlowsUpWhenHit()
    {
        Run("load Level1", "wait 0.1", "enter BreakHelp");
        BoatController ai = Get<BoatController>("AiBoat");
        Assert.True(ai.enabled && Find("stop").activeSelf && Find("Break").activeSelf);
        // index is private, so it is read by reflection; the name must match BoatController's
        // field.
        FieldInfo index = typeof(BoatController).GetField("index", BindingFlags.Instance | BindingFlags.NonPublic);
        var visited = new List<int> { 0 };
        // Samples every half second for at most 40 seconds and records each change; the expected
        // 0, 1, 2, 3, 4, 0 shows the route wraps after its fifth waypoint. A change and change
        // back between two samples would go unseen.
        for (int i = 0; i < 80 && visited.Count < 6; i++)
        {
            Run("wait 0.5");
            if ((int)index.GetValue(ai) != visited.Last())
            {
                visited.Add((int)index.GetValue(ai));
            }
        }
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 0 }, visited);

        // Hitting the computer boat disables it with its buoyancy, collider and wake, costs the
        // player 0.4 of the bar (1 to 0.6), sets the player's drag to 5, and its blast shows a
        // second later.
        string output = Run("hit AiBoat");
        Assert.False(ai.enabled || ai.GetComponent<Boyant>().enabled || ai.GetComponent<BoxCollider>().enabled || Find("AiWakeSpray").activeSelf);
        Assert.Equal(0.6f, Ui.damageBar.fillAmount, 3);
        Assert.Equal(5, Find("Player1(Clone)").GetComponent<Rigidbody>().drag);
        Assert.Contains("plays DASH", output);
        Run("wait 1");
        Assert.True(Find("AiBlast").activeSelf);
    }

    [Fact]
    public void PauseSlowsTimeAndItsButtonsResumeRetryOrGoHome()
    {
        // OnPause plays the button sound and slows time to 0.01 rather than stopping it; pCLOSE
        // restores 1.
        Assert.Contains("plays BUTTON", Run("load Level1", "send IngameUiManager OnPause"));
        Assert.Equal(0.01f, Time.timeScale);
        Run("send IngameUiManager OnButtonClick pCLOSE");
        Assert.Equal(1, Time.timeScale);
        // pNEXT from the pause menu also closes the open camera hint and the fade.
        Run("enter CameraHelp", "send IngameUiManager OnPause", "send IngameUiManager OnButtonClick pNEXT");
        Assert.False(HelpManager.instance.faded.enabled || Find("camera").activeSelf);
        Assert.Equal(1, Time.timeScale);
        // Kept so that after pRETRY the old scene's manager can be checked; Assert.False goes
        // through the object's bool conversion, which reads false once it is destroyed.
        GameObject first = Find("IngameUiManager");
        Run("send IngameUiManager OnPause", "send IngameUiManager OnButtonClick pRETRY", "wait 0.1");
        Assert.Equal("Level1", Engine.ActiveScene);
        Assert.False(first);
        // pHOME is pressed while paused, yet Menu must load with timeScale back at 1.
        Run("send IngameUiManager OnPause", "send IngameUiManager OnButtonClick pHOME", "wait 0.1");
        Assert.Equal("Menu", Engine.ActiveScene);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void CamerasCycleFollowTheBoatAndTheIntroBlinks()
    {
        Run("load Level1", "wait 0.1");
        string[] views = { "BackCam", "CabinCam", "SideCam", "TopCam" };
        // Four presses step camCount to 1, 2, 3 and back to 0; the Select pairs expect only the
        // view at that index active, for example only SideCam at 2.
        foreach (int expected in new[] { 1, 2, 3, 0 })
        {
            Run("send IngameUiManager SwitchCamCount");
            Assert.Equal(expected, Ui.camCount);
            Assert.Equal(views.Select((v, i) => i == expected), views.Select(v => Find(v).activeSelf));
        }
        // After two seconds at full throttle the back camera trails the boat by exactly 15 units
        // in z.
        Run("send MainViewScroll HandleInput 1", "wait 2");
        Vector3 gap = Find("BackCam").transform.position - Find("Player1(Clone)").transform.position;
        Assert.Equal(-15, gap.z, 3);
        Run("send IntroCam showEyesBlink", "wait 3.1");
        Assert.False(Find("IntroCam").activeSelf);
        Assert.True(Find("MainCamera").activeSelf);
    }

    [Fact]
    public void CheckpointsSaveOnlyThePlayersSafePassage()
    {
        // The first checkpoint saves its name under the CheckPoint1 key; each later entry below
        // must leave that value unchanged.
        Run("load Level1", "wait 0.1", "enter CheckPoint1");
        Assert.Equal("CheckPoint1", PlayerPrefs.GetString("CheckPoint1"));
        // CheckPoint2 is then entered with a boat argument, by the player while
        // MenuManager._Crashed is set, and again with MenuManager destroyed; none may change the
        // save, and the last must print no exception.
        Run("enter CheckPoint2 boat");
        MenuManager.Instance._Crashed = true;
        Run("enter CheckPoint2");
        Assert.Equal("CheckPoint1", PlayerPrefs.GetString("CheckPoint1"));
        MenuManager.Instance._Crashed = false;
        Object.Destroy(Find("MenuManager"));
        string output = Run("wait 0.1", "exit CheckPoint2", "enter CheckPoint2");
        Assert.DoesNotContain("Exception", output);
        Assert.Equal("CheckPoint1", PlayerPrefs.GetString("CheckPoint1"));
    }

    [Fact]
    public void BoatFloatsOnTheWaves()
    {
        // After a second the boat's y equals the ocean height at its x and z to four places; half
        // a second later y has changed, so it rides the moving waves.
        Run("load Level1", "wait 1");
        Vector3 p = Find("Player1(Clone)").transform.position;
        Assert.Equal(Ocean.Singleton.GetWaterHeightAtLocation2(p.x, p.z), p.y, 4);
        Run("wait 0.5");
        Assert.NotEqual(p.y, Find("Player1(Clone)").transform.position.y);
        Assert.Equal(0, Get<WaterInterface>("Ocean").GetWaterHeightAtLocation(5, 5));
    }

    [Fact]
    public void FpsDisplayUsesUnscaledTime()
    {
        // Paused, time runs at 0.01. 20 ms is 1000 / 50; a scaled frame time would be a hundredth
        // of that (0.2 ms, 5000 fps), so the text holds only if unscaled time is measured.
        Run("load Level1", "send IngameUiManager OnPause", "wait 2");
        Assert.Contains("20.0 ms (50 fps)", Run("show gui"));
    }

    [Fact]
    public void SimpleBoatFollowsThrottleAndWheel()
    {
        // This checks the separate object named boat, not Player1(Clone): full throttle and steer
        // 200 take it past z = 1 within two seconds and swing its yaw into 1..180.
        Run("load Level1", "send MainViewScroll HandleInput 1", "steer 200", "wait 2");
        Transform boat = Find("boat").transform;
        Assert.True(boat.position.z > 1);
        Assert.InRange(boat.eulerAngles.y, 1, 180);
    }
}
