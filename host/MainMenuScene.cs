using System.Collections.Generic;
using UnityEngine;

// The MainMenu scene as a saved scene holds it: its objects, tags, layers, components and their serialized field values.
// Roots wake in the order they are made here: the encryption tables, the chat singleton and the language come first, because
// MainMenuSceneInitialied.Awake uses ChatHandler.Instance and the menus read PlayerInformation (encoded) and Localization.
public static class MainMenuScene
{
    const int UILayer = 5;

    public static void Build()
    {
        GameObject dataEncryption = Kit.Obj("DataEncryption");
        dataEncryption.Add<DataEncryption>("_dataEncryptionPackages", EncryptionPackages());

        // DontDestroyOnLoad singleton: the copy of a later load removes itself in Awake.
        Kit.Obj("ChatHandler").Add<ChatHandler>("ChatAppId", "YOUR_CHAT_APP_ID");

        Kit.Obj("ChooseSystemLanguage").Add<ChooseSystemLanguage>();
        GameObject settings = Kit.Obj("GameSettings");
        settings.Add<GameResolutionSetting>();
        settings.Add<GameFrameSetting>();

        Kit.Obj("MainCamera", null, "MainCamera").Add<Camera>();

        GameObject freeGiftTimerObj = Kit.Obj("FreeGiftTimer");
        FreeGiftTimer freeGiftTimer = freeGiftTimerObj.Add<FreeGiftTimer>();
        Kit.Obj("GameNetwork", null, "GameNetwork").Add<GameNetwork>("freeGiftTimer", freeGiftTimer);

        GameObject bgmObj = Kit.Obj("GameBGM");
        AudioClip menuBGM = Kit.Clip("BGM_Menu");
        AudioSource bgmSource = bgmObj.Add<AudioSource>();
        bgmSource.clip = menuBGM;
        bgmSource.loop = true;
        bgmSource.volume = 0.5f;
        bgmSource.playOnAwake = false;
        GameBGM gameBGM = bgmObj.Add<GameBGM>("menuBGM", menuBGM, "gameBGM", Kit.Clip("BGM_Game"), "myAudioSource", bgmSource, "maxVolume", 0.5f);

        // Only holds the coin sound the menus play (PlayGetMoneySound); the match it runs (camera, clouds, players, game over, rate
        // window) is BigWorld's, so it stays inactive here: awake, it would invoke its cloud system and reload the menu on a Photon disconnect.
        GameObject gameManagerObj = Kit.Obj("GameManager", null, null, false);
        GameManager gameManager = gameManagerObj.Add<GameManager>("getMoneySound", Kit.Clip("GetMoney"), "gameOverSound", Kit.Clip("GameOver"), "gameBGM", gameBGM);

        GameObject ui = Kit.Obj("UIRoot");
        ui.Add<UIPanel>();
        Kit.Obj("Camera", ui).Add<Camera>("orthographic", true, "orthographicSize", 1f).gameObject.Add<UICamera>();

        MessageWindow messageWindow = BuildMessageWindow(ui);
        GameMainMenu gameMainMenu = BuildMainMenu(ui);
        GameOptionsMenu gameOptionsMenu = BuildOptionsMenu(ui, gameBGM);
        BuildFreeGiftPanel(ui, freeGiftTimer, gameManager);
        BuildGiftMenu(ui, gameManager);
        BuildCarsStore(ui, gameManager);
        BuildLeaderboardMenu(ui);
        FriendsListMenu friendsListMenu = BuildFriendsList(ui);
        BuildAddFriendMenu(ui, messageWindow);
        GameObject requests = Kit.Obj("FriendRequestsWindowsManager", ui);
        requests.Add<FriendRequestsWindowsManager>("friendRequestsWindow_Prefab", FriendRequestsWindowPrefab(), "friendRequestsWindowsRoot", Kit.Obj("FriendRequestsRoot", requests).transform);

        gameManager.Set("gameMainMenu", gameMainMenu);
        SetLayer(ui, UILayer);

        Kit.Obj("MainMenuSceneInitialied").Add<MainMenuSceneInitialied>();
        Kit.Obj("GameInitialize").Add<GameInitialize>("gameOptionsMenu", gameOptionsMenu, "freeGiftTimer", freeGiftTimer);
        Kit.Obj("GameNetworkInitialized").Add<GameNetworkInitialized>("gameMainMenu", gameMainMenu, "_GameVersion", "1", "friendsListMenu", friendsListMenu);

        Kit.Obj("IxvatixInternalADAndNotice").Add<IxvatixInternalADAndNotice>(
            "bundleIdentifier", "com.example.carsbattle",
            "ixvatixInternalADAndNoticeWindows_Horizontal_Prefab", ADWindowsPrefab("IxvatixInternalADAndNoticeWindows_Horizontal"),
            "ixvatixInternalADAndNoticeWindows_Vertical_Prefab", ADWindowsPrefab("IxvatixInternalADAndNoticeWindows_Vertical"),
            "instantiatePosition", Vector3.zero, "dalay", 2f, "dontShowIxvatixADForTheFirstTime", true);
    }

