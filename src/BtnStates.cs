/*
 * Flips a button's Image between two sprites on each call and keeps ToggleOn in step; the starting
 * sprite is not set here.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnStates : MonoBehaviour {

  public Sprite ToggleSpriteOn;
  public Sprite ToggleSpriteOff;
  public bool ToggleOn;

  void Start () {

  }

  public void ToggleButton () {
    if (ToggleOn) {
      GetComponent<Image> ().sprite = ToggleSpriteOff;
      ToggleOn = false;
    } else {
      GetComponent<Image> ().sprite = ToggleSpriteOn;
      ToggleOn = true;
    }
  }
}
