/*
 * Runs the pre-game window for the squid, lucky coin and bomb boosters. It shows the stock counts
 * held by SceneController and keeps a toggle on only while its stock remains. Switching a toggle
 * on with nothing in stock opens the booster shop. On start it spends one of each chosen booster
 * and sets the matching GameManager flag. Leaving goes through WindowAnimController's outro, whose
 * static callback then either returns to the menu or unpauses and starts the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterMaster : MonoBehaviour
{
	//UI vars
	public Text SquidCounter;
	public Text LuckyCounter;
	public Text BombCounter;

	public GameObject SquidBtn;
	public GameObject LuckyBtn;
	public GameObject BombBtn;

	/// <summary>
	/// Set by StartGame or ExitWindow so that ExitBoosterWindow acts only on an outro this window
	/// asked for; returnToMenu picks which branch runs.
	/// </summary>
	private bool myExitCommand;
	private bool returnToMenu;

	private GameManager gameManager;



	//Unity functions
	//****************************************************

	public void LoadWindow(){
		myExitCommand = false;
		returnToMenu = false;

		// gameManager is looked up only here, so LoadWindow must run before StartGame or the exit
		// callback.
		gameManager = GameObject.FindWithTag("GameController").GetComponent<GameManager>();

		int L = SceneController.controller.LuckyCoin;
		int s = SceneController.controller.Squids;
		int b = SceneController.controller.BombUpgrades;

		SquidCounter.text = SceneController.controller.Squids.ToString();
		LuckyCounter.text = SceneController.controller.LuckyCoin.ToString();
		BombCounter.text = SceneController.controller.BombUpgrades.ToString();

		// A toggle left on from an earlier visit is cleared when its stock is below 1; for
		// example, a bomb stock of 0 turns the bomb toggle off.
		if (BombBtn.GetComponent<Toggle>().isOn) {
			if(b < 1){
				BombBtn.GetComponent<Toggle>().isOn = false;
			}
		}
		if (SquidBtn.GetComponent<Toggle>().isOn) {
			if(s < 1){
				SquidBtn.GetComponent<Toggle>().isOn = false;
			}
		}
		if (LuckyBtn.GetComponent<Toggle>().isOn) {
			if(L < 1){
				LuckyBtn.GetComponent<Toggle>().isOn = false;
			}
		}


		GetComponent<WindowAnimController>().Intro();
	}

	public void StartGame(){
		myExitCommand = true;
		if(SquidBtn.GetComponent<Toggle>().isOn){
			SceneController.controller.Squids -= 1;
			gameManager.UpgradeSquid = true;
		}
		if(LuckyBtn.GetComponent<Toggle>().isOn){
			SceneController.controller.LuckyCoin -= 1;
			gameManager.LuckyCoin = true;
		}
		if(BombBtn.GetComponent<Toggle>().isOn){
			SceneController.controller.BombUpgrades -= 1;
			gameManager.UpgradeBomb = true;
		}

		WindowAnimController.OutroAnimCallback += ExitBoosterWindow;
		GetComponent<WindowAnimController>().Outro();
	}

	public void ExitWindow(){
		myExitCommand = true;
		returnToMenu = true;
		WindowAnimController.OutroAnimCallback += ExitBoosterWindow;
		GetComponent<WindowAnimController>().Outro();
	}

	public void ExitBoosterWindow(){
		if(myExitCommand){
			// Unsubscribing first keeps later outros of any window from running this handler
			// again.
			WindowAnimController.OutroAnimCallback -= ExitBoosterWindow;

			if(returnToMenu){
				SceneController.controller.GoToMenuScene();
			}
			else {
				// Unpausing and marking the game started hands control back to GameManager.
				gameManager.GamePaused = false;
                gameManager.GameStarted = true;
            }
		}
	}

	public void CheckSquidBoosterAvailable(){
		// Switching the squid toggle on with less than one in stock prepares the booster shop for
		// squids; the lucky and bomb Check methods follow the same pattern.
		if (SquidBtn.GetComponent<Toggle>().isOn) {
			int s = SceneController.controller.Squids;
			if(s < 1){
				WindowController.instance.BoosterShop.GetComponent<BoosterShopMaster>().PrepSquidBooster();
			}
		}
	}

	public void BackFromSquidBoosterShop(){
		// After the shop, a stock that is still below 1 turns the toggle off, otherwise the
		// counter shows the new stock; the lucky and bomb versions match this.
		int s = SceneController.controller.Squids;
		if(s < 1){
			SquidBtn.GetComponent<Toggle>().isOn = false;
		}
		else {
			SquidCounter.text = SceneController.controller.Squids.ToString();
		}
	}

	public void CheckLuckyBoosterAvailable(){
		if (LuckyBtn.GetComponent<Toggle>().isOn) {
			int l = SceneController.controller.LuckyCoin;
			if(l < 1){
				WindowController.instance.BoosterShop.GetComponent<BoosterShopMaster>().PrepLuckyBooster();
			}
		}
	}

	public void BackFromLuckyBoosterShop(){
		int l = SceneController.controller.LuckyCoin;
		if(l < 1){
			LuckyBtn.GetComponent<Toggle>().isOn = false;
		}
		else {
			LuckyCounter.text = SceneController.controller.LuckyCoin.ToString();
		}
	}

	public void CheckBombBoosterAvailable(){
		if (BombBtn.GetComponent<Toggle>().isOn) {
			int l = SceneController.controller.BombUpgrades;
			if(l < 1){
				WindowController.instance.BoosterShop.GetComponent<BoosterShopMaster>().PrepBombBooster();
			}
		}
	}
		
	public void BackFromBombBoosterShop(){
		int l = SceneController.controller.BombUpgrades;
		if(l < 1){
			BombBtn.GetComponent<Toggle>().isOn = false;
		}
		else {
			BombCounter.text = SceneController.controller.BombUpgrades.ToString();
		}
	}



	//Unity functions
	//****************************************************

}