    // The tables PlayerInformation stores "Money", "OwnCars" and "UsingCarNum" with; made from a fixed seed, as saved once in the
    // scene, so every start (and any scene that holds a DataEncryption too) decodes what an earlier one stored.
    public static List<DataEncryptionPackage> EncryptionPackages()
    {
        int resume = Random.Range(0, int.MaxValue);
        Random.InitState(20180521);
        var packages = new List<DataEncryptionPackage>
        {
            new DataEncryptionPackage("Money", Chars("0123456789-")),
            new DataEncryptionPackage("OwnCars", Chars("01")),
            new DataEncryptionPackage("UsingCarNum", Chars("0123456789-")),
        };
        Random.InitState(resume);
        return packages;
    }

    static string[] Chars(string s)
    {
        var list = new string[s.Length];
        for (int i = 0; i < s.Length; i++) list[i] = s[i].ToString();
        return list;
    }

    // Small pieces of scene data.

    static UILabel LocLabel(string name, GameObject parent, string key, bool active = true)
    {
        UILabel label = Kit.Label(name, parent, key, active);
        label.gameObject.Add<UILocalize>("key", key);
        return label;
    }

    static GameObject Button(string name, GameObject parent, string caption, bool active = true, string sprite = "Button_Blue_Up")
    {
        GameObject go = Kit.Obj(name, parent, null, active);
        go.Add<UISprite>("mSpriteName", sprite);
        go.Add<UIButton>("mNormalSprite", sprite, "mDisabledSprite", sprite);
        go.Add<BoxCollider>().isTrigger = true;
        if (caption != null) LocLabel(name + "Label", go, caption);
        return go;
    }

    static T Tween<T>(GameObject go, float duration, params object[] fieldsAndValues) where T : UITweener
    {
        T tween = go.Add<T>(fieldsAndValues);
        tween.duration = duration;
        tween.enabled = false;
        return tween;
    }

    static UIButtonEffect SwitchButton(string name, GameObject parent, string caption, string on, string off, string iconOn, string iconOff)
    {
        GameObject go = Button(name, parent, caption, true, on);
        UISprite icon = Kit.Sprite(name + "Icon", go, iconOn);
        return go.Add<UIButtonEffect>(
            "spriteName_normal", on, "spriteName_highlight", on, "spriteName_press", on, "duration", 0.5f,
            "uiSprite_OnTheButton", icon.transform, "pressY", -4f, "releaseY", 0f,
            "uiSprite_On_TextureName", on, "uiSprite_Off_TextureName", off,
            "uiSprite_OnTheButton_On_TextureName", iconOn, "uiSprite_OnTheButton_Off_TextureName", iconOff);
    }

    static void SetLayer(GameObject go, int layer)
    {
        go.layer = layer;
        foreach (Transform child in go.transform) SetLayer(child.gameObject, layer);
    }

    // The menus.

