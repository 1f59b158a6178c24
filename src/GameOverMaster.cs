using UnityEngine;

public class GameOverMaster : MonoBehaviour {

    // Class is responsible for:
    // Info about this game and show all data gathered. Coins gathered and compare it to each others. Contains all game over display data
    // i.e. you rank windows.

    // Private fields.
    bool restart, myExitCommand, withAd;
    GameManager gameManager;
    int newRankAmount;

    #region REFERENCES
    public TreasureMapMaster treasureMapMaster;
    public TreasureInfoMaster treasureInfoMaster;

    public GameObject CoinHighscoreWin, RowHighscoreWin, NewRankWin;
    public AudioSource NewRankSound, PirateCaptainSound;
    public GameObject DebugWindow;
    #endregion

    /// <summary>
    /// Each game-over window runs in sequence: coin highscore, then row highscore, then rank-up,
    /// then the final window. Each step is chained through the shared outro callback.
    /// </summary>
    public void LoadWindow() {
        // Request data.
        transform.parent.gameObject.SetActive(true);

        gameManager = GameObject.FindWithTag("GameController").GetComponent<GameManager>();

        int currentCoins = gameManager.CurrentGameCoins;
        int highCoin = SceneController.controller.HighScoreCoins;

        // New highest coin amount?
        if( currentCoins > highCoin) {

            // Report the highscore to GameCenter.
            GameCenter.instance.CheckAndReportNewHighscore("PIRATE_CRACKER_COIN", currentCoins);

            // Save and change highscore globally.
            SceneController.controller.HighScoreCoins = currentCoins;
            WindowController.instance.Header.GetComponent<HeaderMaster>().SetCoinHighscore(currentCoins);

            // Fireworks.
            var objects = GameObject.FindGameObjectsWithTag("Fireworks");
            for (int i = 0; i < objects.Length; i++) {
                objects[i].GetComponent<Fireworks>().StartFireworks();
            }

            // Show window
            CoinHighscoreWin.GetComponent<WindowAnimController>().Intro();

        } else {
            // Check rows highscore.
            CheckRowHighscore();
        }
    }

    // Coin Highscore
    public void CloseCoinHighscoreWin() {
        // The handler is added just before Outro and removed again inside CheckRowHighscore, so it
        // runs once per close. The static event is shared with every WindowAnimController.
        WindowAnimController.OutroAnimCallback += CheckRowHighscore;
        CoinHighscoreWin.GetComponent<WindowAnimController>().Outro();

    }
    void CheckRowHighscore() {
        WindowAnimController.OutroAnimCallback -= CheckRowHighscore;
        int currentRows = gameManager.RowCount;
        int highRows = SceneController.controller.HighScoreRows;

        // New highest row amount?
        if (currentRows > highRows) {

            // Report the highscore to GameCenter.
            GameCenter.instance.CheckAndReportNewHighscore("PIRATE_CRACKER_ROW", currentRows);

            // Save and change highscore globally.
            SceneController.controller.HighScoreRows = currentRows;
            WindowController.instance.Header.GetComponent<HeaderMaster>().SetRowHighscore(currentRows);

            // Fireworks.
            var objects = GameObject.FindGameObjectsWithTag("Fireworks");
            for (int i = 0; i < objects.Length; i++) {
                objects[i].GetComponent<Fireworks>().StartFireworks();
            }

            // Show window
            RowHighscoreWin.GetComponent<WindowAnimController>().Intro();

        } else {
            // Check for new rank.
            CheckNewRank();
        }
    }

    // Row Highscore
    public void CloseRowHighscoreWin() {
        WindowAnimController.OutroAnimCallback += CheckNewRank;
        RowHighscoreWin.GetComponent<WindowAnimController>().Outro();
    }

