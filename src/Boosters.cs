using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pre-game booster panel: each button toggles one booster flag on the GameManager; StartTheGame
/// unpauses.
/// </summary>
public class Boosters : MonoBehaviour {
public GameObject bombBadge;
public GameObject luckyCoinBadge;
public GameObject squidBadge;
private int amountSquid;
private int amountBomb;
private int amountLuckyCoin;
private GameManager gameManager;


/// <summary>
/// Must run before any Use* call, since it is the only place gameManager is looked up. The three
/// arguments are the stock of each booster and fill the badge texts.
/// </summary>
public void SetupWindowInfo (int upgradeSquidValue, int upgradeBombValue, int luckyCoin) {
gameManager = GameObject.FindWithTag ("GameController").GetComponent<GameManager> ();
amountSquid = upgradeSquidValue;
amountBomb = upgradeBombValue;
amountLuckyCoin = luckyCoin;
bombBadge.GetComponent<Text> ().text = upgradeBombValue.ToString ();
luckyCoinBadge.GetComponent<Text> ().text = luckyCoin.ToString ();
squidBadge.GetComponent<Text> ().text = upgradeSquidValue.ToString ();
    }
/// <summary>
/// Pressing twice turns the booster back off. With none in stock the booster can't be used.
/// </summary>
public void UseUpgradeSquid () {
if (amountSquid > 0) {
if (gameManager.UpgradeSquid) {
gameManager.UpgradeSquid = false;
        } else {
gameManager.UpgradeSquid = true;
        }
    } else {
Debug.Log ("Open purschase window for boosters");
    }
}
public void UseUpgradeBomb () {
if (amountBomb > 0) {
if (gameManager.UpgradeBomb) {
gameManager.UpgradeBomb = false;
        } else {
gameManager.UpgradeBomb = true;
        }
    } else {
Debug.Log ("Open purschase window for boosters");
    }
}
public void UseLuckyCoin () {
if (amountLuckyCoin > 0) {
if (gameManager.LuckyCoin) {
gameManager.LuckyCoin = false;
        } else {
gameManager.LuckyCoin = true;
        }
    } else {
Debug.Log ("Open purschase window for boosters");
    }
}
public void StartTheGame () {
gameManager.GamePaused = false;
    }
}
