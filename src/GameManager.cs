/*
 * Runs the play loop. Each new row, it first checks the death-zone collider for game over.
 * Otherwise it builds a nine-slot deck from three weighted lists (stones, boosters, chests),
 * shuffles it, spawns one prefab per grid column and lowers the field's scroll target by one unit,
 * which Update then glides towards. A row request made while squid balls are still in play is
 * deferred: ReadyForNewRow clears newRowOK and FixedUpdate spawns the row once no "SquidBall"
 * objects remain. It also holds this game's coins, row count, collected treasures and pause state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    // Class is responsible for:
    // Main class during game play. Calculating odds for sqaures and generating game field. Also contains most
    // data from the game field and the game it self in situations when the ball does not exist in the scene.

    #region PUBLIC FIELDS
    // Object used when instantiating field and squares.
    public GameObject TheGameField, TheChest, TheBomb, TheRedBomb, TheSquid, TheBigSquid, TheDimond, TheRedDimond, TheBlueDimond, TheGreenDimond, TheYellowDimond, ThePinkDimond;
    public GameObject TheDeathZone, TheCloseToDeathZone;
    public GameObject TheRedLine, TheClearZone;
    // Ref to UI stuff.
    Text coinCounter;
    Text rowCounter;
    int treasureCounter;
    public AudioSource NewTreasure;

    #region CONSTANTS
    public int DimondOdds = 200;
    public int BlueDimondOdds = 3;
    public int RedDimondOdds = 5;
    public int GreenDimondOdds = 10;
    public int YellowDimondOdds = 30;
    public int PinkDimondOdds = 400;
    public int BombOdds = 40;
    public int SquidOdds = 40;
    public int RedBombOdds = 1000;
    public int BigSquidOdds = 1000;
    public int ChestOdds = 50;
    #endregion

    #region GETTERS/SETTERS
    /// <summary>
    /// Number of treasures collected this game. It is also the next free index in
    /// collectedTreasure.
    /// </summary>
    public int TreasureCounter {
        get { return treasureCounter; }
    }

    public int RowCount {
        get { return rowCount; }
    }
    public int CurrentGameCoins {
        get { return currentGameCoins; }
    }

    /// <summary>
    /// Treasure ids in the order they were collected. Only the first TreasureCounter entries are
    /// filled, out of a fixed capacity of 50.
    /// </summary>
    public int[] CollectedTreasure {
        get { return collectedTreasure; }
    }
    #endregion

    #endregion

    #region PRIVATE FIELDS
    /// <summary>
    /// Set by ClearZone when the player continues. While it is true, the next game over banks the
    /// coins and opens the game over window instead of offering Continue again.
    /// </summary>
    public bool GameContinue;
    /// <summary>
    /// World y at which each new row is instantiated before the field scrolls it down.
    /// </summary>
    float spawnYPos = 6;
    int rowCount;
    int currentGameCoins;
    /// <summary>
    /// X positions of the grid columns, taken from GameGridData. Its length sets how many squares a
    /// row gets.
    /// </summary>
    float[] gameRowCoordinates;
    int[] collectedTreasure = new int[50];

    #region the new scrolling functions
    /// <summary>
    /// Target position for the field. Update moves the field towards it, and NewRow lowers it by
    /// one unit per row.
    /// </summary>
    Vector2 rowDecreesStopPos;
    /// <summary>
    /// Scroll speed in world units per second. At 1, one row of scrolling takes one second at time
    /// scale 1.
    /// </summary>
    float rowDecreesSpeed = 1;
    /// <summary>
    /// One square code per column: 0 is blank, and 1 to 11 match the cases of the spawn switch in
    /// NewRow.
    /// </summary>
    int[] rowSpawnDeck = new int[9];
    #endregion

    #endregion

    #region REFERENCES
    SceneController sceneController;
    WindowController windowController;
    BallController ballController;
    PlayerController playerController;
    RankSettings rankSettings;
    #endregion

    #region State bools
    public bool UpgradeSquid, UpgradeBomb, LuckyCoin;

    /// <summary>
    /// False means a row was requested while squid balls were active. FixedUpdate keeps checking
    /// until they are gone.
    /// </summary>
    public bool newRowOK;
    public bool GameStarted;
    /// <summary>
    /// Starts true, so nothing plays until UnPauseGame runs.
    /// </summary>
    public bool GamePaused = true;
    public bool speedBtnActivated;


    #endregion

    #region Game tools
    /// <summary>
    /// Used for the weighted square draws. The deck shuffle uses UnityEngine.Random instead.
    /// </summary>
    System.Random random = new System.Random();
    public int bombBlastCalc;
    #endregion

    /// <summary>
    /// Zero means the timer is stopped. NewRow seeds it with deltaTime so the positive check in
    /// Update starts accumulating; it is added to SecondsPlayed at game over and reset.
    /// </summary>
    float gameTime;

    #region Square/chest probability distribution
    /// <summary>
    /// Rebuilt on every CreateDeck call, so odds halved while filling one row never carry over to
    /// the next row.
    /// </summary>
    List<Squares> stones;
    List<Squares> boosters;
    List<Squares> chests;
    #endregion

    #region ============================ MAIN START & UPDATE =================================
    // Use this for initialization
    void Start () {

        // References.
        sceneController = SceneController.controller;
        windowController = WindowController.instance;
        // The ball and the player input live on the "Player"-tagged object and on its first child
        // respectively.
        ballController = GameObject.FindWithTag("Player").GetComponent<BallController>();
        playerController = GameObject.FindWithTag("Player").transform.GetChild(0).gameObject.GetComponent<PlayerController>();
        rankSettings = GetComponent<RankSettings>();

        // Init UI.
        GameObject headerWin = windowController.Header;
        coinCounter = headerWin.GetComponent<HeaderMaster>().CoinTxt;
        coinCounter.text = currentGameCoins.ToString();
        rowCounter = headerWin.GetComponent<HeaderMaster>().RowTxt;
        rowCounter.text = rowCount.ToString();
        headerWin.GetComponent<HeaderMaster>().SetCoinHighscore(sceneController.HighScoreCoins);
        headerWin.GetComponent<HeaderMaster>().SetRowHighscore(sceneController.HighScoreRows);

        gameRowCoordinates = TheGameField.GetComponent<GameGridData>().gridRow;
        // Starts at the field's current position, so the field does not scroll before the first
        // row.
        rowDecreesStopPos = new Vector2(TheGameField.transform.position.x, TheGameField.transform.position.y);

        // The boosters window starts the game.
        windowController.Boosters.GetComponent<BoosterMaster>().LoadWindow();
    }

    // Update is called once per frame
    void Update () {
        // Count the game time and scroll the game field towards its stop position.
        if (gameTime > 0) { gameTime += Time.deltaTime; }
        // MoveTowards never overshoots, so the field stops exactly on the target.
        var step = rowDecreesSpeed * Time.deltaTime;
        TheGameField.transform.position = Vector2.MoveTowards(TheGameField.transform.position, rowDecreesStopPos, step);
    }

    void FixedUpdate() {
        // Acts only while a deferred row is pending in a started, unpaused game. newRowOK is set
        // before NewRow so the row is spawned only once.
        if (!GamePaused && !newRowOK && GameStarted) {
            var myObjects = GameObject.FindGameObjectsWithTag("SquidBall");
            if (myObjects.Length == 0) {
                newRowOK = true;
                NewRow();
            }
        }
    }
    #endregion

    #region ====================================== OTHER METHODS =============================================
    /// <summary>
    /// Spawns the row right away, or defers it to FixedUpdate while any squid ball is still in
    /// play.
    /// </summary>
    public void ReadyForNewRow() {
        var myObjects = GameObject.FindGameObjectsWithTag("SquidBall");
        if (myObjects.Length > 0) {
            newRowOK = false;
        } else {
            NewRow();
        }
    }

    /// <summary>
    /// Turning off the speed button and resetting timeScale cancels any speed-up during the scroll.
    /// </summary>
    public void NewRow() {

        // Helper to stop touch interaction during row scroll.
        speedBtnActivated = false;
        WindowController.instance.TimeButton.SetActive(false);
        Time.timeScale = 1.0f;

        // Need to reset blast value for bomb.
        bombBlastCalc = 0;

        // Start game timer if not already started.
        if(gameTime <= 0) { gameTime = Time.deltaTime; }

        // Check for game over.
        if (AnyThingInDeathZone(TheDeathZone)) {

            // Game over: adds the played time to the saved total and stops the timer.
            sceneController.SecondsPlayed += gameTime;
            gameTime = 0;

            // After one continue, the game ends for good. Otherwise the Continue window gets a
            // chance to call ClearZone.
            if (GameContinue) {
                sceneController.MyCoins += currentGameCoins;
                windowController.GameOver.GetComponent<GameOverMaster>().LoadWindow();
            } else {
                windowController.Continue.GetComponent<ContinueMaster>().LoadWindow();
            } 


        } else {

            // Flash the red line if squares are detected close to the death zone.
            if (AnyThingInDeathZone(TheCloseToDeathZone)) {
                TheRedLine.GetComponent<Animator>().SetTrigger("Flash");
            }

            // New row structure.
            rowCount++;
            rowCounter.text = rowCount.ToString();

            // CreateDeck may put a forced diamond in the last slot. Shuffling moves it, like every
            // other slot, to a random column.
            CreateDeck();
            ShuffleArray(rowSpawnDeck);

            for (int i = 0; i < gameRowCoordinates.Length; i++) {
                // Instantiate the squares.
                Vector3 tempSpawnPos = new Vector3(gameRowCoordinates[i], spawnYPos, 0);
                // Code 0 matches no case, so that column stays empty.
                switch(rowSpawnDeck[i]) {

                    case 1:
                        // Chest.
                        Instantiate(TheChest, tempSpawnPos, TheChest.transform.rotation, TheGameField.transform);
                        break;
                    case 2:
                        // Bomb.
                        Instantiate(TheBomb, tempSpawnPos, TheBomb.transform.rotation, TheGameField.transform);
                        break;
                    case 3:
                        // BlueDimond.
                        Instantiate(TheBlueDimond, tempSpawnPos, TheBlueDimond.transform.rotation, TheGameField.transform);
                        break;
                    case 4:
                        // RedDimond.
                        Instantiate(TheRedDimond, tempSpawnPos, TheRedDimond.transform.rotation, TheGameField.transform);
                        break;
                    case 5:
                        // GreenDimond.
                        Instantiate(TheGreenDimond, tempSpawnPos, TheGreenDimond.transform.rotation, TheGameField.transform);
                        break;
                    case 6:
                        // YellowDimond.
                        Instantiate(TheYellowDimond, tempSpawnPos, TheYellowDimond.transform.rotation, TheGameField.transform);
                        break;
                    case 7:
                        // Dimond.
                        Instantiate(TheDimond, tempSpawnPos, TheDimond.transform.rotation, TheGameField.transform);
                        break;
                    case 8:
                        // Red Bomb.
                        Instantiate(TheRedBomb, tempSpawnPos, TheRedBomb.transform.rotation, TheGameField.transform);
                        break;
                    case 9:
                        // Pink dimond
                        Instantiate(ThePinkDimond, tempSpawnPos, TheDimond.transform.rotation, TheGameField.transform);
                        break;
                    case 10:
                        // Squid.
                        Instantiate(TheSquid, tempSpawnPos, TheSquid.transform.rotation, TheGameField.transform);
                        break;
                    case 11:
                        // BigSquid.
                        Instantiate(TheBigSquid, tempSpawnPos, TheSquid.transform.rotation, TheGameField.transform);
                        break;
                }

            }

            // Scroll the game grid one step down.
            rowDecreesStopPos = new Vector2(TheGameField.transform.position.x, TheGameField.transform.position.y - 1); // decrease field with one row.
            // Unlock touch events.
            playerController.UnlockPlayerInteraction();


        }
    }
    #endregion

    /// <summary>
    /// Returns true on the first overlapping collider not tagged "Player" or "SquidBall". Only the
    /// first 10 overlaps are examined, because the results buffer holds 10.
    /// </summary>
    bool AnyThingInDeathZone(GameObject zone) {
        Collider2D areaCol = zone.GetComponent<Collider2D>();
        int col_count = 10;
        Collider2D[] results = new Collider2D[col_count];
        int num = areaCol.OverlapCollider(new ContactFilter2D(), results);

        if (num > 0) {
            for (int j = 0; j < num; j++) {

                // This if statement separates ball and box object.
                if (results[j].gameObject.tag != "Player" && results[j].gameObject.tag != "SquidBall") {
                    return true;
                }
            }
        } else {
            return false;
        }

        // Reached when every overlap found was a ball.
        return false;

    }

    /// <summary>
    /// Removes every overlapping object, up to 24 colliders, except those named "Ball", then allows
    /// exactly one more game over before the game ends.
    /// </summary>
    public void ClearZone() {
        Collider2D areaCol = TheClearZone.GetComponent<Collider2D>();
        int col_count = 24;
        Collider2D[] results = new Collider2D[col_count];
        int num = areaCol.OverlapCollider(new ContactFilter2D(), results);

        for (int j = 0; j < num; j++) {
            if (results[j].gameObject.name != "Ball") {
                // Destroy waits for the end of the frame, so the collider goes off now: the NewRow
                // that follows a continue must not find the square in the death zone.
                results[j].enabled = false;
                Destroy(results[j].gameObject);
            }
        }
        GameContinue = true;
    }

    // Shuffle the Array using Fisher - Yates
    public static void ShuffleArray<T>(T[] arr) {

        // Range with int arguments excludes the upper bound, so r lies in 0..i. For 9 slots, i
        // runs from 8 down to 1, and each slot is swapped with itself or a lower slot.
        for (int i = arr.Length - 1; i > 0; i--) {
            int r = UnityEngine.Random.Range(0, i + 1);
            T tmp = arr[i];
            arr[i] = arr[r];
            arr[r] = tmp;
        }
    }

    /// <summary>
    /// Stone odds come from the rank data for the current row count: an entry n gives a probability
    /// of 1/n, e.g. 3 gives 0.333. Booster odds are fixed, 1/20 + 1/30 + 1/800 + 1/900 ≈ 0.0857,
    /// leaving Blank ≈ 0.9143. A chest has 0.1 against a Blank of 0.9. If the stone reciprocals add
    /// up to more than 1, the stone Blank odds become negative.
    /// </summary>
    void PrepSquareProbabilityValues() {

        stones = new List<Squares>();
        boosters = new List<Squares>();
        chests = new List<Squares>();

        // Now add the squares to the distribution list with their probability. Save blank spaces for last.
        int[] rankData = rankSettings.GetRankData(rowCount);
        stones.Add(new Squares("BlueDimond", +1.0 / rankData[0]));
        stones.Add(new Squares("RedDimond", +1.0 / rankData[1]));
        stones.Add(new Squares("GreenDimond", +1.0 / rankData[2]));
        stones.Add(new Squares("YellowDimond", +1.0 / rankData[3]));
        stones.Add(new Squares("Dimond", +1.0 / rankData[4]));
        stones.Add(new Squares("PinkDimond", +1.0 / rankData[5]));
        stones.Add(new Squares("Blank", 1.0 - CalcTotalOdds(stones)));

        boosters.Add(new Squares("Bomb", +1.0 / 20));
        boosters.Add(new Squares("Squid", +1.0 / 30));
        boosters.Add(new Squares("RedBomb", +1.0 / 800));
        boosters.Add(new Squares("BigSquid", +1.0 / 900));
        boosters.Add(new Squares("Blank", 1.0 - CalcTotalOdds(boosters)));

        chests.Add(new Squares("Chest", +1.0 / 10));
        chests.Add(new Squares("Blank", 1.0 - CalcTotalOdds(chests)));

        SortSquareList(stones);
        SortSquareList(boosters);
        SortSquareList(chests);
    }

    /// <summary>
    /// Roulette draw: adds up the odds in list order and returns the first entry whose running sum
    /// reaches the random value in [0,1). E.g. with odds 0.9 then 0.1 and a random value of 0.95,
    /// 0.9 falls short and 1.0 returns the second entry. It returns null only if the total of all
    /// odds stays below the random value.
    /// </summary>
    Squares GetSquareType(List<Squares> squareList) {
        double accumulatedOdds = 0;
        double randomValue = random.NextDouble();

        for (int i = 0; i < squareList.Count; i++) {

            accumulatedOdds += squareList[i].odds;

            // Return the first square whose accumulated odds reach the random value.
            if (accumulatedOdds >= randomValue) {
                return squareList[i];
            }
        }

        return null;
    }

    void SortSquareList(List<Squares> sortList) {

        // Sort by most possible square type.
        sortList.Sort();
    }

    /// <summary>
    /// Sum of all odds in the list. It is called before Blank is added, so Blank gets exactly the
    /// remainder up to 1.
    /// </summary>
    double CalcTotalOdds(List<Squares> listToCalc) {
        double totalOdds = 0;

        for (int i = 0; i < listToCalc.Count; i++) {
            totalOdds += listToCalc[i].odds;
        }

        return totalOdds;
    }

    /// <summary>
    /// Gives the odds removed from a square to every "Blank" entry, so the list still sums to 1
    /// after halving.
    /// </summary>
    void UpdateBlankSquareValue(List<Squares> squareList, double valueToAdd) {

        for (int i = 0; i < squareList.Count; i++) {
            if (squareList[i].name == "Blank") {
                squareList[i].odds += valueToAdd;
            }
        }
    }

    /// <summary>
    /// Fills each slot by priority: chest, then booster, then stone, then blank. A drawn square's
    /// odds are halved for the rest of the row. E.g. a chest drawn at 0.1 drops to 0.05 while Blank
    /// rises from 0.9 to 0.95.
    /// </summary>
    void CreateDeck() {

        PrepSquareProbabilityValues();

        bool addedBool = false;

        for (int i = 0; i < rowSpawnDeck.Length; i++) {

            Squares squareType = GetSquareType(stones);
            Squares boosterType = GetSquareType(boosters);
            Squares chestType = GetSquareType(chests);

            // All three lists are drawn for every slot, even though at most one result is used.
            if(squareType != null && boosterType != null && chestType != null) {
                if (chestType.name == "Chest") {
                    addedBool = true;
                    rowSpawnDeck[i] = 1;
                    chestType.odds = chestType.odds / 2;
                    UpdateBlankSquareValue(chests, chestType.odds);
                    SortSquareList(chests);
                } else if (boosterType.name != "Blank") {
                    // Add the booster.
                    addedBool = true;
                    switch (boosterType.name) {
                        case "Bomb":
                            // An active bomb or squid upgrade turns a plain bomb into a red bomb
                            // (8) and a plain squid into a big squid (11).
                            if (UpgradeBomb) {
                                rowSpawnDeck[i] = 8;
                            } else {
                                rowSpawnDeck[i] = 2;
                            }
                            break;
                        case "Squid":
                            if (UpgradeSquid) {
                                rowSpawnDeck[i] = 11;
                            } else {
                                rowSpawnDeck[i] = 10;
                            }
                            
                            break;
                        case "RedBomb":
                            rowSpawnDeck[i] = 8;
                            break;
                        case "BigSquid":
                            rowSpawnDeck[i] = 11;
                            break;
                        default:
                            Debug.Log("Error with populating booster in deck");
                            break;
                    }
                    // Adjust odds of this square to be half as likely to be chosen next time.
                    boosterType.odds = boosterType.odds / 2;
                    UpdateBlankSquareValue(boosters, boosterType.odds);
                    SortSquareList(boosters);

                } else if (squareType.name != "Blank") {
                    // Add stone
                    // Dimonds.
                    addedBool = true;
                    switch (squareType.name) {
                        case "BlueDimond":
                            rowSpawnDeck[i] = 3;
                            break;
                        case "RedDimond":
                            rowSpawnDeck[i] = 4;
                            break;
                        case "GreenDimond":
                            rowSpawnDeck[i] = 5;
                            break;
                        case "YellowDimond":
                            rowSpawnDeck[i] = 6;
                            break;
                        case "Dimond":
                            rowSpawnDeck[i] = 7;
                            break;
                        case "PinkDimond":
                            rowSpawnDeck[i] = 9;
                            break;
                        default:
                            Debug.Log("Error with populating stone in deck");
                            break;
                    }
                    // Adjust odds of this square to be half as likely to be chosen next time.
                    squareType.odds = squareType.odds / 2;
                    UpdateBlankSquareValue(stones, squareType.odds);
                    SortSquareList(stones);

                } else {
                    // If this is the last square in the deck and nothing has been added, spawn a dimond.
                    if (addedBool == false && i == rowSpawnDeck.Length - 1) {
                        // Stone
                        rowSpawnDeck[i] = 3;
                    } else {
                        // Add blank space.
                        rowSpawnDeck[i] = 0;
                    }
                }
            } else {
                if (squareType == null) {
                    Debug.Log("Error with choosing stone to place on grid");
                } else if(boosterType == null) {
                    Debug.Log("Error with choosing booster to place on grid");
                } else {
                    Debug.Log("Error with choosing chest to place on grid");
                }
            }

        }
    }

    #region COINS, TREASURES & PAUSE
    /// <summary>
    /// Adds to this game's coins only. The total is added to SceneController.MyCoins at the final
    /// game over.
    /// </summary>
    public void AddCoins(int coins) {
        
        currentGameCoins += coins;

        // Update UI.
        coinCounter.text = currentGameCoins.ToString();

    }

    /// <summary>
    /// Marks the treasure as owned in scene data, records it for this game, pauses play and opens
    /// the info window. Play resumes from that window, not from here.
    /// </summary>
    public void AddTreasure(int treasure, GameObject theGameObject) {

        // Update scene(memory) data
        sceneController.Treasures[treasure] = 1;
        sceneController.myTreasureAmount++;

        // Save this game.
        collectedTreasure[treasureCounter] = treasure;
        treasureCounter++;

        // Pause game
        PauseGame();
        
        // Load treasure info and popup the reward.
        Treasures totalTreasureObj = windowController.TreasureMap.GetComponent<TreasureMapMaster>().GetTreasureItem(treasure);
        string name = totalTreasureObj.name;
        string locName = totalTreasureObj.localizedName;
        string locInfo = totalTreasureObj.localizedInfo;
        
        windowController.TreasureInfo.GetComponent<TreasureInfoMaster>().LoadWindow(name, locName, locInfo, true, theGameObject.transform.position, false);

        // Check for achievements.
        GameCenter.instance.UpdateAchivements(sceneController.myTreasureAmount);

        // Play sound.
        NewTreasure.Play();

        // Update with new data.
        windowController.TreasureMap.GetComponent<TreasureMapMaster>().AddNewTreasure(treasure);

        // Resume game is in the info script.
    }

    /// <summary>
    /// Wakes every squid ball and the main ball. Touch input is re-enabled only if the ball rests
    /// in the sand and no deferred row is pending.
    /// </summary>
    public void UnPauseGame() {

        // Unpause all squid balls.
        var squidObjects = GameObject.FindGameObjectsWithTag("SquidBall");
        if (squidObjects.Length > 0) {
            for (int i = 0; i < squidObjects.Length; i++) {
                squidObjects[i].GetComponent<SquidBallController>().BallWakeUp();

            }
        }

        ballController.BallWakeUp();

        if(ballController.BallInSand && newRowOK) {
            playerController.UnlockPlayerInteraction();
        }

        GamePaused = false;

    }

    /// <summary>
    /// Guarded by GamePaused, so repeated calls lock input and put the balls to sleep only once.
    /// </summary>
    public void PauseGame() {

        if (!GamePaused) {

            var squidObjects = GameObject.FindGameObjectsWithTag("SquidBall");
            if (squidObjects.Length > 0) {
                for (int i = 0; i < squidObjects.Length; i++) {
                    // Put all squid balls to sleep.
                    squidObjects[i].GetComponent<SquidBallController>().BallSleep();

                }
            }

            playerController.LockPlayerInteraction();
            ballController.BallSleep();
            GamePaused = true;
        }

    }
    #endregion
}
