/*
 * Builds the two match scenes in code, the small waiting room and the 4x4 big world, by creating
 * objects and wiring game components to one another. Both builders first call Common, which makes
 * the cameras, lights, pools, creators, HUD and GameManager and returns them in a Match; each
 * builder then adds its own ground and spawn points and hands the shared references to its scene
 * starter. Points keeps appending to the lists in Match and reassigns the full arrays each call,
 * so every call must go through the same Match. Within Common the order matters, because later
 * components are given references that earlier steps filled in.
 */
using UnityEngine;
using static Bits;

// The two match scenes: the waiting room and the big world (a 4x4 grid of 1000 m map sections).
public static class MatchScenes
{
    /// <summary>
    /// Lays out a small lawn around the world centre, adds team matching and a start countdown, and
    /// hands the Common references to InstantiateScene_WaittingRoom; no poison gas and no
    /// MapsManager are made here.
    /// </summary>
    public static void BuildWaittingRoom()
    {
        // With true, Common skips BuildGas, so m.gas stays null for this scene and is passed on as
        // null to GameResetSystem and GameManager.
        Match m = Common(true);
        // A 600 m square of lawn with a road cross around the middle of the map, where players appear.
        GameObject ground = Go("WaittingRoomGround", null, 2000, 0, 2000);
        // Piece keeps the y scale at 1, so this is a flat 600 x 600 lawn whose centre is the
        // ground's 2000, 0, 2000.
        Piece("Lawn", ground, 0, 0, 0, 600, 600);
        // Each road sits 0.02 above the lawn so the two flat surfaces are not at the same height;
        // this one is 600 long in x and 16 wide in z, and the next swaps the sizes to form the
        // cross.
        Piece("road_square_mesh", ground, 0, 0.02f, 0, 600, 16);
        Piece("road_square_mesh", ground, 0, 0.02f, 0, 16, 600);
        foreach (Vector3 t in new[] { V(-150, 0, 120), V(170, 0, -140), V(-220, 0, -200), V(90, 0, 230) }) Piece("Tree", ground, t.x, 0, t.z);
        Piece("House", ground, -120, 0, -60);
        // With 12 items at radius 40 the ring's first point is at 15° and 40 m, which is about 10
        // m off the x-axis road (half width 8); the odd-numbered points lie at 80 m. The three car
        // points are at (+30, 25), (-30, -25) and (+30, 37) from the centre.
        Points(m, V(2000, 0, 2000), 12, 40, 3);

        GameObject team = Go("GameTeamMatchSystem", null, tag: "GameTeamMatchSystem");
        team.Add<GameTeamMatchSystem>();
        GameObject countdown = Go("GameStartCountdown", m.ui, 0, 300, 0);
        // Fixed view IDs keep the networked objects apart: GameManager uses 1, this countdown 2
        // and the poison gas 3.
        countdown.Add<PhotonView>().viewID = 2;
        // startTime and time are both set to 30 here.
        countdown.Add<GameStartCountdown>("time_UILabel", Kit.Label("Time", countdown), "startTime", 30, "time", 30);
        Kit.Label("ForceStartButton", countdown, "Start now").transform.localPosition = V(0, -40, 0);

        // The map range 1950 to 2050 on each axis is a 100 m square around the same centre,
        // smaller than the 600 m lawn.
        Go("InstantiateScene_WaittingRoom", null).Add<InstantiateScene_WaittingRoom>("createManager", m.create,
            "playerCreater", m.playerCreater, "plantAndStoneCreater", m.plants, "gameManager", m.gm, "gameCamera", m.cam, "gameTutorial", m.tutorial,
            "simulationEventSystem", m.simulation, "centerPosition", V(2000, 0, 2000), "mapSizeX", new Vector2(1950, 2050), "mapSizeZ", new Vector2(1950, 2050));
    }

