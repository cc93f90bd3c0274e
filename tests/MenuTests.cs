/*
 * Drives the menus and the settings and checks what outlasts a relaunch: the saved name and coins,
 * a bought ball and the chosen skin and cloth, the sound toggles, and PlayerData. Relaunch keeps
 * the stored preferences but builds a new scene, so values read after it show what the game saved
 * and loaded again. Other tests check that the settings pages write into the shooter, the target
 * generator and the wind, that Escape ends a match, and what the small home and gameplay
 * components show.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Job 1's later launch, 12 selection, 13 settings, 14 sound and 17: Escape, player data and the small components.
/// </summary>
public class MenuTests : JobTest
{
    [Fact]
    public void LaterLaunchShowsHomeWithTheSavedNameAndCoins()
    {
        // Set before Relaunch, so the new scene reads them at start as saved values.
        PlayerPrefs.SetString("PlayerName", "Ace");
        PlayerPrefs.SetInt("Coin", 250);
        Relaunch();
        Run("wait 1");

        Assert.True(Active("HomeView"));
        Assert.False(Active("TutorialView"));
        Assert.Equal("Ace", TextOf("PlayerName"));
        Assert.Equal("250", TextOf("Coins"));
    }

    [Fact]
    public void SelectionKeepsTheChoicesAndBuysABallWithCoins()
    {
        OpenSelection("Practice");
        // Two NextSkin clicks and one NextCloth click are checked after the relaunch as skin 2 and
        // cloth 1.
        Run("click ChangeClothes", "wait 0.6", "click NextSkin", "click NextSkin", "click NextCloth", "click SelectionBack", "wait 0.6");
        Run("click ChangeBall", "wait 0.6", "click NextBall");
        // Ball 1 costs 1000 and is not selected until it is bought, so the selected ball stays 0.
        Assert.Equal("1000", TextOf("BuyValue"));
        Assert.Equal(0, DataManager.Instance.SelectedBallID);

        Run("click Buy");
        Assert.Equal("BUY", TextOf("PopUpTitle"));
        Run("click PopUpButtonTwo");
        // Paying 1000 and ending at 999000 means the player started with 1,000,000 coins.
        Assert.Equal(999000, DataManager.Instance.Coin);
        Assert.Equal("999000", TextOf("Coins"));
        Assert.False(Active("BuyPanel"));

        // The first Back leaves the ball panel for the selection screen, and the second leaves the
        // selection screen for the single-player view.
        Run("click SelectionBack", "wait 0.6", "click SelectionBack", "wait 0.6");
        Assert.True(Active("SinglePlayerModeView"));
        Assert.False(Active("SelectionView"));

        Relaunch();
        Assert.True(DataManager.Instance.GetBallInfo(1).isBought);
        Assert.Equal(1, DataManager.Instance.SelectedBallID);
        Assert.Equal(2, DataManager.Instance.SelectedCharacterSkinID);
        Assert.Equal(1, DataManager.Instance.SelectedCharacterClothID);
        // The selected ball's texture is applied to the selection view's ball material when the
        // game loads.
        Assert.Equal("Ball1", UIManager.Instance.selectionView.materialBall.mainTexture.name);
    }

    [Fact]
    public void SettingsPagesChangeTheShotTargetAndWindSettings()
    {
        Play("Practice");
        // TouchTimeRangeX is on page 1, so after NextPage it is gone, as the next assertion
        // checks.
        Run("click ShowSettings", "set TouchTimeRangeX 0.2", "click NextPage", "set PosMultiplier 0.3");
        Assert.False(Active("TouchTimeRangeX"));
        // Three more clicks take the settings from page 2 to page 5, where the target and wind
        // controls are set.
        for (int page = 2; page < 5; page++)
            Run("click NextPage");
        Run("set MovingTarget 0", "set CornerTarget 0", "set Wind 1", "click HideSettings");

        FootballShooter shooter = FootballShooter.Instance;
        Assert.Equal(0.2f, shooter.touchTimeRange.x);
        Assert.Equal(0.3f, shooter.posMultiplier);
        // With moving and corner targets off, only stationary targets remain.
        Assert.Equal(new List<TargetType> { TargetType.STATIONARY }, TargetGenerator.instance.possibleTargetGeneration);
        Assert.True(WindManager.Instance.isUseWind);
        Assert.False(Active("SettingsView"));
    }

    [Fact]
    public void SoundTogglesSetMusicEffectsAndCrowdWhichAreKeptAcrossLaunches()
    {
        Run("click Settings", "set Music 0");
        // With music off nothing plays; turning it back on plays the menu track.
        Assert.Null(EngineHost.CurrentMusic);
        Run("set Music 1");
        Assert.Equal("UIBG", EngineHost.CurrentMusic);
        Run("set Crowd 0", "set SoundFx 0", "click MainSettingsBack");
        Play("Practice");
        ShootAt(InGoal);
        // A playing sound shows as an active object of its name, so with effects and crowd off
        // none of these appears after the shot.
        Assert.False(Active("BtnClick"));
        Assert.False(Active("Kick"));
        Assert.False(Active("Crowd"));

        Relaunch();
        Run("click Settings");
        // The screen command prints one "Name: on/off" line per toggle, and these three must be
        // among them.
        Assert.Superset(new HashSet<string> { "Music: on", "SoundFx: off", "Crowd: off" }, new HashSet<string>(Run("screen")));
        Run("set Music 0", "set Crowd 1", "set SoundFx 1", "click MainSettingsBack");
        Play("Practice");
        Run("wait 4.5");
        Assert.Null(EngineHost.CurrentMusic);
        ShootAt(InGoal);
        Assert.True(Active("BtnClick"));
        Assert.True(Active("Kick"));
        Assert.True(Active("Crowd"));
    }

    [Fact]
    public void EscapeEndsAMatchAndGoesHome()
    {
        Play("Practice");
        Run("key Escape", "wait 0.6");

        Assert.True(Active("HomeView"));
        Assert.False(Active("GamePlay"));
        Assert.Equal(GameState.NONE, GameManager.Instance.gameState);
    }

    [Fact]
    public void PlayerDataIsSavedAndLoadedOnTheNextLaunch()
    {
        PlayerData data = PlayerDataManager.Instance.playerData;
        // A new player starts at level 1.
        Assert.Equal(1, data.playerLevel);
        data.playerName = "Ace";
        data.playerLevel = 4;
        // Save writes the changes so that the relaunched game loads them.
        data.Save();
        Relaunch();

        Assert.Equal("Ace", PlayerDataManager.Instance.playerData.playerName);
        Assert.Equal(4, PlayerDataManager.Instance.playerData.playerLevel);
    }

    /// <summary>InputButtonUI (Skip) and ImageAnimation (the fireball panel) are seen in the tutorial's tests.</summary>
    [Fact]
    public void SmallComponentsDoTheirVisibleWork()
    {
        Run("wait 1");
        Text fps = GameObject.Find("Fps").GetComponent<Text>();
        Assert.Equal("50.00 FPS", fps.text);
        Assert.Equal(Color.green, fps.color);
        Assert.InRange(GameObject.Find("HomeBall").transform.eulerAngles.y, 29f, 31f); // 30 degrees a second
        Run("wait 0.2");
        Assert.InRange(Vector3.Angle(Vector3.up, GameObject.Find("HomeBallTilt").transform.localRotation * Vector3.up), 9.5f, 10.01f); // the top of its 10 degree swing

        OpenSelection("Practice");
        // SelectBall opens the ball panel, whose NextBall button must then be showing.
        Run("click SelectBall", "wait 0.6");
        Assert.True(Active("NextBall"));

        Run("click SelectionBack", "wait 0.6", "click Play", "wait 0.6");
        Football ball = FootballShooter.Instance.currentFootball;
        Transform shadow = ball.GetComponent<FootballShadow>().srShadow.transform;
        Run("swipe " + ScreenPoint(ball.transform.position) + " " + ScreenPoint(InGoal), "wait 0.8");
        // After 0.8 s the ball is in the air, so the shadow being at the ball's own height would
        // fail the next check.
        Assert.True(ball.transform.position.y > 1f);
        Vector3 ground = new Vector3(ball.transform.position.x, 0.01f, ball.transform.position.z);
        Assert.True(Vector3.Distance(ground, shadow.position) < 0.001f); // FootballShadow: on the ground below the ball
    }
}
