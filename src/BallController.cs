/*
 * Handles a 2D ball's collisions and sounds. Landing on the object tagged Bottom stops the ball,
 * snaps it to a fixed height and tells GameManager a new row can come. Any other hit plays the
 * wall sound, and a flat bounce straight from one side wall to the other adds slight gravity.
 * BallSleep and BallWakeUp pause and resume the ball by saving and restoring its velocity.
 */
using UnityEngine;

public class BallController : MonoBehaviour
{
    //Vars
    private Rigidbody2D rb;
    private GameManager theGameManager;

    //Audio
    private AudioSource[] sounds;
    private AudioSource soundHitWall;
    private AudioSource soundHitSand;
    private AudioSource soundShoot;

    //Misc
    private GameObject lastHitObject;
	private Vector3 velocity;

    public bool BallInSand = true;



	//Unity functions
	//****************************************************

	// Use this for initialization
	void Start(){
		rb = GetComponent<Rigidbody2D>();
        theGameManager = GameObject.FindWithTag("GameController").GetComponent<GameManager>();

        //Audio
        sounds = GetComponents<AudioSource>();
        // The AudioSource components are taken by position, so the object needs at least three:
        // index 0 is the wall sound, 1 the sand sound and 2 the shoot sound.
        soundHitSand = sounds[1];
        soundHitWall = sounds[0];
        soundShoot = sounds[2];
    }

	#region ABILITY ADDITION: FROZEN RAY BOOSTER

	/// <summary>
	/// Pair with BallWakeUp, which restores the velocity saved here.
	/// </summary>
	public void BallSleep(){
		velocity = rb.velocity;
		rb.Sleep ();
	}

	public void BallWakeUp(){
		rb.WakeUp ();
		rb.velocity = velocity;
	}

	#endregion


	void OnCollisionEnter2D(Collision2D coll){
		//Collision second hits
		if(rb.velocity.y > 0.4f){
			if(rb.velocity.y < -0.4f){
				rb.gravityScale = 0.0f;
			}
		}

		if (coll.gameObject.tag == "Bottom") {
            PlayHitSandSound();
            rb.velocity = Vector3.zero;
            transform.position = new Vector3(transform.position.x, -4.74f, 0);
            theGameManager.ReadyForNewRow();
            BallInSand = true;
		} else {
            PlayHitWallSound();

            //Check left/right wall hit next to each other
			if (lastHitObject != null){
				if(lastHitObject.tag == "LeftWall" && coll.gameObject.tag == "RightWall"){
					if(rb.velocity.y < 0.4f){
						if(rb.velocity.y > -0.4f){
							ShortGravityPush();
						}
					}
				}
				else if(lastHitObject.tag == "RightWall" && coll.gameObject.tag == "LeftWall"){
					if(rb.velocity.y < 0.4f){
						if(rb.velocity.y > -0.4f){
							ShortGravityPush();
						}
					}
				}
			}
		}

		// Set after every hit, the bottom included, so a bottom hit between two wall hits breaks
		// the pair.
		lastHitObject = coll.gameObject;
	}

	void ShortGravityPush(){
		rb.gravityScale = 0.002f;
		// The time button is revealed only the first time, guarded by speedBtnActivated.
		if(!theGameManager.speedBtnActivated){
			theGameManager.speedBtnActivated = true;
			WindowController.instance.TimeButton.SetActive(true);
		}
	}

    public void PlayHitWallSound()
    {
        soundHitWall.PlayDelayed(0f);
    }

    public void PlayShootSound()
    {
        soundShoot.PlayDelayed(0f);
    }

    public void PlayHitSandSound()
    {
        soundHitSand.Play();
    }

}
