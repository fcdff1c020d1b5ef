/*
 * Drives each level: rebuilds a tower of floors step by step, spawns and respawns the hero, pays
 * coins for height climbed, runs the arrow item's scripted lift, and plays sounds and scene
 * animations. StartNewLevel shows the loader and, one second later, StartRemakeBuiding sets the
 * counters that Update passes to RunUpdateMakeBuilding. That method, once every five frames,
 * removes one old piece, then lays the base, the random floors, and the roof with the hero, and
 * finally hides the loader. Hero, game-over and control state live in Modules, shared with other
 * scripts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DiasGames.ThirdPersonSystem;
using System;
using CnControls;
using Game.Frame;



/// <summary>
/// One colour scheme: a building material and its matching glass material.
/// </summary>
[System.Serializable]
public class ListStyleBuilding
{
    public Material matBuiding, matGlass;

    public ListStyleBuilding(Material matBuidingInput, Material matGlassInput)
    {
        matBuiding = matBuidingInput;
        matGlass = matGlassInput;
    }
}

/// <summary>
/// Material schemes of one style; listMat is indexed by the same style index as listFloors, so both
/// lists must hold that index.
/// </summary>
[System.Serializable]
public class ListMaterials
{
    public List<ListStyleBuilding> mat;

    public ListMaterials(List<ListStyleBuilding> matInput)
    {
        mat = matInput;
    }
}

/// <summary>
/// Per-style assets: the floor prefabs drawn at random, the terrain shown, and the background music
/// clip.
/// </summary>
[System.Serializable]
public class ListFloors
{
    public List<GameObject> floors;
    public Transform terrain;
    public AudioClip background;

    public ListFloors(List<GameObject> floorsInput, Transform terrainInput, AudioClip backgroundInput)
    {
        floors = floorsInput;
        terrain = terrainInput;
        background = backgroundInput;
    }
}

public class GameManager : SingletonMono<GameManager>
{
    public List<GameObject> listCharacters;
    public List<ListFloors> listFloors;
    public List<ListMaterials> listMat;
    /// <summary>
    /// roof and floor are the prefabs for the top and the base. containFloor parents the built
    /// pieces, and its child order is the stacking order that GetHeightBuilding reads.
    /// </summary>
    public GameObject roof, floor, checkFail, containFloor, containCamera;

    /// <summary>
    /// Spawn point of the hero; its y is also the base height and the height assumed for any piece
    /// without a Floors component.
    /// </summary>
    public Vector3 pointHeroStart = new Vector3(0, 1, -4.8f);
    public SwipeController mySwiper;

    public AudioSource audioSounds;
    public AudioSource audioReward, audioMenu, audioPlay, audioRoof, audioEffect, audioChestOpen, audioClearLevel, audioSpinGear, audioBreakObstacle, audioHighScore;
    [HideInInspector]
    public bool firstStep = true;
    /// <summary>
    /// Frames between two building steps. With k old pieces and n floors, a build takes (k + n + 2)
    /// * 5 frames.
    /// </summary>
    private int spaceLoading = 5;
    public AudioClip audioJump, audioClimb, audioWin, audioLose, audioBonus, audioUnlock, audioPopUp, audioPopupOver, audioOpenChest, audioLevelClear, audioSpining, audioJumpArrow, audioFirstStepRoof, audioObstacleBreak, audioScoreHigh;

    public List<AudioClip> listAudioEffect;

    public GameObject effectBonus, guideFirstTime;

    /// <summary>
    /// offsetCamera holds the camera's starting y, which is subtracted to get the climbed height.
    /// The other two offsets place the camera when a rebuild begins.
    /// </summary>
    private float offsetCamera, offsetYCam = -5, offsetZCam = -20;
    private bool startCreateBuilding = false;
    /// <summary>
    /// countRunCreate counts frames since building began; totalTimeCreate is the count at which it
    /// ends; totalOldFloor is the number of pieces left from the previous level; oldIndexFloor is
    /// the last prefab drawn, or -1 for none.
    /// </summary>
    private int countRunCreate, totalTimeCreate, totalOldFloor, oldIndexFloor = -1;
    private Image processCreate;
    private Transform terrainNow;
    private int indexStyle, indexMat;

    /// <summary>
    /// Height of the hero at the last coin award, which marks where the next distance bonus starts.
    /// </summary>
    private float checkBonus;
    public Animator aniScene;
    public List<ParticleSystem> particleUnlock;

    /// <summary>
    /// State of the arrow lift: whether it runs, its target, the SmoothDamp velocity, and the
    /// degrees of spin done so far.
    /// </summary>
    private bool moveArrow;
    private Vector3 targetMove, velocity = Vector3.zero;
    float smoothTime = 0.75f;
    public GameObject effectArrow, effectObstacle;
    private float rotated;


   

    private void Awake()
    {

        // Saved data loads in Awake, so it is ready before Start reads it.
        GameData.Instance.Load();
    }

    private void Start()
    {

        // The camera's starting height becomes the zero point of GameData.Height.
        offsetCamera = containCamera.GetComponent<CameraFollower>().originPoint.y;
        containCamera.GetComponent<CameraFollower>().SetMenuCam();
        PlayAudioMenu();
        RandomTerrain();
    }
    
    
    

    private void Update()
    {
        RunUpdateMakeBuilding();
        GameData.Instance.Height = containCamera.transform.position.y - offsetCamera;
        CheckBonusDistance();
        HandleMoveItem();

    }

    /// <summary>
    /// Acts only on frames where countRunCreate is a multiple of spaceLoading and picks the phase
    /// from the count. With 3 old pieces, 4 floors and spaceLoading 5, totalTimeCreate is 45:
    /// counts 0, 5 and 10 remove the old pieces, 15 lays the base, 20 to 35 add four floors, 40
    /// places the roof and hero, and 45 ends the build.
    /// </summary>
    private void RunUpdateMakeBuilding()
    {
        if (startCreateBuilding)
        {
            if (countRunCreate % spaceLoading == 0)
            {
                if (countRunCreate < totalTimeCreate)
                {
                    
                    // Must be computed exactly as in StartRemakeBuiding, or the phase bounds stop
                    // matching totalTimeCreate.
                    int floor_num = GameData.Instance.LevelSelected;
                    if(floor_num> Modules.maxFloor)
                    {
                        floor_num = Modules.maxFloor;
                    }
                    // Removes the top piece and lowers the camera by its height, so the view stays
                    // at the top of the shrinking stack. Destroy takes effect at the end of the
                    // frame, and the next step comes frames later, so each step finds the next
                    // piece as the last child.
                    if (countRunCreate < totalOldFloor * spaceLoading)
                    {
                        
                        Floors oldObj = containFloor.transform.GetChild(containFloor.transform.childCount - 1).GetComponent<Floors>();
                        FirstFloor oldFirstObj= containFloor.transform.GetChild(containFloor.transform.childCount - 1).GetComponent<FirstFloor>();
                        float height = 0;
                        if (oldObj != null)
                            height = oldObj.height;
                        else if(oldFirstObj != null)
                            height = pointHeroStart.y;

                        containCamera.transform.position = new Vector3(containCamera.transform.position.x,
                            containCamera.transform.position.y - height, containCamera.transform.position.z);
                        Destroy(containFloor.transform.GetChild(containFloor.transform.childCount - 1).gameObject);
                    }
                    else if (countRunCreate == totalOldFloor * spaceLoading)
                    {
                        GameObject floorObj = Instantiate(floor, containFloor.transform);
                        // The base is scaled so its height equals pointHeroStart.y, the height
                        // GetHeightBuilding assumes for pieces without a Floors component.
                        floorObj.transform.localScale = new Vector3(floorObj.transform.localScale.x, pointHeroStart.y, floorObj.transform.localScale.z);
                        floorObj.transform.localPosition = Vector3.zero;

                        foreach (Renderer rd in floorObj.GetComponent<FirstFloor>().matBuilding)
                        {
                            rd.material = listMat[indexStyle].mat[indexMat].matBuiding;
                        }

                        containCamera.transform.position = new Vector3(containCamera.transform.position.x,
                            containCamera.transform.position.y + pointHeroStart.y, containCamera.transform.position.z);
                    }
                    else if (countRunCreate < (totalOldFloor + floor_num + 1) * spaceLoading)
                    {
                        float height = GetHeightBuilding();

                        // Redraws until the prefab differs from the previous one, so no two
                        // neighbouring floors repeat. With oldIndexFloor at -1, the first draw is
                        // always kept.
                        int indexFloorRD = oldIndexFloor;
                        do
                        {
                            indexFloorRD = UnityEngine.Random.Range(0, listFloors[indexStyle].floors.Count);
                        } while (indexFloorRD == oldIndexFloor);
                        oldIndexFloor = indexFloorRD;

                        GameObject floorObj = Instantiate(listFloors[indexStyle].floors[indexFloorRD], containFloor.transform);
                        floorObj.transform.localPosition = new Vector3(0, height, 0);
                        Floors newObj = floorObj.GetComponent<Floors>();
                        if (newObj != null)
                        {
                            // Raises the camera by the new floor's height to keep it level with
                            // the top.
                            containCamera.transform.position = new Vector3(containCamera.transform.position.x,
                                containCamera.transform.position.y + newObj.height, containCamera.transform.position.z);
                        }

                        foreach (Renderer rd in newObj.matBuilding)
                        {
                            rd.material = listMat[indexStyle].mat[indexMat].matBuiding;
                        }

                        foreach (Renderer rd in newObj.matGlass)
                        {
                            rd.material = listMat[indexStyle].mat[indexMat].matGlass;
                        }

                    }
                    else
                    {
                        // The roof closes the tower, and the hero is then spawned at its start
                        // point.
                        float height = GetHeightBuilding();

                        GameObject floorObj = Instantiate(roof, containFloor.transform);
                        floorObj.transform.localPosition = new Vector3(0, height, 0);

                        foreach (Renderer rd in floorObj.GetComponent<Floors>().matBuilding)
                        {
                            rd.material = listMat[indexStyle].mat[indexMat].matBuiding;
                        }
                        CreateHero();
                    }
                }
                else
                {
                    // The build is done: play resumes, the loader hides, and the camera is set to
                    // the top height plus its follow offset before the start effect runs.
                    Modules.gameOver = false;
                    startCreateBuilding = false;
                    UILoadLevel.Hide();
                    CameraFollower CF = containCamera.GetComponent<CameraFollower>();
                    containCamera.transform.position = new Vector3(CF.originPoint.x,
                            GetHeightBuilding() + CF.offset.y, CF.originPoint.z);
                    CF.SetEffectStartLevel();
                }
            }

            countRunCreate++;
        }
    }

    /// <summary>
    /// Returns the y for the next piece. That is the last child's local y plus its Floors height,
    /// or plus pointHeroStart.y when it has no Floors; an empty container gives pointHeroStart.y. A
    /// base at 0 gives 1, and a floor of height 3 placed at 1 gives 4.
    /// </summary>
    float GetHeightBuilding()
    {
        float height = pointHeroStart.y;
        if (containFloor.transform.childCount > 0)
        {
            Transform lastObj = containFloor.transform.GetChild(containFloor.transform.childCount - 1);
            Floors lastFloor = lastObj.GetComponent<Floors>();
            float highObj = pointHeroStart.y;

            if (lastFloor != null)
            {
                highObj = lastFloor.height;
            }
            height = lastObj.localPosition.y + highObj;
        }
        return height;
    }

    public void StartNewLevel()
    {
        AdvertisementMgr.Instance.ShowInterstitialAd(0);

        UIGamePlay.Show();
        ActiveAudioRoof(false);
        PlayAudioMenu();



        // gameOver stays true through the build until RunUpdateMakeBuilding clears it. Invoke
        // calls by name, so the string must match the method name.
        Modules.gameOver = true;
        UILoadLevel.Show();

        Invoke("StartRemakeBuiding", 1);
    }

    /// <summary>
    /// Sets up the rebuild that RunUpdateMakeBuilding then carries out. Old pieces are counted here
    /// and removed there, one per step.
    /// </summary>
    void StartRemakeBuiding()
    {
        oldIndexFloor = -1;
        // The camera starts 8 above the current top, moved by offsetYCam and offsetZCam. The
        // removals and additions that follow shift it from there.
        float height = GetHeightBuilding() + 8;
        containCamera.GetComponent<CameraFollower>().SetPointLoad();
        containCamera.transform.position = new Vector3(containCamera.transform.position.x, height + offsetYCam, containCamera.transform.position.z + offsetZCam);
        startCreateBuilding = true;
        RandomTerrain();
        indexMat = UnityEngine.Random.Range(0, listMat[indexStyle].mat.Count);

        countRunCreate = 0;
        totalOldFloor = containFloor.transform.childCount;
        int floor_num = GameData.Instance.LevelSelected;
        if (floor_num > Modules.maxFloor)
        {
            floor_num = Modules.maxFloor;
        }
        // The two extra steps are one for the base and one for the roof and hero. The step at
        // totalTimeCreate itself ends the build.
        totalTimeCreate = (totalOldFloor + floor_num + 2) * spaceLoading;

        if (Modules.myHeroNow != null)
            Destroy(Modules.myHeroNow);



    }

    /// <summary>
    /// Sets the style to index 2, switches the play music to that style's clip, and shows only its
    /// terrain, hiding the one shown before.
    /// </summary>
    void RandomTerrain()
    {
        indexStyle = 2;
        audioPlay.clip = listFloors[indexStyle].background;
        if (terrainNow != null)
        {
            terrainNow.gameObject.SetActive(false);
        }
        terrainNow = listFloors[indexStyle].terrain;
        terrainNow.gameObject.SetActive(true);
    }

    /// <summary>
    /// Spawns the prefab whose Characters id equals HeroSelected at pointHeroStart, replacing any
    /// current hero, and sets the bonus mark to the start height.
    /// </summary>
    public void CreateHero()
    {
        for (int i = 0; i < listCharacters.Count; i++)
        {
            if (listCharacters[i].GetComponent<Characters>().id == GameData.Instance.HeroSelected)
            {
                if (Modules.myHeroNow != null)
                    Destroy(Modules.myHeroNow);

                Modules.myHeroNow = Instantiate(listCharacters[i], pointHeroStart, Quaternion.identity);
                Modules.myHeroNow.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
                checkBonus = pointHeroStart.y;
                break;
            }
        }



        // If no hero exists after the search, the selection falls back to 0 and the first prefab
        // is used; this reset is not saved here.
        if (Modules.myHeroNow == null)
        {
            GameData.Instance.HeroSelected = 0;
            if (Modules.myHeroNow != null)
                Destroy(Modules.myHeroNow);

            Modules.myHeroNow = Instantiate(listCharacters[0], pointHeroStart, Quaternion.identity);
            Modules.myHeroNow.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
            checkBonus = pointHeroStart.y;
        }



        // The input manager is looked up after each spawn, and firstStep and the fail check are
        // reset for the new run.
        Modules.inputManager = FindObjectOfType<UnityInputManager>();
        firstStep = true;
        checkFail.GetComponent<CheckFail>().ResetPoint();

    }

    /// <summary>
    /// Respawns the selected hero at Modules.pointBeforeHero, which PlayAudioJump sets one unit
    /// above the hero at each jump, then restores colliders, control and camera following. The
    /// bonus mark is kept, so height already paid for is not paid again.
    /// </summary>
    public void RebornHero()
    {
        checkFail.GetComponent<CheckFail>().ResetPoint();
        Modules.SetCollider(true);
        for (int i = 0; i < listCharacters.Count; i++)
        {
            if (listCharacters[i].GetComponent<Characters>().id == GameData.Instance.HeroSelected)
            {
                if (Modules.myHeroNow != null)
                    Destroy(Modules.myHeroNow);

                Modules.myHeroNow = Instantiate(listCharacters[i], Modules.pointBeforeHero, Quaternion.identity);
                Modules.myHeroNow.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
                break;
            }
        }

        Modules.inputManager = FindObjectOfType<UnityInputManager>();



        Modules.gameOver = false;
        Modules.lockControll = false;

        containCamera.GetComponent<CameraFollower>().UnlockFollower();



    }

    /// <summary>
    /// Pays Modules.coinDistanBonus each time the hero rises distanBonus above the mark, then moves
    /// the mark to the hero's height. With distanBonus 10 and mark 1, reaching 11.2 pays once and
    /// sets the mark to 11.2; falling does not lower it.
    /// </summary>
    void CheckBonusDistance()
    {
        if (Modules.myHeroNow == null)
            return;

        if (Modules.myHeroNow.transform.position.y - checkBonus >= Modules.distanBonus)
        {
            checkBonus = Modules.myHeroNow.transform.position.y;
            GameData.Instance.ChangeCoin(Modules.coinDistanBonus, true);
        }
    }

    /// <summary>
    /// Returns to the menu and clears the whole tower and the hero, so the next rebuild counts no
    /// old pieces.
    /// </summary>
    public void ButHomeOverClick()
    {
        Modules.indexScene = 0;
        SetMenuScene();



        ActiveAudioRoof(false);
        foreach (Transform item in containFloor.transform)
        {
            Destroy(item.gameObject);
        }
        if (Modules.myHeroNow != null)
            Destroy(Modules.myHeroNow);
    }

    public void PlayAudioClimb()
    {
        audioSounds.clip = audioClimb;
        audioSounds.Play();
    }

    /// <summary>
    /// Besides the sound, detaches the hero from any parent and records the respawn point that
    /// RebornHero uses.
    /// </summary>
    public void PlayAudioJump()
    {
        audioSounds.clip = audioJump;
        audioSounds.Play();

        Modules.myHeroNow.transform.parent = null;
        Modules.pointBeforeHero = new Vector3(Modules.myHeroNow.transform.position.x, Modules.myHeroNow.transform.position.y + 1, Modules.myHeroNow.transform.position.z);
    }

    public void PlayAudioJumpArrow()
    {
        audioSounds.clip = audioJumpArrow;
        audioSounds.Play();
    }

    public void PlayAudioWin()
    {
        audioSounds.clip = audioWin;
        audioSounds.Play();
    }

    public void PlayAudioLose()
    {
        audioSounds.clip = audioLose;
        audioSounds.Play();
    }

    public void PlayAudioBonus()
    {
        audioReward.clip = audioBonus;
        audioReward.Play();
    }

    public void PlayAudioUnlock()
    {
        audioSounds.clip = audioUnlock;
        audioSounds.Play();
    }

    public void PlayAudioFirstStep()
    {
        audioSounds.clip = audioFirstStepRoof;
        audioSounds.Play();
    }

    public void PlayAudioBreakObstacle()
    {
        audioBreakObstacle.clip = audioObstacleBreak;
        audioBreakObstacle.Play();
    }

    public void PlayAudioClearLevel()
    {
        audioClearLevel.clip = audioLevelClear;
        audioClearLevel.Play();
    }

    public void PlayAudioOpenChest()
    {
        audioChestOpen.clip = audioOpenChest;
        audioChestOpen.Play();
    }

    public void PlayAudioSpinGear()
    {
        audioSpinGear.clip = audioSpining;
        audioSpinGear.Play();
    }

    public void PlayAudioHighScore()
    {
        audioHighScore.clip = audioScoreHigh;
        audioHighScore.Play();
    }

    public void PlayAudioPopUp()
    {
        audioSounds.clip = audioPopUp;
        audioSounds.Play();
    }

    /// <summary>
    /// Plays a random clip from listAudioEffect, so the list must not be empty.
    /// </summary>
    public void PlayAudioEffect()
    {
        audioEffect.clip = listAudioEffect[UnityEngine.Random.Range(0, listAudioEffect.Count)];
        audioEffect.Play();
    }

    /// <summary>
    /// Cycles the selection through every prefab index and wraps to 0. It neither saves nor checks
    /// unlocks.
    /// </summary>
    public void ChangeCharacter()
    {
        GameData.Instance.HeroSelected++;
        if (GameData.Instance.HeroSelected >= listCharacters.Count)
        {
            GameData.Instance.HeroSelected = 0;
        }
    }

    public void SetPlayScene()
    {
        aniScene.Play("PanelPlayPlay");
    }

    /// <summary>
    /// Swaps which music object is active, changing only what is not already in the wanted state;
    /// PlayAudioMenu does the reverse.
    /// </summary>
    public void PlayAudioPlay()
    {
        if (audioMenu.gameObject.activeSelf)
            audioMenu.gameObject.SetActive(false);
        if (!audioPlay.gameObject.activeSelf)
            audioPlay.gameObject.SetActive(true);
    }

    public void SetMenuScene()
    {
        aniScene.Play("PanelPlayMenu");
        PlayAudioMenu();
        containCamera.GetComponent<CameraFollower>().SetMenuCam();
    }

    public void PlayAudioMenu()
    {
        if (!audioMenu.gameObject.activeSelf)
            audioMenu.gameObject.SetActive(true);
        if (audioPlay.gameObject.activeSelf)
            audioPlay.gameObject.SetActive(false);
    }

    public void ActiveAudioRoof(bool play)
    {
        audioRoof.gameObject.SetActive(play);
    }

    public void PlayUnlockParticle()
    {
        foreach (ParticleSystem ps in particleUnlock)
        {
            ps.Play();
        }
    }

    /// <summary>
    /// Effect instances here and in ShowEffectObstacle are destroyed after 3 seconds.
    /// </summary>
    public void ShowEffectArrow(Vector3 point)
    {
        GameObject obj = Instantiate(effectArrow, point, Quaternion.identity);
        Destroy(obj, 3);
    }

    public void ShowEffectObstacle(Vector3 point)
    {
        GameObject obj = Instantiate(effectObstacle, point, Quaternion.identity);
        Destroy(obj, 3);
    }

    /// <summary>
    /// Starts the arrow lift. The hero is detached and made kinematic without gravity, then
    /// released from a ladder when typeHold is 0 or from a climbing hold when it is 1. All movement
    /// abilities are disabled and control is locked, so they cannot act against the scripted move.
    /// The target keeps the hero's x and z at the tower's top height, and HandleMoveItem moves it
    /// there.
    /// </summary>
    public void MoveArrowItem()
    {
        Modules.myHeroNow.transform.parent = null;

        Modules.myHeroNow.GetComponent<Rigidbody>().useGravity = false;
        Modules.myHeroNow.GetComponent<Rigidbody>().isKinematic = true;

        if (Modules.typeHold == 0)
            Modules.myHeroNow.GetComponent<DiasGames.ThirdPersonSystem.ClimbingSystem.ClimbLadderAbility>().SetLeaveObject();
        Modules.myHeroNow.GetComponent<DiasGames.ThirdPersonSystem.ClimbingSystem.ClimbLadderAbility>().enabled = false;


        if (Modules.typeHold == 1)
            Modules.myHeroNow.GetComponent<DiasGames.ThirdPersonSystem.ClimbingSystem.ClimbingAbility>().SetLeaveObject();
        Modules.myHeroNow.GetComponent<DiasGames.ThirdPersonSystem.ClimbingSystem.ClimbingAbility>().enabled = false;

        Modules.myHeroNow.GetComponent<DiasGames.ThirdPersonSystem.JumpAbility>().enabled = false;
        Modules.myHeroNow.GetComponent<DiasGames.ThirdPersonSystem.FallAbility>().enabled = false;
        Modules.myHeroNow.GetComponent<DiasGames.ThirdPersonSystem.Locomotion>().enabled = false;
        Modules.myHeroNow.GetComponent<DiasGames.ThirdPersonSystem.ThirdPersonSystem>().enabled = false;
        Modules.lockControll = true;
        moveArrow = true;

        targetMove = new Vector3(Modules.myHeroNow.transform.position.x, GetHeightBuilding(), Modules.myHeroNow.transform.position.z);
        // The camera's smooth time is changed for the lift and set back with 0 when the hero
        // arrives.
        containCamera.GetComponent<CameraFollower>().SetMoreSmoothTime(-0.3f);
        Modules.inputManager.Move = new Vector2(0f, 0f);
        PlayAudioJumpArrow();

        rotated = 0;
    }

    /// <summary>
    /// Each frame during the lift, eases the hero toward the target with SmoothDamp at a 0.75
    /// second smooth time. It also spins the hero at 500 degrees per second until 360 is passed,
    /// about 0.72 seconds.
    /// </summary>
    void HandleMoveItem()
    {
        if (!moveArrow)
            return;

        Modules.myHeroNow.transform.position = Vector3.SmoothDamp(Modules.myHeroNow.transform.position, targetMove, ref velocity, smoothTime);

        if (rotated < 360)
        {
            // The last step can pass 360 slightly, for example 358 plus 8; the angle is set back
            // to zero on arrival.
            rotated += Time.deltaTime * 500;
            Modules.myHeroNow.transform.eulerAngles = new Vector3(0, rotated, 0);
        }
        

        // Within 0.5 units of the target, physics, abilities and control come back, and the
        // climbing hold is released. Forward input and the jump button state are then set, and the
        // camera smooth time is restored.
        if (Vector3.Distance(Modules.myHeroNow.transform.position, targetMove) <= 0.5f)
        {
            moveArrow = false;
            Modules.myHeroNow.GetComponent<Rigidbody>().useGravity = true;
            Modules.myHeroNow.GetComponent<Rigidbody>().isKinematic = false;

            Modules.myHeroNow.GetComponent<DiasGames.ThirdPersonSystem.ClimbingSystem.ClimbLadderAbility>().enabled = true;
            Modules.myHeroNow.GetComponent<DiasGames.ThirdPersonSystem.ClimbingSystem.ClimbingAbility>().enabled = true;

            Modules.myHeroNow.GetComponent<DiasGames.ThirdPersonSystem.JumpAbility>().enabled = true;
            Modules.myHeroNow.GetComponent<DiasGames.ThirdPersonSystem.FallAbility>().enabled = true;
            Modules.myHeroNow.GetComponent<DiasGames.ThirdPersonSystem.Locomotion>().enabled = true;
            Modules.myHeroNow.GetComponent<DiasGames.ThirdPersonSystem.ThirdPersonSystem>().enabled = true;
            Modules.lockControll = false;
            Modules.myHeroNow.GetComponent<DiasGames.ThirdPersonSystem.ClimbingSystem.ClimbingAbility>().SetLeaveObject();
            Modules.inputManager.Move = new Vector2(0f, 1f);
            Modules.inputManager.jumpButton.SetButtonState(true, false, true);
            containCamera.GetComponent<CameraFollower>().SetMoreSmoothTime(0);
            Modules.myHeroNow.transform.eulerAngles = Vector3.zero;

        }
    }
}
