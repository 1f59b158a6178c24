/*
 * Physics ball launched along the angle given to SetAngle, with an impulse of length 10. It plays
 * a sound on each hit and is destroyed on touching the Bottom tag. A direct left-to-right or
 * right-to-left wall bounce with little vertical speed lowers its gravity scale and shows the time
 * button.
 */
using UnityEngine;

public class SquidBallController : MonoBehaviour {

	private Rigidbody2D rb;
    private GameManager theGameManager;

    //Sound
    private AudioSource[] sounds;
    private AudioSource soundHitWall;

    private GameObject lastHitObject;
    private Vector3 velocity;

    /// <summary>
    /// In radians, since it goes through Mathf.Sin and Mathf.Cos. For example, pi/2 launches
    /// straight up.
    /// </summary>
    private float angle;

    // Use this for initialization
    void Start () {

        theGameManager = GameObject.FindWithTag("GameController").GetComponent<GameManager>();

        rb = GetComponent<Rigidbody2D> ();

        sounds = GetComponents<AudioSource>();

        soundHitWall = sounds[0];

		float forceAmount = 2.0f;

		// The push follows (cos, sin) of angle; SetAngle must set angle before Start runs.
		float forceY = forceAmount * Mathf.Sin (angle);
		float forceX = forceAmount * Mathf.Cos (angle);

		rb.AddForce (new Vector2 (forceX, forceY) * 5f, ForceMode2D.Impulse); // 5f 
	}

	public void BallSleep() {
		// Stores the velocity so BallWakeUp can restore it. Without a prior BallSleep, the stored
		// value is zero.
		velocity = rb.velocity;
		rb.Sleep ();
	}

	public void BallWakeUp() {
		rb.WakeUp ();

		rb.velocity = velocity;
	}

	void OnCollisionEnter2D(Collision2D coll) {

        if (coll.gameObject.tag == "Bottom") {
            Destroy(this.gameObject);
            return;
        }

		//Sound.
		PlayHitWallSound();

		if(lastHitObject != null) {

			if(lastHitObject.tag == "LeftWall" && coll.gameObject.tag == "RightWall") {

				// Only a wall-to-wall hit with vertical speed strictly between -0.4 and 0.4
				// counts, which means a nearly horizontal bounce.
				if(rb.velocity.y < 0.4f) {

					if(rb.velocity.y > -0.4f) {

						ShortGravityPush();
					}
				}
			}

			if (lastHitObject.tag == "RightWall" && coll.gameObject.tag == "LeftWall") {

				if (rb.velocity.y < 0.4f) {

					if (rb.velocity.y > -0.4f) {

						ShortGravityPush();
					}
				}
			}
		}

		lastHitObject = coll.gameObject;
	}

	void ShortGravityPush() {
		rb.gravityScale = 0.002f;

		if(theGameManager.speedBtnActivated == false) {
			// The flag keeps this branch from running again after the first such bounce.
			theGameManager.speedBtnActivated = true;
			WindowController.instance.TimeButton.SetActive(true);
		}
	}

	public void PlayHitWallSound() {
		soundHitWall.Play ();
	}

    public void SetAngle(float localAngle) {
		angle = localAngle;
	}

} //Squid Ball Class