    // New rank
    void CheckNewRank() {
        WindowAnimController.OutroAnimCallback -= CheckNewRank;

        // Check for new rank.
        int numberOfCollectedTreasures = SceneController.controller.myTreasureAmount;

        newRankAmount = 0;
        int rankSize = SceneController.controller.Rank;
        
        // Rank up algorithm
        if (numberOfCollectedTreasures / 5 > rankSize) {

            // Get next rank to display data from and show to player.
            int newRank = numberOfCollectedTreasures / 5;
            
            // To show mulitiple popups if more then one rank was achived per game with the new rank win.
            newRankAmount = newRank - SceneController.controller.Rank;

            // Save new rank. 
            SceneController.controller.Rank = newRank;

            ShowRankWin();
        } else {
            LoadGameOverWindow();
        }

    }

    void ShowRankWin() {
        WindowAnimController.OutroAnimCallback -= ShowRankWin;

        // Rank up - since rank starts at 0 then load the current + 1 and we need to remove newRankAmount since
        // multiple rank wins can be achived in one game.
        int rankProgress = SceneController.controller.Rank + 1 - newRankAmount;

        // Fireworks.
        var objects = GameObject.FindGameObjectsWithTag("Fireworks");
        for (int i = 0; i < objects.Length; i++) {
            objects[i].GetComponent<Fireworks>().StartFireworks();
        }

        // Sound.
        if(rankProgress < 10) {
            NewRankSound.Play();
        } else {
            PirateCaptainSound.Play(); // Extra celebration goes for pirate captain achivers.
        }


        // Load rank item from rankProgress
        Rank myRank = treasureMapMaster.GetRankItem(rankProgress);
        string itemName = myRank.name;
        string locName = myRank.localizationNameKey;
        string locInfo = myRank.localizationInfoKey;

        // Present the rank in new window with equal data as the treasure item.
        NewRankWin.GetComponent<NewRankMaster>().LoadData(itemName, locName, locInfo, rankProgress);

        // Present the shield and crown.
        NewRankWin.GetComponent<WindowAnimController>().Intro();
    }

    // Rank Highscore Wins
    public void CloseNewRank() {
        // Another rank-up popup is queued until only one rank is left to show. Then the final
        // game-over window follows.
        if (newRankAmount > 1) {
            newRankAmount--;
            WindowAnimController.OutroAnimCallback += ShowRankWin;
            NewRankWin.GetComponent<WindowAnimController>().Outro();
        } else {
            WindowAnimController.OutroAnimCallback += LoadGameOverWindow;
            NewRankWin.GetComponent<WindowAnimController>().Outro();
        }
    }

    void LoadGameOverWindow() {
        WindowAnimController.OutroAnimCallback -= LoadGameOverWindow;
        GetComponent<WindowAnimController>().Intro();
        // Progress is saved only when the final window appears, after highscores and rank have
        // been updated.
        SceneController.controller.SaveData();
        DebugWindow.GetComponent<DebugDataFile>().UpdateMyDebugValues();
    }

    public void BackToMenu() {
        myExitCommand = true;
        WindowAnimController.OutroAnimCallback += ExitGameOverWindow;
        GetComponent<WindowAnimController>().Outro();
    }

    public void BackToMenuWithAdd() {
        myExitCommand = true;
        withAd = true;
        WindowAnimController.OutroAnimCallback += ExitGameOverWindow;
        GetComponent<WindowAnimController>().Outro();
    }

    public void RestartGame() {
        myExitCommand = true;
        restart = true;
        WindowAnimController.OutroAnimCallback += ExitGameOverWindow;
        GetComponent<WindowAnimController>().Outro();
        
    }

    void ExitGameOverWindow() {
        // The flag stops this handler from running for another window's outro while it is still
        // subscribed.
        if(myExitCommand) {
            myExitCommand = false;
            // Close this window also, so that the back arrow works when returning.
            WindowAnimController.OutroAnimCallback -= ExitGameOverWindow;
            transform.parent.gameObject.SetActive(false);

            if (restart) {
                restart = false;
                SceneController.controller.RestartGame();
            } else if (withAd) {
                withAd = false;
                SceneController.controller.GoToMenuScenAfterAd();
            } else {
                SceneController.controller.GoToMenuScene();
            }
        }
    }
}
