using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

/// <summary>
/// The coin shop: lists the coin packs with their store prices and buys them through ShopManager.
/// </summary>
public class ShopMaster : MonoBehaviour {

    #region COIN PACKS
    // Product id and the coins it gives, pack by pack; the billing settings list the same ids.
    string[] packIds = new string[] { "COINS_10000", "COINS_30000", "COINS_100000" };
    int[] packCoins = new int[] { 10000, 30000, 100000 };
    #endregion

    // One price text per coin pack, in the order above.
    public Text[] PriceTexts;
    public LoadingTextAnim Loader;

    private BillingProduct[] productList;
    private bool myExitCommand;

    public void LoadShopList() {
        transform.parent.gameObject.SetActive(true);
        GetComponent<WindowAnimController>().Intro();

        // The loader runs until the store has answered.
        Loader.StartLoader();
        ShopManager.ShopItemsRequestDone += ShopItemsLoaded;
        ShopManager.instance.RequestShopItems(false);
    }

    void ShopItemsLoaded(BillingProduct[] _productList, string _error) {
        ShopManager.ShopItemsRequestDone -= ShopItemsLoaded;
        Loader.StopLoader();
        productList = _productList;

        for (int i = 0; i < packIds.Length; i++) {
            BillingProduct product = GetProduct(packIds[i]);
            if (product != null) {
                PriceTexts[i].text = product.LocalizedPrice;
            }
        }
    }

    BillingProduct GetProduct(string id) {
        if (productList != null) {
            for (int i = 0; i < productList.Length; i++) {
                if (productList[i].ProductIdentifier == id) {
                    return productList[i];
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Called by a pack's buy button with the pack's index; a pack the store did not list does
    /// nothing.
    /// </summary>
    public void BuyCoins(int pack) {
        BillingProduct product = GetProduct(packIds[pack]);
        if (product != null) {
            ShopManager.BuyProductRequestDone += TransactionDone;
            ShopManager.instance.BuyProduct(product);
        }
    }

    void TransactionDone(BillingTransaction _transaction, string _state) {
        ShopManager.BuyProductRequestDone -= TransactionDone;

        if (_state == "SUCCESS") {
            SceneController.controller.MyCoins += packCoins[System.Array.IndexOf(packIds, _transaction.ProductIdentifier)];
            SceneController.controller.SaveData();
        }
    }

    public void ExitWindow() {
        myExitCommand = true;
        // The callback is static and shared; the flag makes only this window react to its outro.
        WindowAnimController.OutroAnimCallback += ExitShopAnimDone;
        GetComponent<WindowAnimController>().Outro();
    }

    public void ExitShopAnimDone() {
        if (myExitCommand) {
            transform.parent.gameObject.SetActive(false);
            myExitCommand = false;

            //Unsubscribe
            WindowAnimController.OutroAnimCallback -= ExitShopAnimDone;
        }
    }
}
