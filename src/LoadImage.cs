/*
 * At Start, sets the UI Image's sprite to the ChangeQuality.SpriteDictionary entry keyed by
 * ImageName.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadImage : MonoBehaviour
{
    public string ImageName;

	//Unity functions
	//****************************************************
	
	void Start(){
        Image img = GetComponent<Image>();
        img.sprite = ChangeQuality.SpriteDictionary[ImageName];
    }

	//Unity functions
	//****************************************************
	
}
