/*
 * Drives each screen of the game through scripted input and elapsed time, then checks which scene
 * is loaded, which saved settings were reset and which sounds reached the shared output log. Each
 * test loads one scene with Engine.Load, feeds "wait" seconds or "press" player-button commands
 * through Do, and then asserts on the result.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using XboxCtrlrInput;
using Xunit;

public class ScreenTests : Play
{
    [Fact]
    public void SplashGoesToStartMenuAfterAboutThreeSeconds()
    {
        Engine.Load("SplashScreen");
        // The two waits bracket the switch: at 2.9 seconds the splash is still showing, and at 3.1
        // seconds the start menu has replaced it.
        Do("wait 2.9");
        Assert.Equal("SplashScreen", Engine.scene);
        Do("wait 0.2");
        Assert.Equal("StartMenu", Engine.scene);
    }

    [Fact]
    public void StartMenuSetsUpANewMatchPlaysItsMusicAndAGoesToTutorial()
    {
        // Nonzero values are stored first, so the later check proves that loading the start menu
        // overwrites them.
        PlayerPrefs.SetInt("PlayerControllingCharacter", 2);
        PlayerPrefs.SetInt("Player Two Score", 3);
        PlayerPrefs.SetInt("CurrentRound", 4);
        PlayerPrefs.SetInt("Player One Itens Pegos", 2);
        Engine.Load("StartMenu");
        Do("wait 0.02");
        // Expected values pair with the keys in order: character control and round become 1, while
        // both scores and both pickup counts become 0.
        Assert.Equal(new[] { 1, 0, 0, 1, 0, 0 }, new[] { "PlayerControllingCharacter", "Player One Score", "Player Two Score",
            "CurrentRound", "Player One Itens Pegos", "Player Two Itens Pegos" }.Select(PlayerPrefs.GetInt));
        Assert.Contains("sound startMenuMusic", output.ToString());
        Do("press 1 A");
        Assert.Equal("Tutorial", Engine.scene);
    }

    [Theory]
    [InlineData(false, "X", "Creditos")]
    [InlineData(true, "Submit", "MainGame")]
    [InlineData(true, "Jump", "Creditos")]
    public void StartMenuReadsThePadOnAnyAndTheKeyboardOtherwise(bool keyboard, string button, string scene)
    {
        Engine.Load("StartMenu");
        if (keyboard)
        {
            // In the true cases a controller is assigned and the button is put straight into
            // Input.buttons, followed by a short wait so the menu can read it.
            Find<StartMenuController>().controller = XboxController.First;
            Input.buttons.Add(button);
            Do("wait 0.02");
        }
        else Do("press 1 " + button);
        Assert.Equal(scene, Engine.scene);
    }

    [Fact]
    public void TutorialAGoesToRoundStart()
    {
        Engine.Load("Tutorial");
        Do("press 2 A");
        Assert.Equal("RoundStart", Engine.scene);
    }

    [Fact]
    public void CreditsBGoesBackToStartMenuWithTheSelectSound()
    {
        Engine.Load("Creditos");
        Do("press 1 B");
        Assert.Equal("StartMenu", Engine.scene);
        Assert.Contains("sound selectSound", output.ToString());
    }

    [Fact]
    public void RoundStartPlaysGameMusicCountsThreeTwoOneThenLoadsAGameScreen()
    {
        Engine.Load("RoundStart");
        var counted = "";
        // The timer text is sampled at 0.4, 1.4 and 2.4 seconds, one sample inside each second, so
        // the samples must join to "321".
        foreach (var wait in new[] { "wait 0.4", "wait 1", "wait 1" })
        {
            Do(wait);
            counted += Find<RoundScreenController>().roundTimer.text;
        }
        Assert.Equal("321", counted);
        Assert.Contains("sound gameMusic", output.ToString());
        // At 3.1 seconds in total the countdown is over and the game scene is loaded.
        Do("wait 0.7");
        Assert.Equal("MainGame", Engine.scene);
    }

    [Fact]
    public void EndGameAGoesBackToStartMenu()
    {
        Engine.Load("EndGame");
        Do("press 2 A");
        Assert.Equal("StartMenu", Engine.scene);
    }

    [Fact]
    public void OneSoundManagerAcrossScenesThatIsSilentWhileSoundIsOff()
    {
        Engine.Load("StartMenu");
        var kept = SoundManager.instance;
        // Sound is off before the scene change, so the log must hold no sound line at all.
        kept.soundState = false;
        Do("press 1 A", "wait 0.02");
        Assert.Equal("Tutorial", Engine.scene);
        Assert.Same(kept, Find<SoundManager>());
        // Only one object may carry a SoundManager after the new scene loads.
        Assert.Single(Engine.objects, o => o.GetComponent<SoundManager>() != null);
        Assert.DoesNotContain("sound", output.ToString());

        kept.soundState = true;
        // Either clip may be picked, so the pattern accepts both, and the pitch must lie within
        // the manager's range.
        kept.RandomizeSfx(kept.iceSound, kept.fireSound);
        Assert.Matches("sound (iceSound|fireSound)", output.ToString());
        Assert.InRange(kept.efxSource.pitch, kept.lowPitchRange, kept.highPitchRange);
    }
}