    static MessageWindow BuildMessageWindow(GameObject ui)
    {
        GameObject window = Kit.Obj("MessageWindow", ui);
        GameObject panel = Kit.Obj("MessagePanel", window, null, false);
        panel.Add<UISprite>("mSpriteName", "Window_Message");
        UILabel message = Kit.Label("MessageText", panel);
        Button("MessageCloseButton", panel, "Close");
        return window.Add<MessageWindow>(
            "uiPanel", panel, "message_UILabel", message,
            "tweenAlpha", Tween<TweenAlpha>(panel, 0.3f, "from", 0f, "to", 1f),
            "tweenPosition", Tween<TweenPosition>(panel, 0.3f, "from", new Vector3(0, -60, 0), "to", Vector3.zero));
    }

    static GameMainMenu BuildMainMenu(GameObject ui)
    {
        GameObject menu = Kit.Obj("GameMainMenu", ui);
        LocLabel("GameName", menu, "Cars Battle");

        GameObject buttons = Kit.Obj("MainButtons", menu);
        Button("PlayButton", buttons, "Play");
        Button("CarsStoreButton", buttons, "Cars");
        Button("LeaderboardButton", buttons, "Leaderboard");
        Button("FriendsButton", buttons, "Friends");
        Button("AddFriendButton", buttons, "Add friend");
        Button("OptionsButton", buttons, "Options");

        GameObject messages = Kit.Obj("Messages", menu, null, false);
        LocLabel("SearchingLabel", messages, "Searching for players...");
        UILabel playerCount = Kit.Label("PlayerCount", messages);
        Button("CancelButton", messages, "Cancel");

        GameObject waiting = Kit.Obj("WaitingMenu", menu, null, false);
        LocLabel("WaitingLabel", waiting, "Waiting for other players...");

        GameObject warning = Kit.Obj("WarnningMenu", menu, null, false);
        LocLabel("WarnningLabel", warning, "A new version is available. Please update the game.");

        return menu.Add<GameMainMenu>("buttons", buttons, "messages", messages, "waitingMenu", waiting, "warnningMenu", warning,
            "playerCount_UILabel", playerCount);
    }

    static GameOptionsMenu BuildOptionsMenu(GameObject ui, GameBGM gameBGM)
    {
        GameObject menu = Kit.Obj("GameOptionsMenu", ui, null, false);
        LocLabel("OptionsTitle", menu, "Options");
        UIButtonEffect bgm = SwitchButton("BGMButton", menu, "Music", "Switch_On", "Switch_Off", "Icon_Music_On", "Icon_Music_Off");
        UIButtonEffect shadow = SwitchButton("ShadowButton", menu, "Shadows", "Switch_On", "Switch_Off", "Icon_Shadow_On", "Icon_Shadow_Off");
        Button("MoreGamesButton", menu, "More games");
        Button("RateButton", menu, "Rate");
        Button("OptionsBackButton", menu, "Back");
        return menu.Add<GameOptionsMenu>("gameBGM", gameBGM, "shadow_UIButtonEffect", shadow, "bgm_UIButtonEffect", bgm);
    }

