/*
 * Drives the main menu through the GameTest harness and checks the results. Each test advances
 * simulated time or sends messages with Run, then checks PlayerPrefs values, UI text, sprite names
 * and which objects are active. Run returns the text output of its commands, which the tests
 * search for sound plays and OpenURL calls. The tests cover one-time seeding of saved settings,
 * intro timing, settings toggles, fallback for unknown saved values, rating and the scene change,
 * and the promo panel.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void FirstRunSeedsOnceAndShowsCoins()
    {
        // GetTempFileName creates an empty file, so deleting it leaves a fresh path with no file
        // for Boot to find.
        string file = Path.GetTempFileName();
        File.Delete(file);
        Boot(file);
        Run("wait 0.1");
        // These are the values expected right after the first boot; the later asserts check that a
        // second boot keeps edited values instead of restoring them.
        Assert.Equal(9696969, PlayerPrefs.GetInt("TotalCoins"));
        Assert.Equal(new[] { 0, 1, 1, 1, 1 }, Enumerable.Range(0, 5).Select(i => PlayerPrefs.GetInt("TruckId" + i)));
        Assert.Equal(new[] { 1, 0, 10, 1, 1 }, new[] { "Quality", "Control", "TotalLevelUnlocked", "LevelSelected", "Music" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.Equal("9696969", Get<Text>("MenuScore").text);

        // Coins and quality are changed and saved before the second boot, so a repeated seeding
        // would show up as MenuScore 9696969 and HighBtn not showing high_ON.
        PlayerPrefs.SetInt("TotalCoins", 500);
        PlayerPrefs.SetInt(GameEnums.Quality, 2);
        PlayerPrefs.Save();
        Boot(file);
        Run("wait 0.1");
        // The temp file is deleted before the asserts so it is removed even if one of them fails.
        File.Delete(file);
        Assert.Equal("500", Get<Text>("MenuScore").text);
        Assert.Equal("high_ON", SpriteOf("HighBtn"));
    }

    [Fact]
    public void IntroFadesLoaderSlidesPanelsThenShowsTapButtonAndTitle()
    {
        // The outputs of all three Run calls are joined so the POPUP count covers the whole intro.
        // The button appears between 2.3 and 2.5 seconds, and the title appears between 2.5 and
        // 3.4 seconds.
        string output = Run("wait 2.3");
        Assert.False(Find("TapToContinue").activeSelf);
        output += Run("wait 0.2");
        Assert.True(Find("TapToContinue").activeSelf);
        Assert.False(Find("Title").activeSelf);
        output += Run("wait 0.9");
        Assert.True(Find("Title").activeSelf);
        Assert.Equal(1, Find("Title").transform.localScale.x, 3);
        Assert.False(Find("Loader").activeSelf);
        Assert.Equal(-571.5f, Find("Panel1").transform.localPosition.x, 3);
        Assert.Equal(3, Regex.Matches(output, "plays POPUP").Count);
    }

    [Fact]
    public void SettingsAreSavedAndShown()
    {
        Run("wait 0.1");
        // Music starts at the seeded 1, so the first toggle turns it off and the BTN sound plays
        // silently. The second toggle turns music back on and the sound is heard.
        string output = Run("send MenuUi SwitchMusicControl", "send MenuUi PlaySound BTN");
        Assert.Equal(0, PlayerPrefs.GetInt(GameEnums.Music));
        Assert.Equal("music_OFF", SpriteOf("MusicBtn"));
        Assert.DoesNotContain("BUTTON", output);
        output = Run("send MenuUi SwitchMusicControl", "send MenuUi PlaySound BTN");
        Assert.Equal("music_ON", SpriteOf("MusicBtn"));
        Assert.Contains("Effects plays BUTTON", output);

        // Each control and quality check leaves exactly one button in its group showing its ON
        // sprite.
        Run("send MenuUi CheckTilt", "send MenuUi CheckLowQuality");
        Assert.Equal(new[] { "arrow_OFF", "tilt_ON", "steer_Off", "low_ON", "medium_OFF", "high_OFF" },
            new[] { "ArrowBtn", "TiltBtn", "SteerBtn", "LowBtn", "MediumBtn", "HighBtn" }.Select(SpriteOf));
        Run("send MenuUi CheckSteer", "send MenuUi CheckHighQuality");
        // Steer and high are both stored as 2.
        Assert.Equal(new[] { 2, 2 }, new[] { PlayerPrefs.GetInt(GameEnums.Control), PlayerPrefs.GetInt(GameEnums.Quality) });
        Assert.Equal(new[] { "steer_ON", "high_ON" }, new[] { SpriteOf("SteerBtn"), SpriteOf("HighBtn") });

        Run("send MenuUi SettingPageAnimation", "wait 0.1");
        // After 0.1 seconds the page is still scaling up, and by 0.7 seconds it has reached full
        // size.
        Assert.InRange(Find("SettingsPage").transform.localScale.x, 0.01f, 0.99f);
        Run("wait 0.6");
        Assert.Equal(1, Find("SettingsPage").transform.localScale.x, 3);
    }

    [Fact]
    public void UnknownSavedSettingsFallBackAndAnyMusicValueTogglesOn()
    {
        // Control 7 and quality 9 match no button, and the expected sprites show arrow and medium
        // selected. Music 5 leaves the music sprite as the object's own name, and one toggle
        // stores 1.
        PlayerPrefs.SetInt(GameEnums.FirstRun, 1);
        PlayerPrefs.SetInt(GameEnums.Control, 7);
        PlayerPrefs.SetInt(GameEnums.Quality, 9);
        PlayerPrefs.SetInt(GameEnums.Music, 5);
        Run("wait 0.1");
        Assert.Equal(new[] { "arrow_ON", "tilt_OFF", "steer_Off", "low_OFF", "medium_ON", "high_OFF", "MusicBtn" },
            new[] { "ArrowBtn", "TiltBtn", "SteerBtn", "LowBtn", "MediumBtn", "HighBtn", "MusicBtn" }.Select(SpriteOf));
        Run("send MenuUi SwitchMusicControl");
        Assert.Equal(1, PlayerPrefs.GetInt(GameEnums.Music));
    }

    [Fact]
    public void RateOpensTheStoreAndTapToContinueChangesScene()
    {
        // The output shows the store page being opened.
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=", Run("wait 0.1", "send MenuUi buttoClick RATE"));
        Run("send MenuUi buttoClick TapToContinue");
        Assert.False(Find("TapToContinue").activeSelf);
        Assert.True(Find("Loading").activeSelf && Find("LoadingText").activeSelf);
        // The click records the upgrade state in GameManager before the scene changes.
        Assert.Equal(GameManager.gameSates.upgrade, GameManager.buttonClick);
        Run("wait 0.2");
        // By 0.2 seconds the scene is ShipSelection, GameManager still exists and MenuUi does not.
        Assert.Equal("ShipSelection", Engine.ActiveScene);
        Assert.NotNull(Find("GameManager"));
        Assert.Null(Find("MenuUi"));
    }

    [Fact]
    public void PromoShowsLoadedImagesOpensLinksAndRemembersThem()
    {
        // Marking promo 1 as done hides its slot. Promo2 then shows texture index 1 from ReadXML,
        // a 4-pixel-wide image.
        PlayerPrefs.SetInt("downloadOtherGameStatus1", 1);
        Run("wait 0.1");
        Assert.False(Find("Promo1").activeSelf);
        Sprite shown = Get<Image>("Promo2").sprite;
        Assert.Same(ReadXML.imgDownloadOtherGame[1], shown.texture);
        Assert.Equal(4, shown.texture.width);

        // With the third link emptied, button 2 opens nothing and the panel stays open.
        ReadXML.downloadOtherGameImage3_Link = string.Empty;
        Assert.DoesNotContain("OpenURL", Run("send DownloadOtherGame onBtnClick 2"));
        Assert.True(Find("DownloadOtherGame").activeSelf);

        Assert.Contains("OpenURL: https://example.com/game2", Run("send DownloadOtherGame onBtnClick 1"));
        Assert.False(Find("Promo2").activeSelf);
        Assert.False(Find("DownloadOtherGame").activeSelf);
        // Button 1 records status 2 as done and leaves status 3 at 0.
        Assert.Equal(new[] { 1, 0 }, new[] { PlayerPrefs.GetInt("downloadOtherGameStatus2"), PlayerPrefs.GetInt("downloadOtherGameStatus3") });
    }
}
