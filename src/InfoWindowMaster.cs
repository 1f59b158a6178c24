/*
 * Keeps a single InfoWindowMaster across scene loads: the first instance persists and becomes
 * instance, and any later duplicate destroys its game object.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoWindowMaster : MonoBehaviour
{
	public static InfoWindowMaster instance;



	//Unity functions
	//****************************************************
	
	void Awake(){
		if (instance == null) {
			DontDestroyOnLoad (gameObject);
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}
	}

	//Unity functions
	//****************************************************
	
}
