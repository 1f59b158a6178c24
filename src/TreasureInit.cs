/*
 * Each time the object is enabled, the third child's child i gets its sprite from TreasureIcons,
 * named after that child, for every Treasures entry equal to 1. Child order must match array
 * order.
 */
using UnityEngine;
using UnityEngine.UI;

public class TreasureInit : MonoBehaviour {

	public void OnEnable() {

        Transform mainObject = this.transform.GetChild(2);

        for(int i = 0; i < SceneController.controller.Treasures.Length; i ++) {

            if(SceneController.controller.Treasures[i] == 1) {

                //Change image to normal.
                mainObject.GetChild(i).gameObject.GetComponent<Image>().sprite = Resources.Load<Sprite>("TreasureIcons/" + mainObject.GetChild(i).gameObject.name);
            }
        }
	}
}