    // The gift button of the menu with its countdown (GameOverMenu.CheckFreeGiftTime); the match results it also holds stay hidden here.
    static GameOverMenu BuildFreeGiftPanel(GameObject ui, FreeGiftTimer freeGiftTimer, GameManager gameManager)
    {
        GameObject panel = Kit.Obj("FreeGiftPanel", ui);
        GameObject waitForTime = Kit.Obj("GiftWaitForTime", panel);
        LocLabel("NextGiftCaption", waitForTime, "Next free gift");
        UILabel leftTime = LocLabel("GiftLeftTime", waitForTime, "Connecting");
        GameObject getGift = Button("GiftGetButton", panel, "Free gift!", false, "Button_Yellow_Up");

        GameObject results = Kit.Obj("Results", panel, null, false);
        UILabel survivor = Kit.Label("SurvivorCount", results);
        Tween<TweenScale>(survivor.gameObject, 0.2f, "from", Vector3.one * 1.5f);
        UILabel kill = Kit.Label("KillCount", results);
        Tween<TweenScale>(kill.gameObject, 0.2f, "from", Vector3.one * 1.5f);
        UILabel getMoney = Kit.Label("GetMoneyCount", results);
        Tween<TweenScale>(getMoney.gameObject, 0.2f, "from", Vector3.one * 1.5f);
        UILabel best = Kit.Label("BestRank", results);
        UILabel time = Kit.Label("PlayTime", results);
        UILabel playerMoney = Kit.Label("ResultsPlayerMoney", results, "", false);
        Tween<TweenScale>(playerMoney.gameObject, 0.3f, "from", Vector3.one * 1.5f);
        GameObject watchVideo = Button("ResultsWatchVideo", results, null, false);
        UIButtonEffect watchVideoEffect = watchVideo.Add<UIButtonEffect>("spriteName_normal", "Button_Video", "spriteName_highlight", "Button_Video_Light", "spriteName_press", "Button_Video", "duration", 0.5f);
        UILabel watchVideoMoney = Kit.Label("ResultsWatchVideoMoney", watchVideo, "+100");
        GameObject newScore = Kit.Sprite("NewScore", results, "NewBest", false).gameObject;
        Tween<TweenScale>(newScore, 0.3f, "from", Vector3.one * 2f);
        Tween<TweenAlpha>(newScore, 0.3f, "from", 0f, "to", 1f);
        Tween<TweenRotation>(newScore, 0.3f, "from", new Vector3(0, 0, -30));
        GameObject survivorTitle = LocLabel("SurvivorTitle", results, "Survivor").gameObject;
        GameObject winTitle = LocLabel("WinTitle", results, "Winner winner!", false).gameObject;

        return panel.Add<GameOverMenu>(
            "survivor_UILabel", survivor, "kill_UILabel", kill, "getMoney_UILabel", getMoney, "best_UILabel", best, "time_UILabel", time,
            "playerMoney_UILabel", playerMoney, "waterVideo", watchVideo, "watchVideo_UIButtonEffect", watchVideoEffect,
            "watchVideoMoney_UILabel", watchVideoMoney, "gameManager", gameManager,
            "gameName_cn", Kit.Sprite("GameName_cn", results, "GameName_cn").gameObject,
            "gameName_en", Kit.Sprite("GameName_en", results, "GameName_en", false).gameObject,
            "di_AudioClip", Kit.Clip("Di"), "newBest_AudioClip", Kit.Clip("NewBest"), "newScore", newScore,
            "freeGiftTimer", freeGiftTimer, "getNextFreeGiftLeftTime_UILabel", leftTime,
            "getNextFreeGiftLeftTime_WaitForTime", waitForTime, "getNextFreeGiftLeftTime_GetGift", getGift,
            "survivor", survivorTitle, "win", winTitle);
    }

    static void BuildGiftMenu(GameObject ui, GameManager gameManager)
    {
        GameObject menu = Kit.Obj("GameGiftMenu", ui, null, false);
        GameObject bigMoney = Button("BigMoney", menu, "Tap to open", true, "Gift_BigMoney");
        UILabel count = Kit.Label("GiftMoneyCount", menu, "", false);
        TweenScale countTween = Tween<TweenScale>(count.gameObject, 0.3f, "from", Vector3.one * 2f);
        var coins = new TweenPosition[8];
        for (int i = 0; i < coins.Length; i++)
            coins[i] = Tween<TweenPosition>(Kit.Sprite("SmallMoney" + (i + 1), menu, "Coin", false).gameObject, 0.5f);
        GameObject back = Button("GiftBackButton", menu, "Back", false);
        UILabel gameMoney = Kit.Label("GiftPlayerMoney", menu, "", false);
        Tween<TweenScale>(gameMoney.gameObject, 0.3f, "from", Vector3.one * 1.5f);
        menu.Add<GameGiftMenu>("gameMoney_UILabel", gameMoney, "bigMoney", bigMoney, "getMoneyCount_UILabel", count,
            "getMoneyCount_TweenScale", countTween, "smallMoney_TweenPositions", coins, "backButton", back, "gameManager", gameManager);
    }