    /// <summary>
    /// Builds sixteen 1000 m map sections with their props, groups them in a MapsManager, gives
    /// PlayerCreater that manager, and adds six item points and two car points at the centre of
    /// each section.
    /// </summary>
    public static void BuildBigWorld()
    {
        Match m = Common(false);
        // Tile kinds by [z][x]: L lawn, D desert; lakes where (x + z) % 3 == 0 on lawn.
        string[] kinds = { "LLDD", "LLDD", "LLLL", "DLLL" };
        Vector3[] trees = { V(-250, 0, -300), V(-320, 0, 150), V(180, 0, -260), V(-120, 0, 320), V(260, 0, 120), V(-400, 0, -80), V(90, 0, 230), V(350, 0, -380) };
        GameObject mapsRoot = Go("MapsManager", null);
        // The grid is indexed [x] and then maps[z], which is the transpose of the kinds table's
        // [z][x].
        var grid = new Map2DArray[4];
        for (int x = 0; x < 4; x++)
        {
            grid[x] = new Map2DArray { maps = new Map[4] };
            for (int z = 0; z < 4; z++)
            {
                bool desert = kinds[z][x] == 'D', lake = !desert && (x + z) % 3 == 0;
                // Section centres fall at 500, 1500, 2500 and 3500 on each axis, so the whole
                // world spans 0 to 4000 and its middle is the 2000, 0, 2000 used by the camera,
                // gas and safe point.
                GameObject map = Go("Map_" + x + "_" + z, mapsRoot, x * 1000 + 500, 0, z * 1000 + 500);
                // The list and the local Add below are declared inside the loop body, so each
                // section's closure collects its props into its own list and parents them to its
                // own map object.
                var list = new System.Collections.Generic.List<PrefabInstantiaInfo>();
                // The scale arguments come as sx, sz, sy but are packed as (sx, sy, sz); leaving
                // sy at 1 keeps ground and roads flat, so Add(..., 1000, 16) gives a 1000 x 16
                // strip along x.
                void Add(string prefab, float px, float py, float pz, float sx = 1, float sz = 1, float sy = 1)
                {
                    // Props are recorded as PrefabInstantiaInfo entries with zero rotation rather
                    // than instantiated here; the Map component receives the array further down.
                    list.Add(new PrefabInstantiaInfo(V(px, py, pz), Vector3.zero, V(sx, sy, sz), Pre(prefab), map));
                }
                Add(desert ? "Desert" : "Lawn", 0, 0, 0, 1000, 1000);
                Add("road_square_mesh", 0, 0.02f, 0, 1000, 16);
                Add("road_square_mesh", 0, 0.02f, 0, 16, 1000);
                // A lake section gets an extra "hu" prefab scaled 180 x 180 and a "QiPao" prefab,
                // both at local (300, 0, 300).
                if (lake) { Add("hu", 300, 0, 300, 180, 180); Add("QiPao", 300, 0, 300); }
                // Every section reuses the same eight local tree spots, swapping trees for cacti
                // on desert.
                foreach (Vector3 t in trees) Add(desert ? "Cactus" : "Tree", t.x, 0, t.z);
                Add("Stone", -200, 0, 80);
                Add("Stone", 150, 0, -150);
                Add(desert ? "DesertHouse" : "House", -200, 0, -40);
                Add(desert ? "DesertHouse" : "House", 40, 0, -220);
                grid[x].maps[z] = map.Add<Map>("gameCamera", m.cam, "prefabInstantiaInfos", list.ToArray());
            }
        }
        // The MapsManager has to exist before this line, which hands it to PlayerCreater and later
        // to InstantiateScene.
        m.maps = mapsRoot.Add<MapsManager>("map2DArray", grid);
        m.playerCreater.Set("mapsManager", m.maps);
        // Sixteen calls into the same Match leave CreateManager with 96 item points and 32 car
        // points.
        for (int x = 0; x < 4; x++)
            for (int z = 0; z < 4; z++)
                Points(m, V(x * 1000 + 500, 0, z * 1000 + 500), 6, 60, 2);

        Go("InstantiateScene", null).Add<InstantiateScene>("createManager", m.create, "playerCreater", m.playerCreater,
            "mapsManager", m.maps, "plantAndStoneCreater", m.plants, "gameManager", m.gm, "gameCamera", m.cam, "poisonGas", m.gas);
    }

    /// <summary>
    /// Holds the references made by Common and BuildHud so the scene builders, Points and BuildHud
    /// can share them; maps and gas stay null in the waiting room.
    /// </summary>
    class Match
    {
        public GameObject ui;
        public Camera ngui;
        public GameCamera cam;
        public GameManager gm;
        public CreateManager create;
        public PlayerCreater playerCreater;
        public PlantAndStoneCreater plants;
        public MapsManager maps;
        public PoisonGas gas;
        public GameTutorial tutorial;
        public SimulationEventSystem simulation;
        /// <summary>
        /// These lists grow across all Points calls and are copied in full to CreateManager each
        /// time, which is why point names use the running Count.
        /// </summary>
        public System.Collections.Generic.List<RandomItemsCreatePoint> itemPoints = new System.Collections.Generic.List<RandomItemsCreatePoint>();
        public System.Collections.Generic.List<RandomCarsCreatePoint> carPoints = new System.Collections.Generic.List<RandomCarsCreatePoint>();
    }

    /// <summary>
    /// Instantiates the prefab under the parent at a local position, with x and z scale given and y
    /// scale fixed at 1.
    /// </summary>
    static GameObject Piece(string prefab, GameObject parent, float x, float y, float z, float sx = 1, float sz = 1)
    {
        GameObject go = Object.Instantiate(Pre(prefab), parent.transform);
        go.transform.localPosition = V(x, y, z);
        go.transform.localScale = V(sx, 1, sz);
        return go;
    }

    // Item points on a ring around a centre (off the roads), car points on the lawn beside them.
    static void Points(Match m, Vector3 centre, int items, float radius, int cars)
    {
        for (int i = 0; i < items; i++)
        {
            // Adding 0.5 shifts every point half a step off the axes where the roads run, and i %
            // 2 alternates the radius between radius and twice radius; with 6 items at 60 the
            // first point is at 30° and 60 m, which is 30 m off the x road.
            float a = (i + 0.5f) * 2 * Mathf.PI / items, r = radius * (1 + i % 2);
            GameObject p = Go("ItemPoint" + m.itemPoints.Count, m.create.gameObject);
            p.transform.position = centre + V(Mathf.Cos(a) * r, 0, Mathf.Sin(a) * r);
            m.itemPoints.Add(p.Add<RandomItemsCreatePoint>());
        }
        for (int i = 0; i < cars; i++)
        {
            GameObject p = Go("CarPoint" + m.carPoints.Count, m.create.gameObject);
            // Cars alternate sides at x = +30 and -30, the odd ones mirrored to z = -25, and each
            // further pair moves 12 m along z; y is 0.05.
            p.transform.position = centre + V(i % 2 == 0 ? 30 : -30, 0.05f, 25 - 50 * (i % 2) + 12 * (i / 2));
            // Each car point turns 90° more than the one before: 0, 90, 180 and so on.
            p.transform.eulerAngles = V(0, 90 * i, 0);
            m.carPoints.Add(p.Add<RandomCarsCreatePoint>());
        }
        // Reassigning both whole arrays keeps CreateManager's copy in step with everything added
        // so far, including points from earlier calls.
        m.create.Set("randomItemsCreatePoints", m.itemPoints.ToArray()).Set("randomCarsCreatePoints", m.carPoints.ToArray());
    }

