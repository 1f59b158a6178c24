/*
 * Plays the game's jobs end to end as a player would. Each test starts from GameTest's fresh
 * state, drives the scenes with Play's clicks, shots, landings and waits, and then checks what is
 * on screen, Player's fields, the scene's GameManager and the captured log. The waits between
 * steps give window animations and Billing's half-second answers time to finish before anything is
 * read. Reload clears the statics but keeps this test's save folder, so a value checked after it
 * must have come back from the save file. No product is marked paid here, so every purchase these
 * tests make fails.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>One test a job of ../shared/JOBS.md, each from its start in the scenes.</summary>
public class JobTests : GameTest {

    /// <summary>
    /// Two checkpoints in one boot. After 1 second the Loading scene is still current, but Crack4
    /// and IconRank10 must already be in the sprite dictionary, which Fresh emptied. By 2.2 seconds
    /// in all, the Menu scene must be loaded.
    /// </summary>
    [Fact]
    public void LoadingFillsTheSpritesThenLoadsTheMenu() {
        Play.Boot();
        Play.Seconds(1f);
        Assert.Equal("Loading", Host.CurrentScene);
        Assert.True(ChangeQuality.SpriteDictionary.ContainsKey("Crack4"));
        Assert.True(ChangeQuality.SpriteDictionary.ContainsKey("IconRank10"));
        Play.Seconds(1.2f);
        Assert.Equal("Menu", Host.CurrentScene);
    }

    [Fact]
    public void TextsAndTheLoaderShowLocalizedText() {
        Play.ToMenu();
        Assert.Equal("Play", Text("PlayButton/Label"));
        Play.Click("ShopButton");
        // The loader is read at 0.3 seconds, while the shop is still loading. Only the start of
        // its text is compared, so whatever follows "Loading." does not matter.
        Play.Seconds(0.3f);
        Assert.StartsWith("Loading.", Text("ShopWindow/Loader/LoaderText"));
    }

    [Fact]
    public void PlayerDataIsSavedAndReadBackAtTheNextStart() {
        Play.ToMenu();
        // A fresh save folder must give these defaults: ads, sound and the free wheel spin on, and
        // fifty empty treasure slots.
        Assert.True(Player.AdvertisementOn && Player.SoundOn && Player.RouletWheel);
        Assert.Equal(new int[50], Player.Treasures);
        Player.MyCoins = 1234;
        Player.Rank = 2;
        Player.Treasures[7] = 1;
        Player.RouletWheel = false;
        Player.SecondsPlayed = 12.5f;
        Player.SaveData();

        // Reload runs Fresh and goes to the menu again, so the new controller only holds these
        // values if it read them back from the save file. The DebugWindow text shows that the read
        // coins reach the screen too.
        SceneController player = Reload();
        Assert.Equal(1234, player.MyCoins);
        Assert.Equal(2, player.Rank);
        Assert.Equal(1, player.Treasures[7]);
        Assert.False(player.RouletWheel);
        Assert.Equal(12.5f, player.SecondsPlayed);
        Assert.Equal("Collected coins: 1234", Text("DebugWindow/DataCoins"));
    }

    [Fact]
    public void BoostersWindowStartsTheGameSpendingTickedBoostersInStock() {
        Play.ToMenu();
        // These are set before the window opens so that its squid counter and row header show
        // them.
        Player.Squids = 1;
        Player.HighScoreRows = 7;
        Play.Click("PlayButton");
        Play.Seconds(1.5f);
        GameManager manager = GameObject.FindWithTag("GameController").GetComponent<GameManager>();
        Assert.True(Play.Showing(Windows.Boosters));
        Assert.Equal("1", Text("SquidToggle/Counter"));
        Assert.Equal("7", Text("Header/RowHighscore"));

        // With one squid in stock, the squid toggle simply ticks. With no lucky coins set, the
        // lucky toggle is expected to open the booster shop instead, and closing that shop must
        // leave the toggle off.
        Play.Click("Boosters/SquidToggle");
        Play.Click("Boosters/LuckyToggle");
        Assert.NotNull(GameObject.Find("BoosterShopWindow"));
        Play.Seconds(1.5f);
        Play.Click("BoosterShopWindow/CloseButton");
        Play.Seconds(1.5f);
        Assert.False(GameObject.Find("LuckyToggle").GetComponent<Toggle>().isOn);

        // Starting spends only what is ticked and in stock: squids go from 1 to 0 and UpgradeSquid
        // turns on, LuckyCoin stays off, and the first row comes.
        Play.Click("Boosters/StartButton");
        Play.Seconds(1.5f);
        Assert.Equal(0, Player.Squids);
        Assert.True(manager.UpgradeSquid);
        Assert.False(manager.LuckyCoin);
        Assert.True(manager.GameStarted);
        Assert.Equal(1, manager.RowCount);
    }

    [Fact]
    public void NewRowSpawnsAtTheGridColumnsAndScrollsTheFieldOneRow() {
        // StartGame waits 2.5 seconds after the start button, so by now the first row has spawned
        // and the field has finished scrolling to y -1.
        GameManager manager = StartGame();
        float[] columns = manager.TheGameField.GetComponent<GameGridData>().gridRow;
        Transform field = manager.TheGameField.transform;
        Assert.Equal("1", Text("Header/Rows"));
        Assert.Equal(-1f, field.position.y);
        // A row must hold between one and nine squares, so an empty row fails here as well.
        Assert.InRange(field.childCount, 1, 9);
        for (int i = 0; i < field.childCount; i++) {
            Vector3 square = field.GetChild(i).position;
            // Every square must sit on one of the grid's column x values, within 1e-4, and at
            // world y 5 after the scroll.
            Assert.Contains(columns, x => Math.Abs(x - square.x) < 1e-4f);
            Assert.Equal(5f, square.y, 4);
        }
    }

    [Fact]
    public void ShotBallPaysForAHitAndItsLandingBringsTheNextRow() {
        GameManager manager = StartGame();
        GameObject dimond = Place(manager.TheDimond, 0, 2);
        Play.Shoot(0);
        Rigidbody2D body = Ball.GetComponent<Rigidbody2D>();
        Vector2 shot = body.velocity;
        Assert.True(shot.y > 0);
        Assert.False(Ball.GetComponent<BallController>().BallInSand);
        // A second shot while the ball is in the air must leave its velocity unchanged, so a turn
        // allows only one shot.
        Play.Shoot(2);
        Assert.Equal(shot, body.velocity);

        Play.Contact(Ball, dimond);
        Assert.Equal("1", Text("Header/Coins"));
        Play.Land();
        Assert.Equal(2, manager.RowCount);
    }

    [Fact]
    public void FoundTreasurePausesPopsUpJoinsTheMapAndResumesOnClose() {
        GameManager manager = StartGame();
        // GameTest seeds UnityEngine.Random with 1, so the chest's draws repeat on every run and
        // the find goes to treasure slot 0.
        GameObject chest = Place(manager.TheChest, 0, 2);
        Play.Shoot(0);
        Play.Contact(Ball, chest);
        Assert.True(manager.GamePaused);
        Assert.Equal(1, Player.Treasures[0]);
        Assert.Contains("reported to TREASURES_FOUND", Log);
        Play.Seconds(1f);
        Assert.Equal("Treasure 1", Text("TreasureInfo/Title"));
        GameObject slot = GameObject.Find("Treasures/Slot0");
        Assert.True(slot.GetComponent<Button>().interactable);
        Assert.Equal("ImageTreasure0", slot.GetComponent<Image>().sprite.name);

        Play.Click("TreasureInfo/CloseButton");
        Play.Seconds(0.6f);
        Assert.False(manager.GamePaused);
    }

    [Fact]
    public void ContinuingAfterTheAdvertClearsTheZoneAndPlaysOn() {
        GameManager manager = StartGame();
        // Die puts a dimond at y -4.1 and lands a shot. The continue window then opens and the
        // next row is held back, so RowCount stays at 1.
        Die(manager);
        Assert.True(Play.Showing(Windows.Continue));
        Assert.Equal(1, manager.RowCount);

        Play.Click("Continue/ContinueButton");
        Play.Seconds(1.5f);
        Assert.Contains("Advert shown: video", Log);
        Assert.True(manager.GameContinue);
        Assert.Equal(2, manager.RowCount);
    }

    [Fact]
    public void GameOverShowsTheNewHighscoresThenTheFinalWindowSavesAndGoesToTheMenu() {
        GameManager manager = StartGame();
        // With GameContinue already true, the continue window is not expected, so this death leads
        // to the game-over windows.
        manager.GameContinue = true;
        // One dimond at x 1.2 is hit for a coin, and a second one goes into the death zone before
        // the landing. The game therefore ends with one coin and one row.
        GameObject dimond = Place(manager.TheDimond, 1.2f, 2);
        Play.Shoot(0);
        Play.Contact(Ball, dimond);
        Place(manager.TheDimond, 0, -4.1f);
        Play.Land();
        // GetParticles fills the 20-slot buffer and returns the number of live particles, so more
        // than zero means the fireworks started.
        Assert.True(GameObject.FindWithTag("Fireworks").GetComponent<ParticleSystem>().GetParticles(new ParticleSystem.Particle[20]) > 0);
        GameOverMaster gameOver = Windows.GameOver.GetComponent<GameOverMaster>();
        Play.Seconds(1.5f);
        // The windows come in a fixed order, each one after the previous window's close button and
        // a 1.5-second wait: coin highscore, row highscore, then the game-over window itself.
        Assert.True(Play.Showing(gameOver.CoinHighscoreWin));
        Assert.Equal("1", Text("Header/CoinHighscore"));
        Assert.Contains("Score 1 reported to PIRATE_CRACKER_COIN", Log);

        Play.Click("CoinHighscore/CloseButton");
        Play.Seconds(1.5f);
        Assert.True(Play.Showing(gameOver.RowHighscoreWin));
        Play.Click("RowHighscore/CloseButton");
        Play.Seconds(1.5f);
        Assert.True(Play.Showing(gameOver.gameObject));
        Play.Click("GameOverWindow/MenuButton");
        Play.Seconds(1.5f);
        Assert.Equal("Menu", Host.CurrentScene);

        // After the reload, both highscores and the one coin must be read back from the save. This
        // means the game's coin was added to MyCoins and saved on the way to the menu.
        SceneController saved = Reload();
        Assert.Equal(1, saved.HighScoreCoins);
        Assert.Equal(1, saved.HighScoreRows);
        Assert.Equal(1, saved.MyCoins);
    }

    [Fact]
    public void TreasureMapFillsASlotPerFoundTreasureAndReachedRankAndPausesTheGame() {
        // The treasure and the rank are set right after Boot, before the menu arrives at about 2.2
        // seconds, so the menu's map is built from them.
        Play.Boot();
        Player.Treasures[3] = 1;
        Player.Rank = 1;
        Play.Seconds(2.5f);
        // Slot 0 shows treasure 3's image and slot 1 stays closed, so slots fill in the order
        // treasures are found, not at each treasure's index. Its info title is "Treasure 4"
        // because titles count from one.
        Assert.Equal("ImageTreasure3", GameObject.Find("Treasures/Slot0").GetComponent<Image>().sprite.name);
        Assert.False(GameObject.Find("Treasures/Slot1").GetComponent<Button>().interactable);
        Assert.True(GameObject.Find("Ranks/Slot1").GetComponent<Button>().interactable);
        Assert.False(GameObject.Find("Ranks/Slot2").GetComponent<Button>().interactable);
        Assert.Equal("Treasure3", GameObject.Find("Icons/Treasure3").GetComponent<Image>().sprite.name);
        Assert.Null(GameObject.Find("Icons/Treasure4").GetComponent<Image>().sprite);
        Play.Click("Treasures/Slot0");
        Play.Seconds(0.5f);
        Assert.Equal("Treasure 4", Text("TreasureInfo/Title"));
        Play.Click("TreasureInfo/CloseButton");
        Play.Seconds(0.5f);
        Play.Click("Ranks/Slot1");
        Play.Seconds(0.5f);
        Assert.Equal("Rank 1", Text("TreasureInfo/Title"));

        Play.Click("TreasureInfo/CloseButton");
        Play.Click("PlayButton");
        Play.Seconds(1.5f);
        Play.Click("Boosters/StartButton");
        Play.Seconds(1.5f);
        GameManager manager = GameObject.FindWithTag("GameController").GetComponent<GameManager>();
        // During a game, the map button pauses play and its exit button resumes it, with no wait
        // needed in between.
        Play.Click("TreasureMapButton");
        Assert.True(manager.GamePaused);
        Play.Click("TreasureMap/ExitButton");
        Assert.False(manager.GamePaused);
    }

    [Fact]
    public void FreeSpinStopsOnAPrizePaysItAndIsUsedUp() {
        Play.ToMenu();
        Play.Click("SpinButton");
        Play.Seconds(0.5f);
        Assert.Equal("Free spin", Text("WheelButton/Label"));
        Play.Click("SpinningWheel/WheelButton");
        Play.Seconds(2.2f);
        Assert.Equal("Stop", Text("WheelButton/Label"));
        Play.Click("SpinningWheel/WheelButton");
        GameObject winning = GameObject.Find("SpinningWheel/Winning");
        // The wheel takes an unknown time to stop, so this waits in half-second steps for the
        // winning panel, up to 60 steps or 30 seconds.
        for (int i = 0; i < 60 && !Play.Showing(winning); i++) {
            Play.Seconds(0.5f);
        }
        Assert.True(Play.Showing(winning));
        float[] prizePoints = { 203.2f, 247.9f, 292.2f, 337.3f, 22.772f, 67.1f, 112.4f, 157.5f };
        // The wheel must rest on one of the eight listed angles, in degrees, within 1e-3, and some
        // prize must have been paid.
        Assert.Contains(prizePoints, p => Math.Abs(p - GameObject.Find("Wheel").transform.eulerAngles.z) < 1e-3f);
        Assert.True(Player.Squids + Player.LuckyCoin + Player.BombUpgrades + Player.MyCoins > 0);
        // After a restart the free spin is gone, so its use was saved.
        Assert.False(Reload().RouletWheel);
    }

    [Fact]
    public void BoosterShopSellsThreeForTenThousandAndReturnsToTheBoostersWindow() {
        OpenGame();
        Player.MyCoins = 10000;
        Play.Click("Boosters/BombToggle");
        Play.Seconds(1.5f);
        // Three bombs cost exactly the 10000 set above, leaving 0. After the shop closes, the
        // counter reads 3 and the bomb toggle is ticked.
        Assert.True(Play.Click("BoosterShopWindow/BuyThree"));
        Assert.Equal(3, Player.BombUpgrades);
        Assert.Equal(0, Player.MyCoins);
        Play.Seconds(1.5f);
        Assert.Null(GameObject.Find("BoosterShopWindow"));
        Assert.Equal("3", Text("BombToggle/Counter"));
        Assert.True(GameObject.Find("BombToggle").GetComponent<Toggle>().isOn);
    }

    [Fact]
    public void ShopAndRemoveAdsShowPricesAndAnUnpaidPurchaseFails() {
        Play.ToMenu();
        Play.Seconds(1f);
        // The one-second wait lets Billing's half-second answer to the product request arrive
        // before the no-ads product is looked up.
        Assert.NotNull(ShopManager.instance.GetAdProduct());
        Play.Click("ShopButton");
        Play.Seconds(1.5f);
        // Pack0 shows $0.99, the price listed for COINS_10000, so the packs start after the no-ads
        // product in NPSettings' list.
        Assert.Equal("$0.99", Text("Pack0/Price"));
        // Nothing is marked paid, so Billing answers with a failed transaction after half a
        // second. The one-second wait covers that, and the UI logs the alert checked next.
        Play.Click("ShopWindow/Pack0");
        Play.Seconds(1f);
        Assert.Contains("Alert: Purchase | The purchase failed.", Log);
        Assert.Equal(0, Player.MyCoins);
        Play.Click("ShopWindow/CloseButton");
        Play.Seconds(1.5f);

        Play.Click("RemoveAdsButton");
        Assert.Equal("$1.99", Text("RemoveAdsWindow/PurchaseButton/Price"));
        Play.Click("RemoveAdsWindow/PurchaseButton");
        Play.Seconds(1f);
        // Splitting on the message gives one more part than there are matches, so 2 means both
        // purchases failed with that alert. The ads stay on.
        Assert.Equal(2, Log.Split("The purchase failed.").Length - 1);
        Assert.True(Player.AdvertisementOn);
    }

    [Fact]
    public void InfoWindowShowsTheEntryForAnIdWithItsImageAndCloses() {
        Play.ToMenu();
        Play.Click("HowToPlayButton");
        Play.Seconds(1.5f);
        Assert.Equal("Instructions", Text("InfoWindow/Title"));
        Assert.Equal("Hold to aim, release to shoot.", Text("InfoWindow/Description"));
        Assert.Equal("ImageHowToPlay", GameObject.Find("InfoWindow/Image").GetComponent<Image>().sprite.name);
        Assert.Null(GameObject.Find("InfoWindow/PrivacyButton"));
        Play.Click("InfoWindow/CloseButton");
        Play.Seconds(1.5f);
        Assert.Null(GameObject.Find("InfoWindow"));

        Play.Click("AboutButton");
        Play.Seconds(1.5f);
        Assert.Equal("About", Text("InfoWindow/Title"));
        Assert.NotNull(GameObject.Find("InfoWindow/PrivacyButton"));
    }

    [Fact]
    public void RemindersAreScheduledForADayAndAWeekAndAReceivedOneIsLogged() {
        Play.ToMenu();
        CrossPlatformNotification[] scheduled = NPBinding.NotificationService.ScheduledNotifications;
        Assert.Equal(2, scheduled.Length);
        // One reminder fires about a day ahead and the other about a week ahead, each within a
        // tenth of an hour or a day of DateTime.Now.
        Assert.InRange((scheduled[0].FireDate - DateTime.Now).TotalHours, 23.9, 24.1);
        Assert.InRange((scheduled[1].FireDate - DateTime.Now).TotalDays, 6.9, 7.1);
        Assert.Contains(scheduled[0].AlertBody, new[] { "New rows are waiting.", "The wheel is ready.", "Chests hide treasures." });
        Assert.Contains(scheduled[0].AndroidProperties.ContentTitle, new[] { "Come back", "Free spin", "Chests" });
        Assert.Contains(scheduled[1].AndroidProperties.ContentTitle, new[] { "A week", "Highscore", "Boosters" });

        // Two days ahead, only the daily reminder is due. DeliverDue removes it and raises the
        // event whose handler writes the log line, and the weekly one stays scheduled.
        NPBinding.NotificationService.DeliverDue(DateTime.Now.AddDays(2));
        Assert.Contains("NOTIFICATION FIRED!!!", Log);
        Assert.Single(NPBinding.NotificationService.ScheduledNotifications);
    }

    [Fact]
    public void WindowIntroSlidesAndZoomsItsPartsInAndTheOutroTakesThemOut() {
        Play.ToMenu();
        int intros = 0, outros = 0;
        // Fresh cleared the static delegate fields, so these counters see only this test's window
        // and no earlier test's handlers.
        WindowAnimController.IntroAnimCallback += () => intros++;
        WindowAnimController.OutroAnimCallback += () => outros++;
        Play.Click("ShopButton");
        Play.Seconds(0.3f);
        RectTransform pack = (RectTransform)GameObject.Find("ShopWindow/Pack0").transform;
        Transform title = GameObject.Find("ShopWindow/Title").transform;
        // At 0.3 seconds the pack is still sliding in, more than 100 units below its place.
        Assert.True(pack.anchoredPosition.y < -100);
        Play.Seconds(1.5f);
        Assert.Equal(1, intros);
        Assert.Equal(Vector2.zero, pack.anchoredPosition);
        Assert.Equal(Vector3.one, title.localScale);

        Play.Click("ShopWindow/CloseButton");
        Play.Seconds(1.5f);
        Assert.Equal(1, outros);
        Assert.Equal(new Vector2(0, -1500), pack.anchoredPosition);
        Assert.Equal(Vector3.zero, title.localScale);
        Assert.Null(GameObject.Find("ShopWindow"));
    }

    [Fact]
    public void MenuPartsGiveCoinsCountThemToggleSoundSpinAndStaySingle() {
        Play.ToMenu();
        Play.Click("GiftDialog/OkButton");
        Assert.Equal(200, Player.MyCoins);
        Assert.Equal("200", Text("MenuCoins"));
        Assert.Null(GameObject.Find("GiftDialog"));

        Play.Click("SpinButton");
        Play.Seconds(0.1f);
        Player.MyCoins = 500;
        // The counter is told to update from 200 to 500. It must be strictly between them 0.15
        // seconds later, so it counts up over time, and it must reach 500 within 4 more seconds.
        GameObject.Find("SpinningWheel/Coins").GetComponent<MyCoins>().UpdateCoins();
        Play.Seconds(0.15f);
        Assert.InRange(int.Parse(Text("SpinningWheel/Coins")), 201, 499);
        Play.Seconds(4f);
        Assert.Equal("500", Text("SpinningWheel/Coins"));

        Play.Click("SoundButton");
        Assert.Equal("SoundOff", GameObject.Find("SoundButton").GetComponent<Image>().sprite.name);
        Transform rays = GameObject.Find("Rays").transform;
        float turned = rays.eulerAngles.z;
        Play.Seconds(1f);
        // The rays turn 90 degrees a second. The modulo keeps the expected value in eulerAngles' 0
        // to 360 range; for example, 300 plus 90 gives 30.
        Assert.Equal((turned + 90f) % 360f, rays.eulerAngles.z, 1);

        GameObject music = GameObject.Find("Music");
        Player.GoToMenuScene();
        Screen.width = 540;
        Play.Seconds(0.1f);
        // Unity's == reports a destroyed object as null, so Music must still exist after the scene
        // change.
        Assert.True(music != null);
        // With the width set to 540 and the height at 1280, the camera size must come out at 8.17.
        Assert.Equal(8.17f, Camera.main.orthographicSize);
        // A second DontDestroy named Copy, and a second InfoWindowMaster while the how-to-play
        // window is open, must both be destroyed, so each stays single.
        GameObject copy = new GameObject("Copy");
        copy.AddComponent<DontDestroy>();
        Play.Click("HowToPlayButton");
        new GameObject("Copy").AddComponent<InfoWindowMaster>();
        Play.Seconds(0.1f);
        Assert.True(copy == null);
        Assert.Null(GameObject.Find("Copy"));
    }

    [Fact]
    public void GameEffectsPlayOnHitsAndFadeOrClearAway() {
        GameManager manager = StartGame();
        GameObject dimond = Place(manager.TheDimond, 0, 2);
        Play.Shoot(0);
        Play.Contact(Ball, dimond);
        GameObject impact = dimond.transform.GetChild(0).gameObject;
        Assert.True(impact.activeSelf && impact.GetComponent<AudioSource>().isPlaying);
        GameObject coinFlip = dimond.transform.GetChild(3).gameObject;
        coinFlip.GetComponent<AnimationDestroy>().DestroyMe();
        Play.Seconds(0.1f);
        Assert.True(coinFlip == null);
        // Right after the hit, the camera must be shaken off its resting position (0, 0, -10) and
        // be back there 0.3 seconds later.
        Assert.NotEqual(new Vector3(0, 0, -10), Camera.main.transform.position);
        Play.Seconds(0.3f);
        Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);

        GameObject fireworks = GameObject.FindWithTag("Fireworks");
        fireworks.GetComponent<Fireworks>().StartFireworks();
        Play.Seconds(0.3f);
        Assert.Contains(fireworks.GetComponent<FireworkSound>().AudioSources, source => source.isPlaying);
        Assert.True(GameObject.Find("Waves").GetComponent<SpriteRenderer>().color.a < 1f);

        GameObject sand = GameObject.Find("Sand");
        // The sand's exit handler is called directly with the ball's collider, and the sand's
        // sound must start.
        sand.SendMessage("OnTriggerExit2D", Ball.GetComponent<Collider2D>());
        Assert.True(sand.GetComponent<AudioSource>().isPlaying);
    }
}
