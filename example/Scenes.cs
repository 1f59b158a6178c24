// The scenes of the example host. There are no Unity scene files: each builder makes in code the
// objects a scene holds, with the game's components, tags, child order and wired fields, and
// registers itself with the engine stand-in. The tests build their scenes with these builders.
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes {

    /// <summary>
    /// The three names registered here are the ones passed to SceneManager.LoadScene. Play.Boot
    /// calls this method before loading "Loading".
    /// </summary>
    public static void Register() {
        Host.RegisterScene("Loading", Loading);
        Host.RegisterScene("Menu", Menu);
        Host.RegisterScene("Game", Game);
    }

    #region SCENES
    /// <summary>
    /// Makes the services first, so that they exist before LoadMenu is added. LoadMenu is the
    /// scene's only game component besides the label.
    /// </summary>
    static void Loading() {
        Services();
        // Passing a key to Label also adds a LocalizedText that carries this key.
        Label("LoadingText", null, "title_loading");
        Make("LoadMenu", null).AddComponent<LoadMenu>();
    }

    static void Menu() {
        // Kept and MainCamera run before the rest of the menu, so the windows and singletons the
        // buttons use exist from the start.
        Kept();
        MainCamera();
        // The music object also gets DontDestroy.
        Make("Music", null).AddComponent<AudioSource>().gameObject.AddComponent<DontDestroy>();

        // The same coins label is handed to the gift dialog further down as its textCoins.
        Text coins = Label("MenuCoins", null);
        coins.gameObject.AddComponent<MyCoins>();
        Picture("Logo", null).gameObject.AddComponent<LoadImage>().ImageName = "GoldChest";
        Picture("Rays", null).gameObject.AddComponent<ConstantSpinn>();

        // Each lambda looks up SceneController.controller or WindowController.instance when
        // clicked, not when built. A click therefore reaches whichever instance exists at that
        // moment.
        Press("PlayButton", null, () => SceneController.controller.GoToGameScene(), "title_play");
        Press("SpinButton", null, () => WindowController.instance.SpinningWheel.SetActive(true), "title_spin_wheel");
        Press("ShopButton", null, () => WindowController.instance.Shop.GetComponent<ShopMaster>().LoadShopList(), "title_shop");
        Press("HowToPlayButton", null, () => WindowController.instance.Info.GetComponent<InfoMaster>().LoadWindow("Instructions"), "title_how_to_play");
        Press("AboutButton", null, () => {
            WindowController.instance.Info.GetComponent<InfoMaster>().LoadWindow("Promotion");
            WindowController.instance.Info.GetComponent<InfoMaster>().LoadWithPrivacyButton();
        }, "title_about");
        Press("RemoveAdsButton", null, () => WindowController.instance.RemoveAds.GetComponent<RemoveAds>().LoadWindow("menu"), "title_remove_ads");

        // The sound button has no listener at first. BtnStates.ToggleButton is added once the
        // component exists and its sprites are set.
        Button sound = Press("SoundButton", null, null);
        BtnStates states = sound.gameObject.AddComponent<BtnStates>();
        // The button starts in the on state, showing the SoundOn sprite.
        states.ToggleOn = true;
        states.ToggleSpriteOn = Resources.Load<Sprite>("Sprites/SoundOn");
        states.ToggleSpriteOff = Resources.Load<Sprite>("Sprites/SoundOff");
        sound.onClick.AddListener(states.ToggleButton);

        GameObject gift = Make("GiftDialog", null);
        DialogController dialog = gift.AddComponent<DialogController>();
        dialog.textCoins = coins.gameObject;
        Press("OkButton", gift.transform, dialog.HitOk, "title_ok");
        Press("CancelButton", gift.transform, dialog.HitCancel, "title_close");

        // Child 2 holds one icon per treasure, named after it.
        GameObject shelf = Make("TreasureShelf", null);
        Label("Title", shelf.transform, "title_treasures");
        Picture("Background", shelf.transform);
        Transform icons = Make("Icons", shelf.transform).transform;
        // Reads Treasure.json from the streaming assets folder. File.ReadAllText throws if the
        // file is missing, and the menu build stops there.
        string treasures = File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "Treasure.json"));
        // One icon is made for each item, named after the item, so the number of icons equals the
        // number of items in the file.
        foreach (TreasuresJSON treasure in JsonUtility.FromJson<TreasuresJSONData>(treasures).items) {
            Picture(treasure.name, icons);
        }
        // TreasureInit is added only after the title, background and icons exist as children.
        shelf.AddComponent<TreasureInit>();
    }

    static void Game() {
        // Kept reuses the services and windows built by an earlier scene, or makes them if none
        // exist yet.
        Kept();
        MainCamera();

        // Prefabs wait under an inactive holder; Instantiate copies them.
        Transform prefabs = Make("Prefabs", null).transform;
        // Deactivating the holder keeps every template under it inactive in the hierarchy.
        prefabs.gameObject.SetActive(false);
        GameObject squidBall = Make("SquidBall", prefabs);
        // Play.Land finds the squid balls by this tag.
        squidBall.tag = "SquidBall";
        squidBall.AddComponent<Rigidbody2D>();
        squidBall.AddComponent<BoxCollider2D>().size = new Vector2(0.2f, 0.2f);
        squidBall.AddComponent<AudioSource>();
        squidBall.AddComponent<SquidBallController>();
        GameObject coin = Make("Coin", prefabs);
        coin.AddComponent<SpriteRenderer>();
        GameObject coinFlip = Make("CoinFlip", prefabs);
        coinFlip.AddComponent<Animator>();
        coinFlip.AddComponent<AnimationDestroy>();

        GameManager manager = Make("GameManager", null).AddComponent<GameManager>();
        // Program.PlayGame finds the GameManager by the GameController tag. Play.Squares finds the
        // field by the GameField tag below, and it counts the field's children that hold an
        // enabled BoxCollider2D as squares.
        manager.tag = "GameController";
        manager.gameObject.AddComponent<RankSettings>();
        manager.NewTreasure = manager.gameObject.AddComponent<AudioSource>();
        manager.TheGameField = Make("GameField", null);
        manager.TheGameField.tag = "GameField";
        manager.TheGameField.AddComponent<GameGridData>();

        // The chest is a Square with a Chest component added, wired to the Coin template and to
        // two notices labelled with localized keys.
        Chest chest = Square("Chest", prefabs).AddComponent<Chest>();
        chest.Coin = coin;
        chest.NotifyOfTreasures = Notice("NotifyOfTreasures", prefabs, "info_new_treasure");
        chest.NotifyOfPirateShip = Notice("NotifyOfPirateShip", prefabs, "info_last_treasure");
        manager.TheChest = chest.gameObject;
        // The plain bomb has strength 5 and a 1.8 by 2.2 blast zone. The red bomb has strength 10
        // and a 3.0 by 4.2 zone.
        manager.TheBomb = Bomb("Bomb", prefabs, 5, new Vector2(1.8f, 2.2f));
        manager.TheRedBomb = Bomb("RedBomb", prefabs, 10, new Vector2(3.0f, 4.2f));
        // Squid sets each object's tag to the given name, so the two squids carry the tags "Squid"
        // and "BigSquid".
        manager.TheSquid = Squid("Squid", prefabs, squidBall, "Squid");
        manager.TheBigSquid = Squid("BigSquid", prefabs, squidBall, "BigSquid");
        // The arguments are life then extraCoins. They run from Blue (1, 1) through Yellow (4, 5)
        // to Pink (5, 20).
        manager.TheBlueDimond = Dimond("BlueDimond", prefabs, coinFlip, 1, 1);
        manager.TheRedDimond = Dimond("RedDimond", prefabs, coinFlip, 2, 2);
        manager.TheGreenDimond = Dimond("GreenDimond", prefabs, coinFlip, 3, 3);
        manager.TheYellowDimond = Dimond("YellowDimond", prefabs, coinFlip, 4, 5);
        manager.TheDimond = Dimond("Dimond", prefabs, coinFlip, 5, 10);
        manager.ThePinkDimond = Dimond("PinkDimond", prefabs, coinFlip, 5, 20);

        // The ball: audio sources in the order wall, sand, shoot; the player's aim on child 0.
        GameObject ball = Make("Ball", null, 0, -4.74f);
        ball.tag = "Player";
        ball.AddComponent<Rigidbody2D>();
        ball.AddComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.3f);
        for (int i = 0; i < 3; i++) ball.AddComponent<AudioSource>();
        ball.AddComponent<BallController>();
        ball.AddComponent<CamShakeSimple>();
        // PlayerController sits on child 0 of the ball, with AimSight as its own child.
        PlayerController player = Make("Player", ball.transform).AddComponent<PlayerController>();
        player.AimSight = Make("AimSight", player.transform);
        player.AimSight.AddComponent<SpriteRenderer>();

        // Walls and Bottom have tags, so Body makes them solid colliders. The walls stand at x
        // ±2.9, 0.2 wide and 14 tall; Bottom lies at y -5.
        Body("LeftWall", -2.9f, 0, 0.2f, 14, "LeftWall");
        Body("RightWall", 2.9f, 0, 0.2f, 14, "RightWall");
        Body("Bottom", 0, -5, 6, 0.2f, "Bottom");
        // These untagged zones become triggers. DeathZone is centred at y -4.1, CloseToDeathZone
        // at -3.1, and ClearZone at -1.5 with height 5, which spans y -4 to 1.
        manager.TheDeathZone = Body("DeathZone", 0, -4.1f, 5.4f, 1, null);
        manager.TheCloseToDeathZone = Body("CloseToDeathZone", 0, -3.1f, 5.4f, 1, null);
        manager.TheClearZone = Body("ClearZone", 0, -1.5f, 5.4f, 5, null);
        // Sand is a trigger at the ball's height. Program.PlayGame sends it OnTriggerExit2D after
        // each shot.
        GameObject sand = Body("Sand", 0, -4.74f, 5.4f, 0.5f, null);
        sand.AddComponent<AudioSource>();
        sand.AddComponent<SoundOnCollide>();
        manager.TheRedLine = Make("RedLine", null, 0, -3.6f);
        manager.TheRedLine.AddComponent<Animator>();

        GameObject fireworks = Make("Fireworks", null);
        fireworks.tag = "Fireworks";
        fireworks.AddComponent<ParticleSystem>();
        fireworks.AddComponent<Fireworks>();
        // The two AudioSources are made inline and handed to FireworkSound in the order they were
        // added.
        fireworks.AddComponent<FireworkSound>().AudioSources = new AudioSource[] { fireworks.AddComponent<AudioSource>(), fireworks.AddComponent<AudioSource>() };
        Make("Waves", null).AddComponent<SpriteRenderer>().gameObject.AddComponent<WaveFade>();
        Make("Background", null).AddComponent<SpriteRenderer>().gameObject.AddComponent<LoadSprite>().SpriteName = "Background";
    }
    #endregion

    #region KEPT ACROSS SCENES
    /// <summary>
    /// The services kept across scenes, from the first scene on; later loads keep the first ones.
    /// </summary>
    static void Services() {
        // Only SceneController.controller is checked. The other four service objects are made in
        // the same pass, so their presence follows from it.
        if (SceneController.controller != null) {
            return;
        }
        Make("SceneController", null).AddComponent<SceneController>().tag = "SceneController";
        Make("LocalizationManager", null).AddComponent<LocalizationManager>();
        GameObject notifications = Make("NotificationManager", null);
        notifications.AddComponent<NotificationManager>();
        notifications.AddComponent<NotificationListener>();
        Make("ShopManager", null).AddComponent<ShopManager>();
        Make("GameCenter", null).AddComponent<GameCenter>();
    }

    /// <summary>The services and the windows, kept across scenes from the menu or game on.</summary>
    static void Kept() {
        Services();
        // The windows have their own guard, so a scene built after the menu or the game reuses the
        // windows already made.
        if (WindowController.instance != null) {
            return;
        }
        GameObject root = Make("WindowController", null);
        root.tag = "WindowController";
        ((RectTransform)root.transform).sizeDelta = new Vector2(720, 1280);
        WindowController windows = root.AddComponent<WindowController>();
        Transform r = root.transform;

        // The header sits at y 600. The four Texts it gets are the ones Program.Header reads.
        HeaderMaster header = Make("Header", r, 0, 600).AddComponent<HeaderMaster>();
        header.RowTxt = Label("Rows", header.transform);
        header.RowHighscoreTxt = Label("RowHighscore", header.transform);
        header.CoinTxt = Label("Coins", header.transform);
        header.CoinHighscoreTxt = Label("CoinHighscore", header.transform);
        // The map button starts without a listener. It gets LoadTreasureMap once the map exists,
        // and it also serves as the TreasureInfo's TreasureButton.
        Button mapButton = Press("TreasureMapButton", header.transform, null);
        windows.Header = header.gameObject;

        // Treasure info pops up zoomed from where the treasure was found; hidden at scale 0.
        TreasureInfoMaster info = Make("TreasureInfo", r).AddComponent<TreasureInfoMaster>();
        info.transform.localScale = Vector3.zero;
        info.gameObject.AddComponent<WindowZoom>();
        info.Title = Label("Title", info.transform);
        info.Image = Picture("Image", info.transform);
        info.Information = Label("Information", info.transform);
        Press("CloseButton", info.transform, info.ExitTreasureInfoWindow, "title_close");
        info.TreasureButton = (RectTransform)mapButton.transform;
        info.CanvasRect = (RectTransform)r;
        windows.TreasureInfo = info.gameObject;

        // The treasure map waits off screen at x 1200.
        GameObject touchFilter = Make("TouchFilter", r);
        TreasureMapMaster map = Make("TreasureMap", r, 1200, 0).AddComponent<TreasureMapMaster>();
        map.TouchFilter = touchFilter;
        map.treasureInfoMaster = info.gameObject;
        // The slots are 50 treasure buttons and 11 rank buttons. Every one of them is made
        // non-interactable.
        map.TreasureButtonHolder = Slots("Treasures", map.transform, 50);
        map.RankButtonHolder = Slots("Ranks", map.transform, 11);
        Press("ExitButton", map.transform, map.ExitTreasureMap, "title_close");
        mapButton.onClick.AddListener(map.LoadTreasureMap);
        windows.TreasureMap = map.gameObject;

        // Continue: the buttons at children 1 and 3, the countdown at child 2.
        ContinueMaster proceed = Make("Continue", r).AddComponent<ContinueMaster>();
        // The argument order sets the child order and the animation order: Title zooms, and the
        // ContinueButton, CountDown and GameOverButton slide.
        Animate(proceed.gameObject, Label("Title", proceed.transform, "title_continue"),
            Press("ContinueButton", proceed.transform, proceed.ContinueGame, "title_continue"),
            Label("CountDown", proceed.transform),
            Press("GameOverButton", proceed.transform, proceed.GoToGameOverWindow, "title_no_thanks"));
        windows.Continue = proceed.gameObject;

        // GameOver is a holder. The main window and the popups are its children, which is why
        // Program uses paths such as "GameOverWindow/MenuButton".
        GameObject gameOver = Make("GameOver", r);
        GameOverMaster final = Make("GameOverWindow", gameOver.transform).AddComponent<GameOverMaster>();
        final.NewRankSound = final.gameObject.AddComponent<AudioSource>();
        final.PirateCaptainSound = final.gameObject.AddComponent<AudioSource>();
        // Both menu buttons carry the "title_menu" key. They differ only in the method they call.
        Animate(final.gameObject, Label("Title", final.transform, "title_game_over"),
            Press("MenuButton", final.transform, final.BackToMenu, "title_menu"),
            Press("MenuAfterAdButton", final.transform, final.BackToMenuWithAdd, "title_menu"),
            Press("RestartButton", final.transform, final.RestartGame, "title_restart"));
        final.CoinHighscoreWin = Popup("CoinHighscore", gameOver.transform, "title_new_coin_highscore", final.CloseCoinHighscoreWin);
        final.RowHighscoreWin = Popup("RowHighscore", gameOver.transform, "title_new_row_highscore", final.CloseRowHighscoreWin);
        NewRankMaster rank = Make("NewRank", gameOver.transform).AddComponent<NewRankMaster>();
        // Each master field is assigned inside the argument list, so the same Text or Image goes
        // both to the field and into the animation order.
        Animate(rank.gameObject, rank.Title = Label("Title", rank.transform), rank.Image = Picture("Image", rank.transform),
            rank.RankNumber = Label("RankNumber", rank.transform), rank.Information = Label("Information", rank.transform),
            Press("CloseButton", rank.transform, final.CloseNewRank, "title_ok"));
        final.NewRankWin = rank.gameObject;
        final.DebugWindow = Make("DebugWindow", gameOver.transform);
        DebugDataFile debug = final.DebugWindow.AddComponent<DebugDataFile>();
        // One Text is made for each public field of DebugDataFile, named after that field, and
        // stored into it. Program prints these texts at the end.
        foreach (FieldInfo field in typeof(DebugDataFile).GetFields()) {
            field.SetValue(debug, Label(field.Name, debug.transform));
        }
        final.treasureMapMaster = map;
        final.treasureInfoMaster = info;
        windows.GameOver = final.gameObject;
        windows.NewRank = rank.gameObject;

        BoosterMaster boosters = Make("Boosters", r).AddComponent<BoosterMaster>();
        // Each toggle's counter Text is written straight into the BoosterMaster field through the
        // out parameter.
        Toggle squid = Booster("SquidToggle", boosters.transform, boosters.CheckSquidBoosterAvailable, out boosters.SquidCounter);
        Toggle lucky = Booster("LuckyToggle", boosters.transform, boosters.CheckLuckyBoosterAvailable, out boosters.LuckyCounter);
        Toggle bomb = Booster("BombToggle", boosters.transform, boosters.CheckBombBoosterAvailable, out boosters.BombCounter);
        boosters.SquidBtn = squid.gameObject;
        boosters.LuckyBtn = lucky.gameObject;
        boosters.BombBtn = bomb.gameObject;
        Animate(boosters.gameObject, Label("Title", boosters.transform, "title_boosters"), squid, lucky, bomb,
            Press("StartButton", boosters.transform, boosters.StartGame, "title_play"),
            Press("BackButton", boosters.transform, boosters.ExitWindow, "title_menu"));
        windows.Boosters = boosters.gameObject;

        GameObject boosterShop = Make("BoosterShop", r);
        BoosterShopMaster shopMaster = Make("BoosterShopWindow", boosterShop.transform).AddComponent<BoosterShopMaster>();
        Animate(shopMaster.gameObject, Label("Title", shopMaster.transform, "title_booster_shop"),
            shopMaster.BoosterImg = Picture("BoosterImage", shopMaster.transform),
            Press("BuyThree", shopMaster.transform, shopMaster.BuyThreeBoosters, null, "3 = 10000"),
            Press("BuyNine", shopMaster.transform, shopMaster.BuyNineBoosters, null, "9 = 25000"),
            Press("BuyFifteen", shopMaster.transform, shopMaster.BuyFifteenBoosters, null, "15 = 40000"),
            Press("CloseButton", shopMaster.transform, shopMaster.ExitBoosterShopWindow, "title_close"));
        // The holder is hidden at the start. windows.BoosterShop points at the inner window, not
        // at the holder.
        boosterShop.SetActive(false);
        windows.BoosterShop = shopMaster.gameObject;

        // The wheel's button: its label at child 0, the coin icon at child 1.
        GameObject wheelWindow = Make("SpinningWheel", r);
        SpinTheWheel wheel = Make("Wheel", wheelWindow.transform).AddComponent<SpinTheWheel>();
        wheel.gameObject.AddComponent<AudioSource>();
        // The label text is "3000    ". The coin icon is added next as child 1.
        Button wheelButton = Press("WheelButton", wheelWindow.transform, wheel.WheelAction, null, "3000    ");
        Picture("CoinIcon", wheelButton.transform);
        wheel.TheButton = wheelButton.gameObject;
        wheel.Coins = Label("Coins", wheelWindow.transform).gameObject;
        wheel.Coins.AddComponent<MyCoins>();
        SpinWheelWinning winning = Make("Winning", wheelWindow.transform).AddComponent<SpinWheelWinning>();
        Animate(winning.gameObject, winning.Title = Label("Title", winning.transform), winning.Image = Picture("Image", winning.transform),
            winning.Info = Label("Info", winning.transform), Press("CloseButton", winning.transform, winning.CloseView, "title_ok"));
        winning.SpinningWheel = wheel.gameObject;
        wheel.WinningWindow = winning.gameObject;
        // This CloseButton hides the whole wheel holder.
        Press("CloseButton", wheelWindow.transform, () => wheelWindow.SetActive(false), "title_close");
        wheelWindow.SetActive(false);
        windows.SpinningWheel = wheelWindow;

        GameObject shopHolder = Make("Shop", r);
        ShopMaster shop = Make("ShopWindow", shopHolder.transform).AddComponent<ShopMaster>();
        // The array has three slots, one for each pack index 0 to 2 made below.
        shop.PriceTexts = new Text[3];
        // Each call captures its own pack index, so every button buys its own pack. The Price Text
        // becomes child 1, after the button's Label.
        Button Pack(int pack, string coins) {
            Button button = Press("Pack" + pack, shop.transform, () => shop.BuyCoins(pack), null, coins);
            shop.PriceTexts[pack] = Label("Price", button.transform);
            return button;
        }
        Animate(shop.gameObject, Label("Title", shop.transform, "title_shop"), Pack(0, "10000"), Pack(1, "30000"), Pack(2, "100000"),
            Press("CloseButton", shop.transform, shop.ExitWindow, "title_close"));
        // The loader and the holder start hidden. LoadingTextAnim gets its Text and the
        // "title_loading" key.
        GameObject loader = Make("Loader", shop.transform);
        shop.Loader = Label("LoaderText", loader.transform).gameObject.AddComponent<LoadingTextAnim>();
        shop.Loader.TextComp = shop.Loader.GetComponent<Text>();
        shop.Loader.Key = "title_loading";
        loader.SetActive(false);
        shopHolder.SetActive(false);
        windows.Shop = shop.gameObject;

        GameObject infoHolder = Make("Info", r);
        infoHolder.AddComponent<InfoWindowMaster>();
        InfoMaster infoWindow = Make("InfoWindow", infoHolder.transform).AddComponent<InfoMaster>();
        Animate(infoWindow.gameObject, infoWindow.title = Label("Title", infoWindow.transform), infoWindow.Image = Picture("Image", infoWindow.transform),
            infoWindow.description = Label("Description", infoWindow.transform), Press("CloseButton", infoWindow.transform, infoWindow.ExitWindow, "title_close"));
        // The privacy button is left out of the animation order and gets no listener here.
        infoWindow.PrivacyButton = Press("PrivacyButton", infoWindow.transform, null, "title_privacy").gameObject;
        infoHolder.SetActive(false);
        windows.Info = infoWindow.gameObject;

        GameObject adsHolder = Make("RemoveAds", r);
        RemoveAds ads = Make("RemoveAdsWindow", adsHolder.transform).AddComponent<RemoveAds>();
        ads.Title = Label("Title", ads.transform);
        ads.InfoText = Label("Info", ads.transform);
        ads.PurchaseButton = Press("PurchaseButton", ads.transform, ads.BuyRemoveAds);
        ads.ButtonPriceText = Label("Price", ads.PurchaseButton.transform);
        Press("CloseButton", ads.transform, ads.ExitWindow, "title_close");
        adsHolder.SetActive(false);
        windows.RemoveAds = ads.gameObject;

        GameObject timeButton = Make("TimeButton", r);
        // The Button's click calls FastForward on the GameSpeed component added in the same line.
        // The button starts hidden.
        timeButton.AddComponent<Button>().onClick.AddListener(timeButton.AddComponent<GameSpeed>().FastForward);
        timeButton.SetActive(false);
        windows.TimeButton = timeButton;
    }
    #endregion

    #region PARTS
    /// <summary>
    /// Without a parent the object sits at the scene root. SetParent with false keeps the local
    /// values, and the local position is then set to x and y with z 0.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0) {
        GameObject made = new GameObject(name);
        made.transform.SetParent(parent, false);
        made.transform.localPosition = new Vector3(x, y, 0);
        return made;
    }

    /// <summary>
    /// Without a key the Text has no LocalizedText.
    /// </summary>
    static Text Label(string name, Transform parent, string key = null) {
        Text text = Make(name, parent).AddComponent<Text>();
        if (key != null) {
            text.gameObject.AddComponent<LocalizedText>().key = key;
        }
        return text;
    }

    static Image Picture(string name, Transform parent) {
        return Make(name, parent).AddComponent<Image>();
    }

    /// <summary>A button, with its label as child 0 when it has a key or a text.</summary>
    static Button Press(string name, Transform parent, UnityAction onClick, string key = null, string text = null) {
        // The button is built on an Image. A label child is made only when a key or a text is
        // given, and it starts with the text, or empty.
        Button button = Picture(name, parent).gameObject.AddComponent<Button>();
        if (onClick != null) {
            button.onClick.AddListener(onClick);
        }
        if (key != null || text != null) {
            Label("Label", button.transform, key).text = text ?? "";
        }
        return button;
    }

    /// <summary>
    /// The listener drops the toggle's new value and calls check on every change.
    /// </summary>
    static Toggle Booster(string name, Transform parent, UnityAction check, out Text counter) {
        Toggle toggle = Picture(name, parent).gameObject.AddComponent<Toggle>();
        toggle.onValueChanged.AddListener(on => check());
        counter = Label("Counter", toggle.transform);
        return toggle;
    }

    /// <summary>Intro and outro take the parts in order: the first zooms (hidden at scale 0), the others slide.</summary>
    static void Animate(GameObject window, params Component[] parts) {
        // IntroOrder and OutroOrder get the same array. Play.Showing treats a window as shown once
        // order[0] has a scale above 0.9.
        GameObject[] order = new GameObject[parts.Length];
        for (int i = 0; i < parts.Length; i++) {
            order[i] = parts[i].gameObject;
            if (i == 0) {
                order[i].AddComponent<ZoomInAnim>();
                order[i].AddComponent<ZoomOutAnim>();
                order[i].transform.localScale = Vector3.zero;
            } else {
                order[i].AddComponent<SlideAnim>();
            }
        }
        WindowAnimController anim = window.AddComponent<WindowAnimController>();
        anim.IntroOrder = order;
        anim.OutroOrder = order;
    }

    /// <summary>
    /// A popup is a zooming Title and a sliding CloseButton that calls close.
    /// </summary>
    static GameObject Popup(string name, Transform parent, string key, UnityAction close) {
        GameObject popup = Make(name, parent);
        Animate(popup, Label("Title", popup.transform, key), Press("CloseButton", popup.transform, close, "title_ok"));
        return popup;
    }

    /// <summary>
    /// Makes count buttons named Slot0 through Slot(count-1), each with no label and no listener.
    /// </summary>
    static Transform Slots(string name, Transform parent, int count) {
        Transform holder = Make(name, parent).transform;
        for (int i = 0; i < count; i++) {
            Press("Slot" + i, holder, null).interactable = false;
        }
        return holder;
    }

    static void MainCamera() {
        GameObject camera = Make("Main Camera", null);
        // The camera sits at z -10 with the MainCamera tag, which Camera.main depends on in
        // Play.OnScreen.
        camera.transform.localPosition = new Vector3(0, 0, -10);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<ViewpoertHandler>();
    }

    /// <summary>A box collider; zones without a tag are triggers.</summary>
    static GameObject Body(string name, float x, float y, float width, float height, string tag) {
        // Bodies are always made at the scene root.
        GameObject body = Make(name, null, x, y);
        BoxCollider2D box = body.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        box.isTrigger = tag == null;
        if (tag != null) {
            body.tag = tag;
        }
        return body;
    }

    static GameObject Notice(string name, Transform prefabs, string key) {
        GameObject notice = Label(name, prefabs, key).gameObject;
        // Every notice carries the TreasureNotify tag.
        notice.tag = "TreasureNotify";
        return notice;
    }

    /// <summary>
    /// Each effect has a ParticleSystem and an AudioSource, and it starts inactive.
    /// </summary>
    static void Effect(string name, Transform parent) {
        GameObject effect = Make(name, parent);
        effect.AddComponent<ParticleSystem>();
        effect.AddComponent<AudioSource>();
        effect.SetActive(false);
    }

    /// <summary>A square: sprite, collider, Life for blasts; the impact effects at children 0 and 1.</summary>
    static GameObject Square(string name, Transform prefabs) {
        // A square's collider is 0.5 by 0.5. SmallImpact and BigImpact are made in that order, as
        // children 0 and 1.
        GameObject square = Make(name, prefabs);
        square.AddComponent<SpriteRenderer>();
        square.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        square.AddComponent<ImpactEffects>();
        square.AddComponent<Life>();
        Effect("SmallImpact", square.transform);
        Effect("BigImpact", square.transform);
        return square;
    }

    /// <summary>
    /// Dimond builds on Square. Its inactive Crack sprite comes after the two impact effects, as
    /// child 2.
    /// </summary>
    static GameObject Dimond(string name, Transform prefabs, GameObject coinFlip, int life, int extraCoins) {
        Dimond dimond = Square(name, prefabs).AddComponent<Dimond>();
        dimond.life = life;
        dimond.extraCoins = extraCoins;
        dimond.CoinFlip = coinFlip;
        GameObject crack = Make("Crack", dimond.transform);
        crack.AddComponent<SpriteRenderer>();
        crack.SetActive(false);
        return dimond.gameObject;
    }

    static GameObject Squid(string name, Transform prefabs, GameObject squidBall, string tag) {
        // Squid builds on Square and gives the object the tag passed in.
        Squid squid = Square(name, prefabs).AddComponent<Squid>();
        squid.tag = tag;
        squid.SquidBall = squidBall;
        return squid.gameObject;
    }

    /// <summary>A bomb: its blast zone at child 0, the explosion at child 1.</summary>
    static GameObject Bomb(string name, Transform prefabs, int strength, Vector2 blast) {
        GameObject bomb = Make(name, prefabs);
        bomb.AddComponent<SpriteRenderer>();
        bomb.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        bomb.AddComponent<AudioSource>();
        bomb.AddComponent<ImpactEffects>();
        bomb.AddComponent<Life>();
        // The blast zone is a trigger sized by blast. The Bomb component is added last, after both
        // children exist, and bombStrength is set right after.
        BoxCollider2D zone = Make("BlastZone", bomb.transform).AddComponent<BoxCollider2D>();
        zone.size = blast;
        zone.isTrigger = true;
        Effect("Explosion", bomb.transform);
        bomb.AddComponent<Bomb>().bombStrength = strength;
        return bomb;
    }
    #endregion
}