    // What both scenes hold: cameras, light, the game systems and the HUD.
    static Match Common(bool waittingRoom)
    {
        var m = new Match();
        GameObject camRoot = Go("GameCamera", null, 2000, 0, 2000, tag: "GameCamera");
        // The offset (-50, 70.7, -50) is 70.7 m away horizontally and 70.7 m up, so the 45° pitch
        // and 45° yaw of the next line point the camera straight back at the rig's origin.
        GameObject mainCam = Go("MainCamera", camRoot, -50, 70.7f, -50, tag: "MainCamera");
        mainCam.transform.localEulerAngles = V(45, 45, 0);
        m.cam = camRoot.Add<GameCamera>("myCamera", mainCam.Add<Camera>("orthographic", true, "orthographicSize", 18f), "followSpeed", 5f);

        GameObject ambient = Go("AmbientSystem", null);
        var lights = new GameObject[4];
        string[] times = { "Morning", "Noon", "Sunset", "Night" };
        // Of the four lights only Noon (i == 1) starts active; yaw steps from -30 to 60 in 30°
        // steps, and Night gets intensity 0.4 instead of 1.
        for (int i = 0; i < 4; i++)
        {
            lights[i] = Go(times[i], ambient, active: i == 1);
            lights[i].transform.eulerAngles = V(50, -30 + 30 * i, 0);
            lights[i].Add<Light>("intensity", i == 3 ? 0.4f : 1f);
        }
        AmbientSystem ambientSystem = ambient.Add<AmbientSystem>("ambientlLights", lights);

        GameObject ngui = Go("NGUICamera", null, 0, 1000, -10, UI, "NGUICamera");
        m.ngui = ngui.Add<Camera>("orthographic", true, "orthographicSize", 1f);
        m.ui = Go("UI Root", null, 0, 1000, 0, UI);
        // A scale of 2/720 makes 720 UI units equal the 2-unit view height of the NGUI camera
        // (orthographicSize 1), so a 720-unit-tall layout fills the screen.
        m.ui.transform.localScale = Vector3.one * (2f / 720);

        Go("GameCommonProperties", null).Add<GameCommonProperties>("_maxPlayersOfTeam", 2, "_startGamePlayerCount", 2);
        m.create = Go("CreateManager", null, tag: "CreateManager").Add<CreateManager>();
        GameObject[] carPrefabs = System.Array.ConvertAll(Prefabs.CarNames, Pre);
        // PlayerCreater, ItemCreater and CarCreater all spawn within 100 to 3900 on both axes, a
        // 100 m margin inside the 0 to 4000 world.
        m.playerCreater = Go("PlayerCreater", null).Add<PlayerCreater>("car_Prefabs", carPrefabs, "gameCamera", m.cam, "layer", (LayerMask)SpawnMask,
            "instantiateRangeX", new Vector2(100, 3900), "instantiateRangeZ", new Vector2(100, 3900));
        m.plants = Go("PlantAndStoneCreater", null).Add<PlantAndStoneCreater>("tree_Prefabs", new[] { Pre("Tree") }, "cactus_Prefabs", new[] { Pre("Cactus") },
            "stone_Prefabs", new[] { Pre("Stone") }, "lawnBuilding_Prefabs", new[] { Pre("House") }, "desertBuilding_Prefabs", new[] { Pre("DesertHouse") },
            "sandbeach_Prefab", new[] { Pre("Stone") }, "gameCamera", m.cam, "layer", (LayerMask)SpawnMask);

        // The same loot array, built in Prefabs.ItemOrder order, is passed as both
        // virtualGameItems and realGameItems.
        GameItem[] loot = System.Array.ConvertAll(Prefabs.ItemOrder, n => Pre<GameItem>(n.ToString()));
        Go("WeaponsAndItemsDepot", null, tag: "WeaponsAndItemsDepot").Add<WeaponsAndItemsDepot>("heartItem", Pre("Medkit"), "shotgunItem", Pre("Shotgun"),
            "machineGunItem", Pre("GatlingGun"), "rpgItem", Pre("RPG"), "grenadeItem", Pre("Grenade"), "ak47Item", Pre("AK47"),
            "virtualGameItems", loot, "realGameItems", loot, "pistolWeapon", Pre("Weapon_Pistol"), "shotgunWeapon", Pre("Weapon_Shotgun"),
            "machineGunWeapon", Pre("Weapon_GatlingGun"), "rpgWeapon", Pre("Weapon_RPG"), "grenadeWeapon", Pre("Weapon_Grenade"), "ak47Weapon", Pre("Weapon_AK47"));
        // The car info list is taken from the same prefab array PlayerCreater and CarCreater
        // receive, so the two stay index-aligned.
        Go("CarsManager", null, tag: "CarsManager").Add<CarsManager>("carInfo", System.Array.ConvertAll(carPrefabs, c => c.GetComponent<CarInfo>()));

        // GamePool's order: bullet, spark, bullet smoke, explosion, HP bar, flag UI, tree particle, rocket, rocket smoke, spray of water, HP text.
        GameObject pool = Go("GamePool", null);
        string[] pooled = { "Bullet", "Fx_Spark", "Fx_BulletSmoke", "Fx_Explosion", "HpUI", "FlagUI", "Fx_TreeParticle", "Rocket", "Fx_RocketSmoke", "Fx_SprayOfWater", "HpChangeValueText" };
        var pools = new GameObjectPool[pooled.Length];
        // The pools are stored in this name order, so each pool's index in pools is its position
        // in pooled.
        for (int i = 0; i < pooled.Length; i++)
            pools[i] = Go(pooled[i] + "Pool", pool).Add<GameObjectPool>("objPrefab", Pre(pooled[i]), "initializationCount", i == 0 ? 30 : 8, "maxInitializationCount", i == 0 ? 100 : 40);
        pool.Add<GamePool>("gameObjectPools", pools);

        GameObject safePoint = Go("SafePoint", null, 2000, 1.5f, 2000);
        safePoint.Add<SafePoint>();
        // BuildGas must run before GameResetSystem and GameManager are set up below, since both
        // are handed m.gas.
        if (!waittingRoom) m.gas = BuildGas(safePoint);

        // The helicopter starts inactive, 30 m up, with its follow point 10 m behind the follow
        // root; flyHeight is also 30.
        GameObject heli = Go("Helicopter", null, 0, 30, 0, active: false);
        GameObject followRoot = Go("FollowPointRoot", heli);
        GameObject heliModel = Go("Model", heli);
        Mesh(heliModel);
        Helicopter helicopter = heli.Add<Helicopter>("followPointRoot", followRoot.transform, "followPoint", Go("FollowPoint", followRoot, 0, 0, -10).transform,
            "model", heliModel.transform, "flyHeight", 30f);

        CloudSystem clouds = Go("CloudSystem", null).Add<CloudSystem>("cloudPrefabs", new[] { Pre("Cloud1"), Pre("Cloud2") }, "gameCamera", camRoot.transform, "maxCount", 6);
        ItemCreater itemCreater = Go("ItemCreater", null).Add<ItemCreater>("layer", (LayerMask)SpawnMask,
            "instantiateRangeX", new Vector2(100, 3900), "instantiateRangeZ", new Vector2(100, 3900));
        CarCreater carCreater = Go("CarCreater", null).Add<CarCreater>("cars", carPrefabs, "layer", (LayerMask)SpawnMask,
            "instantiateRangeX", new Vector2(100, 3900), "instantiateRangeZ", new Vector2(100, 3900));
        GameObject hpUIs = Go("HpUIManager", null, tag: "HpUIManager");
        // Dividing by 288 shrinks everything under the HP UI root to 1/288 of its size.
        hpUIs.transform.localScale = Vector3.one / 288;
        hpUIs.Add<HpUIManager>();
        Go("ItemDescriptionRoot", null, tag: "ItemDescriptionRoot");
        Go("PersonSpeak", null, tag: "PersonSpeak").Add<PersonSpeak>("voice_EatSomething", Clips("eat", 2), "voice_Hurt", Clips("hurt", 2),
            "voice_Kill", Clips("kill", 2), "voice_Normal", Clips("normal", 2));
        GameObject bgm = Go("GameBGM", null);
        GameBGM gameBGM = bgm.Add<GameBGM>("menuBGM", Kit.Clip("menuBGM"), "gameBGM", Kit.Clip("gameBGM"), "myAudioSource", bgm.Add<AudioSource>("playOnAwake", false, "loop", true));

        // The HUD is built before GameManager exists, so the menus that need GameManager receive
        // it only at the end of this method; BuildHud also fills m.tutorial, which GameManager
        // reads below.
        Hud hud = BuildHud(m, camRoot);
        GameObject gmObj = Go("GameManager", null, tag: "GameManager");
        gmObj.Add<PhotonView>().viewID = 1;
        m.gm = gmObj.Add<GameManager>();
        // simulation is kept both in a local and in m.simulation; the waiting room passes the
        // Match copy to its scene starter.
        SimulationEventSystem simulation = m.simulation = Go("SimulationEventSystem", null).Add<SimulationEventSystem>("gameManager", m.gm, "broadcastSystem", hud.broadcast,
            "carCreater", carCreater, "itemCreater", itemCreater, "safePoint", safePoint);
        GameResetSystem reset = Go("GameResetSystem", null).Add<GameResetSystem>("poisonGas", m.gas, "itemCreater", itemCreater, "carCreater", carCreater,
            "simulationEventSystem", simulation, "gameCamera", m.cam, "broadcastSystem", hud.broadcast, "turboButton", hud.turbo, "helicopter", helicopter);
        // GameManager receives its references in one chain after everything it points to has been
        // made; gasman and tutorial fields stay null where those objects are null.
        m.gm.Set("logo", hud.logo).Set("gameMainMenu", hud.mainMenu).Set("gamePlayingMenu", hud.playing).Set("gameResumeMenu", hud.resume)
            .Set("gameOverMenu", hud.over).Set("gameWinMenu", hud.win).Set("nowSurvivorCount_UIlabel", hud.survivors).Set("playerCreater", m.playerCreater)
            .Set("gameResetSystem", reset).Set("gameBGM", gameBGM).Set("gameCamera", m.cam).Set("plantAndStoneCreater", m.plants)
            .Set("gameOverSound", Kit.Clip("gameOver")).Set("getMoneySound", Kit.Clip("getMoney")).Set("poisonGas", m.gas).Set("gameTutorial", m.tutorial)
            .Set("broadcastSystem", hud.broadcast).Set("helicopter", helicopter).Set("ambientSystem", ambientSystem).Set("cloudSystem", clouds).Set("rateWindow", hud.rate);
        // This closes the loop begun by BuildHud: the game over, win and rate windows get
        // GameManager only once it exists.
        hud.over.Set("gameManager", m.gm);
        hud.win.Set("gameManager", m.gm);
        hud.rate.Set("gameManager", m.gm);
        return m;
    }

