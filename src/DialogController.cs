/*
 * A reward dialog. OK adds 200 coins to SceneController, shows the new total in textCoins and
 * hides the dialog; Cancel only hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogController : MonoBehaviour {

SceneController sceneController;
public GameObject textCoins;

// Use this for initialization
	void Start () {
		sceneController = GameObject.FindWithTag ("SceneController").GetComponent<SceneController> ();
	}

public void HitOk () {
sceneController.MyCoins += 200;
textCoins.GetComponent<Text>().text = sceneController.MyCoins.ToString();
gameObject.SetActive(false);
}

public void HitCancel () {
gameObject.SetActive(false);
}
}