    // The store's cars, in carInfos order (ownCars index): object name, car number, name key, HP, seats, hit rate, stunt key,
    // coins, dollars, colours. The first is the one owned from the start; its number is PlayerInformation's default UsingCarNum.
    static readonly object[][] Cars =
    {
        new object[] { "Car_Jeep", 2, "Jeep", 3, 4, 70, "No stunt", 0, 0f, new[] { CarColor.Green, CarColor.Yellow, CarColor.Black } },
        new object[] { "Car_Buggy", 3, "Buggy", 2, 2, 85, "Jump", 100, 0.99f, new[] { CarColor.Red, CarColor.Yellow, CarColor.Blue } },
        new object[] { "Car_Pickup", 4, "Pickup", 4, 4, 75, "Ram", 3000, 1.99f, new[] { CarColor.White, CarColor.Black, CarColor.Red } },
        new object[] { "Car_SUV", 5, "SUV", 5, 4, 80, "Turbo boost", 5000, 2.99f, new[] { CarColor.Black, CarColor.White, CarColor.Blue, CarColor.Red } },
        new object[] { "Car_Truck", 6, "Truck", 6, 4, 65, "Ram", 8000, 3.99f, new[] { CarColor.Yellow, CarColor.Green, CarColor.White } },
        new object[] { "Car_ArmoredCar", 7, "Armored car", 8, 4, 90, "Armor plating", 12000, 4.99f, new[] { CarColor.Green, CarColor.Black, CarColor.White } },
        new object[] { "Car_Van", 8, "Van", 5, 4, 70, "Ram", 6000, 2.99f, new[] { CarColor.White, CarColor.Blue, CarColor.Red } },
        new object[] { "Car_Hunter", 9, "Hunter", 4, 4, 85, "Coin bonus", 15000, 5.99f, new[] { CarColor.Black, CarColor.Red, CarColor.Yellow } },
        new object[] { "Car_Racer", 10, "Racer", 3, 2, 90, "Turbo boost", 9000, 3.99f, new[] { CarColor.Red, CarColor.Blue, CarColor.Yellow } },
        new object[] { "Car_Bus", 11, "Bus", 7, 4, 60, "Ram", 10000, 3.99f, new[] { CarColor.Yellow, CarColor.White, CarColor.Green } },
        new object[] { "Car_Monster", 12, "Monster truck", 7, 4, 75, "Jump", 14000, 4.99f, new[] { CarColor.Green, CarColor.Black, CarColor.Red } },
        new object[] { "Car_GoldRacer", 13, "Gold racer", 5, 2, 95, "Coin bonus", 20000, 6.99f, new[] { CarColor.Yellow, CarColor.Black, CarColor.White } },
        new object[] { "Car_GoldTank", 14, "Gold tank", 9, 4, 90, "Coin bonus", 25000, 7.99f, new[] { CarColor.Yellow, CarColor.Green, CarColor.Black } },
    };

    static Material CarMaterial(CarColor color)
    {
        Color c = color == CarColor.Red ? Color.red : color == CarColor.Yellow ? Color.yellow : color == CarColor.Blue ? Color.blue
            : color == CarColor.Black ? Color.black : color == CarColor.White ? Color.white : Color.green;
        return new Material((Shader)null) { name = "Car_" + color, color = c };
    }

