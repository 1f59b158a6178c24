/*
 * Pins down the rules the job tests rest on: the row deck's odds, stone life and payouts,
 * boosters, the speed-up, the continue countdown, ranks, prices, purchase outcomes and missing
 * localization or info files. Where the game draws at random, the test controls the draw. Row
 * swaps GameManager's private System.Random for Draws, which replays given numbers, and SeedFor
 * searches UnityEngine.Random seeds for a wanted pair of draws. Private members are reached by
 * reflection, so renaming the random field or ShopManager's OnDidFinishTransaction breaks these
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests : GameTest {

    /// <summary>Hands GameManager's deck these draws, three a slot (stone, booster, chest), then 0.5.</summary>
    sealed class Draws : System.Random {
        readonly Queue<double> draws;
        public Draws(double[] values) { draws = new Queue<double>(values); }
        /// <summary>
        /// Once the given numbers run out, every call gets 0.5, which the deck treats as a blank
        /// draw.
        /// </summary>
        public override double NextDouble() { return draws.Count > 0 ? draws.Dequeue() : 0.5; }
    }

    /// <summary>
    /// Returns only the squares this NewRow call added: names of children after the count taken
    /// before, with "(Clone)" stripped and the names sorted, so spawn order does not matter.
    /// </summary>
    static string[] Row(GameManager manager, params double[] draws) {
        typeof(GameManager).GetField("random", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, new Draws(draws));
        Transform field = manager.TheGameField.transform;
        int before = field.childCount;
        manager.NewRow();
        string[] spawned = new string[field.childCount - before];
        for (int i = 0; i < spawned.Length; i++) {
            spawned[i] = field.GetChild(before + i).name.Replace("(Clone)", "");
        }
        Array.Sort(spawned);
        return spawned;
    }

    [Fact]
    public void DeckPicksChestThenBoosterThenStoneHalvesWhatItPicksAndNeverLeavesARowEmpty() {
        GameManager manager = OpenGame();
        // Slot 1 draws a red stone, a bomb and a chest: the chest wins; slot 2 the bomb, the last slot
        // the stone. 0.5 is blank in each list until a stone is picked.
        double[] draws = new[] { 0.2, 0.07, 0.07, 0.2, 0.07, 0.5 }.Concat(Enumerable.Repeat(0.5, 18)).Concat(new[] { 0.2, 0.5, 0.5 }).ToArray();
        // Six draws for the first two slots, eighteen blanks for six more and three for the last
        // make 27 draws. That is nine slots of three, so the final 0.2 stone draw lands in the
        // ninth slot.
        Assert.Equal(new[] { "Bomb", "Chest", "RedDimond" }, Row(manager, draws));
        // 0.07 wins the chest at odds 0.1, not again once they are halved to 0.05.
        Assert.Equal(new[] { "Chest" }, Row(manager, 0.5, 0.5, 0.07, 0.5, 0.5, 0.07));
        // With no numbers given, every draw is 0.5 and all slots come out blank, yet one
        // BlueDimond must still appear.
        Assert.Equal(new[] { "BlueDimond" }, Row(manager));
        manager.UpgradeBomb = true;
        manager.UpgradeSquid = true;
        // With both upgrades on, the booster draws of the first two slots must come out as RedBomb
        // and BigSquid, and the rest stay blank.
        Assert.Equal(new[] { "BigSquid", "RedBomb" }, Row(manager, 0.5, 0.07, 0.5, 0.5, 0.03, 0.5));
    }

    [Fact]
    public void LaterRowBandsMakeTheTougherStonesMoreCommon() {
        GameManager manager = OpenGame();
        RankSettings settings = manager.GetComponent<RankSettings>();
        Assert.Equal(new[] { 3, 5, 10, 30, 200, 400 }, settings.GetRankData(1));
        int[] later = settings.GetRankData(60);
        // At row 60 none of the six numbers may be zero, and the last three must be below their
        // row-1 values of 30, 200 and 400.
        Assert.DoesNotContain(0, later);
        Assert.True(later[3] < 30 && later[4] < 200 && later[5] < 400);
    }

    /// <summary>A seed whose first two draws are Chest's roll (any of 1 to 10 when roll is 0) and a rarity of 0.</summary>
    static int SeedFor(int roll, int rarityRange) {
        // Tries seeds from 0 upward with no limit and returns the first match. Range(0, 51) yields
        // 0 to 50, and the rarity draw hits 0 once in rarityRange. So SeedFor(0, 10) matches about
        // one seed in 51, and SeedFor(50, 100) about one in 5100.
        for (int seed = 0; ; seed++) {
            UnityEngine.Random.InitState(seed);
            int drawn = UnityEngine.Random.Range(0, 51);
            if ((roll == 0 ? drawn >= 1 && drawn <= 10 : drawn == roll) && UnityEngine.Random.Range(0, rarityRange) == 0) {
                return seed;
            }
        }
    }

    [Fact]
    public void ChestGivesTheFirstTwoTreasuresThenACoinForAnOwnedSlotAndTheLastWithTheShipNotice() {
        GameManager manager = StartGame();
        void Break(int seed) {
            GameObject chest = Place(manager.TheChest, 0, 2);
            // The seed is set after Place, so the single frame that Place runs cannot use up the
            // chest's draws.
            UnityEngine.Random.InitState(seed);
            Play.Contact(Ball, chest);
        }
        Break(1);
        Assert.Equal(1, Player.Treasures[0]);
        Assert.NotNull(GameObject.FindWithTag("TreasureNotify"));

        Break(SeedFor(0, 10));
        Assert.Equal(1, Player.Treasures[1]);
        Assert.True(Player.SecondTreasureFound);

        // With every slot owned, a chest draw is expected to pay a Coin into the field instead of
        // a treasure.
        Array.Fill(Player.Treasures, 1);
        Break(SeedFor(0, 10));
        Assert.Contains(AllChildren(manager.TheGameField), o => o.name == "Coin(Clone)");

        Player.Treasures[49] = 0;
        // One treasure is left, at index 49, the last of the fifty. A roll of 50, the top of
        // Range(0, 51), with a rarity draw of 0 gives it, along with the pirate ship notice.
        Player.myTreasureAmount = 49;
        Break(SeedFor(50, 100));
        Assert.Equal(1, Player.Treasures[49]);
        Assert.NotNull(GameObject.Find("NotifyOfPirateShip(Clone)"));
    }

    static IEnumerable<GameObject> AllChildren(GameObject parent) {
        for (int i = 0; i < parent.transform.childCount; i++) {
            yield return parent.transform.GetChild(i).gameObject;
        }
    }

    [Fact]
    public void DimondShowsTheCrackForItsLifeLeftAndBreaksWithItsExtraCoins() {
        GameManager manager = StartGame();
        GameObject dimond = Place(manager.TheDimond, 0, 2);
        Play.Contact(Ball, dimond);
        SpriteRenderer crack = dimond.transform.GetChild(2).GetComponent<SpriteRenderer>();
        Assert.True(crack.gameObject.activeSelf);
        // The first hit must show the Crack4 sprite from the dictionary that loading filled.
        Assert.Same(ChangeQuality.SpriteDictionary["Crack4"], crack.sprite);
        for (int i = 0; i < 4; i++) {
            Play.Contact(Ball, dimond);
        }
        // Five hits break the dimond: one coin a hit plus 10 extra gives 15. Its collider turns
        // off at once, and the object is gone after 3.1 seconds.
        Assert.Equal(5 + 10, manager.CurrentGameCoins);
        Assert.False(dimond.GetComponent<BoxCollider2D>().enabled);
        Play.Seconds(3.1f);
        Assert.True(dimond == null);
    }

    [Fact]
    public void BombBlastDamagesEveryNeighbourThroughLifeAndPaysOnlyTheLifeLeft() {
        GameManager manager = StartGame();
        GameObject bomb = Place(manager.TheBomb, 0, 1);
        // Pieces placed 0.6 to the side and 0.6 diagonally count as neighbours of the bomb at (0,
        // 1). The dimond 1.8 away must keep its life of 5.
        GameObject red = Place(manager.TheRedDimond, 0.6f, 1);
        GameObject squid = Place(manager.TheSquid, -0.6f, 0);
        GameObject far = Place(manager.TheDimond, 1.8f, 1);
        Play.Contact(Ball, bomb);
        // The red stone has life 2 and 2 extra coins: the blast of 5 pays 2 + 2.
        Assert.Equal(4, manager.CurrentGameCoins);
        Assert.False(red.GetComponent<BoxCollider2D>().enabled);
        Assert.False(squid.GetComponent<BoxCollider2D>().enabled);
        // The broken squid must release four SquidBall objects.
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("SquidBall").Length);
        Assert.Equal(5, far.GetComponent<Dimond>().life);
    }

    [Fact]
    public void BigSquidFansSevenBallsEvenlyAndTheNextRowWaitsForThemToLand() {
        GameManager manager = StartGame();
        GameObject squid = Place(manager.TheBigSquid, 0, 2);
        Play.Shoot(0);
        Play.Contact(Ball, squid);
        Play.Seconds(0.1f);
        GameObject[] balls = GameObject.FindGameObjectsWithTag("SquidBall");
        float[] angles = balls.Select(b => { Vector2 v = b.GetComponent<Rigidbody2D>().velocity; return Mathf.Atan2(v.y, v.x); }).OrderBy(a => a).ToArray();
        Assert.Equal(7, angles.Length);
        for (int i = 1; i < angles.Length; i++) {
            // Sorted launch angles must step by 0.375 radians, to three decimals, so the seven
            // balls span 6 × 0.375 = 2.25 radians.
            Assert.Equal(0.375f, angles[i] - angles[i - 1], 3);
        }

        GameObject bottom = GameObject.FindWithTag("Bottom");
        // The main ball landing alone must not bring the next row. Row 2 comes only after every
        // squid ball has also touched the bottom.
        Play.Contact(Ball, bottom);
        Play.Seconds(0.3f);
        Assert.Equal(1, manager.RowCount);
        foreach (GameObject ball in balls) {
            Play.Contact(ball, bottom);
        }
        Play.Seconds(0.1f);
        Assert.Equal(2, manager.RowCount);
    }

    [Fact]
    public void WallToWallPushShowsTheSpeedButtonForFourTimesSpeedUntilTheNextRow() {
        StartGame();
        Play.Shoot(0);
        Rigidbody2D body = Ball.GetComponent<Rigidbody2D>();
        // A nearly flat shot, 6 across and 0.1 up, touching both walls is expected to drop gravity
        // to 0.002 and show the speed button.
        body.velocity = new Vector2(6, 0.1f);
        Play.Contact(Ball, GameObject.FindWithTag("LeftWall"));
        Play.Contact(Ball, GameObject.FindWithTag("RightWall"));
        Assert.Equal(0.002f, body.gravityScale);
        Assert.True(Play.Click("TimeButton"));
        Assert.Equal(4f, Time.timeScale);
        // Landing must reset the time scale to 1 and hide the button, and the next shot must
        // restore gravity to 1.
        Play.Land();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Windows.TimeButton.activeSelf);
        Play.Shoot(0);
        Assert.Equal(1f, body.gravityScale);
    }

    [Fact]
    public void AimSightShowsWhileAimingOnlyWithTheLuckyCoinBooster() {
        GameManager manager = StartGame();
        GameObject sight = Ball.transform.GetChild(0).GetComponent<PlayerController>().AimSight;
        Input.Press(Play.OnScreen(1, 3));
        Play.Seconds(0.1f);
        Assert.False(sight.activeSelf);
        // LuckyCoin is turned on while the press is still held, so the sight must react within the
        // next 0.1 seconds rather than only at the press.
        manager.LuckyCoin = true;
        Play.Seconds(0.1f);
        Assert.True(sight.activeSelf);
        Input.Release(Play.OnScreen(1, 3));
        Play.Seconds(0.1f);
        Assert.False(sight.activeSelf);
    }

    [Fact]
    public void ContinueCountdownRunsOutIntoTheGameOverWindows() {
        GameManager manager = StartGame();
        Die(manager);
        // The countdown starts at 5. After 8.5 seconds it reads 0, and the game-over windows start
        // with the row highscore one.
        Assert.Equal("5", Text("Continue/CountDown"));
        Play.Seconds(8.5f);
        Assert.Equal("0", Text("Continue/CountDown"));
        Assert.True(Play.Showing(Windows.GameOver.GetComponent<GameOverMaster>().RowHighscoreWin));
    }

    [Fact]
    public void ContinuePressedOnTheLastTickResumesOnceWithoutTheGameOver() {
        GameManager manager = StartGame();
        Die(manager);
        // After 4.3 seconds, four ticks have passed, 5 down to 1. Pressing now must continue once:
        // exactly one advert, row 2 coming, and no game-over window when the countdown would have
        // ended.
        Play.Seconds(4.3f);
        Assert.Equal("1", Text("Continue/CountDown"));
        Play.Click("Continue/ContinueButton");
        Play.Seconds(3f);
        Assert.Single(Log.Split("Advert shown").Skip(1));
        Assert.Equal(2, manager.RowCount);
        Assert.False(Play.Showing(Windows.GameOver.GetComponent<GameOverMaster>().RowHighscoreWin));
    }

    [Fact]
    public void TwoRanksWonInOneGameShowOneRankWindowEachInTurn() {
        GameManager manager = StartGame();
        // HighScoreRows 99 keeps row 1 from being a highscore, and GameContinue skips the continue
        // window. With ten treasures counted, two rank windows must show one after the other.
        Player.myTreasureAmount = 10;
        Player.HighScoreRows = 99;
        manager.GameContinue = true;
        Die(manager);
        Assert.Equal("Rank 1", Text("NewRank/Title"));
        Assert.Equal("1", Text("NewRank/RankNumber"));
        Assert.Equal("IconRank1", GameObject.Find("NewRank/Image").GetComponent<Image>().sprite.name);
        Assert.True(Play.Click("NewRank/CloseButton"));
        Play.Seconds(2.5f);
        Assert.Equal("Rank 2", Text("NewRank/Title"));
        Assert.True(Play.Click("NewRank/CloseButton"));
        Play.Seconds(2.5f);
        Assert.True(Play.Showing(Windows.GameOver));
        Assert.Equal(2, Reload().Rank);
    }

    [Fact]
    public void GameOverGoesToTheMenuAfterAnAdvertOrRestartsTheGame() {
        GameManager manager = StartGame();
        Player.HighScoreRows = 99;
        manager.GameContinue = true;
        Die(manager);
        // This button must show one advert before going to the menu.
        Play.Click("GameOverWindow/MenuAfterAdButton");
        Play.Seconds(1.5f);
        Assert.Equal("Menu", Host.CurrentScene);
        Assert.Equal(1, Player.AdvertsShown);

        Play.Click("PlayButton");
        Play.Seconds(1.5f);
        Play.Click("Boosters/StartButton");
        Play.Seconds(2.5f);
        manager = GameObject.FindWithTag("GameController").GetComponent<GameManager>();
        manager.GameContinue = true;
        Die(manager);
        Play.Click("GameOverWindow/RestartButton");
        Play.Seconds(1.5f);
        Assert.Equal("Game", Host.CurrentScene);
        // Restart reloads the Game scene, so the old GameManager must be destroyed; Unity's ==
        // reports that as null.
        Assert.True(manager == null);
    }

    [Fact]
    public void BoosterPricesAreInclusiveAndTooFewCoinsOpenTheShop() {
        OpenGame();
        // 24999 is one short of the 25000 that nine squids cost, so the shop must open and nothing
        // be bought. Exactly 25000 then succeeds, so the price check includes the full amount.
        Player.MyCoins = 24999;
        Play.Click("Boosters/SquidToggle");
        Play.Seconds(1.5f);
        Play.Click("BoosterShopWindow/BuyNine");
        Assert.NotNull(GameObject.Find("ShopWindow"));
        Assert.Equal(0, Player.Squids);
        Player.MyCoins = 25000;
        Play.Click("BoosterShopWindow/BuyNine");
        Assert.Equal(9, Player.Squids);
        Assert.Equal(0, Player.MyCoins);

        Play.Seconds(1.5f);
        Player.MyCoins = 40000;
        Play.Click("Boosters/LuckyToggle");
        Play.Seconds(1.5f);
        Play.Click("BoosterShopWindow/BuyFifteen");
        Assert.Equal(15, Player.LuckyCoin);
        Assert.Equal(0, Player.MyCoins);
    }

    [Fact]
    public void PaidSpinTakesExactly3000CoinsAndFewerOpenTheShop() {
        Play.ToMenu();
        // With the free spin used, a spin costs 3000. One coin less must open the shop and keep
        // the coins, and the wheel button must turn off while a paid spin runs.
        Player.RouletWheel = false;
        Player.MyCoins = 2999;
        Play.Click("SpinButton");
        Play.Seconds(0.5f);
        Play.Click("SpinningWheel/WheelButton");
        Assert.NotNull(GameObject.Find("ShopWindow"));
        Assert.Equal(2999, Player.MyCoins);
        Player.MyCoins = 3000;
        Play.Click("SpinningWheel/WheelButton");
        Assert.Equal(0, Player.MyCoins);
        Assert.False(GameObject.Find("WheelButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void ShopManagerReportsSuccessOnlyForAVerifiedPurchaseAndAlertsOtherwise() {
        Play.ToMenu();
        List<string> states = new List<string>();
        ShopManager.BuyProductRequestDone += (transaction, state) => states.Add(state);
        // The private handler is called directly with transactions built here, which skips Billing
        // and its delay. Only the state and the verification result are set.
        MethodInfo finish = typeof(ShopManager).GetMethod("OnDidFinishTransaction", BindingFlags.NonPublic | BindingFlags.Instance);
        void Finish(eBillingTransactionState state, eBillingTransactionVerificationState check) {
            finish.Invoke(ShopManager.instance, new object[] { new BillingTransaction { TransactionState = state, VerificationState = check } });
        }
        Finish(eBillingTransactionState.PURCHASED, eBillingTransactionVerificationState.SUCCESS);
        Finish(eBillingTransactionState.FAILED, eBillingTransactionVerificationState.SUCCESS);
        Finish(eBillingTransactionState.REFUNDED, eBillingTransactionVerificationState.SUCCESS);
        Finish(eBillingTransactionState.RESTORED, eBillingTransactionVerificationState.SUCCESS);
        Finish(eBillingTransactionState.PURCHASED, eBillingTransactionVerificationState.FAILED);
        Finish(eBillingTransactionState.PURCHASED, eBillingTransactionVerificationState.NOT_CHECKED);
        Assert.Equal(new[] { "SUCCESS", "FAILED", "FAILED", "FAILED", "FAILED", "FAILED" }, states);
        string[] alerts = Log.Split('\n').Where(line => line.StartsWith("Alert:")).ToArray();
        // Traced in order: the verified purchase reports SUCCESS with no alert, FAILED and
        // REFUNDED get their own texts, and RESTORED, although verified, gets "could not be
        // verified" like the failed check. NOT_CHECKED gets its own text, which makes five alerts
        // for six calls.
        Assert.Equal(new[] {
            "Alert: Purchase | The purchase failed. [OK]",
            "Alert: Purchase | The purchase was refunded. [OK]",
            "Alert: Verification | The purchase could not be verified. [OK]",
            "Alert: Verification | The purchase could not be verified. [OK]",
            "Alert: Verification | The purchase was not checked. [OK]" }, alerts);
    }

    [Fact]
    public void PaidProductsPayTheirCoinsAndTurnTheAdsOff() {
        // The product is marked paid before the menu loads, so the first purchase of COINS_10000
        // succeeds.
        NPBinding.Billing.MarkPaid("COINS_10000");
        Play.ToMenu();
        Play.Click("ShopButton");
        Play.Seconds(1.5f);
        Play.Click("ShopWindow/Pack0");
        Play.Seconds(1f);
        Assert.Equal(10000, Player.MyCoins);

        NPBinding.Billing.MarkPaid("PIRATE_CRACKER_NO_ADS");
        Play.Click("RemoveAdsButton");
        Assert.False(Player.AdvertisementOn);
        // With the no-ads product paid, the button must turn ads off without opening its window.
        Assert.Null(GameObject.Find("RemoveAdsWindow"));

        // Fresh only clears static delegate and UnityEngine.Object fields, so NPBinding.Billing
        // and its paid set survive Reload. The one-second wait lets Billing's answers arrive
        // before the ad setting is checked.
        SceneController player = Reload();
        Assert.Equal(10000, player.MyCoins);
        Play.Seconds(1f);
        Assert.False(player.AdvertisementOn);
    }

    [Fact]
    public void SwedishSystemReadsTheSwedishFileAndAMissingKeyShowsTheError() {
        CultureInfo system = CultureInfo.CurrentUICulture;
        // The culture is changed only while the game loads and is restored in finally, because all
        // tests share one process. The Swedish label that stays afterwards shows the file was
        // chosen during loading.
        CultureInfo.CurrentUICulture = new CultureInfo("sv-SE");
        try {
            Play.ToMenu();
        } finally {
            CultureInfo.CurrentUICulture = system;
        }
        Assert.Equal("Spela", Text("PlayButton/Label"));
        Assert.Equal("Localization Error!", LocalizationManager.instance.GetLocalizedValue("no_such_key"));
    }

    [Fact]
    public void RemindersStillComeWithTheErrorTextWhenTheLocalizationFileNeverLoads() {
        // Set before the file goes away, so a logged exception from the failed load does not fail
        // the test in Dispose.
        ErrorsExpected = true;
        WithoutFile("Localization_en.json", () => {
            Play.ToMenu();
            // The 5-second wait runs inside WithoutFile, so everything that reads the file does so
            // while it is away.
            Play.Seconds(5f);
        });
        CrossPlatformNotification[] scheduled = NPBinding.NotificationService.ScheduledNotifications;
        Assert.Equal(2, scheduled.Length);
        Assert.Equal("Localization Error!", scheduled[0].AlertBody);
    }

    [Fact]
    public void InfoWindowWhoseFileNeverLoadsClosesAgain() {
        ErrorsExpected = true;
        WithoutFile("Info.json", () => {
            Play.ToMenu();
            Play.Click("HowToPlayButton");
            Play.Seconds(1f);
            // These checks also run while Info.json is away: the window exists at 1 second and
            // must be gone 2.5 seconds later.
            Assert.NotNull(GameObject.Find("WindowController/Info"));
            Play.Seconds(2.5f);
            Assert.Null(GameObject.Find("WindowController/Info"));
        });
    }
}
