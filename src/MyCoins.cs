/*
 * Animates a coin label from its last shown value to SceneController's current coin total in steps
 * every 0.1 seconds, counting up or down depending on the sign of the change.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MyCoins : MonoBehaviour
{
	private Text txt;
	private int localCoins;
	private int updatedCoins;
	private int speed = 30;



	//Unity functions
	//****************************************************

	void Start(){
		txt = GetComponent<Text>();
		localCoins = SceneController.controller.MyCoins;
		txt.text = localCoins.ToString();
	}

	public void UpdateCoins(){
		updatedCoins = SceneController.controller.MyCoins;
        int difference = updatedCoins - localCoins;
        if (difference > 0)
        {
            // The step size is the difference divided by speed in integer division: +100 gives 3
            // per step, and +10 gives 0, which the coroutine raises to 1.
            StartCoroutine(CountingCoinsAdd(difference / speed));
        }
        else if(difference < 0)
        {
            // Division truncates toward zero, so -100 gives -3 and -10 gives 0, which the
            // coroutine lowers to -1.
            StartCoroutine(CountingCoinsRemove(difference / speed));
        }		
	}

	public IEnumerator CountingCoinsAdd(int _coinsToAdd){
		if (_coinsToAdd < 1) {
			_coinsToAdd = 1;
		}

		while(localCoins < updatedCoins){
			// When the remaining gap is smaller than one step, the value jumps straight to the
			// target.
			if((_coinsToAdd > (updatedCoins - localCoins))){
				localCoins = updatedCoins;
			}
			else {
				localCoins = localCoins + _coinsToAdd;
			}

			txt.text =  localCoins.ToString();

			yield return new WaitForSeconds (0.1f);
		}

		// Ends on the controller's value as it is now, in case it changed during the count.
		txt.text = SceneController.controller.MyCoins.ToString();
	}

    public IEnumerator CountingCoinsRemove(int _coinsToRemove)
    {
        if (_coinsToRemove > -1)
        {
            _coinsToRemove = -1;
        }

        while (localCoins > updatedCoins)
        {
            if ((-_coinsToRemove > (localCoins - updatedCoins)))
            {
                localCoins = updatedCoins;
            }
            else
            {
                localCoins = localCoins + _coinsToRemove;
            }

            txt.text = localCoins.ToString();

            yield return new WaitForSeconds(0.1f);
        }

        txt.text = SceneController.controller.MyCoins.ToString();
    }



    //Unity functions
    //****************************************************
    
}
