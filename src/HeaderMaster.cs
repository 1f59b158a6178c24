/*
 * Writes the current and best row counts and coin counts into four UI Text fields; each setter
 * converts its integer to a string and replaces the shown text.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeaderMaster : MonoBehaviour
{
	public static HeaderMaster instance;

	public Text RowHighscoreTxt;
	public Text RowTxt;

	public Text CoinHighscoreTxt;
	public Text CoinTxt;



	//Unity functions
	//****************************************************

	public void SetCoinHighscore(int _highscore){
		CoinHighscoreTxt.text = _highscore.ToString();
	}

	public void SetRowHighscore(int _highscore){
		RowHighscoreTxt.text = _highscore.ToString();
	}

	public void SetRow(int _rows){
		RowTxt.text = _rows.ToString();
	}

	public void SetCoins(int _coins){
		CoinTxt.text = _coins.ToString();
	}

	//Unity functions
	//****************************************************
	
}
