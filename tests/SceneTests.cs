using System;
using System.IO;
using System.Linq;
using Game.Frame;
using UnityEngine;
using Xunit;

// The menu and level jobs in the example's scene, run as the engine and the buttons run them.
public class SceneTests
{
    readonly GameManager manager;

    public SceneTests()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("Coin", 7);
        // Empties the string table, so only GameInit's load can fill it.
        CTblString.Instance.LoadAsync("Data/Config.csv");
        GameInitTests.LetTablesLoadAgain();
        manager = Scene.Build();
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
        for (int frame = 0; frame < 500 && UILoadLevel.Instance.panel.activeSelf; frame++)
            Engine.RunFrame();
    }

    void AssertTower(int floorCount)
    {
        Transform[] parts = manager.containFloor.transform.Cast<Transform>().ToArray();
        Assert.Equal(floorCount + 2, parts.Length);
        Assert.Equal("FirstFloor", parts[0].name);
        Assert.Equal("Roof", parts[^1].name);
        ListStyleBuilding materials = manager.listMat[2].mat[0];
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
            Assert.StartsWith("Floor2", parts[i].name);
            Assert.NotEqual(parts[i - 1].name, parts[i].name);
            Assert.Equal(materials.matGlass, parts[i].GetComponent<Floors>().matGlass[0].material);
        }
    }

    [Fact]
    public void SceneStartLoadsTablesAndSavedDataAndShowsTheMenu()
    {
        Assert.NotEqual("UnitName_1", CTblStringEx.Instance.GetUnitName("1"));
        Assert.Equal(7, GameData.Instance.Coin);
        Assert.Equal(manager.containCamera.GetComponent<CameraFollower>().originPoint, Camera);
        Assert.True(manager.audioMenu.gameObject.activeSelf);
        Assert.False(manager.audioPlay.gameObject.activeSelf);
        Assert.Equal(manager.listFloors[2].background, manager.audioPlay.clip);
        Assert.True(manager.listFloors[2].terrain.gameObject.activeSelf);
        Assert.False(manager.listFloors[0].terrain.gameObject.activeSelf);
    }

    [Fact]
    public void PlayBuildsTheLevelsTowerInPlaceOfTheOldAndSpawnsTheHero()
    {
        TextWriter stdout = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetOut(log);
        GameData.Instance.LevelSelected = 4;
        manager.StartNewLevel();
        Console.SetOut(stdout);
        Assert.Contains("No ad shown: interstitial 0", log.ToString());
        Assert.True(UIGamePlay.Instance.panel.activeSelf);
        Assert.True(UILoadLevel.Instance.panel.activeSelf);

        Load();
        AssertTower(4);
        Assert.False(UILoadLevel.Instance.panel.activeSelf);
        Assert.False(Modules.gameOver);
        Assert.Equal(manager.pointHeroStart, Modules.myHeroNow.transform.position);
        Assert.True(Camera.y > manager.pointHeroStart.y + 10);
        Scene.RunFrames(200);
        Assert.Equal(manager.pointHeroStart.y + 3, Camera.y, 0.1f);

        Play(Modules.maxFloor + 5);
        AssertTower(Modules.maxFloor);
    }

    [Fact]
    public void AHeroSelectedThatNoHeroHasFallsBackToHeroZero()
    {
        GameData.Instance.HeroSelected = 5;
        Play(1);

        Assert.Equal(0, Modules.myHeroNow.GetComponent<Characters>().id);
        Assert.Equal(0, GameData.Instance.HeroSelected);
    }

    [Fact]
    public void HomeGoesBackToTheMenuWithoutTowerOrHero()
    {
        Play(2);
        manager.SetPlayScene();
        manager.PlayAudioPlay();
        manager.ButHomeOverClick();
        Engine.RunFrame();

        Assert.Equal("PanelPlayMenu", manager.aniScene.state);
        Assert.True(manager.audioMenu.gameObject.activeSelf);
        Assert.False(manager.audioPlay.gameObject.activeSelf);
        Assert.Equal(manager.containCamera.GetComponent<CameraFollower>().originPoint, Camera);
        Assert.Equal(0, manager.containFloor.transform.childCount);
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
}
