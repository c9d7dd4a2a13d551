/*
 * Builds the assets and both scenes of the example in code. MakeAssets creates the shared data
 * objects and prefabs once for each Register. BuildMenu and BuildGame, stored in
 * SceneManager.scenes under indexes 0 and 1, create a scene's objects each time it loads. The
 * assets sit in static fields, so both builders and every later load wire the same instances into
 * Garage and InstantiateManager. Small helpers make named objects with components, place them on
 * the ground, or make UI children; the names matter because other code finds objects by name.
 */
using System;
using System.Linq;
using EVP;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The two scenes, built in code as the editor would have saved them: the menu (build index 0) and
/// the game (1), with the assets they share. Art is blank.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// carCount sizes carDataSlots, carFeatures, playerCars.cars and the garage's car list, so all
    /// four stay the same length. The other two constants set how many career and checkpoint levels
    /// the data holds.
    /// </summary>
    public const int careerLevels = 3, checkpointLevels = 2, carCount = 10;

    /// <summary>
    /// Filled by MakeAssets and read by both scene builders; they are null until Register has run.
    /// </summary>
    public static CarData carData;
    public static VehicleTyreData tyreData;
    public static LevelData levelData;
    public static CheckpointData cpData;
    public static PlayerCars playerCars;
    public static GameObject finishPrefab;
    public static Material skybox;

    /// <summary>Makes the assets afresh and registers both scenes.</summary>
    public static void Register()
    {
        // The scene builders are stored, not run; each one runs when its build index is loaded.
        PlayerLoop.MakePrefabs(MakeAssets);
        SceneManager.scenes[0] = BuildMenu;
        SceneManager.scenes[1] = BuildGame;
    }

    /// <summary>The wheel places, in the order that Garage reads them.</summary>
    static readonly (string name, float x, float z)[] corners = { ("FR", 1f, 1.5f), ("FL", -1f, 1.5f), ("RR", 1f, -1.5f), ("RL", -1f, -1.5f) };

    /// <summary>
    /// A null parent leaves the object at the scene root, which is how the canvases and managers
    /// are made.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] types)
    {
        var go = new GameObject(name, types);
        go.transform.parent = parent;
        return go;
    }

    /// <summary>
    /// Sets a world position on the ground plane (y 0) and a yaw only. For example, Place("Start",
    /// level, 0, 0, 90) puts the start at the origin, turned 90 degrees about y.
    /// </summary>
    static Transform Place(string name, Transform parent, float x, float z, float yRotation = 0f, params Type[] types)
    {
        Transform t = Make(name, parent, types).transform;
        t.position = new Vector3(x, 0f, z);
        t.eulerAngles = new Vector3(0f, yRotation, 0f);
        return t;
    }

    static RectTransform Ui(string name, Transform parent, float x = 0f, float y = 0f, params Type[] types)
    {
        // RectTransform is put first among the components so that the object's transform is a
        // RectTransform and the cast holds. An x of 800 starts a panel off screen, and
        // Utilities.MoveInScreenX later tweens x to 0.
        var rect = (RectTransform)Make(name, parent, types.Prepend(typeof(RectTransform)).ToArray()).transform;
        rect.anchoredPosition = new Vector2(x, y);
        return rect;
    }

    /// <summary>
    /// Makes a UI element at the origin that carries T and returns that component.
    /// </summary>
    static T Ui<T>(string name, Transform parent) where T : Component => Ui(name, parent, 0f, 0f, typeof(T)).GetComponent<T>();

    /// <summary>
    /// Returns the object it deactivates, so a hidden child can be made inside an assignment.
    /// </summary>
    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>
    /// Names count from 0. For example, Row("Rim Box", parent, 5) gives Rim Box 0 to Rim Box 4.
    /// </summary>
    static GameObject[] Row(string name, Transform parent, int count)
        => Enumerable.Range(0, count).Select(i => Ui(name + " " + i, parent).gameObject).ToArray();

    static void MakeAssets()
    {
        skybox = new Material();

        tyreData = ScriptableObject.CreateInstance<VehicleTyreData>();
        // Five wheel models, one per rim, matching the five rimPrices and the five Rim Box
        // entries.
        tyreData.wheels = Enumerable.Range(0, 5).Select(i => new GameObject("Rim " + i)).ToArray();

        carData = ScriptableObject.CreateInstance<CarData>();
        carData.carDataSlots = new CarDataSlots[carCount];
        carData.carFeatures = new CarFeature[carCount];
        for (int i = 0; i < carCount; i++)
        {
            // Only car 0 starts unlocked, and every car starts with rim 0 and colour 0 owned.
            carData.carDataSlots[i] = new CarDataSlots { carUnlocked = i == 0 };
            carData.carDataSlots[i].rims[0] = carData.carDataSlots[i].colors[0] = true;
            // Prices rise by 25,000 per index, so car 0 is free and car 9 costs 225,000.
            carData.carFeatures[i] = new CarFeature { name = "Car " + i, carPrice = 25000 * i, carMaterial = new Material() };
        }
        // Rim 0 costs nothing, matching rims[0] being owned from the start.
        carData.rimPrices = new[] { 0, 2000, 4000, 6000, 8000 };
        carData.colorPrice = 1500;

        levelData = ScriptableObject.CreateInstance<LevelData>();
        levelData.levelMaps = new[] { new GameObject("City Map"), new GameObject("Harbour Map") };
        levelData.driftMap = new GameObject("Drift Map");
        levelData.stuntMap = new GameObject("Stunt Map");
        // Every traffic car carries the traffic tag and a collider, so it can be told apart in
        // collisions.
        levelData.levelCars = Enumerable.Range(0, 13)
            .Select(i => new GameObject("Traffic Car " + i, typeof(Collider)) { tag = Constants.trafficCarTag }).ToArray();
        // Range starts at 1, so levels[0] holds Level 1, levels[2] holds Level 3, and each one's
        // bonus and map come from that number.
        levelData.levels = Enumerable.Range(1, careerLevels).Select(CareerLevel).ToArray();

        cpData = ScriptableObject.CreateInstance<CheckpointData>();
        cpData.cpMap = new GameObject("Checkpoint Map");
        // The icon prefab has a collider, a CheckpointPoint and a child Inner Ring that carries
        // CpInnerAnim.
        cpData.cpIconPrefab = new GameObject("Checkpoint Icon", typeof(Collider), typeof(CheckpointPoint));
        Make("Inner Ring", cpData.cpIconPrefab.transform, typeof(CpInnerAnim));
        cpData.cpLevels = Enumerable.Range(1, checkpointLevels).Select(CheckpointLevel).ToArray();

        playerCars = ScriptableObject.CreateInstance<PlayerCars>();
        playerCars.cars = Enumerable.Range(0, carCount).Select(PlayerCar).ToArray();

        finishPrefab = new GameObject("Finish");
        // Front and Back are the child names Program looks up to send the finish triggers.
        Make("Front", finishPrefab.transform, typeof(Collider), typeof(TriggerFront));
        Make("Back", finishPrefab.transform, typeof(Collider), typeof(TriggerBack));
    }

    /// <summary>The props are triggers that the car drives through; the places mark start, finish and traffic.</summary>
    static Levels CareerLevel(int number)
    {
        // Each level gets its own root, and every prop is placed under it. The props lie along z
        // (hints at 20, 60 and 100, lights at 40 and 80, obstacle at 120, barrier at 140, finish
        // at 160), so a car moving along +z from the start meets them in that order.
        Transform level = new GameObject("Level " + number).transform;
        Place("Forward Hint", level, 0, 20, 0, typeof(Collider), typeof(MoveForward));
        Place("Green Light", level, 0, 40, 0, typeof(Collider), typeof(LightGreen));
        Place("Right Hint", level, 0, 60, 0, typeof(Collider), typeof(MoveRight));
        Place("Red Light", level, 20, 80, 0, typeof(Collider), typeof(LightRed));
        Place("Left Hint", level, 20, 100, 0, typeof(Collider), typeof(MoveLeft));
        Place("Road Edge", level, 30, 60, 0, typeof(Collider), typeof(RoadCheck));
        // The obstacle carries no script; only its tag marks it.
        Place("Obstacle", level, 10, 120, 0, typeof(Collider)).gameObject.tag = Constants.obstacleTag;
        Transform barrier = Place("Barrier", level, 0, 140, 0, typeof(Collider), typeof(Barrier));
        // The barrier's arm is a child with its own collider, handed to the Barrier component.
        barrier.GetComponent<Barrier>().barrier = Make("Barrier Arm", barrier, typeof(Collider));
        // levelBonus is 100 per number (level 3 gets 300). mapIndex alternates between the two
        // maps: level 1 gets 0, level 2 gets 1, level 3 gets 0.
        return new Levels
        {
            levelName = "Level " + number,
            levelBonus = 100 * number,
            mapIndex = (number - 1) % 2,
            levelPrefab = level.gameObject,
            carPosition = Place("Start", level, 0, 0, 90),
            finishPos = Place("Finish Place", level, 0, 160, 90),
            levelCars = new[] { Place("0car", level, 5, 30), Place("12car", level, -5, 70, 180), Place("3car", level, 25, 90, 270) },
        };
    }

    static CheckpointLevels CheckpointLevel(int number)
    {
        Transform level = new GameObject("Checkpoint Level " + number).transform;
        // levelTime is 30 per number (checkpoint 2 gets 60) and levelBonus is 200 per number. The
        // three points turn two right angles from a start at the origin.
        return new CheckpointLevels
        {
            levelName = "Checkpoint " + number,
            levelTime = 30f * number,
            levelBonus = 200 * number,
            levelPrefab = level.gameObject,
            carPosition = Place("Start", level, 0, 0),
            cpPositions = new[] { Place("Point 1", level, 0, 50), Place("Point 2", level, 50, 50), Place("Point 3", level, 50, 0) },
        };
    }

    static VehicleController PlayerCar(int index)
    {
        // Returns the VehicleController because PlayerCars.cars is typed that way; the other
        // components are reached from it through its GameObject.
        var car = new GameObject("Player Car " + index, typeof(Collider), typeof(Rigidbody), typeof(CarCollision),
            typeof(VehicleController), typeof(VehicleStandardInput), typeof(VehicleAudio), typeof(VehicleVisualEffects));
        car.tag = Constants.playerTag;
        var effects = car.GetComponent<VehicleVisualEffects>();
        effects.signalLeft = Make("Signal Left", car.transform);
        effects.signalRight = Make("Signal Right", car.transform);
        // The wheels follow the corners order. A negative x (FL, RL) gives a left-turning rim and
        // a positive x gives a right-turning one.
        foreach (var (name, x, z) in corners)
        {
            var tyre = Place("Wheel " + name, car.transform, x, z, 0, typeof(VehicleTyre)).GetComponent<VehicleTyre>();
            tyre.vehicleTyre = tyreData;
            tyre.wheelRotation = x < 0 ? VehicleTyre.WheelRotation.Left : VehicleTyre.WheelRotation.Right;
        }
        return car.GetComponent<VehicleController>();
    }

    static void BuildMenu()
    {
        RenderSettings.skybox = skybox;
        // On a later menu load, this new PersistentData destroys itself in Awake, so the first
        // copy and its data carry on.
        new GameObject("Persistent Data", typeof(PersistentData));
        var sound = new GameObject("Sound Manager", typeof(AudioSource), typeof(SoundManager)).GetComponent<SoundManager>();
        sound.audioSource = sound.GetComponent<AudioSource>();
        sound.buttonSound = new AudioClip();

        Transform canvas = Make("Menu Canvas", null, typeof(RectTransform), typeof(Canvas)).transform;
        var ui = canvas.gameObject.AddComponent<UIMenu>();
        ui.gameModeText = Ui<Text>("Mode Text", canvas);
        ui.moneyText = Ui<Text>("Money", canvas);
        ui.selectMode = Ui("Select Mode", canvas);
        // Levels starts off screen at x 800, and its second page sits a further 1000 along inside
        // it.
        ui.levels = Ui("Levels", canvas, 800f);
        ui.levelFirst = Ui("Levels First", ui.levels);
        ui.levelsSecond = Ui("Levels Second", ui.levels, 1000f);
        ui.giftButton = Ui("Gift Button", canvas).gameObject;
        ui.facebookBtn = Ui("Facebook", canvas).gameObject;
        ui.facebookTick = Hidden(Ui("Facebook Tick", canvas).gameObject);
        ui.youtubeBtn = Ui("Youtube", canvas).gameObject;
        ui.youtubeTick = Hidden(Ui("Youtube Tick", canvas).gameObject);
        ui.loading = Hidden(Ui("Loading", canvas).gameObject);
        ui.loadingImg = Ui<Image>("Loading Bar", ui.loading.transform);

        var menu = canvas.gameObject.AddComponent<MainMenu>();
        // The garage panel starts at x 800. MainMenu.OpenGarage tweens it to 0 and moves Select
        // Mode out to -800.
        menu.garage = Ui("Garage Panel", canvas, 800f);
        ui.carPriceText = Ui<Text>("Car Price", menu.garage);
        ui.garageDown = Ui("Garage Down", menu.garage);
        ui.buyButtonObject = Ui("Buy Car", menu.garage, 0f, 0f, typeof(Button)).gameObject;
        ui.rimButtons = Ui("Rim Buttons", menu.garage, 0f, -70f);
        ui.colorButtons = Ui("Color Buttons", menu.garage, 0f, -70f);
        // There is one box per rim (5) and per palette colour (7), but one lock fewer of each,
        // because lock i covers part i + 1 and part 0 is always owned.
        ui.rimBox = Row("Rim Box", ui.rimButtons, 5);
        ui.rimLocks = Row("Rim Lock", ui.rimButtons, 4);
        ui.colorBox = Row("Color Box", ui.colorButtons, 7);
        ui.colorLocks = Row("Color Lock", ui.colorButtons, 6);
        ui.buyRimObject = Ui("Buy Rim", menu.garage).gameObject;
        Ui<Text>("Rim Price", ui.buyRimObject.transform);
        ui.buyColorObject = Ui("Buy Color", menu.garage).gameObject;
        Ui<Text>("Color Price", ui.buyColorObject.transform);

        ui.blackBackground = Ui<Image>("Black Background", canvas);
        // It stays hidden until Utilities.FadeInImage activates it.
        ui.blackBackground.gameObject.SetActive(false);
        // The order fixes the indexes UIMenu relies on: 3 is the store, 4 the message, 5 the buy
        // dialog. ShowPurchase writes the first Text under popUps[4], so Message must stay its
        // first Text.
        ui.popUps = new[] { "Settings", "Controls", "Gifts", "Store", "Purchased", "Buy" }.Select(n => Ui(n, canvas, 800f)).ToArray();
        ui.popUps[3].gameObject.AddComponent<InAppPurchase>();
        Ui<Text>("Message", ui.popUps[4]);
        Ui<Button>("Confirm", ui.popUps[5]);
        Ui<Button>("Cancel", ui.popUps[5]);
        Ui<Text>("Question", ui.popUps[5]);

        var garage = new GameObject("Garage").AddComponent<Garage>();
        garage.carData = carData;
        garage.tyreData = tyreData;
        Transform cars = new GameObject("Cars").transform;
        // There is one hidden garage car per car index, parented under a shared Cars root.
        garage.cars = Enumerable.Range(0, carCount).Select(i => Hidden(GarageCar(i, cars))).ToArray();

        // Each mode button gets its own GameMode component, and its listener is the chosen method
        // bound to that component.
        foreach (var (name, mode) in new (string, Func<GameMode, UnityAction>)[]
            { ("Career", m => m.ModeCareer), ("Checkpoint", m => m.ModeCheckpoint), ("Drift", m => m.ModeDrift), ("Stunt", m => m.ModeStunt) })
        {
            var button = Ui<Button>(name, ui.selectMode);
            button.onClick.AddListener(mode(button.gameObject.AddComponent<GameMode>()));
        }
        for (int level = 1; level <= careerLevels; level++)
        {
            // Buttons 1 and 2 go on the first levels page and 3 on the second. Each is named by
            // its number, which is what Program presses, and starts non-interactable with a
            // LevelLock child.
            var button = Ui<Button>(level.ToString(), level <= 2 ? ui.levelFirst : ui.levelsSecond);
            button.interactable = false;
            button.onClick.AddListener(button.gameObject.AddComponent<GameMode>().StartLevel);
            Ui("Lock", button.transform, 0f, 0f, typeof(LevelLock));
        }

        new GameObject("Gift", typeof(Gift));
        // The consent dialog has its own canvas; its Yes button is the first thing Program
        // presses.
        var consent = Make("Consent", null, typeof(RectTransform), typeof(Canvas)).AddComponent<ConsentDialog>();
        consent.yes = Ui<Button>("Yes", consent.transform);
        consent.no = Ui<Button>("No", consent.transform);
        var sky = new GameObject("Sky").AddComponent<BackgroundColor>();
        sky.m_Colors = new[] { new Color(0.4f, 0.6f, 1f), new Color(1f, 0.6f, 0.3f), new Color(0.1f, 0.1f, 0.3f) };
        sky.speed = 2f;
    }

    /// <summary>
    /// The corner children are named FR, FL, RR and RL in the order Garage reads them, and each
    /// carries MenuTyre.
    /// </summary>
    static GameObject GarageCar(int index, Transform parent)
    {
        Transform car = Make("Car " + index, parent).transform;
        foreach (var (name, x, z) in corners)
            Place(name, car, x, z, 0, typeof(MenuTyre));
        return car.gameObject;
    }

    static void BuildGame()
    {
        Transform hud = Make("HUD", null, typeof(RectTransform), typeof(Canvas)).transform;
        var ui = hud.gameObject.AddComponent<UIGame>();
        // The index order matters: 0 Pause, 1 Game Over, 2 Career Done, 3 Checkpoint Done, 4 Drift
        // Done. Program checks [2]. Several panels reuse child names such as Bonus and Total, so
        // these texts are wired by field, not looked up by name.
        ui.gameEndUI = new[] { "Pause", "Game Over", "Career Done", "Checkpoint Done", "Drift Done" }
            .Select(n => Hidden(Ui(n, hud).gameObject)).ToArray();
        ui.gameOverReason = Ui<Text>("Reason", ui.gameEndUI[1].transform);
        ui.trafficLightTxt = Ui<Text>("Traffic Lights", ui.gameEndUI[2].transform);
        ui.signalTxt = Ui<Text>("Signals", ui.gameEndUI[2].transform);
        ui.bonusTxt = Ui<Text>("Bonus", ui.gameEndUI[2].transform);
        ui.totalTxt = Ui<Text>("Total", ui.gameEndUI[2].transform);
        ui.collectedItems = Ui<Text>("Checkpoints", ui.gameEndUI[3].transform);
        ui.bonusTxtCp = Ui<Text>("Bonus", ui.gameEndUI[3].transform);
        ui.totalTxtCp = Ui<Text>("Total", ui.gameEndUI[3].transform);
        ui.driftScoreText = Ui<Text>("Total", ui.gameEndUI[4].transform);

        ui.timer = Ui<Image>("Timer", hud).gameObject;
        Ui<Image>("Timer Fill", ui.timer.transform);
        ui.drift = Ui("Drift", hud).gameObject;
        ui.driftLiveScore = Ui<Text>("Drift Score", ui.drift.transform);
        ui.driftText = Ui<Text>("Drift Text", ui.drift.transform);
        ui.driftText.gameObject.AddComponent<DriftText>();
        ui.driftText.gameObject.SetActive(false);
        ui.moveForwardRect = Ui("Move Forward", hud, 0f, 100f);
        ui.moveRightLeftRect = Ui("Move Right Left", hud, 0f, 100f);
        ui.signalOnSprite = new Sprite();
        ui.signalOffSprite = new Sprite();

        ui.controlCanvas = Ui("Controls", hud).gameObject;
        var control = ui.controlCanvas.AddComponent<SetControl>();
        // The order of btns is relied on: 0 holds the Gas child, 3 the signal buttons, 4 the
        // arrows with ArrowControl.
        control.btns = new[] { "Gas Brake", "Handbrake", "Gear", "Signals", "Arrows" }.Select(n => Ui(n, ui.controlCanvas.transform)).ToArray();
        control.gasObject = Ui("Gas", control.btns[0]).gameObject;
        control.btns[4].gameObject.AddComponent<ArrowControl>();
        Ui<Button>("Arrow Left", control.btns[4]);
        Ui<Button>("Arrow Right", control.btns[4]);
        ui.signalLeftButton = SignalButton("Signal Left", control.btns[3]);
        ui.signalRightButton = SignalButton("Signal Right", control.btns[3]);
        ui.resetCarButton = Ui<Button>("Reset", ui.controlCanvas.transform);

        new GameObject("Game Manager", typeof(GameManager_));
        // The level data, player cars and finish prefab reach the game scene only through this
        // manager, whose currentCar and carRigidbody Program reads.
        var level = new GameObject("Instantiate Manager").AddComponent<InstantiateManager>();
        level.levelData = levelData;
        level.cpData = cpData;
        level.playerCars = playerCars;
        level.finish = finishPrefab;
        level.trafficSpawner = new GameObject("Traffic Spawner");

        // SetControl holds both steering objects; Steer also gets a 256 by 256 wheel texture.
        control.steerScript = new GameObject("Steer", typeof(Steer));
        control.steerScript.GetComponent<Steer>().wheelTexture = new Texture2D(256, 256);
        control.tiltScript = new GameObject("Tilt", typeof(Tilt));
    }

    /// <summary>The button's own image, then the icon that blinks.</summary>
    static Button SignalButton(string name, Transform parent)
    {
        var button = Ui(name, parent, 0f, 0f, typeof(Image), typeof(Button)).GetComponent<Button>();
        Ui<Image>("Icon", button.transform);
        return button;
    }
}
