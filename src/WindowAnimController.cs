using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Drives the intro and outro sequences of one window; the events are static, so every subscriber
/// hears every window that finishes.
/// </summary>
public class WindowAnimController : MonoBehaviour {
    public delegate void CallbackIntroAnimation();
    public static event CallbackIntroAnimation IntroAnimCallback;
	public delegate void CallbackOutroAnimation();
    public static event CallbackOutroAnimation OutroAnimCallback;
    
    /// <summary>
    /// The ordered array of GameObjects to slide in this window on INTRO.
    /// </summary>
    public GameObject[] IntroOrder;
    /// <summary>
    /// The ordered array of GameObjects to slide in this window on OUTRO.
    /// </summary>
	public GameObject[] OutroOrder;
    /// <summary>
    /// Describes a time frame to animate the whole window in seconds.
    /// </summary>
	private float timeFrame = 0.5f;

    public void Intro() {
		// sliding objects from the array in this window
		StartCoroutine(IntroAnimUIObjects(IntroOrder));
	}

	public void Outro() {
		// disable button interactions
		for(int i=0; i<IntroOrder.Length; i++) {
			if(IntroOrder[i].GetComponent<Button>() != null) {
				IntroOrder[i].GetComponent<Button>().enabled = false;
			}
		}

		// sliding objects from the array in this window
		StartCoroutine(OutroAnimUIObjects(OutroOrder));
	}

    /// <summary>
    /// Animate Objects with an array order. This function splits the time frame of this window
    /// into the length of the array to animate it order dependent. Handle special exceptions if a 
    /// specific index plays in the array others windows are playing in the other mode.
    /// </summary>
    public IEnumerator IntroAnimUIObjects(GameObject[] _order) {
		// calculate seconds per object
		float windowObjWaitSeconds = timeFrame / (_order.Length-1);

        // Index 1 waits 0.2s and index 2 waits 0.5s instead of the even share. With five objects
        // the share is 0.5/4 = 0.125s, so the total delay is 0.2+0.5+0.125+0.125 = 0.95s.
        for(int i=0; i<_order.Length; i++) {
            if(i == 1) {
                yield return new WaitForSeconds(0.2f);
            } else if(i == 2) {
                yield return new WaitForSeconds(0.5f);
            } else {
				// skip waiting for first index
				if(i != 0) {
					// wait for other indicies in this window
					yield return new WaitForSeconds(windowObjWaitSeconds);
				}
            }

            // call the right method to select the right sliding direction
            CallRightIntroAnimationComponent(i);

            // Buttons are enabled only after the last element has started and a further 0.3s has
            // passed, so clicks cannot land mid-slide.
            if(i == _order.Length-1) {
                yield return new WaitForSeconds(0.3f);

                // enable button interactions
			    for(int a=0; a<IntroOrder.Length; a++) {
				    if(IntroOrder[a].GetComponent<Button>() != null) {
					    IntroOrder[a].GetComponent<Button>().enabled = true;
				    }
			    }

                // tell subscribers that animation is finished
                if(IntroAnimCallback != null) {
                    IntroAnimCallback();
                }
            }
        }
    }
    /// <summary>
    /// A single element gives a divide by zero, which in float is infinity, but that wait is never
    /// reached because index 0 never waits.
    /// </summary>
    public IEnumerator OutroAnimUIObjects(GameObject[] _order) {
		// calculate seconds per object
		float windowObjWaitSeconds = timeFrame / (_order.Length-1);
        
		for(int i=0; i<_order.Length; i++) {
			// The last element waits a fixed 0.3s instead of the even share.
			if(i == _order.Length-1) {
				yield return new WaitForSeconds(0.3f);
			} else if(i != 0) {
				// wait for other indicies in this window
				yield return new WaitForSeconds(windowObjWaitSeconds);
			}
           
            // call the right method to select the right sliding direction
            CallRightOutroAnimationComponent(i);

            if(i == _order.Length-1) {
                yield return new WaitForSeconds(0.3f);

                // tell subscribers that animation is finished
                if(OutroAnimCallback != null) {
                    OutroAnimCallback();
                }
            }
        }
    }
    private void CallRightIntroAnimationComponent(int _index) {
        // Slide takes priority, so an object carrying both components never zooms.
        if(IntroOrder[_index].GetComponent<SlideAnim>() != null) {
            IntroOrder[_index].GetComponent<SlideAnim>().StartSlide("seconds", true, 0.3f, true);
        } else if(IntroOrder[_index].GetComponent<ZoomInAnim>() != null) {
            IntroOrder[_index].GetComponent<ZoomInAnim>().ZoomInStart(true, "seconds");
        }
    }
    private void CallRightOutroAnimationComponent(int _index) {
        if(OutroOrder[_index].GetComponent<SlideAnim>() != null) {
            OutroOrder[_index].GetComponent<SlideAnim>().StartSlide("seconds", true, 0.3f, false);
        } else if(OutroOrder[_index].GetComponent<ZoomOutAnim>() != null) {
            OutroOrder[_index].GetComponent<ZoomOutAnim>().ZoomOutStart("seconds");
        }
    }
}
