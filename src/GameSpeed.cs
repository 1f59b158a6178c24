/*
 * FastForward sets Unity's time scale to four times normal speed and then hides the object
 * carrying this component.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSpeed : MonoBehaviour
{
	//Unity functions
	//****************************************************

	public void FastForward(){
		Time.timeScale = 4.0F;
		gameObject.SetActive(false);
	}	



	//Unity functions
	//****************************************************
	
}
