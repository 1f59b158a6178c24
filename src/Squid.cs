/*
 * A squid enemy loses life when it collides with the player or with a squid ball. At zero life it
 * hides its sprite, disables its collider, fires a fan of squid-ball prefabs, plays an impact
 * effect and destroys itself three seconds later. Objects tagged BigSquid fire seven balls instead
 * of four. Start must run before RemoveLife, because the death path uses the components that Start
 * caches.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Squid : MonoBehaviour
{
    public GameObject SquidBall;
    SpriteRenderer mySprite;
    BoxCollider2D myCollider;
    /// <summary>
    /// With the default of 1, a single collision of damage 1 kills the squid.
    /// </summary>
    public int life = 1;

    private void Start()
    {
        mySprite = GetComponent<SpriteRenderer>();
        myCollider = GetComponent<BoxCollider2D>();
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Player" || coll.gameObject.tag == "SquidBall")
        {
            RemoveLife(1);
        }
    }

    public void RemoveLife(int dmg)
    {
        // The object lingers for three seconds after death, so this early return keeps further
        // calls from spawning another volley.
        if (life <= 0) return;
        // Damage can push life below zero, for example 1 - 3 = -2, which is why the checks use <=
        // 0.
        life -= dmg;
        if (life <= 0)
        {
            mySprite.enabled = false;
            myCollider.enabled = false;
            if(tag == "BigSquid")
            {
                SpawnBigSquidBall();
            }
            else
            {
                SpawnSquidBall();
            }
            GetComponent<ImpactEffects>().BigImapct();
            // The coroutine is started by its string name, so renaming DestroyMe would stop it
            // from running.
            StartCoroutine("DestroyMe");
        }
    }

    private void SpawnSquidBall()
    {
        for (int i = 0; i < 4; i++)
        {
            // Each ball starts at the squid's position and keeps the prefab's own rotation, and
            // only the angle differs between balls.
            GameObject newSquidBall = Instantiate(SquidBall, new Vector3(transform.position.x, transform.position.y, transform.position.z), SquidBall.transform.rotation);
            float angle;
            switch (i)
            {
                case 0:
                    // Small-variant angles, in radians, rise in steps of 0.75, from 0.375 to 2.625.
                    angle = 0.375f;
                    break;
                case 1:
                    angle = 1.125f;
                    break;
                case 2:
                    angle = 1.875f;
                    break;
                default:
                    angle = 2.625f;
                    break;
            }
            newSquidBall.GetComponent<SquidBallController>().SetAngle(angle);
        }
    }
    private void SpawnBigSquidBall()
    {
        // The seven angles step by 0.375, from 0.375 to 2.625.
        for (int i = 0; i < 7; i++)
        {
            GameObject newSquidBall = Instantiate(SquidBall, new Vector3(transform.position.x, transform.position.y, transform.position.z), SquidBall.transform.rotation);
            float angle;
            switch (i)
            {
                case 0:
                    angle = 0.375f;
                    break;
                case 1:
                    angle = 0.75f;
                    break;
                case 2:
                    angle = 1.125f;
                    break;
                case 3:
                    // 0.75 × 2 = 1.5, the middle of the fan.
                    angle = 0.75f * 2f;
                    break;
                case 4:
                    angle = 1.875f;
                    break;
                case 5:
                    angle = 2.25f;
                    break;
                default:
                    // 0.875 × 3 = 2.625, the same top angle as the small variant.
                    angle = 0.875f * 3f;
                    break;
            }
            newSquidBall.GetComponent<SquidBallController>().SetAngle(angle);
        }
    }

    public IEnumerator DestroyMe()
    {
        yield return new WaitForSeconds(3);
        Destroy(gameObject);
    }
}
