using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

public class RemoveAds : MonoBehaviour
{
    //Billing
    BillingProduct product;

    //Stuff
    public Text ButtonPriceText;
    public Text Title;
    public Text InfoText;
    public Button PurchaseButton;

    private string calledBy;



    //Unity functions
    //****************************************************

    // Use this for initialization
    void Start()
    {
        Title.text = LocalizationManager.instance.GetLocalizedValue("title_remove_ads");
        InfoText.text = LocalizationManager.instance.GetLocalizedValue("info_remove_ads");   
    }

    public void LoadWindow(string windowName)
    {
        calledBy = windowName;
        // The first load fetches the product, and a missing product closes the window at once; an
        // already bought product closes it too.
        if (product == null)
        {
            product = ShopManager.instance.GetAdProduct();
            if (product == null)
            {
                ExitWindow();
                return;
            }
        }
        //check if product is already bought
        if (NPBinding.Billing.IsProductPurchased (product))
        {
            SceneController.controller.AdvertisementOn = false;
            ExitWindow();
            return;
        }
        SetPurchaseButtonData();

        transform.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// What happens after closing depends on which window opened this one, so the game continues,
    /// restarts or returns to the menu.
    /// </summary>
    public void ExitWindow(){
		transform.parent.gameObject.SetActive(false);
        if (calledBy == "continueWindow")
        {
            GameObject.FindWithTag("GameController").GetComponent<GameManager>().ClearZone();
            GameObject.FindWithTag("GameController").GetComponent<GameManager>().NewRow();
        }
        else if (calledBy == "restartWindow")
        {
            SceneController.controller.GoToGameScene();
        }
        else if (calledBy == "menuWindow")
        {
            SceneController.controller.GoToMenuScene();
        }
    }

    /// <summary>
    /// Subscribes before buying so the result reaches TransactionDone; it unsubscribes on any
    /// result.
    /// </summary>
    public void BuyRemoveAds()
    {
		if (product != null) {
            //Subscribe 
            ShopManager.BuyProductRequestDone += TransactionDone;
			//Purchase our consumable
			ShopManager.instance.BuyProduct (product);
		}
    }

    private void SetPurchaseButtonData()
    {
        ButtonPriceText.text = product.LocalizedPrice;
        PurchaseButton.interactable = true;
    }

	/// <summary>
	/// Called when a transaction is done.
	/// </summary>
	/// <param name="_transaction">BillingTransaction from purchase</param>
	/// <param name="_state">A string contaning information about the purchase state</param>
	private void TransactionDone (VoxelBusters.NativePlugins.BillingTransaction _transaction, string _state)
	{
		//Unsubscribe 
		ShopManager.BuyProductRequestDone -= TransactionDone;

		//update data
		if(_state == "SUCCESS" && SceneController.controller.AdvertisementOn){
			SceneController.controller.AdvertisementOn = false;
			SceneController.controller.SaveData();

			string _shopRemoveAdsTitle = LocalizationManager.instance.GetLocalizedValue("title_ads_removed");
			string _shopRemoveAdsInfo = LocalizationManager.instance.GetLocalizedValue("info_ads_removed");
			string _shopRemoveAdsBtn = LocalizationManager.instance.GetLocalizedValue("title_ok");
			ShowSuccessAlertDialog(_shopRemoveAdsTitle, _shopRemoveAdsInfo, _shopRemoveAdsBtn);
		}
	}

	private void ShowSuccessAlertDialog(string _title, string _message, string _btnText)
	{
		//Show alert  
		NPBinding.UI.ShowAlertDialogWithSingleButton(_title, _message, _btnText, (string _buttonPressed) => { 
			// Closing after the alert runs the same follow-up as a manual close.
			ExitWindow();
		});
	}



	//Unity functions
	//****************************************************
}
