/*
 * Runs a small purchase window for one of three boosters. A Prep method picks the booster, sets
 * its picture and opens the window. A Buy button then checks the coin balance on
 * SceneController.controller. With enough coins it moves them into that booster's stock; otherwise
 * it opens the shop list. Closing tells BoosterMaster which booster view to return to, plays the
 * outro and deactivates the parent once the outro ends.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterShopMaster : MonoBehaviour {
  /// <summary>
  /// Set by the Prep methods, and every later step switches on it. A Buy press before any Prep
  /// reaches the default branches and changes no stock.
  /// </summary>
  string boosterToBuy;
  /// <summary>
  /// True only between starting an exit and handling its outro callback.
  /// </summary>
  bool myExitCommand;
  public Image BoosterImg;

  public void PrepSquidBooster () {
    boosterToBuy = "squid";
    BoosterImg.sprite = ChangeQuality.SpriteDictionary["SingleSquid"];
    BoosterImg.preserveAspect = true;
    LoadWindow ();
  }
  public void PrepLuckyBooster () {
    boosterToBuy = "lucky";
    BoosterImg.sprite = ChangeQuality.SpriteDictionary["SingleAim"];
    BoosterImg.preserveAspect = true;
    LoadWindow ();
  }
  public void PrepBombBooster () {
    boosterToBuy = "bomb";
    BoosterImg.sprite = ChangeQuality.SpriteDictionary["SingleBomb"];
    BoosterImg.preserveAspect = true;
    LoadWindow ();
  }

  public void BuyThreeBoosters () {
    // Bundles cost 10000 for 3, 25000 for 9 and 40000 for 15. A short balance opens the shop list
    // instead of buying.
    if (CoinBalanceAuthorized (10000)) {
      PurchaseBooster (10000, 3);
    } else {
      WindowController.instance.Shop.GetComponent<ShopMaster> ().LoadShopList ();
    }
  }
  public void BuyNineBoosters () {
    if (CoinBalanceAuthorized (25000)) {
      PurchaseBooster (25000, 9);
    } else {
      WindowController.instance.Shop.GetComponent<ShopMaster> ().LoadShopList ();
    }
  }
  public void BuyFifteenBoosters () {
    if (CoinBalanceAuthorized (40000)) {
      PurchaseBooster (40000, 15);
    } else {
      WindowController.instance.Shop.GetComponent<ShopMaster> ().LoadShopList ();
    }
  }
  bool CoinBalanceAuthorized (int amount) {
    int coinBalance = SceneController.controller.MyCoins;
    // A balance exactly equal to the price passes, so 10000 coins buys the three-pack and leaves
    // 0.
    if (amount <= coinBalance) {
      return true;
    }
    return false;
  }
  void PurchaseBooster (int coinAmount, int boosterAmount) {
    switch (boosterToBuy) {
      case "squid":
        SceneController.controller.MyCoins -= coinAmount;
        SceneController.controller.Squids += boosterAmount;
        break;
      case "lucky":
        SceneController.controller.MyCoins -= coinAmount;
        SceneController.controller.LuckyCoin += boosterAmount;
        break;
      case "bomb":
        SceneController.controller.MyCoins -= coinAmount;
        SceneController.controller.BombUpgrades += boosterAmount;
        break;
      default:
        Debug.Log ("Error when purchase was initiated");
        break;
    }
    // Runs even after the default branch, so the window closes without charging coins.
    ExitBoosterShopWindow ();
  }
  public void LoadWindow () {
    transform.parent.gameObject.SetActive (true);
    GetComponent<WindowAnimController> ().Intro ();
  }
  public void ExitBoosterShopWindow () {
    switch (boosterToBuy) {
      case "squid":
        WindowController.instance.Boosters.GetComponent<BoosterMaster> ().BackFromSquidBoosterShop ();
        break;
      case "lucky":
        WindowController.instance.Boosters.GetComponent<BoosterMaster> ().BackFromLuckyBoosterShop ();
        break;
      case "bomb":
        WindowController.instance.Boosters.GetComponent<BoosterMaster> ().BackFromBombBoosterShop ();
        break;
      default:
        Debug.Log ("Error closing booster shop window");
        break;
    }

    myExitCommand = true;
    // The callback is a static event. The flag and the handler's self-removal make it act once,
    // and only for an exit this window started.
    WindowAnimController.OutroAnimCallback += ExitBoosterShopAnimationDone;
    GetComponent<WindowAnimController> ().Outro ();
  }
  public void ExitBoosterShopAnimationDone () {
    if (myExitCommand) {
      WindowAnimController.OutroAnimCallback -= ExitBoosterShopAnimationDone;
      transform.parent.gameObject.SetActive (false);
      myExitCommand = false;
    }
  }
}
