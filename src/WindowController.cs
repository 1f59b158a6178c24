using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Persistent registry of shared windows, reached through instance from other scripts.
/// </summary>
public class WindowController : MonoBehaviour {

    //Pause window
    public GameObject Header, Continue;

    //Game Over
    public GameObject GameOver;

    //Treasure Window
    public GameObject Treasure, TreasureInfo;
    public GameObject BoosterShop, Boosters;

    //Spinning Wheel
    public GameObject SpinningWheel;

    //Rank
    public GameObject NewRank;

    //Shop
    public GameObject Shop;

    //Info
    public GameObject Info;

    //Stages Window
    public GameObject TreasureMap;

    //Slowdown Activator
    public GameObject TimeButton;

    //Adds
    public GameObject RemoveAds;

    //To make this object singleton.
    public static WindowController instance;

    void Awake() {

		//Always handy
		if (instance == null) {

			// The first instance survives scene loads; any later copy destroys itself, so
			// references should go through instance rather than scene links.
			DontDestroyOnLoad (gameObject);
			instance = this;

		} else if (instance != this) {

			Destroy (gameObject);
		}

	}

    //Gets header object.
    public GameObject GetHeader() {

        return Header;
    }

} //Window controll class
