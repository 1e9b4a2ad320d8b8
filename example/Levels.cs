// The host's part of the game: builds in code what each of its scenes holds, the objects that the
// scripts find by name, their components and inspector values, and the prefabs that they
// instantiate. Art and sound are blank placeholders.
using UnityEngine;
using UnityEngine.UI;

public static class Levels
{
    /// <summary>
    /// The mode names accepted on the command line. Game tests only for "betting", "police" and
    /// "shooter", so "race" matches none of them and falls through to the opponent-free racer at
    /// the end of Game.
    /// </summary>
    public static readonly string[] Modes = { "race", "betting", "police", "shooter" };

    // The cars of the shop; the game level has a player car for each, with the same id.
    private static readonly string[] carIds = { "interceptor", "cruiser", "pursuit" };
    /// <summary>
    /// Prices line up with carIds by index. Index 0 costs nothing and is the only car built
    /// unlocked and visible in CarShop.
    /// </summary>
    private static readonly int[] carPrices = { 0, 1000, 3000 };

    /// <summary>
    /// Level 0 the main menu, 1 the car shop, 2 the game of the mode.
    /// </summary>
    public static void Install(string mode)
    {
        // The builders are passed in the order of their level numbers. The lambda captures mode,
        // so level 2 is always built for the mode given to Install.
        Host.SetLevels(MainMenu, CarShop, () => Game(mode));
    }

