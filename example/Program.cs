// The start: plays one short session on simulated time as a player and the engine would, and
// prints what the screen shows at each step.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public static class Program {

    /// <summary>
    /// Plays one scripted session and returns 0 once it ends: a fresh save folder and a fixed seed,
    /// then loading, menu, wheel, boosters, a game, menu, shop, and a notification check a day and
    /// a half ahead, printing a tagged line at each stop.
    /// </summary>
    public static int Main() {
        // Each run plays a new player, saved in a folder of its own.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "example-session");
        // The folder is wiped first so that progress saved by an earlier run does not carry over
        // into this one.
        if (Directory.Exists(Application.persistentDataPath)) {
            Directory.Delete(Application.persistentDataPath, true);
        }
        // The fixed seed 7 makes the UnityEngine.Random draws repeat from run to run, as long as
        // the calls happen in the same order.
        UnityEngine.Random.InitState(7);
        Play.Boot();
        // Boot has already run one frame, so this adds about 15 frames of 1/30 s. The next 2 s
        // bring the total to the 2.5 s that Play.ToMenu waits.
        Play.Seconds(0.5f);
        Console.WriteLine("[Loading] " + GameObject.Find("LoadingText").GetComponent<Text>().text);
        Play.Seconds(2f);
        Console.WriteLine("[Menu] coins " + Shown("MenuCoins"));

        SpinTheWheel();

        Play.Click("PlayButton");
        Play.Seconds(1.5f);
        GameObject boosters = WindowController.instance.Boosters;
        Console.WriteLine("[Boosters] " + Play.Shows(boosters));
        // The bomb toggle is clicked only when bomb upgrades are owned. The bool returned by Click
        // is not checked here.
        if (SceneController.controller.BombUpgrades > 0) {
            Play.Click("Boosters/BombToggle");
        }
        Play.Click("Boosters/StartButton");
        Play.Seconds(1.5f);

        PlayGame();

        Console.WriteLine("[Menu] coins " + Shown("MenuCoins"));
        Play.Click("ShopButton");
        Play.Seconds(1.5f);
        Console.WriteLine("[Shop] " + Play.Shows(WindowController.instance.Shop));
        Play.Click("ShopWindow/Pack0");
        Play.Seconds(1f);
        Play.Click("ShopWindow/CloseButton");
        Play.Seconds(1f);

        Console.WriteLine("[A day later]");
        NPBinding.NotificationService.DeliverDue(DateTime.Now.AddDays(1.5));
        // The debug window holds one Text for each public field of DebugDataFile. Scenes.Kept
        // fills them, so this line prints their current texts.
        Console.WriteLine("[Saved] " + Play.Shows(WindowController.instance.GameOver.GetComponent<GameOverMaster>().DebugWindow));
        return 0;
    }

    /// <summary>
    /// Reads the four header Texts wired in Scenes.Kept: the row, the row highscore, the coins and
    /// the coin highscore.
    /// </summary>
    static string Header() {
        HeaderMaster header = WindowController.instance.Header.GetComponent<HeaderMaster>();
        return "row " + header.RowTxt.text + " (best " + header.RowHighscoreTxt.text + "), coins " + header.CoinTxt.text + " (best " + header.CoinHighscoreTxt.text + ")";
    }

    /// <summary>
    /// Expects the path to name an active object that holds a Text. GameObject.Find returns null
    /// otherwise, and the call chain then throws.
    /// </summary>
    static string Shown(string path) {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    /// <summary>
    /// Opens the wheel and presses its button twice, printing the button label after the first
    /// press. It then waits for the prize window before closing both windows.
    /// </summary>
    static void SpinTheWheel() {
        Play.Click("SpinButton");
        Play.Seconds(0.5f);
        Console.WriteLine("[Wheel] " + Play.Shows(WindowController.instance.SpinningWheel));
        Play.Click("SpinningWheel/WheelButton");
        Play.Seconds(2.2f);
        Console.WriteLine("[Wheel] " + Shown("WheelButton/Label"));
        Play.Click("SpinningWheel/WheelButton");
        GameObject winning = GameObject.Find("SpinningWheel/Winning");
        // The wait is capped at 60 half-second steps, which is 30 s. If the prize window never
        // zooms in, the texts it holds are printed anyway.
        for (int i = 0; i < 60 && !Play.Showing(winning); i++) {
            Play.Seconds(0.5f);
        }
        Console.WriteLine("[Prize] " + Play.Shows(winning));
        Play.Click("Winning/CloseButton");
        Play.Seconds(1f);
        Play.Click("SpinningWheel/CloseButton");
    }

    /// <summary>Turns until the game is over and the menu is back.</summary>
    static void PlayGame() {
        GameManager game = GameObject.FindWithTag("GameController").GetComponent<GameManager>();
        GameObject ball = GameObject.FindWithTag("Player");
        // The Continue offer is accepted at most once per game. A second loss goes straight to
        // GameOver.
        bool continued = false;
        Console.WriteLine("[Header] " + Header());

        // The game is capped at 59 turns. If it is still running after that, PlayGame returns
        // without going through GameOver.
        for (int turn = 1; turn < 60; turn++) {
            // The row count is saved before the turn. A rise afterwards is how the loop tells that
            // play went on rather than ending.
            int rows = game.RowCount;

            // Aim at the lowest square on the field: the ball hits it.
            GameObject hit = Play.LowestSquare();
            // With no squares left, the shot is aimed straight up from x 0.
            Play.Shoot(hit == null ? 0 : hit.transform.position.x);
            // Tells the sand that the ball's collider has left its trigger, as a physics step
            // would after the shot.
            GameObject.Find("Sand").SendMessage("OnTriggerExit2D", ball.GetComponent<Collider2D>());

            if (turn == 2) {
                // The ball runs from wall to wall almost level: the speed button shows.
                ball.GetComponent<Rigidbody2D>().velocity = new Vector2(6, 0.1f);
                Play.Contact(ball, GameObject.FindWithTag("LeftWall"));
                Play.Contact(ball, GameObject.FindWithTag("RightWall"));
                // The printed bool is false when the click did not reach the time button.
                Console.WriteLine("[Speed button] " + Play.Click("TimeButton") + ", time scale " + Time.timeScale);
            }

            if (hit != null) {
                Console.WriteLine("[Turn " + turn + "] the ball hits " + hit.name.Replace("(Clone)", ""));
                Play.Contact(ball, hit);
            }
            // A pause after the hit is treated as the treasure info window showing. That window is
            // read, then closed before the ball lands.
            if (game.GamePaused) {
                Play.Seconds(1f);
                Console.WriteLine("[Treasure] " + Play.Shows(WindowController.instance.TreasureInfo));
                Play.Click("TreasureInfo/CloseButton");
                Play.Seconds(0.6f);
            }
            // The ball lands first, then the squid balls two frames later. Together they end the
            // turn.
            Play.Land();
            Play.Seconds(1.2f);

            // More rows means the field moved on, so the next turn begins.
            if (game.RowCount > rows) {
                Console.WriteLine("[Header] " + Header());
                continue;
            }
            Play.Seconds(0.5f);
            if (!continued && Play.Showing(WindowController.instance.Continue)) {
                Console.WriteLine("[Continue] " + Play.Shows(WindowController.instance.Continue));
                Play.Click("Continue/ContinueButton");
                continued = true;
                Play.Seconds(1.5f);
                Console.WriteLine("[Header] " + Header());
            } else {
                // This branch is reached when no Continue window is showing, or when it was
                // already used once.
                GameOver();
                return;
            }
        }
    }

    /// <summary>Closes the game-over windows in turn and goes back to the menu.</summary>
    static void GameOver() {
        // Each step waits 1.2 s, then closes whichever of the three popups is showing, in the
        // listed order. There are at most 20 steps, about 24 s in all.
        GameOverMaster gameOver = WindowController.instance.GameOver.GetComponent<GameOverMaster>();
        GameObject[] windows = { gameOver.CoinHighscoreWin, gameOver.RowHighscoreWin, gameOver.NewRankWin };
        for (int step = 0; step < 20; step++) {
            Play.Seconds(1.2f);
            foreach (GameObject window in windows) {
                if (Play.Showing(window)) {
                    Console.WriteLine("[" + window.name + "] " + Play.Shows(window));
                    // The close path is built from the window name, for example
                    // "CoinHighscore/CloseButton", which matches the names Scenes.Popup gives.
                    Play.Click(window.name + "/CloseButton");
                }
            }
            // The main game-over window is checked after the popups in each step. Clicking its
            // menu button ends GameOver.
            if (Play.Showing(gameOver.gameObject)) {
                Console.WriteLine("[Game over] " + Play.Shows(gameOver.gameObject));
                Play.Click("GameOverWindow/MenuButton");
                Play.Seconds(1.5f);
                return;
            }
        }
    }
}
