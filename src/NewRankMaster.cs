using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills the new rank window; GameOverMaster plays its intro and outro.
/// </summary>
public class NewRankMaster : MonoBehaviour {

    public Text Title;
    public Text Information;
    public Text RankNumber;
    public Image Image;

    public void LoadData(string name, string localizedName, string localizedInfo, int rank) {

        Title.text = localizedName;
        Information.text = localizedInfo;
        RankNumber.text = rank.ToString();

        // Sprite keys are "Icon" plus the rank name, as on the treasure map's rank buttons.
        Image.sprite = ChangeQuality.SpriteDictionary["Icon" + name];
    }
}
