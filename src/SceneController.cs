using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class SceneController : MonoBehaviour {

    // Class is responsible for:
    // The player's data kept between scenes and between starts, and the scene changes.

    //To make this object singleton.
    public static SceneController controller;

    #region SAVED DATA
    public int MyCoins, HighScoreRows, HighScoreCoins, Rank, BombUpgrades, Squids, LuckyCoin, AdvertsShown, myTreasureAmount;
    public bool SoundOn = true, AdvertisementOn = true, RouletWheel = true, FirstTreasureFound, SecondTreasureFound;
    public float SecondsPlayed;
    // One slot per treasure id, 1 = found.
    public int[] Treasures = new int[50];
    #endregion

    void Awake() {

        // The first instance survives scene loads and reads the saved data; a new player keeps the
        // defaults above.
        if (controller == null) {

            DontDestroyOnLoad(gameObject);
            controller = this;

            if (File.Exists(SavePath())) {
                JsonUtility.FromJsonOverwrite(File.ReadAllText(SavePath()), this);
            }

        } else if (controller != this) {

            Destroy(gameObject);
        }
    }

    string SavePath() {
        return Path.Combine(Application.persistentDataPath, "playerData.json");
    }

    public void SaveData() {
        File.WriteAllText(SavePath(), JsonUtility.ToJson(this));
    }

    #region SCENES
    public void GoToMenuScene() {
        SceneManager.LoadScene("Menu");
    }

    public void GoToGameScene() {
        SceneManager.LoadScene("Game");
    }

    public void RestartGame() {
        SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// With ads on, the video advert plays first and is counted; the menu loads when it is done.
    /// </summary>
    public void GoToMenuScenAfterAd() {
        if (AdvertisementOn) {
            Advertisement.Show("video", new ShowOptions { resultCallback = AdvertDone });
        } else {
            GoToMenuScene();
        }
    }

    void AdvertDone(ShowResult result) {
        AdvertsShown++;
        SaveData();
        GoToMenuScene();
    }
    #endregion
}
