/*
 * Fills a set of debug labels with the saved values held on SceneController.controller. Start
 * fills them once, and they only refresh when UpdateMyDebugValues is called again.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugDataFile : MonoBehaviour {
  SceneController sceneController;
  public Text DataCoins;
  public Text DataSound;
  public Text DataAdvertisment;
  public Text DataHighscoreRow;
  public Text DataHighscoreCoins;
  public Text DataRank;
  public Text DataSpinningWheel;
  public Text DataBombs;
  public Text DataSquid;
  public Text DataLucky;
  public Text SavePath;
  public Text AdsShown;
  public Text FirstTreasure;
  public Text SecondTreasure;
  public Text TotalTreasure;

	// Use this for initialization
	void Start () {
    // SceneController.controller must already be set when Start runs. The reference is cached here
    // and used by every update.
    sceneController = SceneController.controller;
    UpdateMyDebugValues();
	}
	public void UpdateMyDebugValues () {
    // Each label is a fixed caption plus the value. Bools print as True or False through string
    // concatenation.
    DataCoins.text = "Collected coins: " + sceneController.MyCoins;
    DataSound.text = "Sound: " + sceneController.SoundOn;
    DataAdvertisment.text = "Advertisment: " + sceneController.AdvertisementOn;
    DataHighscoreRow.text = "Highscore row: " + sceneController.HighScoreRows;
    DataHighscoreCoins.text = "Highscore coins: " + sceneController.HighScoreCoins;
    DataRank.text = "Rank: " + sceneController.Rank;
    DataSpinningWheel.text = "Spinning Wheel: " + sceneController.RouletWheel;
    DataBombs.text = "Bomb Booster: " + sceneController.BombUpgrades;
    DataSquid.text = "Squid Booster: " + sceneController.Squids;
    DataLucky.text = "Lucky Booster: " + sceneController.LuckyCoin;
    AdsShown.text = "Ads Shown: "+ sceneController.AdvertsShown;
    FirstTreasure.text = "First Treasure: " + sceneController.FirstTreasureFound;
    SecondTreasure.text = "Second Treasure: " + sceneController.SecondTreasureFound;
    TotalTreasure.text = "Total Treasure: " + sceneController.myTreasureAmount;
    // The SavePath label shows play time in seconds (SecondsPlayed), not a path.
    SavePath.text = "Playtime: " + sceneController.SecondsPlayed;
	}
}
