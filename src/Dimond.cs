using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Multi-hit block: each hit pays coins equal to the damage done, plus extraCoins when it breaks.
/// </summary>
public class Dimond : MonoBehaviour {

public int extraCoins;
public GameObject CoinFlip;
GameManager theGameManager;
SpriteRenderer mySprite;
BoxCollider2D myCollider;
GameObject crack;
public int life = 5;
// Use this for initialization
void Start () {
theGameManager = GameObject.FindWithTag("GameController").GetComponent<GameManager>();
mySprite = GetComponent<SpriteRenderer> ();
myCollider = GetComponent<BoxCollider2D> ();
crack = transform.GetChild (2).gameObject;
}

void OnCollisionEnter2D (Collision2D coll) {
if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "SquidBall") {
RemoveLife (1);
}
}

public void RemoveLife (int dmg) {
// A broken block takes no more hits, so its break pays and plays only once.
if (life <= 0) return;
Instantiate(CoinFlip, transform);
// Payout is capped at remaining life: dmg 3 on life 2 pays 2.
if (dmg > life) {
Debug.Log("Dmg is bigger: " + life);
theGameManager.AddCoins(life);
} else {
  theGameManager.AddCoins(dmg);
}
life -= dmg;
if (life <= 0) {
theGameManager.AddCoins(extraCoins);

GetComponent<ImpactEffects> ().BigImapct ();
mySprite.enabled = false;
myCollider.enabled = false;
crack.GetComponent<SpriteRenderer>().enabled = false;
StartCoroutine ("DestroyMe");
} else {
GetComponent<ImpactEffects> ().SmallImpact ();
// Expects sprites named Crack plus remaining life, e.g. Crack4 after the first hit on a life-5
// block.
crack.GetComponent<SpriteRenderer> ().sprite = ChangeQuality.SpriteDictionary["Crack" + life.ToString ()];
crack.SetActive (true);
}
}

public IEnumerator DestroyMe () {
yield return new WaitForSeconds (3);
Destroy (gameObject);
}
}