    static void BuildCarsStore(GameObject ui, GameManager gameManager)
    {
        GameObject menu = Kit.Obj("CarsStoreMenu", ui, null, false);
        UILabel playerMoney = Kit.Label("StorePlayerMoney", menu);
        Tween<TweenScale>(playerMoney.gameObject, 0.3f, "from", Vector3.one * 1.5f);
        UILabel carName = LocLabel("CarName", menu, "");

        GameObject hp = Kit.Obj("CarHp", menu);
        LocLabel("CarHpCaption", hp, "HP");
        var hps = new GameObject[6];
        for (int i = 0; i < 5; i++) hps[i] = Kit.Sprite("Hp" + (i + 1), hp, "Hp_" + (i + 1), false).gameObject;
        hps[5] = Kit.Sprite("HpN", hp, "Hp_1", false).gameObject;
        UILabel hpCount = Kit.Label("HpCount", hps[5]);

        GameObject hitRate = Kit.Obj("CarHitRate", menu);
        LocLabel("CarHitRateCaption", hitRate, "Hit rate");
        UILabel hitRateValue = Kit.Label("HitRateValue", hitRate);
        GameObject stunt = Kit.Obj("CarStunt", menu);
        LocLabel("CarStuntCaption", stunt, "Stunt");
        UILabel stuntValue = LocLabel("StuntValue", stunt, "");

        GameObject moneyPrice = Kit.Sprite("MoneyPrice", menu, "Coin").gameObject;
        UILabel moneyPriceValue = Kit.Label("MoneyPriceValue", moneyPrice);
        GameObject cashPrice = Kit.Sprite("CashPrice", menu, "Dollar").gameObject;
        UILabel cashPriceValue = Kit.Label("CashPriceValue", cashPrice);

        GameObject buy = Button("BuyCarButton", menu, "Buy", false);
        GameObject choose = Button("ChooseCarButton", menu, "Choose", false);
        Button("ChangeColorButton", menu, "Colour");
        Button("StoreBackButton", menu, "Back");

        GameObject watchVideo = Button("StoreWatchVideo", menu, null, false);
        UIButtonEffect watchVideoEffect = watchVideo.Add<UIButtonEffect>("spriteName_normal", "Button_Video", "spriteName_highlight", "Button_Video_Light", "spriteName_press", "Button_Video", "duration", 0.5f);
        UILabel watchVideoMoney = Kit.Label("StoreWatchVideoMoney", watchVideo, "+100");

        // The drag area that turns the showroom; the cars stand under it, one CarInfo each.
        GameObject carousel = Kit.Obj("CarsCarousel", menu);
        carousel.Add<BoxCollider>().isTrigger = true;
        var carInfos = new CarInfo[Cars.Length];
        for (int i = 0; i < Cars.Length; i++)
        {
            object[] c = Cars[i];
            var colors = (CarColor[])c[9];
            GameObject car = Kit.Obj((string)c[0], carousel);
            car.transform.localPosition = new Vector3(i * 10f, 0, 0);
            Material first = null;
            var colorInfos = new CarColorInfo[colors.Length];
            for (int k = 0; k < colors.Length; k++)
            {
                colorInfos[k] = new CarColorInfo { carColor = colors[k], material = CarMaterial(colors[k]) };
                if (k == 0) first = colorInfos[k].material;
            }
            Kit.Obj("Body", car).Add<MeshRenderer>().material = first;
            Kit.Obj("Wheels", car).Add<MeshRenderer>().material = first;
            Tween<TweenRotation>(car, 1f, "from", Vector3.zero, "to", new Vector3(0, 360, 0));
            car.Add<CarChangeColor>("carColorInfos", colorInfos, "usingColor", colors[0]);
            carInfos[i] = car.Add<CarInfo>("carName", c[2], "carNum", c[1], "hp", c[3], "maxPeople", c[4], "hitRate", c[5],
                "stunt", c[6], "money", c[7], "cash", c[8]);
        }
        LDrag lDrag = carousel.Add<LDrag>("carCount", carInfos.Length, "dragDistance", 100f);

        menu.Add<CarsStoreMenu>("lDrag", lDrag, "carName_UILabel", carName, "hp_UILabel", hpCount, "carHitRate_UILabel", hitRateValue,
            "carStunt_UILabel", stuntValue, "carNeedMoney_Money_UILabel", moneyPriceValue, "carNeedMoney_Cash_UILabel", cashPriceValue,
            "playerMoney_UILabel", playerMoney, "carInfos", carInfos, "buyCarButton", buy, "chooseCarButton", choose, "hps", hps,
            "gotNewCarSound", Kit.Clip("GotNewCar"), "notEnoughMoneySound", Kit.Clip("NotEnoughMoney"),
            "waterVideo", watchVideo, "watchVideoMoney_UILabel", watchVideoMoney, "watchVideo_UIButtonEffect", watchVideoEffect,
            "gameManager", gameManager, "oldCarIndex", -1);
    }

