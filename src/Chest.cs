/*
 * A breakable chest that rolls for a drop when hit by the player's ball or a squid ball. The first
 * chest ever broken gives treasure 0. Later rolls pick a treasure slot and a rarity check, and a
 * failed check usually gives a coin. Drop progress lives on SceneController.controller, and
 * treasures are handed to GameManager.AddTreasure.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Chest : MonoBehaviour {
public GameObject Coin;
public GameObject NotifyOfTreasures;
public GameObject NotifyOfPirateShip;
Transform WindowController;
GameObject theGameField;
public int life = 1;
//Items that will dropp, RARITY
public int ItemSpawnChance = 51;
SpriteRenderer mySprite;
BoxCollider2D myCollider;
SceneController sceneController;
GameManager gameManager;
bool cheater = false;
  // Use this for initialization
  void Start () {
theGameField = GameObject.FindWithTag("GameField");
mySprite = GetComponent<SpriteRenderer> ();
myCollider = GetComponent<BoxCollider2D> ();
sceneController = SceneController.controller;
WindowController = GameObject.FindWithTag ("WindowController").transform;
gameManager = GameObject.FindWithTag ("GameController").GetComponent<GameManager> ();

  }

void OnCollisionEnter2D (Collision2D coll) {
if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "SquidBall") {
RemoveLife (1);
}
}

public void RemoveLife (int dmg) {
// Stops a broken chest from rolling again during the 3 seconds before it is destroyed.
if (life <= 0) return;
life -= dmg;
if (life <= 0) {
RollForTreasure ();
// Hidden and made non-solid at once, so the impact effect can play while the object lingers.
mySprite.enabled = false;
myCollider.enabled = false;
GetComponent<ImpactEffects> ().BigImapct ();
StartCoroutine ("DestroyMe");
}
}

void SpawnCoin () {
Instantiate (Coin, new Vector3 (transform.position.x, transform.position.y, transform.position.z), Coin.transform.rotation, theGameField.transform);
}

void SpawnItem (int item) {
    gameManager.AddTreasure(item, this.gameObject);

}

public IEnumerator DestroyMe () {
yield return new WaitForSeconds (3);
Destroy (gameObject);
}

void RollForTreasure () {
int rndNum = Random.Range (0, ItemSpawnChance);
if (rndNum == 51) {
Debug.LogError ("Item Spawn 50, SHOULD NOT BE POSSIBLE");
}
if (!sceneController.FirstTreasureFound) {
SpawnItem (0);
    sceneController.FirstTreasureFound = true;
Instantiate (NotifyOfTreasures, WindowController);
} else {
if (rndNum == 0) {
if (cheater) {
RollForTreasure ();
}
} else {
if (rndNum > 0) {
// rndNum picks both a treasure slot (rndNum - 1) and the odds of rarityNum being 0. Rolls 1-10
// give 1 in 10, 11-20 give 1 in 25, 21-30 give 1 in 40, 31-40 give 1 in 50, 41-49 give 1 in 80,
// and 50 gives 1 in 100.
int rarityNum = 100;
if (rndNum > 0 && rndNum < 11) {
rarityNum = Random.Range (0, 10);
} else if (rndNum > 10 && rndNum < 21) {
rarityNum = Random.Range (0, 25);
} else if (rndNum > 20 && rndNum < 31) {
rarityNum = Random.Range (0, 40);
} else if (rndNum > 30 && rndNum < 41) {
rarityNum = Random.Range (0, 50);
} else if (rndNum > 40 && rndNum < 50) {
rarityNum = Random.Range (0, 80);
} else if (rndNum == 50) {
rarityNum = Random.Range (0, 100);
}
if (rarityNum == 0) {
// Until the second treasure is found, a won check gives treasure 1 whatever slot was rolled.
if (sceneController.SecondTreasureFound) {
// Example: rndNum 15 wins its 1 in 25 check. If slot 14 is still 0, treasure 14 drops; if it is
// owned, a coin drops instead.
if (sceneController.Treasures[rndNum - 1] == 0) { //Is not player owner? Amulet or Fragment?
if (rndNum == 50) { //Map Fragment do loot checkup
if (sceneController.myTreasureAmount == (49)) { //is it 49? Then deliver last and start ship creation
SpawnItem (rndNum - 1);
Instantiate (NotifyOfPirateShip, WindowController);
} else { //Do loot scan
// Hands out the lowest-index empty slot in place of slot 49.
for (int i = 0; i < sceneController.Treasures.Length; i++) { //scan array
if (sceneController.Treasures[i] == 0) { //is treasure int 0? SpawnItem
SpawnItem (i);
break;
}
}
}
} else { //Not Fragment, just do loot
SpawnItem (rndNum - 1);
}
} else {
if (cheater) {
RollForTreasure ();
} else {
SpawnCoin ();
}
}
} else if (!sceneController.SecondTreasureFound) {
SpawnItem (1);
  sceneController.SecondTreasureFound = true;
}
} else {
// A lost rarity check lands here and spawns a coin.
if (cheater) {
RollForTreasure ();
} else {
SpawnCoin ();
}
}
}
}
}
}
}
