using UnityEngine;

public class GameCenter : MonoBehaviour {

    // Class is responsible for:
    // Signing in to the platform's social service and reporting highscores and treasure progress.

    public static GameCenter instance;

    // Achievement that follows the share of all treasures found.
    const string TreasureAchievement = "TREASURES_FOUND";
    const float AllTreasures = 50f;

    void Awake() {
        if (instance == null) {
            DontDestroyOnLoad(gameObject);
            instance = this;
        } else if (instance != this) {
            Destroy(gameObject);
        }
    }

    void Start() {
        Social.localUser.Authenticate(success => Debug.Log("Signed in: " + success));
    }

    /// <summary>
    /// The caller has already compared with the saved highscore; this reports to the leaderboard.
    /// </summary>
    public void CheckAndReportNewHighscore(string leaderboardId, int score) {
        if (Social.localUser.authenticated) {
            Social.ReportScore(score, leaderboardId, success => Debug.Log("Highscore reported: " + success));
        }
    }

    public void UpdateAchivements(int treasuresFound) {
        if (Social.localUser.authenticated) {
            Social.ReportProgress(TreasureAchievement, treasuresFound / AllTreasures * 100.0, success => Debug.Log("Achievement reported: " + success));
        }
    }
}
