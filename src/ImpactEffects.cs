using UnityEngine;

public class ImpactEffects : MonoBehaviour {

    // Easy way to get effects to dynamic game objects that gets deleted and created.
    // Placed on a unused object in the scene.

    public void SmallImpact() {
        // Child 0 is the small impact. If it is already active, its particles are restarted,
        // because activating it again would do nothing.
        GameObject impact = transform.GetChild(0).gameObject;
        if(impact.activeSelf) {
            impact.GetComponent<ParticleSystem>().Play();
        } else {
            impact.SetActive(true);
        }
        impact.GetComponent<AudioSource>().Play();
    }

    public void BigImapct() {
        GameObject impact = transform.GetChild(1).gameObject;
        impact.SetActive(true);
        impact.GetComponent<AudioSource>().Play();
    }

    public void BombExplosion() {
        // This uses the same child 1 effect as BigImapct.
        GameObject impact = transform.GetChild(1).gameObject;
        impact.SetActive(true);
        impact.GetComponent<AudioSource>().Play();
    }
}