    /// <summary>
    /// The position is set after parenting, so x, y and z are relative to the parent. A null parent
    /// gives a root object.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.parent = parent == null ? null : parent.transform;
        gameObject.transform.localPosition = new Vector3(x, y, z);
        return gameObject;
    }

    /// <summary>
    /// Creates a new child object holding one component of type T. Callers reach that object
    /// through the returned component's gameObject.
    /// </summary>
    private static T Add<T>(string name, GameObject parent) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    private static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// The active flag is set at creation. Menus and dialogs built with false stay hidden until a
    /// controller shows them.
    /// </summary>
    private static GameObject Panel(string name, GameObject parent, bool active)
    {
        GameObject panel = Make(name, parent);
        panel.SetActive(active);
        return panel;
    }

    /// <summary>
    /// A blank clip that only its name tells apart from the others.
    /// </summary>
    private static AudioClip Clip(string name)
    {
        return new AudioClip { name = name };
    }

    /// <summary>
    /// The loading label is also wired into MenuController, so the controller can show or hide it.
    /// </summary>
    private static void MainMenu()
    {
        GameObject menu = Make("menu", null);
        menu.AddComponent<MenuController>().dialogLoading = Label("dialogLoading", menu, "Loading...").gameObject;
        menu.AddComponent<HouseBannerAdLoader>();
        menu.AddComponent<HouseInterstitialLoader>();
    }

    /// <summary>
    /// Each shop car is a child of itemsHolder. The lock pad, buttons, labels and dialogs are
    /// separate children of shop, wired into the select controller's fields.
    /// </summary>
    private static void CarShop()
    {
        GameObject shop = Make("shop", null);
        PoliceCarSelectController select = shop.AddComponent<PoliceCarSelectController>();
        select.itemsHolder = Make("itemsHolder", shop).transform;

        // For example, i = 0 gives "interceptor" at price 0, unlocked and visible. i = 2 gives
        // "pursuit" at 3000, locked and hidden.
        for (int i = 0; i < carIds.Length; i++)
        {
            GameObject car = Make(carIds[i], select.itemsHolder.gameObject);
            VehicleInfo info = car.AddComponent<VehicleInfo>();
            info.id = carIds[i];
            info.price = carPrices[i];
            info.isUnlocked = i == 0;
            car.AddComponent<ItemRotator>();
            car.SetActive(i == 0);
        }

        select.lblCost = Label("lblCost", shop);
        select.lblMoney = Label("lblMoney", shop);
        select.imgLockpad = Add<Image>("imgLockpad", shop).gameObject;
        select.btnBuy = Add<Button>("btnBuy", shop).gameObject;
        select.btnNext = Add<Button>("btnNext", shop).gameObject;
        select.dialogPurchase = Make("dialogPurchase", shop);
        // The purchase message label is a child of dialogPurchase, so it hides and shows with the
        // dialog.
        select.lblPurchaseMessage = Label("lblPurchaseMessage", select.dialogPurchase);
        select.dialogLoading = Label("dialogLoading", shop, "Loading...").gameObject;
    }

    private static void Game(string mode)
    {
        bool betting = mode == "betting";
        bool shooter = mode == "shooter";
        // Shooter implies police. "shooter" sets police and shooter, "police" sets police only,
        // "betting" sets betting only, and "race" sets none.
        bool police = shooter || mode == "police";

        GameObject game = Make("game", null);
        GameController gameController = game.AddComponent<GameController>();
        UIController ui = game.AddComponent<UIController>();
        game.AddComponent<ScoreController>();

        // The HUD is its own root, apart from the game object that holds the controllers.
        GameObject hud = Make("hud", null);
        ui.lblSpeed = Label("lblSpeed", hud);
        ui.lblMoney = Label("lblMoney", hud);
        ui.lblMessage = Label("lblMessage", hud);
        ui.btnPause = Add<Button>("btnPause", hud);
        // All four menus start inactive. UIController turns one on at a time.
        ui.startMenu = Panel("startMenu", hud, false);
        Label("lblReady", ui.startMenu, "READY: tap to start");
        ui.pauseMenu = Panel("pauseMenu", hud, false);
        Label("lblPaused", ui.pauseMenu, "PAUSED");
        ui.gameOverMenu = Panel("gameOverMenu", hud, false);
        Label("lblGameOver", ui.gameOverMenu, "GAME OVER");
        ui.gameOverMenuBasic = Panel("gameOverMenuBasic", hud, false);
        ui.lblGameOverTitle = Label("lblGameOverTitle", ui.gameOverMenuBasic);
        ui.lblGameOverResult = Label("lblGameOverResult", ui.gameOverMenuBasic);

        Add<ParticleSystem>("impactEmitter", null);
        Add<ParticleSystem>("hitEmitter", null);
        Add<AudioSource>("audio", null);

        GameObject camera = Make("camera", null);
        // The camera's AudioSource is reached through the camera controller rather than by name.
        gameController.cameraController = camera.AddComponent<CameraController1>();
        gameController.cameraController.audioSource = camera.AddComponent<AudioSource>();

        GameObject music = Make("music", null);
        music.AddComponent<AudioSource>().clip = Clip("inGameMusic");
        gameController.musicController = music.AddComponent<InGameMusicController>();
        // The music controller is given the very clip assigned to the music object's AudioSource
        // two lines above.
        gameController.musicController.inGameMusic = music.GetComponent<AudioSource>().clip;

        GameObject road = Make("road", null);
        TerrainController terrain = road.AddComponent<TerrainController>();
        // Three road parts. Only part 0 is moved, to z = 40; the others start at 0.
        terrain.terrainParts = new TerrainPart[3];

        for (int i = 0; i < terrain.terrainParts.Length; i++)
        {
            // The first part starts behind the player's start; the others follow it.
            TerrainPart part = Make("roadPart" + i, road, 0, 0, i == 0 ? 40 : 0).AddComponent<TerrainPart>();
            // The start and end points are local offsets of -50 and +50, so each part spans 100
            // units. Part 0, centred at 40, runs from z = -10 to z = 90.
            part.startPoint = Make("startPoint", part.gameObject, 0, 0, -50);
            part.endPoint = Make("endPoint", part.gameObject, 0, 0, 50);
            terrain.terrainParts[i] = part;
        }

        gameController.terrainController = terrain;

        TrafficGenerator traffic = Add<TrafficGenerator>("traffic", null);
        // The betting race keeps the middle of the road to the two racing cars.
        traffic.lanes = betting ? new float[] { -3.5f, 3.5f } : new float[] { -3, 0, 3 };
        // Both prefabs are built with this mode's flags, so in police and shooter modes every
        // traffic vehicle carries the criminal parts.
        traffic.trafficPrefabs = new TrafficVehicleController[] { TrafficPrefab("van", police, shooter), TrafficPrefab("truck", police, shooter) };
        gameController.trafficGenerator = traffic;

        // One player car per shop car, in carIds order, so playerCars[i] is the car sold at index
        // i.
        Transform[] playerCars = new Transform[carIds.Length];

        for (int i = 0; i < playerCars.Length; i++)
        {
            // In the betting race the player sits at x = -1 and both opponents at x = 1, on either
            // side of the middle of the road.
            playerCars[i] = PlayerCar(i, police, shooter, betting ? -1 : 0);
        }

        if (police)
        {
            PoliceGameController policeGameController = game.AddComponent<PoliceGameController>();
            policeGameController.playerCars = playerCars;
            // Unlike the other panels, tapToStart starts active.
            policeGameController.tapToStart = Panel("tapToStart", hud, true);
            Label("lblTapToStart", policeGameController.tapToStart, "TAP TO START");
            game.AddComponent<UIPoliceController>();
        }

        if (shooter)
        {
            ShooterGameController shooterGameController = game.AddComponent<ShooterGameController>();
            // Shooter mode gets one weapon object and one weapon sound.
            shooterGameController.weapons = new Transform[] { Make("weapon", game).transform };
            shooterGameController.weaponSounds = new AudioClip[] { Clip("gun") };
            game.AddComponent<UIShooterController>().healthBar = Add<Slider>("healthBar", hud);
        }

        if (betting)
        {
            RacerGameController racer = game.AddComponent<RacerGameController>();
            racer.playerCars = playerCars;
            racer.comCars = new AIController[] { OpponentCar("opponent0"), OpponentCar("opponent1") };
            racer.countdownPanel = Panel("countdownPanel", hud, false);
            racer.lblTitle = Label("lblTitle", racer.countdownPanel);
            racer.lblCountDown = Label("lblCountDown", racer.countdownPanel);
            // The give-up labels go inside the game-over and pause menus and start hidden, so
            // those menus show them only when they are turned on.
            racer.lblGiveUpMessage = Label("lblGiveUpMessage", ui.gameOverMenuBasic);
            racer.lblGiveUpMessage.gameObject.SetActive(false);
            racer.lblPauseGiveUpMessage = Label("lblPauseGiveUpMessage", ui.pauseMenu);
            racer.lblPauseGiveUpMessage.gameObject.SetActive(false);
            racer.raceFinishedDialog = Panel("raceFinishedDialog", hud, false);
            racer.lblRaceFinishedTitle = Label("lblRaceFinishedTitle", racer.raceFinishedDialog);
            racer.lblRaceFinishedResult = Label("lblRaceFinishedResult", racer.raceFinishedDialog);
            racer.beepSound = Clip("beep");
            racer.beepFinalSound = Clip("beepFinal");
            racer.cheeringSound = Clip("cheering");
            racer.dissapointedSound = Clip("dissapointed");

            LevelIndicatorsController indicators = game.AddComponent<LevelIndicatorsController>();
            indicators.levelStartPoint = Make("levelStart", null).transform;
            // The level end is placed 400 units ahead of the level start at z = 0. The two
            // progress sliders are wired to these points.
            indicators.levelEndPoint = Make("levelEnd", null, 0, 0, 400).transform;
            indicators.playerProgress = Add<Slider>("playerProgress", hud);
            indicators.comPlayerProgress = Add<Slider>("comPlayerProgress", hud);
        }
        else if (!police)
        {
            game.AddComponent<RacerGameControllerNoOpponent>().playerCars = playerCars;
        }
    }

    /// <summary>
    /// The controller is returned rather than the object because TrafficGenerator stores prefabs as
    /// TrafficVehicleController and instantiates them from its transform.
    /// </summary>
    private static TrafficVehicleController TrafficPrefab(string name, bool police, bool shooter)
    {
        GameObject vehicle = Make(name, null);
        TrafficVehicleController controller = vehicle.AddComponent<TrafficVehicleController>();
        vehicle.AddComponent<Collider>().size = new Vector3(2, 2, 4);

        if (police)
        {
            vehicle.AddComponent<CriminalController>();
            // A marker 2 units above the vehicle, added only in the police modes.
            Make("criminalMark", vehicle, 0, 2, 0);
        }

        if (shooter)
        {
            vehicle.AddComponent<CriminalDamageController>().crashSound = Clip("criminalCrash");
            GameObject canvas = Make("Canvas", vehicle, 0, 2.5f, 0);
            // Created with the RectTransform and Image types directly instead of through Make, and
            // parented under the canvas 2.5 units above the vehicle.
            GameObject healthBar = new GameObject("healthBar", typeof(RectTransform), typeof(Image));
            healthBar.transform.parent = canvas.transform;
        }

        Host.Prefab(vehicle);
        return controller;
    }

    /// <summary>
    /// The dearer cars are faster.
    /// </summary>
    private static Transform PlayerCar(int index, bool police, bool shooter, float x)
    {
        // Top speed is 32 + 2 × index: 32 for "interceptor", 34 for "cruiser" and 36 for
        // "pursuit", before any upgrades.
        CarController carController = Car(carIds[index], x);
        carController.maxSpeed = 32 + 2 * index;
        GameObject car = carController.gameObject;
        // The same id as the shop's car, so upgrades stored in PlayerPrefs under that id apply to
        // this car.
        car.AddComponent<VehicleInfo>().id = carIds[index];
        car.AddComponent<Collider>().size = new Vector3(2, 1.5f, 4);

        // A car gets either a PoliceController or a RacerController, never both. In shooter mode
        // it gets a ShooterController as well.
        if (police)
        {
            PoliceController policeController = car.AddComponent<PoliceController>();
            policeController.soundCarCrash = Clip("carCrash");
            policeController.soundCriminalCrash = Clip("criminalCrash");
        }
        else
        {
            car.AddComponent<RacerController>().soundCarCrash = Clip("carCrash");
        }

        if (shooter)
        {
            car.AddComponent<ShooterController>();
        }

        // Every car gets the lights, siren, shooting point, bullets and firing audio, whatever the
        // mode.
        Add<Light>("redLight", car);
        Add<Light>("blueLight", car);
        Add<AudioSource>("policeSirenAudio", car).clip = Clip("siren");
        Make("shootingPoint", car, 0, 0.5f, 2.5f);
        ParticleSystem bullets = Add<ParticleSystem>("bulletsEmitter", car);
        bullets.collides = true;
        // Bullets collide and reach 30 units from the shooting point, which sits 2.5 ahead of the
        // car's centre and 0.5 up.
        bullets.reach = 30;
        Add<AudioSource>("firingAudio", car).clip = Clip("firing");

        return Host.Prefab(car).transform;
    }

    private static AIController OpponentCar(string name)
    {
        // Opponents start at x = 1 with a top speed of 28, below every player car's 32 to 36.
        CarController carController = Car(name, 1);
        carController.maxSpeed = 28;
        AIController controller = carController.gameObject.AddComponent<AIController>();
        Host.Prefab(carController.gameObject);
        return controller;
    }

    /// <summary>
    /// A car with the children that CarController finds.
    /// </summary>
    private static CarController Car(string name, float x)
    {
        GameObject car = Make(name, null, x, 0, 0);
        CarController carController = car.AddComponent<CarController>();
        // The road edges at ±4.5 lie outside every traffic lane, which are at -3, 0 and 3, or at
        // ±3.5 in the betting race.
        carController.roadLeftX = -4.5f;
        carController.roadRightX = 4.5f;
        // Gear ratios reach above every top speed, upgrades included.
        carController.gearRatio = new float[] { 12, 20, 28, 40, 60 };
        carController.soundFenceHit = Clip("fenceHit");
        carController.soundTireSkid = Clip("tireSkid");
        carController.nitroSound = Clip("nitro");

        // The camera track sits 3 up and 7 behind the car's centre.
        Make("cameraTrack", car, 0, 3, -7);
        Add<TrailRenderer>("rightSkid", car);
        Add<TrailRenderer>("leftSkid", car);

        // Four wheel children, found by these names.
        foreach (string wheel in new string[] { "WFL", "WFR", "WBL", "WBR" })
        {
            Make(wheel, car);
        }

        Add<AudioSource>("engineAudio", car).clip = Clip("engine");
        Add<AudioSource>("effectsAudio", car);
        Add<Light>("headlights", car);
        return carController;
    }
}
