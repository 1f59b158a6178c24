/*
 * Shows an info popup for a string id. Awake loads Info.json from streaming assets, and ReadJson
 * turns its items into a list of localized entries and sets fileLoaded. LoadWindow shows the
 * window, waits briefly for that load, then fills in the image, title and description that match
 * the id. Closing plays the outro and hides the window once WindowAnimController reports the
 * animation done.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class InfoMaster : MonoBehaviour
{
	private bool myExitCommand;

    private List<Info> infoList;
	public Image Image;
	public Text title;
    public Text description;

    public GameObject PrivacyButton;
    private bool fileLoaded;

	//Unity functions
	//****************************************************

    private void Awake()
    {
        string filePath = Path.Combine(Application.streamingAssetsPath, "Info.json");
        StartCoroutine(LoadStreamingAsset(filePath));
    }

    private IEnumerator LoadStreamingAsset(string filePath)
    {
        string result;
        // Paths with a URL scheme, such as Android's packed streaming assets, must be fetched with
        // WWW; plain paths are read straight from disk.
        if (filePath.Contains("://") || filePath.Contains(":///"))
        {
            WWW www = new WWW(filePath);
            yield return www;
            result = www.text;
        }
        else
        {
            result = File.ReadAllText(filePath);
        }

        ReadJson(result);
    }

    private void ReadJson(string dataAsJson)
    {
        infoList = new List<Info>();
        InfoData loadedData = JsonUtility.FromJson<InfoData>(dataAsJson);

        for (int i = 0; i < loadedData.items.Length; i++)
        {
            string li_name = LocalizationManager.instance.GetLocalizedValue(loadedData.items[i].localizationNameKey);
            string li_info = LocalizationManager.instance.GetLocalizedValue(loadedData.items[i].localizationInfoKey);
            infoList.Add(new Info(loadedData.items[i].id, loadedData.items[i].name, li_name, li_info));
        }
        // WaitForFileToLoad polls this flag, since a window can be opened before the asynchronous
        // load completes.
        fileLoaded = true;
    }

	public void LoadWindow(string id){
		transform.parent.gameObject.SetActive(true);
		// The privacy button is hidden on every load, so LoadWithPrivacyButton has to be called
		// after LoadWindow to show it.
		PrivacyButton.SetActive(false);

        StartCoroutine(WaitForFileToLoad(id));
	}
        
    public void LoadWithPrivacyButton()
    {
        PrivacyButton.SetActive(true);
    }

    IEnumerator WaitForFileToLoad(string id)
    {
        // Polls up to 11 times at 0.2-second intervals, about 2.2 seconds in all; if the file is
        // still not loaded when i reaches 11, the window is hidden instead of shown.
        for (int i = 0; i <= 11; i++)
        {
            if (!fileLoaded && i < 11)
            {
                yield return new WaitForSeconds(0.2f);
            }
            else if (fileLoaded)
            {
                ContinueLoadWindow(id);
                break;
            }
            else
            {
                transform.parent.gameObject.SetActive(false);
                break;
            }
        }
    }

    private void ContinueLoadWindow(string id)
    {
        Debug.Log(id);
        // An id not named in this chain leaves the previous sprite in place.
        if (id == "PrizeSpinningWheel" || id == "Store" || id == "HowToPlay" || id == "PurchasePackage")
        {
            Image.sprite = ChangeQuality.SpriteDictionary["EverythingChest"];
        }
        else if (id == "Boosters")
        {
            Image.sprite = ChangeQuality.SpriteDictionary["ImageBoosters"];
        }
        else if (id == "TreasureMap" || id == "PurchaseCoins")
        {
            Image.sprite = ChangeQuality.SpriteDictionary["GoldChest"];
        }
        else if (id == "Promotion")
        {
            Image.sprite = ChangeQuality.SpriteDictionary["ImagePowderMonkey"];
        }
        else if (id == "Instructions")
        {
            Image.sprite = ChangeQuality.SpriteDictionary["ImageHowToPlay"];
        }
        else if (id == "PurchaseRemoveAds")
        {
            Image.sprite = ChangeQuality.SpriteDictionary["ImgRemoveAds"];
        }

        // The entry is matched on its name field, not on its id.
        title.text = infoList.Find(name => name.name == id).localizationNameKey;
        description.text = infoList.Find(name => name.name == id).localizationInfoKey;
        GetComponent<WindowAnimController>().Intro();
    }

	public void ExitWindow(){
		myExitCommand = true;
		WindowAnimController.OutroAnimCallback += ExtiInfoWindowAnimDone;
		GetComponent<WindowAnimController>().Outro();
	}

	/// <summary>
	/// Unsubscribing keeps later outros of other windows from closing this one.
	/// </summary>
	public void ExtiInfoWindowAnimDone(){
		if(myExitCommand){
            transform.parent.gameObject.SetActive(false);
			myExitCommand = false;

			//Unsubscribe
			WindowAnimController.OutroAnimCallback -= ExtiInfoWindowAnimDone;
		}
	}

	//Unity functions
	//****************************************************

}