    // The poison gas: a flat round trigger (the safe area) that shrinks with its scale, its swirl renderers and textures.
    static PoisonGas BuildGas(GameObject safePoint)
    {
        GameObject gas = Go("PoisonGas", null, 2000, 0, 2000, Gas);
        // The trigger's size follows the transform scale: at scale 25 the capsule radius of 120
        // covers 3000 m, and at the minSize of 0.5 it would cover 60 m.
        gas.transform.localScale = V(25, 0.1f, 25);
        gas.Add<PhotonView>().viewID = 3;
        gas.Add<CapsuleCollider>("radius", 120f, "height", 240f, "isTrigger", true);
        MeshRenderer wu = Mesh(Go("Wu", gas)), wu2 = Mesh(Go("Wu2", gas));
        // Both swirl renderers start disabled.
        wu.enabled = wu2.enabled = false;
        // The safe-area texture root starts inactive, at the world centre and 0.1 above the
        // ground.
        GameObject safe = Go("PoisonGas_SafeTexture", null, 2000, 0.1f, 2000, active: false);
        // The step sizes 12, 6, 3, 1.5 and 0.6 all lie between minSize 0.5 and maxSize 25, and run
        // from largest to smallest.
        return gas.Add<PoisonGas>("maxSize", 25f, "minSize", 0.5f, "moveSpeed", 2f, "safePoint", safePoint.GetComponent<SafePoint>(),
            "centerPosition", V(2000, 0, 2000), "moveRangeX", new Vector2(0, 1000), "moveRangeY", new Vector2(0, 1000),
            "toMinimumSizeUsedTime_Minute", 4f, "myMaterial", Mat("PoisonGas"), "textureScale", 20f, "sizeOfStep", new[] { 12f, 6f, 3f, 1.5f, 0.6f },
            "poisonGas_SafeTexture", safe.transform, "pauseTimeOfStep", 30f, "poisonGasTextures_Poison", GasTextures(gas), "poisonGasTextures_Safe", GasTextures(safe),
            "offsetVector2Speed", new Vector2(0.02f, 0.01f), "wuRenderer", wu, "wu2Renderer", wu2, "wu2Speed", 0.05f);
    }