    static void BuildLeaderboardMenu(GameObject ui)
    {
        GameObject menu = Kit.Obj("GameLeaderboardMenu", ui, null, false);
        Button("TotalSurviveTab", menu, "Survivals");
        Button("WeekSurviveTab", menu, "This week");
        Button("TotalKilledTab", menu, "Kills");
        Button("PersonTab", menu, "Me");
        Button("LeaderboardBackButton", menu, "Back");
        var ups = new GameObject[4];
        for (int i = 0; i < 4; i++) ups[i] = Kit.Sprite("Board_Up0" + (i + 1), menu, "Tab_Selected", false).gameObject;

        Leaderboard total = Board(menu, "TotalSurviveBoard", Leaderboard.RankType.TotalSurviveCount);
        Leaderboard week = Board(menu, "WeekSurviveBoard", Leaderboard.RankType.WeekSurviveCount);
        Leaderboard killed = Board(menu, "TotalKilledBoard", Leaderboard.RankType.TotalKilled);

        GameObject person = Kit.Obj("PersonPage", menu, null, false);
        LocLabel("BestRankCaption", person, "Best rank");
        UILabel bestRank = Kit.Label("PersonBestRank", person);
        LocLabel("SurvivalsCaption", person, "Survivals");
        UILabel survivals = Kit.Label("PersonSurvivals", person);
        LocLabel("KillsCaption", person, "Kills");
        UILabel kills = Kit.Label("PersonKills", person);

        menu.Add<GameLeaderboardMenu>("theBestSurviveScore", bestRank, "surviveQuantity", survivals, "totalKillsQuantity", kills,
            "totalSurviveCount_Leaderboard", total, "weekSurviveCount_Leaderboard", week, "totalKilled_Leaderboard", killed,
            "person", person, "board_Up01", ups[0], "board_Up02", ups[1], "board_Up03", ups[2], "board_Up04", ups[3]);
    }

    static Leaderboard Board(GameObject menu, string name, Leaderboard.RankType rankType)
    {
        GameObject board = Kit.Obj(name, menu, null, false);
        var rows = new LeaderboardPlayerInfo[10];
        for (int i = 0; i < rows.Length; i++)
        {
            rows[i] = Row(board, name + "_Row" + (i + 1), "");
            rows[i].transform.localPosition = new Vector3(0, -60 * i, 0);
        }
        LeaderboardPlayerInfo mine = Row(board, name + "_MyRow", "You rank");
        mine.transform.localPosition = new Vector3(0, -660, 0);
        GameObject failed = LocLabel(name + "_NetworkFailed", board, "Network failed, please try again", false).gameObject;
        return board.Add<Leaderboard>("rankType", rankType, "leaderboardPlayerInfos", rows, "myLeaderboardPlayerInfo", mine, "networkFailed", failed);
    }

    static LeaderboardPlayerInfo Row(GameObject board, string name, string labelKey)
    {
        GameObject row = Kit.Obj(name, board);
        UISprite bg = Kit.Sprite(name + "_Bg", row, "Rank_Bg", false);
        UISprite medal = Kit.Sprite(name + "_Medal", bg.gameObject, "GoldMedal", false);
        UILabel num = Kit.Label(name + "_Rank", bg.gameObject, "", false);
        UILabel count = Kit.Label(name + "_Count", bg.gameObject, "", false);
        UILabel label = LocLabel(name + "_Label", bg.gameObject, labelKey, false);
        return row.Add<LeaderboardPlayerInfo>("num_UISprite", medal, "num_UILabel", num, "count_UILabel", count, "label_UILabel", label, "bg", bg);
    }

    static FriendsListMenu BuildFriendsList(GameObject ui)
    {
        GameObject menu = Kit.Obj("FriendsListMenu", ui);
        UILabel myID = Kit.Label("MyID", menu);
        GameObject panel = Kit.Obj("FriendsPanel", menu, null, false);
        LocLabel("FriendsTitle", panel, "Friends");
        Button("FriendsBackButton", panel, "Back");
        GameObject list = Kit.Obj("FriendList", panel);
        UIGrid grid = list.Add<UIGrid>("arrangement", UIGrid.Arrangement.Vertical, "cellWidth", 600f, "cellHeight", 110f);
        return menu.Add<FriendsListMenu>("uiPanel", panel, "friendInfoUI_Prefab", FriendInfoUIPrefab(), "friendListRoot", list.transform,
            "uiGrid", grid, "myID_UILabel", myID);
    }

