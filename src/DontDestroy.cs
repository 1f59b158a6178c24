/*
 * Keeps the first instance alive across scene loads and destroys any later copies.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour {

public static bool created = false;

 void Awake() {
 if ( !created ) {
 DontDestroyOnLoad( this.gameObject );
 created = true;
 } else {
 Destroy(this.gameObject);
 }
 }
}
