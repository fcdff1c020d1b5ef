/*
 * Drives GameManager through a built scene with Scene.Build and the Engine frame loop, calling the
 * methods the buttons call, and checks the tower, hero, camera, coins, sounds and effects that
 * result. Each test starts from emptied prefs with a saved Coin of 7, an emptied string table and
 * a cleared GameInit load flag, so the scene's start has to reload both. State then flows through
 * GameData.Instance and the static Modules fields, which the assertions read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DiasGames.ThirdPersonSystem;
using Game.Frame;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// What the game does in the example's scene, run as the engine and the buttons run them.
public class SceneTests
{
    readonly GameManager manager;

    public SceneTests()
    {
        PlayerPrefs.DeleteAll();
        // The 7 is the saved coin the start-up test expects and the base the climbing test adds
        // its bonus to.
        PlayerPrefs.SetInt("Coin", 7);
        // Empties the string table, so only GameInit's load can fill it.
        CTblString.Instance.LoadAsync("Data/Config.csv");
        // With the flag cleared after the table is emptied, only the scene's GameInit can fill it
        // again.
        GameInitTests.LetTablesLoadAgain();
        manager = Scene.Build();
        // One frame is run so the scene's start-up work is done before a test acts.
        Scene.RunFrames(1);
    }

    Vector3 Camera
    {
        get { return manager.containCamera.transform.position; }
    }

    void Play(int level)
    {
        GameData.Instance.LevelSelected = level;
        manager.StartNewLevel();
        Load();
    }

    // Runs frames until the loading panel hides.
    static void Load()
    {
        // The 500-frame cap ends the loop if the panel never hides, so a stuck load fails the
        // assertions that follow and the test does not hang.
        for (int frame = 0; frame < 500 && UILoadLevel.Instance.panel.activeSelf; frame++)
            Engine.RunFrame();
    }

    Text CoinEffect
    {
        // The coin text is the first child of the bonus effect and shows the last coin change
        // shown.
        get { return manager.effectBonus.transform.GetChild(0).GetComponent<Text>(); }
    }

    // Lifts the hero with an arrow item and runs frames until the lift is over.
    void LiftWithArrow()
    {
        manager.MoveArrowItem();
        // 200 frames is enough for the lift to finish: the arrow test finds controls back after 10
        // + 190 frames.
        Scene.RunFrames(200);
    }

    void AssertTower(int floorCount)
    {
        // Children in order are the first floor, one part per floor, then the roof, so floorCount
        // floors give floorCount + 2 parts.
        Transform[] parts = manager.containFloor.transform.Cast<Transform>().ToArray();
        Assert.Equal(floorCount + 2, parts.Length);
        Assert.Equal("FirstFloor", parts[0].name);
        Assert.Equal("Roof", parts[^1].name);
        ListStyleBuilding materials = manager.listMat[2].mat[0];
        // Each part must start where the one below ends: from the hero's start height, top grows
        // by each floor's height, so a part at y 10 with height 3 puts the next at 13.
        float top = manager.pointHeroStart.y;
        for (int i = 1; i < parts.Length; i++)
        {
            Floors floor = parts[i].GetComponent<Floors>();
            Assert.Equal(top, parts[i].localPosition.y);
            Assert.Equal(materials.matBuiding, floor.matBuilding[0].material);
            top += floor.height;
        }
        for (int i = 1; i <= floorCount; i++)
        {
            // parts[0] is FirstFloor, so the first middle floor is also compared with its
            // neighbour below.
            Assert.StartsWith("Floor2", parts[i].name);
            Assert.NotEqual(parts[i - 1].name, parts[i].name);
            Assert.Equal(materials.matGlass, parts[i].GetComponent<Floors>().matGlass[0].material);
        }
    }

    [Fact]
    public void SceneStartLoadsTablesAndSavedDataAndShowsTheMenu()
    {
        // The placeholder UnitName_1 would mean GameInit never reloaded the table emptied in the
        // constructor.
        Assert.NotEqual("UnitName_1", CTblStringEx.Instance.GetUnitName("1"));
        Assert.Equal(7, GameData.Instance.Coin);
        Assert.Equal(manager.containCamera.GetComponent<CameraFollower>().originPoint, Camera);
        Assert.True(manager.audioMenu.gameObject.activeSelf);
        Assert.False(manager.audioPlay.gameObject.activeSelf);
        // Before any level is played, the play music and the visible terrain come from
        // listFloors[2].
        Assert.Equal(manager.listFloors[2].background, manager.audioPlay.clip);
        Assert.True(manager.listFloors[2].terrain.gameObject.activeSelf);
        Assert.False(manager.listFloors[0].terrain.gameObject.activeSelf);
    }

    [Fact]
    public void PlayBuildsTheLevelsTowerInPlaceOfTheOldAndSpawnsTheHero()
    {
        // Console output is captured around StartNewLevel only, to find the line printed when no
        // interstitial is shown.
        TextWriter stdout = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        GameData.Instance.LevelSelected = 4;
        manager.StartNewLevel();
        Console.SetOut(stdout);
        Assert.Contains("No ad shown: interstitial 0", log.ToString());
        Assert.True(UIGamePlay.Instance.panel.activeSelf);
        // Both panels are up straight after StartNewLevel; the tower is checked only after Load
        // has run frames.
        Assert.True(UILoadLevel.Instance.panel.activeSelf);

        Load();
        AssertTower(4);
        Assert.False(UILoadLevel.Instance.panel.activeSelf);
        Assert.False(Modules.gameOver);
        Assert.Equal(manager.pointHeroStart, Modules.myHeroNow.transform.position);
        // The camera starts well above the hero and over 200 frames settles 3 above the start
        // point.
        Assert.True(Camera.y > manager.pointHeroStart.y + 10);
        Scene.RunFrames(200);
        Assert.Equal(manager.pointHeroStart.y + 3, Camera.y, 0.1f);

        // A level past Modules.maxFloor is capped at maxFloor floors. The new tower also replaces
        // the level 4 one, since AssertTower counts every child.
        Play(Modules.maxFloor + 5);
        AssertTower(Modules.maxFloor);
    }

    [Fact]
    public void AHeroSelectedThatNoHeroHasFallsBackToHeroZero()
    {
        // No hero in the scene has id 5, so Play spawns hero 0 and HeroSelected is set back to 0.
        GameData.Instance.HeroSelected = 5;
        Play(1);

        Assert.Equal(0, Modules.myHeroNow.GetComponent<Characters>().id);
        Assert.Equal(0, GameData.Instance.HeroSelected);
    }

    [Fact]
    public void HomeGoesBackToTheMenuWithoutTowerOrHero()
    {
        Play(2);
        // Entering the play scene and play music first gives the home button something to undo.
        manager.SetPlayScene();
        manager.PlayAudioPlay();
        manager.ButHomeOverClick();
        Engine.RunFrame();

        Assert.Equal("PanelPlayMenu", manager.aniScene.state);
        Assert.True(manager.audioMenu.gameObject.activeSelf);
        Assert.False(manager.audioPlay.gameObject.activeSelf);
        Assert.Equal(manager.containCamera.GetComponent<CameraFollower>().originPoint, Camera);
        Assert.Equal(0, manager.containFloor.transform.childCount);
        // Comparing with == rather than Assert.Null lets a destroyed hero count as gone, since
        // destroyed Unity objects compare equal to null.
        Assert.True(Modules.myHeroNow == null);
    }

    [Fact]
    public void ChangeCharacterTakesTheNextHeroAndWrapsToTheFirst()
    {
        manager.ChangeCharacter();
        Play(1);
        Assert.Equal(1, Modules.myHeroNow.GetComponent<Characters>().id);

        manager.ChangeCharacter();
        Assert.Equal(0, GameData.Instance.HeroSelected);
    }

    [Fact]
    public void AnArrowItemLiftsTheHeroToTheTopWithOneSpinThenGivesControlsBack()
    {
        Play(5);
        GameObject hero = Modules.myHeroNow;
        Rigidbody body = hero.GetComponent<Rigidbody>();
        // At level 5, child 6 is the roof: the first floor, five floors, then the roof. Its
        // position plus its height is the top the lift should reach.
        float roofTop = manager.containFloor.transform.GetChild(6).localPosition.y + manager.roof.GetComponent<Floors>().height;
        manager.MoveArrowItem();
        Scene.RunFrames(10);
        Assert.True(body.isKinematic && !body.useGravity && Modules.lockControll);
        Assert.All(hero.GetComponentsInChildren<MonoBehaviour>().Where(ability => !(ability is Characters) && !(ability is UnityInputManager)), ability => Assert.False(ability.enabled));
        // The hero spins at 500 degrees per second, so after 10 frames its yaw is 10 × deltaTime ×
        // 500.
        Assert.Equal(Time.deltaTime * 500 * 10, hero.transform.eulerAngles.y, 0.01f);
        Assert.Equal(new Vector2(0, 0), Modules.inputManager.Move);

        Scene.RunFrames(190);
        Assert.Equal(roofTop, hero.transform.position.y, 0.5f);
        // The lift ends at x 0 and z -4.8, and the rotation returns to zero after the spin.
        Assert.Equal((0f, -4.8f), (hero.transform.position.x, hero.transform.position.z));
        Assert.True(!body.isKinematic && body.useGravity && !Modules.lockControll);
        Assert.All(hero.GetComponentsInChildren<MonoBehaviour>(), ability => Assert.True(ability.enabled));
        Assert.Equal(Vector3.zero, hero.transform.eulerAngles);
        Assert.Equal(new Vector2(0, 1), Modules.inputManager.Move);
        Assert.True(Modules.inputManager.jumpButton.isPressed);
        CameraFollower follower = manager.containCamera.GetComponent<CameraFollower>();
        // moreSmoothTime is private, so it is read by reflection; after the lift it must be zero.
        Assert.Equal(0f, typeof(CameraFollower).GetField("moreSmoothTime", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(follower));
    }

    [Fact]
    public void ClimbingPaysCoinsForEachStepOfHeightOnceAndHeightFollowsTheCamera()
    {
        Play(5);
        LiftWithArrow();
        // Reaching the roof pays coinDistanBonus once on top of the saved 7, and the effect shows
        // it with a plus sign.
        Assert.Equal(7 + Modules.coinDistanBonus, GameData.Instance.Coin);
        Assert.Equal("+" + Modules.coinDistanBonus, CoinEffect.text);
        Assert.Equal(Camera.y - manager.containCamera.GetComponent<CameraFollower>().originPoint.y, GameData.Instance.Height, 0.01f);

        // Lifting again from the start covers heights already paid for, so no more coins are
        // added.
        Modules.myHeroNow.transform.position = manager.pointHeroStart;
        LiftWithArrow();
        Assert.Equal(7 + Modules.coinDistanBonus, GameData.Instance.Coin);
    }

    [Fact]
    public void RebornPutsTheSelectedHeroAboveItsLastJumpAndGivesThePlayBack()
    {
        // Hero 1 is selected before Play, so the respawn must use the selection rather than the
        // fallen hero.
        manager.ChangeCharacter();
        Play(3);
        GameObject fallen = Modules.myHeroNow;
        fallen.transform.parent = manager.containFloor.transform;
        fallen.transform.localPosition = new Vector3(1, 6, -4);
        // PlayAudioJump must detach the hero from the tower; where the hero stood then is where
        // the respawn goes.
        manager.PlayAudioJump();
        Assert.Null(fallen.transform.parent);
        // These lines fake a fall so reborn has each part to undo: the hero is below the tower,
        // colliders are off, the fail checker is moved, game over and locked controls are set, and
        // the camera is at its load point.
        fallen.transform.position = new Vector3(1, -10, -4);
        Modules.SetCollider(false);
        manager.checkFail.transform.position = new Vector3(0, 2, 0);
        Modules.gameOver = Modules.lockControll = true;
        manager.containCamera.GetComponent<CameraFollower>().SetPointLoad();

        manager.RebornHero();
        Scene.RunFrames(200);
        Assert.True(fallen == null);
        Assert.Equal(1, Modules.myHeroNow.GetComponent<Characters>().id);
        // The new hero appears one unit above where the hero stood at the jump, with x and z kept.
        Assert.Equal(new Vector3(1, 7, -4), Modules.myHeroNow.transform.position);
        Assert.Same(Modules.myHeroNow.GetComponent<UnityInputManager>(), Modules.inputManager);
        Assert.All(manager.containFloor.GetComponentsInChildren<Collider>(), collider => Assert.True(collider.enabled));
        // The fail checker is put back to y -5.
        Assert.Equal(new Vector3(0, -5, 0), manager.checkFail.transform.position);
        Assert.False(Modules.gameOver || Modules.lockControll);
        Assert.Equal(Modules.myHeroNow.transform.position.y + 3, Camera.y, 0.1f);
    }

    [Fact]
    public void EachSoundPlaysItsOwnClipOnItsSourceAndTheMusicSwitches()
    {
        Play(1);
        // Each entry pairs a play method with the source it must play on and the clip that source
        // must hold; most share audioSounds.
        var sounds = new List<(Action play, AudioSource source, AudioClip clip)>
        {
            (manager.PlayAudioClimb, manager.audioSounds, manager.audioClimb),
            (manager.PlayAudioJumpArrow, manager.audioSounds, manager.audioJumpArrow),
            (manager.PlayAudioWin, manager.audioSounds, manager.audioWin),
            (manager.PlayAudioLose, manager.audioSounds, manager.audioLose),
            (manager.PlayAudioBonus, manager.audioReward, manager.audioBonus),
            (manager.PlayAudioUnlock, manager.audioSounds, manager.audioUnlock),
            (manager.PlayAudioFirstStep, manager.audioSounds, manager.audioFirstStepRoof),
            (manager.PlayAudioBreakObstacle, manager.audioBreakObstacle, manager.audioObstacleBreak),
            (manager.PlayAudioClearLevel, manager.audioClearLevel, manager.audioLevelClear),
            (manager.PlayAudioOpenChest, manager.audioChestOpen, manager.audioOpenChest),
            (manager.PlayAudioSpinGear, manager.audioSpinGear, manager.audioSpining),
            (manager.PlayAudioHighScore, manager.audioHighScore, manager.audioScoreHigh),
            (manager.PlayAudioJump, manager.audioSounds, manager.audioJump),
            (manager.PlayAudioPopUp, manager.audioSounds, manager.audioPopUp),
        };
        foreach (var sound in sounds)
        {
            sound.play();
            // AudioSource.lastPlayed is the source played last, so playing on the wrong source
            // fails here even with the right clip.
            Assert.Same(sound.source, AudioSource.lastPlayed);
            Assert.Same(sound.clip, sound.source.clip);
        }
        manager.PlayAudioEffect();
        Assert.Same(manager.audioEffect, AudioSource.lastPlayed);
        // The effect clip may be any entry of listAudioEffect, so only membership is checked.
        Assert.Contains(manager.audioEffect.clip, manager.listAudioEffect);

        manager.PlayAudioPlay();
        Assert.True(manager.audioPlay.gameObject.activeSelf && !manager.audioMenu.gameObject.activeSelf);
        manager.PlayAudioMenu();
        Assert.True(manager.audioMenu.gameObject.activeSelf && !manager.audioPlay.gameObject.activeSelf);
        manager.ActiveAudioRoof(true);
        Assert.True(manager.audioRoof.gameObject.activeSelf);
        manager.ActiveAudioRoof(false);
        Assert.False(manager.audioRoof.gameObject.activeSelf);
    }

    [Fact]
    public void SceneEffectsPlayAndTheArrowAndObstacleEffectsGoAfterThreeSeconds()
    {
        manager.SetPlayScene();
        Assert.Equal("PanelPlayPlay", manager.aniScene.state);
        manager.PlayUnlockParticle();
        Assert.All(manager.particleUnlock, particle => Assert.True(particle.isPlaying));

        manager.ShowEffectArrow(new Vector3(1, 2, 3));
        manager.ShowEffectObstacle(new Vector3(4, 5, 6));
        // After 145 frames both effects are still out, listed obstacle first. After 10 more frames
        // the three seconds have passed and both are gone.
        Scene.RunFrames(145);
        Assert.Equal(new[] { (manager.effectObstacle.name, new Vector3(4, 5, 6)), (manager.effectArrow.name, new Vector3(1, 2, 3)) }, Effects());
        Scene.RunFrames(10);
        Assert.Empty(Effects());
    }

    (string, Vector3)[] Effects()
    {
        return Scene.Effects(manager).Select(effect => (effect.name, effect.transform.position)).ToArray();
    }

    [Fact]
    public void ChangeCoinShowsAGainOrASpendAndNothingWhenASpendIsRefused()
    {
        // Passing true asks for the visible effect: signed text, the CoinsBonusPlay animation and
        // the bonus clip.
        Assert.True(GameData.Instance.ChangeCoin(5, true));
        Assert.Equal("+5", CoinEffect.text);
        Assert.True(manager.effectBonus.activeSelf);
        Assert.Equal("CoinsBonusPlay", manager.effectBonus.GetComponent<Animator>().state);
        Assert.Same(manager.audioBonus, AudioSource.lastPlayed.clip);

        Assert.True(GameData.Instance.ChangeCoin(-3, true));
        Assert.Equal("-3", CoinEffect.text);

        // The effect is hidden and the climb clip played first. The refused spend must then leave
        // the effect closed, its text unchanged and the last clip still the climb.
        manager.effectBonus.SetActive(false);
        manager.PlayAudioClimb();
        Assert.False(GameData.Instance.ChangeCoin(-10, true));
        Assert.Equal("-3", CoinEffect.text);
        Assert.False(manager.effectBonus.activeSelf);
        Assert.Same(manager.audioClimb, AudioSource.lastPlayed.clip);
    }
}
