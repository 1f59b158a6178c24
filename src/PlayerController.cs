using UnityEngine;

public class PlayerController : MonoBehaviour {

    // Class is responsible for:
    // Aiming and shooting the ball with the pointer. Sits on the ball's first child; GameManager
    // unlocks it for each new row.

    public GameObject AimSight;
    public float ShootSpeed = 12.0f;

    bool interactionLocked = true;
    GameManager gameManager;
    BallController ballController;
    Rigidbody2D ballBody;
    float startGravity;

    void Start() {
        gameManager = GameObject.FindWithTag("GameController").GetComponent<GameManager>();
        ballController = transform.parent.GetComponent<BallController>();
        ballBody = transform.parent.GetComponent<Rigidbody2D>();
        // The wall-to-wall push lowers the gravity, so the shot sets it back to this.
        startGravity = ballBody.gravityScale;
        AimSight.SetActive(false);
    }

    void Update() {

        if (interactionLocked || gameManager.GamePaused) {
            return;
        }

        Vector2 direction = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.parent.position;

        if (Input.GetMouseButton(0)) {
            // The aim sight only shows with the lucky coin booster.
            AimSight.SetActive(gameManager.LuckyCoin);
            AimSight.transform.eulerAngles = new Vector3(0, 0, Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg);
        }

        if (Input.GetMouseButtonUp(0)) {
            AimSight.SetActive(false);

            // Only a release above the ball shoots.
            if (direction.y > 0) {
                Shoot(direction);
            }
        }
    }

    void Shoot(Vector2 direction) {
        ballBody.gravityScale = startGravity;
        ballBody.velocity = direction.normalized * ShootSpeed;
        ballController.BallInSand = false;
        ballController.PlayShootSound();
        LockPlayerInteraction();
    }

    public void LockPlayerInteraction() {
        interactionLocked = true;
    }

    public void UnlockPlayerInteraction() {
        interactionLocked = false;
    }
}
