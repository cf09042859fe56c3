// The start: plays Unity's part for the boot and base scenes (their objects and prefabs, built in code), then runs the frame loop.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Additional.Joystick_Pack.Scripts.Joysticks;
using Cinemachine;
using CodeBase.CommonCode;
using CodeBase.CommonCode.Infrastructure;
using CodeBase.Effects;
using CodeBase.Game.Infrastructure;
using CodeBase.PlayerCode;
using CodeBase.ResourceCode;
using CodeBase.ShopCode;
using CodeBase.Technologies;
using CodeBase.Tutorial;
using CodeBase.UserInterface;
using CodeBase.WorldCode;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;

internal static class Program
{
    /// <summary>
    /// Fixed step per simulated frame in seconds. With the default 5 seconds the loop runs
    /// Math.Round(5 / 0.02) = 250 frames, and a status line prints every Math.Round(1 / 0.02) = 50
    /// frames, which is once per simulated second.
    /// </summary>
    private const float FrameTime = 0.02f;

    /// <summary>
    /// Parent of every prefab made through Prefab. It is assigned at the start of Main, so Prefab
    /// must not be called before that.
    /// </summary>
    private static GameObject assets;

    /// <summary>
    /// Arguments: seconds to play (5), the joystick direction to hold as x and y (0 1), the save folder (./save).
    /// </summary>
    private static void Main(string[] _args)
    {
        // Seeds Unity's random generator with a fixed value, so the random values drawn during a
        // run are the same from run to run.
        UnityEngine.Random.InitState(0);
        // Parses argument _index as an invariant-culture float, so "0.5" reads the same in any
        // locale. A missing argument gives the default, and a malformed one throws from
        // float.Parse.
        float Argument(int _index, float _default) => _args.Length > _index ? float.Parse(_args[_index], CultureInfo.InvariantCulture) : _default;
        float seconds = Argument(0, 5f);
        // With no arguments the held direction is (0, 1): the drag below moves the finger straight
        // up, and Joystick.Direction maps that to +z on the ground.
        var direction = new Vector2(Argument(1, 0f), Argument(2, 1f));
        // A fourth argument is used as the save folder exactly as given; otherwise the folder is
        // "save" under the working directory.
        Application.persistentDataPath = _args.Length > 3 ? _args[3] : Path.Combine(Directory.GetCurrentDirectory(), "save");

        // Prefabs and assets live under an inactive holder outside every scene, as asset files would.
        assets = new GameObject("Assets");
        assets.SetActive(false);
        // Keeps the holder alive across scene loads, so prefabs made once stay usable by every
        // scene built later.
        Object.DontDestroyOnLoad(assets);

        var tutorialStorage = ScriptableObject.CreateInstance<TutorialStorage>();
        // Set takes the target and then alternating field names and values; here it fills the
        // storage's tutorial list with one default step.
        Set(tutorialStorage, "tutorial", new List<TutorialStep> { new TutorialStep() });
        var technologyStorage = ScriptableObject.CreateInstance<TechnologyStorage>();
        // Backpack rises by 10 per level and SpeedSupplyMaterials by 0.5 per level; Technology
        // turns these into linear curves.
        Set(technologyStorage, "technologies", new List<TechnologyUnit> { Technology(TechnologyType.Backpack, 10f), Technology(TechnologyType.SpeedSupplyMaterials, 0.5f) });
        var resourcesStorage = ScriptableObject.CreateInstance<ResourcesStorage>();
        var material = new Resource();
        // Resource is a plain object, so its fields are set through Set directly. Its mover
        // component is added to a new RedMaterial prefab under the asset holder.
        Set(material, "GetResourceType", ResourceType.RedMaterial, "ConcreteResourceMover", Add<ResourceMover>(Prefab("RedMaterial")));
        Set(resourcesStorage, "resources", new List<Resource> { material });

        // The boot scene: the player's storage with the profile a first start plays, the manager and the loader's context.
        GameObject playerObject = Root("Player");
        var profile = new Player { IsActive = true, Parameters = new PlayerParameters { MovingSpeed = 5f, RotationSpeed = 10f, GearAnimationCorrector = 1f } };
        profile.AddResource(ResourceType.Money, 10);
        // StorageTech is listed twice, so AddUpgradeTechnology is called for it twice; the profile
        // decides what a repeated upgrade does.
        foreach (TechnologyType technology in new[] { TechnologyType.Backpack, TechnologyType.StorageTech, TechnologyType.StorageTech, TechnologyType.SpeedSupplyMaterials })
        {
            profile.AddUpgradeTechnology(technology);
        }
        // The player object's own transform serves as the assembly point. This one PlayerStorage
        // is shared by GameManager, the tutorial, the hero and the base scene's storage.
        var playerStorage = Add<PlayerStorage>(playerObject, "player", profile, "tutorialStorage", tutorialStorage, "assemblyPoint", playerObject.transform);
        Add<GameManager>(Root("GameManager"), "playerStorageSO", playerStorage);

        GameObject loader = Prefab("SceneLoader");
        GameObject curtain = Child(loader, "LoadingCurtain");
        // The Slider is created before the curtain's fields are set, so LoadingCurtain.Progress
        // has a bar to read and write. SceneLoader then receives that same curtain.
        Add<LoadingCurtain>(curtain, "progressBar", curtain.AddComponent<Slider>());
        Add<SceneLoader>(loader, "loadingScreen", curtain.GetComponent<LoadingCurtain>());
        GameObject ui = Prefab("UI", typeof(UIHandler));
        GameObject cameraPrefab = Prefab("Camera");
        // A main camera with a Cinemachine brain plus three virtual cameras, each a child of the
        // camera prefab, passed into CameraController by field name.
        Add<CameraController>(cameraPrefab, "GetMainCamera", Child(cameraPrefab, "Main Camera", typeof(Camera), typeof(CinemachineBrain)).GetComponent<Camera>(),
            "playerCamera", VirtualCamera(cameraPrefab, "PlayerCamera"), "otherUnitCamera", VirtualCamera(cameraPrefab, "OtherCamera"),
            "productionTableCamera", VirtualCamera(cameraPrefab, "ProductionCamera"));
        GameObject joy = Prefab("Joystick", typeof(Canvas), typeof(Image));
        GameObject stick = Child(joy, "FloatingJoystick", typeof(RectTransform));
        GameObject background = Child(stick, "Background", typeof(RectTransform));
        // A 200 by 200 background gives a joystick radius of 100 per axis. The later drag of 100
        // units along a unit direction therefore lands on the rim: from (540, 960) to (540, 1060)
        // gives input (0, 1), with magnitude exactly 1, so it is not cut.
        background.GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 200f);
        Add<FloatingJoystick>(stick, "background", background.GetComponent<RectTransform>(), "handle", Child(background, "Handle", typeof(RectTransform)).GetComponent<RectTransform>());
        // The same Image is passed for both joyImage and canvasImage.
        Add<JoyPanelController>(joy, "joyCanvas", joy.GetComponent<Canvas>(), "joyImage", joy.GetComponent<Image>(), "canvasImage", joy.GetComponent<Image>());
        GameObject tutorial = Prefab("Tutorial");
        Add<TutorialSystem>(tutorial, "playerStorage", playerStorage);
        GameObject metric = Prefab("Metric", typeof(RectTransform));
        Add<MetricController>(metric, "safeAreaPanel", metric.GetComponent<RectTransform>());

