// The game's scene, built in code as the engine would load it: the objects it holds, with
// GameManager's fields set as the scene sets them. Art, sounds and materials are blank
// placeholders named after their fields; prefabs are kept under an inactive holder.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DiasGames.ThirdPersonSystem;
using DiasGames.ThirdPersonSystem.ClimbingSystem;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Holder of the prefab originals; it is inactive, so frames and FindObjectsOfType skip its
    /// children, while an Instantiate copy leaves the holder and can run.
    /// </summary>
    static Transform prefabs;

    public static GameManager Build()
    {
        Engine.LoadScene();
        prefabs = Inactive("Prefabs").transform;
        // GameInit is created before GameManager, so its Awake runs first, and each frame its
        // Start and Update also come first, since objects run in creation order.
        Make("GameInit", null).AddComponent<GameInit>();

        // AddComponent calls Awake at once, so GameManager's Awake runs before any field below is
        // set.
        GameManager manager = Make("GameManager", null).AddComponent<GameManager>();
        manager.listCharacters = new List<GameObject> { Hero(0), Hero(1) };
        manager.listFloors = new List<ListFloors>();
        manager.listMat = new List<ListMaterials>();
        // Three styles, each with an inactive terrain, two glazed floor prefabs of heights 3 and
        // 4, a background clip and one building/glass material pair; e.g. style 1 gives Terrain1,
        // Floor1A, Floor1B and background1.
        for (int style = 0; style < 3; style++)
        {
            GameObject terrain = Inactive("Terrain" + style);
            List<GameObject> floors = new List<GameObject> { Floor("Floor" + style + "A", 3, true), Floor("Floor" + style + "B", 4, true) };
            manager.listFloors.Add(new ListFloors(floors, terrain.transform, new AudioClip { name = "background" + style }));
            ListStyleBuilding materials = new ListStyleBuilding(new Material { name = "matBuiding" + style }, new Material { name = "matGlass" + style });
            manager.listMat.Add(new ListMaterials(new List<ListStyleBuilding> { materials }));
        }
        // The first floor has a collider and a FirstFloor with one building renderer, but no
        // Floors component and so no height.
        manager.floor = Make("FirstFloor", prefabs);
        manager.floor.AddComponent<Collider>();
        manager.floor.AddComponent<FirstFloor>().matBuilding = new List<Renderer> { Make("Building", manager.floor.transform).AddComponent<Renderer>() };
        // The roof is a floor of height 2 with no glass renderers.
        manager.roof = Floor("Roof", 2, false);

        manager.checkFail = Make("CheckFail", null);
        // CheckFail keeps this y of -5 as its start point when its Start runs on the first frame,
        // and ResetPoint returns it there.
        manager.checkFail.transform.position = new Vector3(0, -5, 0);
        manager.checkFail.AddComponent<CheckFail>();
        manager.containFloor = Make("ContainFloor", null);
        manager.containCamera = Make("Camera", null);
        CameraFollower follower = manager.containCamera.AddComponent<CameraFollower>();
        // Following only moves the camera's y, to the hero's y plus 3; x and z stay at
        // originPoint's 0 and -20.
        follower.originPoint = new Vector3(0, 4, -20);
        follower.offset = new Vector3(0, 3, 0);

        // Every public AudioSource field gets its own object and every AudioClip field a blank
        // clip, each named after the field, so the status reports sounds by field name.
        foreach (FieldInfo field in typeof(GameManager).GetFields())
        {
            if (field.FieldType == typeof(AudioSource))
                field.SetValue(manager, Make(field.Name, null).AddComponent<AudioSource>());
            else if (field.FieldType == typeof(AudioClip))
                field.SetValue(manager, new AudioClip { name = field.Name });
        }
        manager.listAudioEffect = new List<AudioClip> { new AudioClip { name = "effect0" }, new AudioClip { name = "effect1" } };

        // The coin effect starts inactive and holds a Text as its first child, which Status reads.
        manager.effectBonus = Inactive("EffectBonus");
        manager.effectBonus.AddComponent<Animator>();
        Make("Text", manager.effectBonus.transform).AddComponent<Text>();
        manager.aniScene = Make("Scene", null).AddComponent<Animator>();
        manager.particleUnlock = new List<ParticleSystem> { Make("Particle0", null).AddComponent<ParticleSystem>(), Make("Particle1", null).AddComponent<ParticleSystem>() };
        // Effect prefabs sit under the holder; Effects finds their copies by the same name, since
        // copies keep the name.
        manager.effectArrow = Make("EffectArrow", prefabs);
        manager.effectObstacle = Make("EffectObstacle", prefabs);
        manager.mySwiper = Make("Swiper", null).AddComponent<SwipeController>();

        // Both panels start hidden; UILoadLevel and UIGamePlay reach them through their Instance.
        Make("UILoadLevel", null).AddComponent<UILoadLevel>().panel = Inactive("LoadingPanel");
        Make("UIGamePlay", null).AddComponent<UIGamePlay>().panel = Inactive("GamePlayPanel");
        return manager;
    }

    public static void RunFrames(int count)
    {
        // A count below 1 runs no frame.
        for (int i = 0; i < count; i++)
            Engine.RunFrame();
    }

    // The arrow and obstacle effects now in the scene, newest first.
    public static GameObject[] Effects(GameManager manager)
    {
        // Matching by name would also hit the prefab originals, but they sit under the inactive
        // holder and are filtered out, so only copies are returned.
        return Object.FindObjectsOfType<Transform>().Select(part => part.gameObject)
            .Where(effect => effect.name == manager.effectArrow.name || effect.name == manager.effectObstacle.name).ToArray();
    }

    static GameObject Make(string name, Transform parent)
    {
        GameObject obj = new GameObject(name);
        // Setting the parent through the property also lists the object among the parent's
        // children; null leaves it at the root.
        obj.transform.parent = parent;
        return obj;
    }

    static GameObject Hero(int id)
    {
        // Each hero prefab gets a Characters id equal to its index in listCharacters, a Rigidbody,
        // the controller behaviours and an input manager.
        GameObject hero = Make("Hero" + id, prefabs);
        hero.AddComponent<Characters>().id = id;
        hero.AddComponent<Rigidbody>();
        hero.AddComponent<ThirdPersonSystem>();
        hero.AddComponent<Locomotion>();
        hero.AddComponent<JumpAbility>();
        hero.AddComponent<FallAbility>();
        hero.AddComponent<ClimbLadderAbility>();
        hero.AddComponent<ClimbingAbility>();
        hero.AddComponent<UnityInputManager>();
        return hero;
    }

    /// <summary>
    /// The height goes on the Floors component; glass adds a second renderer child beside the
    /// building one.
    /// </summary>
    static GameObject Floor(string name, float height, bool glass)
    {
        GameObject floor = Make(name, prefabs);
        floor.AddComponent<Collider>();
        Floors floors = floor.AddComponent<Floors>();
        floors.height = height;
        floors.matBuilding = new List<Renderer> { Make("Building", floor.transform).AddComponent<Renderer>() };
        floors.matGlass = new List<Renderer>();
        if (glass)
            floors.matGlass.Add(Make("Glass", floor.transform).AddComponent<Renderer>());
        return floor;
    }

    /// <summary>
    /// Deactivated before any component is added, so no frame runs its behaviours until it is
    /// shown.
    /// </summary>
    static GameObject Inactive(string name)
    {
        GameObject obj = Make(name, null);
        obj.SetActive(false);
        return obj;
    }
}