    /// <summary>
    /// Makes a Textures child with three sprite renderers, of which only the 512 one is active, and
    /// returns the PoisonGasTextures component disabled; it is called once for the gas and once for
    /// the safe texture.
    /// </summary>
    static PoisonGasTextures GasTextures(GameObject parent)
    {
        GameObject t = Go("Textures", parent);
        SpriteRenderer S(string n, bool on) { return Go(n, t, active: on).Add<SpriteRenderer>(); }
        PoisonGasTextures p = t.Add<PoisonGasTextures>("sprite_512", S("Sprite_512", true), "sprite_256", S("Sprite_256", false), "sprite_128", S("Sprite_128", false), "fadeEffect_ON", true);
        p.enabled = false;
        return p;
    }

    /// <summary>
    /// Collects the HUD pieces that Common wires into GameManager, GameResetSystem and
    /// SimulationEventSystem.
    /// </summary>
    class Hud
    {
        public GameObject logo, resume;
        public GameMainMenu mainMenu;
        public GamePlayingMenu playing;
        public GameOverMenu over;
        public GameWinMenu win;
        public RateWindow rate;
        public UILabel survivors;
        public BroadcastSystem broadcast;
        public TurboButton turbo;
    }

    /// <summary>
    /// Creates a label through Kit.Label and sets its local position in UI units.
    /// </summary>
    static UILabel Lbl(string name, GameObject parent, string text, float x, float y, bool active = true)
    {
        UILabel l = Kit.Label(name, parent, text, active);
        l.transform.localPosition = V(x, y, 0);
        return l;
    }

    /// <summary>
    /// Makes a joystick object with a base and a knob sprite and gives the component the NGUI
    /// camera; the caller decides whether it starts active.
    /// </summary>
    static Joystick Stick(string name, GameObject parent, Camera ngui, float x, float y, bool active)
    {
        GameObject j = Go(name, parent, x, y, 0, active: active);
        Transform t1 = Kit.Sprite("Base", j, "Joystick_Base").transform, t2 = Kit.Sprite("Knob", j, "Joystick_Knob").transform;
        return j.Add<Joystick>("nguiCamera", ngui, "joystick_Texture1", t1, "joystick_Texture2", t2);
    }