        GameObject projectContext = Root("ProjectContext");
        // The project-wide installer gets every boot prefab by field name; the context itself
        // stays inactive until just before the boot scene runs.
        projectContext.AddComponent<ProjectContext>().Installers = new List<MonoInstaller>
        {
            Add<BootstrapInstaller>(projectContext, "sceneLoaderPrefab", loader, "uiPrefab", ui, "cameraPrefab", cameraPrefab,
                "joyPrefab", joy, "tutorialPrefab", tutorial, "metricPrefab", metric)
        };
        GameObject bootContext = Root("SceneContext");
        // The boot scene's context installs only the LoaderInstaller.
        bootContext.AddComponent<SceneContext>().Installers = new List<MonoInstaller> { bootContext.AddComponent<LoaderInstaller>() };

        // The hero prefab and the base scene's builder.
        GameObject hero = Prefab("Hero", typeof(CharacterController));
        GameObject heroBody = Child(hero, "Body", typeof(Animator));
        GameObject tower = Child(hero, "CargoTower", typeof(Animator));
        // One case prefab for each of the five item types, each a StorageUnit with its Type set;
        // the cargo tower gets them as its unit templates.
        var cases = new List<StorageUnit>();
        foreach (ItemType itemType in new[] { ItemType.head, ItemType.torso, ItemType.legs, ItemType.cargo, ItemType.resource })
        {
            cases.Add(Add<StorageUnit>(Prefab("Case " + itemType), "Type", itemType));
        }
        // The catch target sits under a Catcher child; both catchTime and unitHeight are 0.5.
        Add<CargoTowerController>(tower, "towerAnimator", tower.GetComponent<Animator>(), "cargoTarget", Child(Child(hero, "Catcher", typeof(Animator)), "CargoTarget").transform,
            "catchTime", 0.5f, "unitHeight", 0.5f, "unitTemplates", cases);
        // HeroAnimationController is added to the body before HeroController receives it. Its
        // ShotPosition auto-property is filled through the backing-field lookup in Set.
        Add<HeroController>(hero, "playerStorage", playerStorage, "tutorialStorage", tutorialStorage, "resourcesStorage", resourcesStorage,
            "technologyStorage", technologyStorage, "characterController", hero.GetComponent<CharacterController>(), "targeter", Child(hero, "Targeter").transform,
            "heroBody", heroBody.transform, "heroAnimatorController", Add<HeroAnimationController>(heroBody, "heroAnimator", heroBody.GetComponent<Animator>(), "ShotPosition", heroBody.transform),
            "cargoTowerController", tower.GetComponent<CargoTowerController>(), "itemSelector", Add<ItemSelector>(heroBody));

