/*
 * Keeps one shared shop object that asks the native billing plugin for products, can restore
 * earlier purchases, and reports results through two static events. Start requests products with
 * restore turned on. The products handler stores the list and error, then either starts a restore
 * or raises ShopItemsRequestDone at once. The restore handler turns ads off when the no-ads
 * product comes back verified, then raises ShopItemsRequestDone with the stored list. Purchases
 * raise BuyProductRequestDone with "SUCCESS", or with "FAILED" once the user dismisses an alert.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; any later copy destroys its own GameObject, so this keeps pointing
    /// at the first one.
    /// </summary>
    public static ShopManager instance;
    /// <summary>
    /// Null until the first products request completes; GetAdProduct searches it and the restore
    /// handler reports it.
    /// </summary>
    private BillingProduct[] ProductList;
    /// <summary>
    /// Products-request error, kept so the restore step can report it in place of its own error.
    /// </summary>
    private string Error;
    /// <summary>
    /// Read by the asynchronous products callback to decide whether to restore purchases before
    /// raising ShopItemsRequestDone.
    /// </summary>
    private bool restoreItems;

    public delegate void CallbackShopRequest(BillingProduct[] _productList, string _error);
    /// <summary>
    /// Raised right after the products request, or after the restore when restoring was asked for.
    /// </summary>
    public static event CallbackShopRequest ShopItemsRequestDone;

    public delegate void CallbackBuyRequest(BillingTransaction _transaction, string _state);
    /// <summary>
    /// The state argument is "SUCCESS" for a verified purchase, and "FAILED" after an alert has
    /// been dismissed.
    /// </summary>
    public static event CallbackBuyRequest BuyProductRequestDone;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != null)
        {
            // Removes the whole GameObject of the extra copy, not only this component.
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        RequestShopItems(true);
    }

    // Sends a request to google/apple for shop data.
    public void RequestShopItems(bool _restoreItems)
    {
        restoreItems = _restoreItems;
        // Subscribed before the request so the callback cannot be missed; the handler unsubscribes
        // itself on its first call.
        Billing.DidFinishRequestForBillingProductsEvent += OnDidFinishProductsRequest;
        NPBinding.Billing.RequestForBillingProducts(NPSettings.Billing.Products);
    }

    public void BuyProduct(BillingProduct _product)
    {
        // Removed again in OnDidFinishTransaction, so each purchase gets one callback.
        Billing.DidFinishProductPurchaseEvent += OnDidFinishTransaction;
        NPBinding.Billing.BuyProduct(_product);
    }
    /// <summary>
    /// Returns the loaded product whose identifier equals the no-ads identifier, or null when
    /// products are not loaded yet or none matches.
    /// </summary>
    public BillingProduct GetAdProduct()
    {
        if (ProductList != null)
        {
            for (int i = 0; i < ProductList.Length; i++)
            {
                if (ProductList[i].ProductIdentifier == "PIRATE_CRACKER_NO_ADS")
                {
                    return ProductList[i];
                }
            }
            return null;
        }
        else
        {
            return null;
        }
    }
    void OnDidFinishProductsRequest(BillingProduct[] _productsList, string _error)
    {
        // Unsubscribing first keeps one callback per RequestShopItems call, since each call adds
        // the handler again.
        Billing.DidFinishRequestForBillingProductsEvent -= OnDidFinishProductsRequest;

        Error = _error;
        ProductList = _productsList;

        if (restoreItems)
        {
            // In this branch ShopItemsRequestDone is deferred until OnDidFinishRestoringPurchases
            // runs.
            Billing.DidFinishRestoringPurchasesEvent += OnDidFinishRestoringPurchases;
            NPBinding.Billing.RestorePurchases();
        }
        else
        {
            if (ShopItemsRequestDone != null)
            {
                ShopItemsRequestDone(_productsList, _error);
            }
        }
    }
    void OnDidFinishRestoringPurchases(BillingTransaction[] _transactions, string _error)
    {
        if (_transactions != null)
        {
            foreach (BillingTransaction _transaction in _transactions)
            {
                // Only a restored no-ads transaction with successful verification removes ads.
                if (_transaction.ProductIdentifier == "PIRATE_CRACKER_NO_ADS"
                    && _transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS)
                {
                    // Saves only when the flag actually changes, so a second restore writes
                    // nothing.
                    if (SceneController.controller.AdvertisementOn)
                    {
                        SceneController.controller.AdvertisementOn = false;
                        SceneController.controller.SaveData();
                    }
                    Debug.Log("Product " + _transaction.ProductIdentifier + " RESTORED");
                }
                else
                {
                    // Any other transaction is only logged, field by field.
                    Debug.Log("Product Identifier = " + _transaction.ProductIdentifier);
                    Debug.Log("Transaction State = " + _transaction.TransactionState);
                    Debug.Log("Verification State = " + _transaction.VerificationState);
                    Debug.Log("Transaction Date[UTC] = " + _transaction.TransactionDateUTC);
                    Debug.Log("Transaction Date[Local] = " + _transaction.TransactionDateLocal);
                    Debug.Log("Transaction Identifier = " + _transaction.TransactionIdentifier);
                    Debug.Log("Transaction Receipt = " + _transaction.TransactionReceipt);
                    Debug.Log("Error = " + _transaction.Error);
                }
            }
        }
        // Reached even when _transactions is null, so listeners still hear back after a failed
        // restore.
        if (ShopItemsRequestDone != null)
        {
            // The products error wins. Example: products returned error null and the restore
            // returned "x", so "x" is reported.
            if (Error == null)
            {
                Error = _error;
            }

            ShopItemsRequestDone(ProductList, Error);
        }
    }

    //Make sure the product actually went through the transaction
    void OnDidFinishTransaction(BillingTransaction _transaction)
    {
        // Detach before handling so the next BuyProduct subscribes afresh.
        Billing.DidFinishProductPurchaseEvent -= OnDidFinishTransaction;

        // Localized texts are fetched once here because every failure branch below uses them.
        string btnText = LocalizationManager.instance.GetLocalizedValue("title_ok");
        string transactionTitle = LocalizationManager.instance.GetLocalizedValue("title_transaction");
        string verificationTitle = LocalizationManager.instance.GetLocalizedValue("title_verification");

        // A null transaction raises no event and shows no alert.
        if (_transaction != null)
        {
            if (_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS)
            {
                if (_transaction.TransactionState == eBillingTransactionState.PURCHASED)
                {
                    // The only path that reports "SUCCESS": verification SUCCESS and state
                    // PURCHASED.
                    if (BuyProductRequestDone != null)
                    {
                        BuyProductRequestDone(_transaction, "SUCCESS");
                    }
                }
                else if (_transaction.TransactionState == eBillingTransactionState.FAILED)
                {
                    // Each non-purchase outcome saves data and shows an alert; listeners learn of
                    // it only when the alert's button is pressed.
                    SceneController.controller.SaveData();
                    string message = LocalizationManager.instance.GetLocalizedValue("info_transaction_failed");
                    ShowAlertDialogWithSingleButton(_transaction, transactionTitle, message, btnText);
                }
                else if (_transaction.TransactionState == eBillingTransactionState.REFUNDED)
                {
                    SceneController.controller.SaveData();
                    string message = LocalizationManager.instance.GetLocalizedValue("info_refund");
                    ShowAlertDialogWithSingleButton(_transaction, transactionTitle, message, btnText);
                }
                else if (_transaction.TransactionState == eBillingTransactionState.RESTORED)
                {
                    SceneController.controller.SaveData();
                    string message = LocalizationManager.instance.GetLocalizedValue("info_verification_failed");
                    ShowAlertDialogWithSingleButton(_transaction, verificationTitle, message, btnText);
                }
            }
            else if (_transaction.VerificationState == eBillingTransactionVerificationState.FAILED)
            {
                SceneController.controller.SaveData();
                string message = LocalizationManager.instance.GetLocalizedValue("info_verification_failed");
                ShowAlertDialogWithSingleButton(_transaction, verificationTitle, message, btnText);
            }
            else if (_transaction.VerificationState == eBillingTransactionVerificationState.NOT_CHECKED)
            {
                // An unchecked verification is handled like a failure: alert, then "FAILED".
                SceneController.controller.SaveData();
                string message = LocalizationManager.instance.GetLocalizedValue("info_verification_checked");
                ShowAlertDialogWithSingleButton(_transaction, verificationTitle, message, btnText);
            }
        }
    }

    /// <summary>
    /// The button callback ignores which button was pressed and always raises "FAILED" for this
    /// transaction.
    /// </summary>
    void ShowAlertDialogWithSingleButton(BillingTransaction _transaction, string _title, string _message, string _btnText)
    {
        NPBinding.UI.ShowAlertDialogWithSingleButton(_title, _message, _btnText, (string _buttonPressed) =>
        {
            if (BuyProductRequestDone != null)
            {
                BuyProductRequestDone(_transaction, "FAILED");
            }
        });
    }
}
