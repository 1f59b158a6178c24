/*
 * Fills a prize window with a localized title, localized info text and a sprite from
 * ChangeQuality.SpriteDictionary, then animates it in. The Win methods differ only in their
 * localization keys and sprite key. CloseView animates the window out and calls
 * BackFromWinningWindow on the SpinTheWheel found on SpinningWheel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinWheelWinning : MonoBehaviour {
    public Image Image;
    public Text Title;
    public Text Info;
    /// <summary>
    /// Must carry a SpinTheWheel component, because CloseView looks it up there on each close.
    /// </summary>
    public GameObject SpinningWheel;

    void Start () {
		
	}
    /// <summary>
    /// Needs a WindowAnimController on this GameObject; each Win method calls it last, so the
    /// window animates in with its content already set.
    /// </summary>
    void LoadWindow()
    {
        GetComponent<WindowAnimController>().Intro();
    }
    /// <summary>
    /// The chest prize uses the "EverythingChest" sprite key.
    /// </summary>
    public void WinSuperChest()
    {
        Title.text = LocalizationManager.instance.GetLocalizedValue("title_winning_treasure_chest");
        Info.text = LocalizationManager.instance.GetLocalizedValue("info_winning_treasure_chest");

        // The sprite is read by direct key lookup, so a missing key throws before LoadWindow runs
        // and the window stays hidden.
        Image.sprite = ChangeQuality.SpriteDictionary["EverythingChest"];
        LoadWindow();
    }
    public void WinDoubleAim()
    {
        Title.text = LocalizationManager.instance.GetLocalizedValue("title_winning_double_angle_sight");
        Info.text = LocalizationManager.instance.GetLocalizedValue("info_winning_double_angle_sight");

        Image.sprite = ChangeQuality.SpriteDictionary["DoubleAim"];
        LoadWindow();
    }
    public void WinSingleAim()
    {
        Title.text = LocalizationManager.instance.GetLocalizedValue("title_winning_single_angle_sight");
        Info.text = LocalizationManager.instance.GetLocalizedValue("info_winning_single_angle_sight");

        Image.sprite = ChangeQuality.SpriteDictionary["SingleAim"];
        LoadWindow();
    }
    public void WinDoubleSquid()
    {
        Title.text = LocalizationManager.instance.GetLocalizedValue("title_winning_double_squid");
        Info.text = LocalizationManager.instance.GetLocalizedValue("info_winning_double_squid");

        Image.sprite = ChangeQuality.SpriteDictionary["DoubleSquid"];
        LoadWindow();
    }
    public void WinSingleSquid()
    {
        Title.text = LocalizationManager.instance.GetLocalizedValue("title_winning_single_squid");
        Info.text = LocalizationManager.instance.GetLocalizedValue("info_winning_single_squid");

        Image.sprite = ChangeQuality.SpriteDictionary["SingleSquid"];
        LoadWindow();
    }
    public void WinDoubleBomb()
    {
        Title.text = LocalizationManager.instance.GetLocalizedValue("title_winning_double_bomb");
        Info.text = LocalizationManager.instance.GetLocalizedValue("info_winning_double_bomb");

        Image.sprite = ChangeQuality.SpriteDictionary["DoubleBomb"];
        LoadWindow();
    }
    public void WinSingleBomb()
    {
        Title.text = LocalizationManager.instance.GetLocalizedValue("title_winning_single_bomb");
        Info.text = LocalizationManager.instance.GetLocalizedValue("info_winning_single_bomb");

        Image.sprite = ChangeQuality.SpriteDictionary["SingleBomb"];
        LoadWindow();
    }
    /// <summary>
    /// The coin prize shows the "ManyCoins" sprite.
    /// </summary>
    public void WinCoins()
    {
        Title.text = LocalizationManager.instance.GetLocalizedValue("title_winning_coins");
        Info.text = LocalizationManager.instance.GetLocalizedValue("info_winning_coins");

        Image.sprite = ChangeQuality.SpriteDictionary["ManyCoins"];
        LoadWindow();
    }

    /// <summary>
    /// Starts the outro first, then hands control back to the wheel.
    /// </summary>
    public void CloseView()
    {
        GetComponent<WindowAnimController>().Outro();
        SpinningWheel.GetComponent<SpinTheWheel>().BackFromWinningWindow();
    }
}