        // A storage unit prefab: its slot and the toy body its variant shows.
        GameObject unitPrefab = Prefab("StorageUnit");
        // The variant is added and given its Toy child first, then handed to the prefab's
        // StorageUnit.
        Add<StorageUnit>(unitPrefab, "unitVariant", Add<StorageUnitVariant>(unitPrefab, "toyBody", Child(unitPrefab, "Toy").transform));
        // Filled in by the Base builder and read by the frame loop; they stay null until the
        // builder has run, which is why the loop checks storageZone for null.
        ActivatorZone storageZone = null;
        TMP_Text storageText = null;

        // Registered under the name "Base". The lambda builds the scene's roots and ends by
        // running its context.
        SceneManager.RegisterSceneBuilder("Base", () =>
        {
            // The raw material storage on the hero's path, its zone and its generator.
            GameObject storage = Root("Storage");
            // The storage sits 8 units along +z from the hero spawn at the origin, so with the
            // default direction the hero walks straight at it and meets the 2-unit zone after
            // about 6 units.
            storage.transform.position = new Vector3(0f, 0f, 8f);
            storageZone = Add<ActivatorZone>(Child(storage, "Zone"), "zoneView", Child(storage, "ZoneView"));
            GameObject viewer = Child(storage, "Viewer");
            storageText = viewer.AddComponent<TextMeshProUGUI>();
            // A Common storage that holds only RedMaterial, up to 5 units, laying units out from
            // its own transform.
            Add<StorageController>(storage, "playerStorage", playerStorage, "technologyStorage", technologyStorage, "thisStorageType", StorageType.Common,
                "storageResources", new List<ResourceType> { ResourceType.RedMaterial }, "storageCapacity", 5,
                "unitPrefab", unitPrefab.GetComponent<StorageUnit>(), "startingPosition", storage.transform, "activatorZone", storageZone,
                "storageViewer", Add<StorageViewer>(viewer, "mainCounterText", storageText));
            // The generator produces RedMaterial at the storage's position and feeds the storage
            // controller set up just above.
            Add<ResourcesGeneratorController>(storage, "generatorType", ResourceType.RedMaterial, "generationPoint", storage.transform,
                "generatorStorage", storage.GetComponent<StorageController>(), "technologyStorage", technologyStorage, "playerStorage", playerStorage,
                "raiseParticle", storage.AddComponent<ParticleSystem>());
            GameObject world = Root("World");
            Add<TargetStorage>(world);
            Add<ParticlePool>(world);
            Add<InfoSplashPool>(world);
            Add<ShopController>(world);
            // The resources pool keeps its pooled objects under its own transform.
            GameObject pool = Root("ResourcesPool");
            Add<ResourcesPool>(pool, "resourcesStorage", resourcesStorage, "playerStorage", playerStorage, "resourcesContainer", pool.transform);
            GameObject context = Root("SceneContext");
            context.AddComponent<SceneContext>().Installers = new List<MonoInstaller>
            {
                Add<BaseInstaller>(context, "heroSpawn", Root("HeroSpawn").transform, "heroPrefab", hero, "targetStorage", world.GetComponent<TargetStorage>(),
                    "particlePool", world.GetComponent<ParticlePool>(), "resourcesPool", pool.GetComponent<ResourcesPool>(),
                    "infoSplashPool", world.GetComponent<InfoSplashPool>(), "shopController", world.GetComponent<ShopController>())
            };
            // Runs after every root of the scene exists, because Run wakes every root the
            // context's scene holds.
            Run(context);
        });

