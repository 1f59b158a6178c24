/*
 * Plays this object's AudioSource each time another collider leaves its 2D trigger.
 */
using UnityEngine;

public class SoundOnCollide : MonoBehaviour {

	void OnTriggerExit2D (Collider2D collision) {
        this.GetComponent<AudioSource>().Play();
    }
}