    static void BuildAddFriendMenu(GameObject ui, MessageWindow messageWindow)
    {
        GameObject menu = Kit.Obj("AddFriendMenu", ui, null, false);
        LocLabel("AddFriendTitle", menu, "Add friend by ID");
        Kit.Label("FriendIDInput", menu);
        Button("SendFriendRequestButton", menu, "Send");
        Button("AddFriendBackButton", menu, "Back");
        menu.Add<AddFriendMenu>("messageWindow", messageWindow);
    }

    // Prefabs the scene refers to: assets, built once.

    static FriendInfoUI friendInfoUIPrefab;
    static FriendInfoUI FriendInfoUIPrefab()
    {
        if (friendInfoUIPrefab != null) return friendInfoUIPrefab;
        Engine.Prefab("FriendInfoUI", root =>
        {
            UILabel name = Kit.Label("FriendName", root);
            UILabel status = Kit.Label("FriendStatus", root);
            UILocalize statusKey = status.gameObject.Add<UILocalize>("key", "Offline");
            GameObject invite = Button("InviteButton", root, "Invite", true, "Button_Gray_Up");
            friendInfoUIPrefab = root.Add<FriendInfoUI>("name_UILabel", name, "onlineStatus_UILocalize", statusKey,
                "inviteFriends_UIButton", invite.GetComponent<UIButton>(), "inviteFriendsButton_BoxCollider", invite.GetComponent<BoxCollider>(),
                "inviteFriendsButton_UISprite", invite.GetComponent<UISprite>());
            SetLayer(root, UILayer);
        });
        return friendInfoUIPrefab;
    }

    static FriendRequestsWindow friendRequestsWindowPrefab;
    static FriendRequestsWindow FriendRequestsWindowPrefab()
    {
        if (friendRequestsWindowPrefab != null) return friendRequestsWindowPrefab;
        Engine.Prefab("FriendRequestsWindow", root =>
        {
            root.Add<UISprite>("mSpriteName", "Window_FriendRequest");
            LocLabel("RequestText", root, "wants to be your friend");
            UILabel name = Kit.Label("RequestName", root);
            Button("AcceptButton", root, "Accept");
            Button("DeclineButton", root, "Decline");
            friendRequestsWindowPrefab = root.Add<FriendRequestsWindow>("name_UILabel", name);
            SetLayer(root, UILayer);
        });
        return friendRequestsWindowPrefab;
    }

    static readonly Dictionary<string, GameObject> adWindowsPrefabs = new Dictionary<string, GameObject>();
    static GameObject ADWindowsPrefab(string path)
    {
        if (adWindowsPrefabs.TryGetValue(path, out GameObject found)) return found;
        return adWindowsPrefabs[path] = Engine.Prefab(path, root =>
        {
            root.Add<UIPanel>();
            GameObject ad = Kit.Obj("ADWindow", root);
            UITexture adTexture = Kit.Obj("ADTexture", ad).Add<UITexture>();
            LocLabel("ADCaption", ad, "Recommended");
            Button("ADOpenButton", ad, "Download");
            Button("ADCloseButton", ad, "Close");
            GameObject notice = Kit.Obj("NoticeWindow", root, null, false);
            UITexture noticeTexture = Kit.Obj("NoticeTexture", notice).Add<UITexture>();
            LocLabel("NoticeCaption", notice, "Notice");
            Button("NoticeOpenButton", notice, "More");
            Button("NoticeCloseButton", notice, "Close");
            root.Add<IxvatixInternalADAndNoticeWindows>("adTexture", adTexture, "noticeTexture", noticeTexture, "adWindows", ad, "noticeWindows", notice);
            SetLayer(root, UILayer);
        });
    }
}
