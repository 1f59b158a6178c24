/*
 * Implements a bomb block that loses life when hit by the ball or a squid ball. When its life runs
 * out it hides and disables itself and plays an explosion effect. It then deals bombStrength
 * damage to each Life found in its first child's blast collider and destroys itself three seconds
 * later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Bomb : MonoBehaviour
{
	//Vars
	private Collider2D blastZone;
	private SpriteRenderer mySprite;
	private BoxCollider2D myCollider;
    private GameManager theGameManager;

	public int life = 1;
	public int bombStrength = 5;


	//Unity functions
	//****************************************************

	// Use this for initialization
	void Start(){
		blastZone = transform.GetChild(0).gameObject.GetComponent<Collider2D>();
		mySprite = GetComponent<SpriteRenderer>();
		myCollider = GetComponent<BoxCollider2D>();
        theGameManager = GameObject.FindWithTag("GameController").GetComponent<GameManager>();
	}

	void OnCollisionEnter2D(Collision2D coll){
		if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "SquidBall") {
			RemoveLife (1);
		}
	}

	public void RemoveLife(int dmg){
		// Once life is at or below zero, further damage does nothing, so the blast runs at most
		// once.
		if (life <= 0) return;
		life = life - dmg;

		if (life <= 0) {
			mySprite.enabled = false;
			myCollider.enabled = false;
            GetComponent<ImpactEffects>().BombExplosion();

			int maxColliders = 40;
			Collider2D[] hitColliders = new Collider2D[maxColliders];
            ContactFilter2D myFilter = new ContactFilter2D();
            myFilter.useTriggers = false;
            // Fills at most 40 slots with non-trigger colliders overlapping the blast zone; any
            // further overlaps are ignored.
            int numColliders = blastZone.OverlapCollider(myFilter, hitColliders);
			for (int i = 0; i < numColliders; i++) {
				if (hitColliders [i].gameObject != null) {
					Life hitLife = hitColliders [i].gameObject.GetComponent<Life> ();
					// Skips colliders on the blast zone or any of its ancestors, which includes
					// the bomb itself.
					if (hitLife != null && !blastZone.transform.IsChildOf(hitColliders [i].transform)) {
						hitLife.LostLife (bombStrength);
					}
				}
			}
            theGameManager.bombBlastCalc++;
            // The shared counter makes the explosion sound play only when the second bomb goes
            // off.
            if (theGameManager.bombBlastCalc == 2) GetComponent<AudioSource>().Play();
            StartCoroutine("DestroyMe");
		}
	}

	public IEnumerator DestroyMe(){
		yield return new WaitForSeconds (3.0f);
		Destroy (gameObject);
	}




	//Unity functions
	//****************************************************

}