    /// <summary>
    /// Builds the in-match HUD under m.ui, stores the pieces other systems need in a Hud, and also
    /// sets m.tutorial as a side effect.
    /// </summary>
    static Hud BuildHud(Match m, GameObject camRoot)
    {
        var h = new Hud();
        GameObject ui = m.ui;
        h.logo = Go("Logo", ui, active: false);
        h.resume = Go("GameResumeMenu", ui, active: false);

        // In-match menu: tips, coins, healing bar, gas warning, survivors.
        GameObject menu = Go("GamePlayingMenu", ui, tag: "GamePlayingMenu");
        // Each tip label starts inactive and fades from alpha 1 to 0 over 2 seconds.
        TweenAlpha Tip(string name, string text, float y)
        {
            return Lbl(name, menu, text, 0, y, false).gameObject.Add<TweenAlpha>("from", 1f, "to", 0f, "duration", 2f);
        }
        GameObject bar = Go("HealingProgressBar", menu, 0, -150, 0, active: false);
        GameObject warning = Lbl("Warning_LeaveThePoisonGas", menu, "Leave the poison gas!", 0, 200, false).gameObject;
        // The money tip gets a second tween below, scaling it in from 1.5 over 0.3 seconds.
        TweenAlpha money = Tip("Money", "", 300);
        h.playing = menu.Add<GamePlayingMenu>("tips_Reloading_TweenAlpha", Tip("Tips_Reloading", "Reloading", 100), "tips_GetItem_TweenAlpha", Tip("Tips_GetItem", "", 60),
            "tips_BackpackWasFull_TweenAlpha", Tip("Tips_BackpackWasFull", "Backpack is full", 20), "tips_WeaponWasFull_TweenAlpha", Tip("Tips_WeaponWasFull", "Weapon slots are full", -20),
            "money_TweenAlpha", money, "money_TweenScale", money.gameObject.Add<TweenScale>("from", Vector3.one * 1.5f, "duration", 0.3f), "money_UILabel", money.GetComponent<UILabel>(),
            "healing_ProgressBarUI", bar.Add<ProgressBarUI>("slider1", Kit.Sprite("Slider", bar, "Bar").transform),
            "warning_LeaveThePoisonGas_TweenAlpha", warning.Add<TweenAlpha>("duration", 1f),
            "warning_LeaveThePoisonGas_UILabelOutLineColor", warning.Add<UILabelOutLineColor>("uiLabel", warning.GetComponent<UILabel>(), "from", Color.black, "to", Color.red, "duration", 0.5f),
            "gameTarget", Lbl("GameTarget", menu, "Goal: pick up arms, keep away from the gas, be the last survivor", 0, 250, false).gameObject);
        Lbl("SurvivorsTitle", menu, "Survivors", 560, 330);
        h.survivors = Lbl("SurvivorCount", menu, "0", 620, 330);

        // Item buttons: four weapon slots, then medkit, bandage and drink; each with its aim joystick.
        GameObject center = Go("GameButtonCenter", ui, tag: "GameButtonCenter");
        GameObject humanButtons = Go("HumanItemButtons", center);
        var buttons = new GameItemButton[7];
        string[] sprites = { "Pistol", "Question_circle_blue", "Question_circle_blue", "Question_circle_blue", "Medkit", "Bandage", "EnergyDrink" };
        // The four weapon slots form a 2 x 2 block at x 300/410 and y -280/-170; medkit, bandage
        // and drink stack at x 560 with y 60, -30 and -120.
        float[] buttonX = { 300, 410, 300, 410, 560, 560, 560 }, buttonY = { -280, -280, -170, -170, 60, -30, -120 };
        for (int i = 0; i < 7; i++)
        {
            // Only the four weapon slots (i < 4) start active.
            GameObject b = Go("ItemButton" + i, humanButtons, buttonX[i], buttonY[i], layer: UI, active: i < 4);
            GameObject reload = Go("Reloading", b, active: false);
            // Slot 0 shows "∞" as its count; only the consumable slots (i >= 4) start with the
            // count label visible, and only they are flagged isNothingCloseButton.
            buttons[i] = b.Add<GameItemButton>("item_UIButton", b.Add<UIButton>("mNormalSprite", sprites[i]), "item_UISprite", b.Add<UISprite>("mSpriteName", sprites[i]),
                "itemCount_UILabel", Lbl("Count", b, i == 0 ? "∞" : "0", 30, -30, i >= 4), "boxCollider", Box(b, V(100, 100, 1), Vector3.zero),
                "reloadingUI", reload.Add<ReloadingUI>("uiSprite", reload.Add<UISprite>("mSpriteName", "Reloading")),
                "joystick", Stick("Joystick", b, m.ngui, 0, 0, false), "itemButtonIndex", i, "isNothingCloseButton", i >= 4);
        }
        GameObject humanController = Go("HumanController", center);
        Kit.Sprite("MoveHint", humanController, "Joystick_Base");
        GameObject carController = Go("CarController", center, active: false);
        foreach (string s in new[] { "Left", "Right", "Up", "Down" }) Kit.Sprite("Button_" + s, carController, "Arrow_" + s);
        // The turbo button lives under the car controller, so it is only seen while that
        // controller is active.
        GameObject turbo = Go("TurboButton", carController, 500, -100, 0);
        turbo.Add<UISprite>("mSpriteName", "Turbo");
        h.turbo = turbo.Add<TurboButton>();
        GameObject equipmentMenu = Go("EquipmentBackpackMenu", ui, active: false);
        var slots = new EquipmentBackpackUI[6];
        for (int i = 0; i < 6; i++)
        {
            // Six slots spaced 100 apart run from x = -250 to 250.
            GameObject s = Go("EquipmentSlot" + i, equipmentMenu, -250 + 100 * i, 0, 0);
            GameObject root = Go("Root", s, active: false);
            slots[i] = s.Add<EquipmentBackpackUI>("equipmentbackpackIndex", i, "root", root, "equipmentTexture_UISprite", Kit.Sprite("Texture", root),
                "equipmentName_UILabel", Lbl("Name", root, "", 0, -50), "equipmentProperty_UILabel", Lbl("Property", root, "", 0, -80));
        }
        // The backpack menu needs this component and this component needs the menu, so it is first
        // given null and filled in two lines below.
        GameItemButtonCenter buttonCenter = center.Add<GameItemButtonCenter>("equipmentBackpackMenu", null, "gameItemButtons", buttons,
            "getOnCarButton", Lbl("GetOnCarButton", center, "Get on", 400, 0, false).gameObject, "getOffCarButton", Lbl("GetOffCarButton", center, "Get off", 400, 0, false).gameObject,
            "pickItemButton", Lbl("PickItemButton", center, "Pick up", 400, 80, false).gameObject, "trash_Button", Lbl("TrashButton", center, "Trash", 0, -300, false).gameObject,
            "humanController", humanController, "humanItemButtons", humanButtons, "carController", carController,
            "carWeaponButton", Go("CarWeaponButton", center, active: false), "nguiCamera", m.ngui);
        buttonCenter.Set("equipmentBackpackMenu", equipmentMenu.Add<EquipmentBackpackMenu>("gameItemButtonCenter", buttonCenter, "equipmentBackpackUIs", slots));
        Lbl("EquipmentButton", ui, "Equipment", -560, 300);

        // Moving: the left half of the screen is the walking joystick; A/D/W/S and the car buttons steer.
        GameObject mobile = Go("MobileController", ui, tag: "MobileController");
        GameObject uis = Go("MobileControllerUIs", mobile);
        // Only Type1 starts active; the other two layouts and all three pause variants start
        // hidden.
        mobile.Add<MobileController>("defaultControllerTypeIndex", 1, "mobileControllerUIsRoot", uis, "mobileControllerUIs_Type1", Go("Type1", uis),
            "mobileControllerUIs_Type2", Go("Type2", uis, active: false), "mobileControllerUIs_Type3", Go("Type3", uis, active: false),
            "mobileControllerUIs_Type1_PauseMenu", Go("Type1_PauseMenu", uis, active: false), "mobileControllerUIs_Type2_PauseMenu", Go("Type2_PauseMenu", uis, active: false),
            "mobileControllerUIs_Type3_PauseMenu", Go("Type3_PauseMenu", uis, active: false), "nguiCamera", m.ngui, "joystick", Stick("MoveJoystick", uis, m.ngui, -450, -200, true));

        GameObject voice = Go("PhotonVoiceManager", ui, -560, 200, 0, tag: "PhotonVoiceManager");
        voice.Add<PhotonVoiceManager>("microphone_Transmit_UIButton", Go("TransmitButton", voice).Add<UISprite>("mSpriteName", "Microphone").gameObject.Add<UIButton>("mNormalSprite", "Microphone"),
            "microphone_Mute_UIButton", Go("MuteButton", voice, 0, -70, 0).Add<UISprite>("mSpriteName", "Speaker").gameObject.Add<UIButton>("mNormalSprite", "Speaker"));

        GameObject broadcast = Go("BroadcastSystem", ui, 0, 150, 0, tag: "BroadcastSystem");
        h.broadcast = broadcast.Add<BroadcastSystem>("broadcastMessage_Prefab", Pre<UILabel>("BroadcastMessage"));
        Go("FlagUIManager", ui, tag: "FlagUIManager").Add<FlagUIManager>();

        GameObject miniMap = Go("MiniMapSystem", null, tag: "MiniMapSystem");
        GameObject miniUI = Go("MiniMap", ui, 520, 250, 0);
        // Both mini-map cameras sit 500 m above the world centre and look straight down.
        GameObject cam1 = Go("MiniMapCamera1", miniMap, 2000, 500, 2000), cam2 = Go("MiniMapCamera2", miniMap, 2000, 500, 2000, active: false);
        cam1.transform.eulerAngles = cam2.transform.eulerAngles = V(90, 0, 0);
        cam1.Add<Camera>("orthographic", true, "orthographicSize", 100f);
        // An orthographic size of 2000 shows a 4000 m square, the whole world; the first camera's
        // 100 shows a 200 m square.
        cam2.Add<Camera>("orthographic", true, "orthographicSize", 2000f);
        miniMap.Add<MiniMapSystem>("camera1", cam1, "camera2", cam2, "miniMapTextureRoot1", Go("MiniMapTexture1", miniUI), "miniMapTextureRoot2", Go("MiniMapTexture2", miniUI, active: false),
            "miniMap_Sign_Player_Prefab", Pre("MiniMap_Sign_Player"), "miniMap_Sign_Teammate_Prefab", Pre("MiniMap_Sign_Teammate"),
            "x_UILabel", Lbl("X", miniUI, "0", -40, -110), "y_UILabel", Lbl("Y", miniUI, "0", 40, -110));

        // Game over, win and rate windows.
        GameObject overObj = Go("GameOverMenu", ui, active: false);
        // Each counted label starts at "0" and scales in from 1.3 over 0.2 seconds.
        UILabel Counted(string name, float y) { UILabel l = Lbl(name, overObj, "0", 100, y); l.gameObject.Add<TweenScale>("from", Vector3.one * 1.3f, "duration", 0.2f); return l; }
        GameObject newScore = Lbl("NewScore", overObj, "New best!", 200, 150, false).gameObject;
        newScore.Add<TweenScale>(); newScore.Add<TweenAlpha>(); newScore.Add<TweenRotation>();
        GameObject waitGift = Go("WaitForTime", overObj, 0, -260, 0);
        GameObject giftTime = Lbl("NextFreeGiftLeftTime", waitGift, "", 0, 0).gameObject;
        giftTime.Add<UILocalize>();
        GameObject watch = Go("WatchVideo", overObj, 0, -200, 0, active: false);
        // The rank row (title and count) is what a win hides.
        GameObject rank = Lbl("SurvivorTitle", overObj, "Rank", -100, 150).gameObject;
        UILabel survivorCount = Counted("Survivor", 150);
        // The count is made a child of the rank title, at 200 to its right, so hiding the title
        // hides the count too.
        survivorCount.transform.SetParent(rank.transform, false);
        survivorCount.transform.localPosition = V(200, 0, 0);
        // The rank row and the win title share the position (-100, 150); the win title starts
        // hidden.
        h.over = overObj.Add<GameOverMenu>("survivor_UILabel", survivorCount, "kill_UILabel", Counted("Kill", 100), "getMoney_UILabel", Counted("GetMoney", 50),
            "best_UILabel", Lbl("Best", overObj, "", 100, 0), "time_UILabel", Lbl("Time", overObj, "", 100, -50), "playerMoney_UILabel", Counted("PlayerMoney", -100),
            "waterVideo", watch, "watchVideo_UIButtonEffect", watch.Add<UIButtonEffect>(), "watchVideoMoney_UILabel", Lbl("WatchVideoMoney", watch, "+100", 0, 0),
            "gameName_cn", Go("GameName_cn", overObj, active: false), "gameName_en", Go("GameName_en", overObj),
            "di_AudioClip", Kit.Clip("di"), "newBest_AudioClip", Kit.Clip("newBest"), "newScore", newScore,
            "freeGiftTimer", Go("FreeGiftTimer", overObj).Add<FreeGiftTimer>(), "getNextFreeGiftLeftTime_UILabel", giftTime.GetComponent<UILabel>(),
            "getNextFreeGiftLeftTime_WaitForTime", waitGift, "getNextFreeGiftLeftTime_GetGift", Lbl("GetGiftButton", overObj, "Free gift", 0, -300, false).gameObject,
            "survivor", rank, "win", Lbl("WinTitle", overObj, "Winner", -100, 150, false).gameObject);
        Lbl("BackToMenuButton", overObj, "Back", 0, -340);

        GameObject winObj = Go("GameWinMenu", ui, active: false);
        GameObject winTitle = Go("Win", winObj, 0, 100, 0, active: false);
        // The title fades in from alpha 0 to 1 and scales in from 3.
        winTitle.Add<TweenAlpha>("from", 0f, "to", 1f); winTitle.Add<TweenScale>("from", Vector3.one * 3);
        winTitle.Add<WinLabel>("win_UILabel", Lbl("WinLabel", winTitle, "", 0, 0), "sound", Kit.Clip("winLetter"));
        // Each money label starts hidden and scales in from 1.5 over 0.3 seconds.
        UILabel Money(string name, float y, string text = "") { UILabel l = Lbl(name, winObj, text, 0, y, false); l.gameObject.Add<TweenScale>("from", Vector3.one * 1.5f, "duration", 0.3f); return l; }
        GameObject winButtons = Go("Buttons", winObj, 0, -250, 0, active: false);
        Lbl("ContinueButton", winButtons, "Continue", 0, 0);
        h.win = winObj.Add<GameWinMenu>("buttons", winButtons, "particleCamera", Go("ParticleCamera", winObj, active: false), "win", winTitle,
            "win_cn_UILabel", Lbl("Win_cn", winTitle, "幸存成功", 0, -60, false).gameObject, "win_en_UILabel", Lbl("Win_en", winTitle, "Winner winner!", 0, -60, false).gameObject,
            "audioClip", Kit.Clip("win"), "playerMoney_UILabel", Money("PlayerMoney", -100), "add_playerMoney_UILabel", Money("AddPlayerMoney", -60, "+300"));
        // The rate text is added after the component, under the same window object.
        h.rate = Go("RateWindow", ui, active: false).Add<RateWindow>();
        Lbl("RateText", h.rate.gameObject, "Enjoying the game? Rate it!", 0, 0);

        // A stand-in main menu the match code closes and reopens (GameManager.gameMainMenu); it is never shown here.
        GameObject mainMenu = Go("GameMainMenu", ui, active: false);
        h.mainMenu = mainMenu.Add<GameMainMenu>("buttons", Go("Buttons", mainMenu), "messages", Go("Messages", mainMenu, active: false),
            "waitingMenu", Go("WaitingMenu", mainMenu, active: false), "warnningMenu", Go("WarnningMenu", mainMenu, active: false), "playerCount_UILabel", Lbl("PlayerCount", mainMenu, "", 0, 0));

        // The tutorial: two pages per language, each with its end button.
        GameObject tutorialRoot = Go("GameTutorial", ui);
        // Makes one inactive page per text, named by language and a number starting at 1, each
        // with a hidden end button whose text depends on whether lang is "cn".
        Tutorial[] Pages(string lang, string[] texts)
        {
            var pages = new Tutorial[texts.Length];
            for (int i = 0; i < texts.Length; i++)
            {
                GameObject page = Go("Tutorial_" + lang + "_" + (i + 1), tutorialRoot, active: false);
                Lbl("Text", page, texts[i], 0, 0);
                pages[i] = page.Add<Tutorial>("endButton", Lbl("EndButton", page, lang == "cn" ? "知道了" : "OK", 0, -200, false).gameObject);
            }
            return pages;
        }
        // Each language gets two pages, and this assignment is what GameManager later receives as
        // gameTutorial.
        m.tutorial = tutorialRoot.Add<GameTutorial>("tutorials_cn", Pages("cn", new[] { "左侧摇杆移动，右侧按钮开火", "靠近物品或车辆时点击按钮拾取或上车" }),
            "tutorials_en", Pages("en", new[] { "Move with the left stick, fire with the buttons on the right", "Walk up to an item or a car and press the button to pick it up or get on" }));
        return h;
    }
}