        GameManager.PlayerLoadedAction += () => Console.WriteLine("Profile: level " + playerStorage.CurrentLevel.levelID + ", missions "
            + playerStorage.GetPlayer().PlayerAllMission + ", money " + playerStorage.GetResourceCount(ResourceType.Money));
        // Set by the LevelStartAction handler; the joystick is not pressed until it is true.
        bool levelStarted = false;
        GameManager.LevelStartAction += () =>
        {
            levelStarted = true;
            Console.WriteLine("Level started");
        };
        // The project context must be active before the boot context runs, since the loop below
        // resolves from ProjectContext.Instance.
        projectContext.SetActive(true);
        Run(bootContext);

        // Resolved once from the project container; LoadingCurtain and JoyPanelController must
        // already be bound by the boot run, or Resolve throws.
        LoadingCurtain loadingCurtain = ProjectContext.Instance.Container.Resolve<LoadingCurtain>();
        FloatingJoystick joystick = ProjectContext.Instance.Container.Resolve<JoyPanelController>().GetJoystick;
        HeroController heroController = null;
        // -1 lies outside the slider's default 0 to 1 range, so the first frame always prints the
        // progress.
        float shownProgress = -1f;
        bool holding = false;
        bool inZone = false;
        int cargoMax = 0;
        // The cargo maximum is known only from HeroCargoAction, so it reads 0 until the event
        // first fires.
        GameManager.HeroCargoAction += (_count, _max) => cargoMax = _max;
        // Rounded rather than truncated, so 5 seconds gives 250 frames even if 5 / 0.02 comes out
        // slightly under 250.
        int frames = (int)Math.Round(seconds / FrameTime);
        for (int frame = 1; frame <= frames; frame++)
        {
            EngineHost.Tick(FrameTime);
            if (loadingCurtain.Progress != shownProgress)
            {
                shownProgress = loadingCurtain.Progress;
                Console.WriteLine("Loading the base scene: " + Mathf.RoundToInt(shownProgress * 100f) + "%");
            }
            // Searches each frame until a HeroController exists, which happens only once the base
            // scene has spawned the hero.
            heroController ??= Object.FindObjectOfType<HeroController>();
            // The finger goes down once, after the level has started, and is held until the loop
            // ends; OnPointerDown also moves the background to the touch point.
            if (levelStarted && !holding)
            {
                // The EventSystem's part: a finger down at the screen's centre, then dragged toward the direction.
                var pointer = new PointerEventData(null) { position = new Vector2(540f, 960f) };
                joystick.OnPointerDown(pointer);
                pointer.position += direction * 100f;
                joystick.OnDrag(pointer);
                holding = true;
            }
            // The physics' part: the hero's collider entering or leaving the storage's trigger zone (2 units around it).
            if (heroController != null && storageZone != null
                && (Vector3.Distance(heroController.transform.position, storageZone.transform.position) < 2f) != inZone)
            {
                inZone = !inZone;
                storageZone.gameObject.SendMessage(inZone ? "OnTriggerEnter" : "OnTriggerExit", heroController.GetComponent<CharacterController>());
            }
            // Every 50th frame, so the printed time is a whole second (50 × 0.02 = 1).
            if (heroController != null && frame % (int)Math.Round(1f / FrameTime) == 0)
            {
                Vector3 position = heroController.transform.position;
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0:0}s hero at ({1:0.00}, {2:0.00}, {3:0.00}), cargo {4}/{5}, money {6}, storage {7}",
                    frame * FrameTime, position.x, position.y, position.z, playerStorage.Count, cargoMax, playerStorage.GetResourceCount(ResourceType.Money),
                    storageText.text));
            }
        }
        // Releasing the finger clears the joystick input and recentres the handle before the quit
        // is sent.
        joystick.OnPointerUp(new PointerEventData(null));
        EngineHost.SendApplicationQuit();
        Console.WriteLine("Level " + playerStorage.CurrentLevel.levelID + ", missions " + playerStorage.GetPlayer().PlayerAllMission + ", saved under " + Application.persistentDataPath);
    }

    /// <summary>
    /// A scene's root object, built inactive so nothing wakes before its context has run.
    /// </summary>
    private static GameObject Root(string _name, params Type[] _components)
    {
        // Starts inactive, so no component on it or its children wakes until Run activates the
        // roots.
        var gameObject = new GameObject(_name);
        gameObject.SetActive(false);
        foreach (Type component in _components)
        {
            gameObject.AddComponent(component);
        }
        return gameObject;
    }

    private static GameObject Prefab(string _name, params Type[] _components) => Child(assets, _name, _components);

    /// <summary>
    /// Built through Root, so it starts inactive. It is parented with worldPositionStays false,
    /// which keeps its local position at zero, and then set active. It still stays inactive in the
    /// hierarchy while its root or the asset holder is inactive.
    /// </summary>
    private static GameObject Child(GameObject _parent, string _name, params Type[] _components)
    {
        GameObject gameObject = Root(_name);
        gameObject.transform.SetParent(_parent.transform, false);
        gameObject.SetActive(true);
        foreach (Type component in _components)
        {
            gameObject.AddComponent(component);
        }
        return gameObject;
    }

    private static TechnologyUnit Technology(TechnologyType _type, float _valuePerLevel)
    {
        // The curve is linear from 0 at level 0 to ten times the per-level value at level 10. For
        // example, Backpack with 10 gives 30 at level 3, and SpeedSupplyMaterials with 0.5 gives 1
        // at level 2.
        var technology = new TechnologyUnit();
        Set(technology, "GetTechnologyType", _type, "skillValueCurve", AnimationCurve.Linear(0f, 0f, 10f, _valuePerLevel * 10f));
        return technology;
    }

    private static CinemachineVirtualCamera VirtualCamera(GameObject _parent, string _name) =>
        Child(_parent, _name, typeof(CinemachineVirtualCamera)).GetComponent<CinemachineVirtualCamera>();

    /// <summary>
    /// Runs the scene's context, then wakes the scene's objects, as loading a scene does.
    /// </summary>
    private static void Run(GameObject _context)
    {
        // The context runs first so its bindings are in place before any root wakes; activating
        // the roots afterwards mirrors scene load order.
        _context.GetComponent<SceneContext>().Run();
        foreach (GameObject root in _context.scene.GetRootGameObjects())
        {
            root.SetActive(true);
        }
    }

    private static T Add<T>(GameObject _gameObject, params object[] _fields) where T : Component
    {
        // An existing component of the type is reused and has its fields set again; otherwise a
        // new one is added.
        T component = _gameObject.GetComponent<T>() ?? _gameObject.AddComponent<T>();
        Set(component, _fields);
        return component;
    }

    /// <summary>
    /// What the scene and asset files hold: serialized fields by name (auto-property backing fields included);
    /// a serialized list left out is empty, never null, as Unity loads it.
    /// </summary>
    private static void Set(object _target, params object[] _fields)
    {
        // DeclaredOnly makes each step of a base-type walk see only that type's own fields, so
        // none is visited twice.
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        // Walks up the base types but stops at UnityEngine's assembly, so Component and
        // MonoBehaviour fields are never given empty lists.
        for (Type type = _target.GetType(); type != null && type.Assembly != typeof(Object).Assembly; type = type.BaseType)
        {
            foreach (FieldInfo list in type.GetFields(flags))
            {
                // Creates an empty list only for a List<T> field that is null and is public or
                // marked [SerializeField]; [field: SerializeField] backing fields qualify because
                // the attribute is on the field.
                if (list.FieldType.IsGenericType && list.FieldType.GetGenericTypeDefinition() == typeof(List<>) && list.GetValue(_target) == null
                    && (list.IsPublic || list.IsDefined(typeof(SerializeField))))
                {
                    list.SetValue(_target, Activator.CreateInstance(list.FieldType));
                }
            }
        }
        // Names and values come in pairs; an odd count throws IndexOutOfRangeException when
        // reading the missing value.
        for (int i = 0; i < _fields.Length; i += 2)
        {
            var name = (string)_fields[i];
            FieldInfo field = null;
            for (Type type = _target.GetType(); field == null && type != null; type = type.BaseType)
            {
                // Each name is tried as a field first, then as an auto-property's backing field,
                // for example "ShotPosition" becomes "<ShotPosition>k__BackingField". Unlike the
                // list pass, this lookup walks into UnityEngine base types too.
                field = type.GetField(name, flags) ?? type.GetField("<" + name + ">k__BackingField", flags);
            }
            if (field == null)
            {
                // An unknown name throws at once instead of being skipped.
                throw new MissingFieldException(_target.GetType().Name, name);
            }
            // A value of the wrong type makes FieldInfo.SetValue throw an ArgumentException.
            field.SetValue(_target, _fields[i + 1]);
        }
    }
}
