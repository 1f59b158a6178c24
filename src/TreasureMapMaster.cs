/*
 * Loads Treasure.json and then Rank.json from streaming assets, builds lists of all treasures and
 * ranks and of those the player owns according to saved progress, and turns on one button per
 * owned item. Start begins the chain; ranks load only after treasures are parsed. LoadTreasureMap
 * pauses the game and moves the panel on screen; ExitTreasureMap undoes both. Each button opens
 * TreasureInfoMaster with that item's name and texts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using UnityEngine.UI;

public class TreasureMapMaster : MonoBehaviour {

    /// <summary>
    /// Turned off while the map is shown and back on when it closes.
    /// </summary>
    public GameObject TouchFilter;

    /// <summary>
    /// Owned treasures in the order they were added; entry i is drawn on child i of
    /// TreasureButtonHolder.
    /// </summary>
    private List<Treasures> myTreasure;
    private List<Treasures> allTreasure;
    /// <summary>
    /// Taken from saved progress and indexed by treasure id; 1 marks a found treasure.
    /// </summary>
    int[] myFoundTreasureChecklist;

    public GameObject treasureInfoMaster;
    public Transform TreasureButtonHolder;

    public Transform RankButtonHolder;
    private List<Rank> myRank;
    private List<Rank> allRanks;

    /// <summary>
    /// Set only in LoadTreasureMap, so ExitTreasureMap needs LoadTreasureMap to have run first.
    /// </summary>
    private GameManager gameManager;


    public void LoadTreasureMap()
    {
        if(GameObject.FindWithTag("TreasureNotify") != null)
        {
            Destroy(GameObject.FindWithTag("TreasureNotify"));
        }
        gameManager = GameObject.FindWithTag("GameController").GetComponent<GameManager>();
        gameManager.PauseGame();
        // (0, 0) puts the panel on screen; ExitTreasureMap moves it 1200 units to the right to
        // hide it.
        this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        TouchFilter.SetActive(false);
    }
    public void ExitTreasureMap()
    {
        gameManager.UnPauseGame();
        TouchFilter.SetActive(true);

        this.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(1200, 0);
    }

    void Start () {
        StartCoroutine(LoadStreamingAsset(Path.Combine(Application.streamingAssetsPath, "Treasure.json"), "GetTreasure"));
    }
    public void OpenInformationWindow(string name, string locName, string locInfo, GameObject theGameObject, bool rank)
    {
        treasureInfoMaster.GetComponent<TreasureInfoMaster>().LoadWindow(name, locName, locInfo, false, theGameObject.GetComponent<RectTransform>().localPosition, rank);
    }

    private IEnumerator LoadStreamingAsset(string filePath, string nextMethod)
    {
        string dataAsJson;
        // A streaming-assets path containing a scheme must be read through WWW; a plain path is
        // read straight from disk.
        if (filePath.Contains("://") || filePath.Contains(":///"))
        {
            WWW www = new WWW(filePath);
            yield return www;
            dataAsJson = www.text;
        }
        else
        {
            dataAsJson = File.ReadAllText(filePath);
        }
        // Any value other than "GetTreasure" parses ranks; treasures first chain the rank load, so
        // ranks never load before treasures.
        if(nextMethod == "GetTreasure")
        {
            GetTreasureObjects(dataAsJson);
            StartCoroutine(LoadStreamingAsset(Path.Combine(Application.streamingAssetsPath, "Rank.json"), "GetRank"));
        }
        else
        {
            GetRankObjects(dataAsJson);
        }
    }

    private void GetTreasureObjects(string dataAsJson)
    {
        myFoundTreasureChecklist = SceneController.controller.Treasures;
        myTreasure = new List<Treasures>();
        allTreasure = new List<Treasures>();

        TreasuresJSONData loadedData = JsonUtility.FromJson<TreasuresJSONData>(dataAsJson);
        for (int i = 0; i < loadedData.items.Length; i++)
        {
            int inCollection = 0;

            string localizedName = LocalizationManager.instance.GetLocalizedValue(loadedData.items[i].localizationNameKey);
            string localizedInfo = LocalizationManager.instance.GetLocalizedValue(loadedData.items[i].localizationInfoKey);

            // Index by id, so every id in the JSON must fall within the saved checklist array.
            if (myFoundTreasureChecklist[loadedData.items[i].id] == 1)
            {
                inCollection = 1;
                myTreasure.Add(new Treasures(loadedData.items[i].id, loadedData.items[i].name, localizedName, localizedInfo, inCollection));
            }

            // allTreasure follows JSON order, so GetTreasureItem and AddNewTreasure take a JSON
            // position, not an id.
            allTreasure.Add(new Treasures(loadedData.items[i].id, loadedData.items[i].name, localizedName, localizedInfo, inCollection));
        }
        SetUpAllFoundItems();
    }
    public void SetUpAllFoundItems()
    {
        for (int i = 0; i < myTreasure.Count; i++)
        {
            // Every entry added to myTreasure carries inCollection 1, so each owned treasure gets
            // a button.
            if (myTreasure[i].inCollection == 1)
            {
                AddTreasureButton(i);
            }
        }
    }

    private void GetRankObjects(string dataAsJson)
    {
        myRank = new List<Rank>();
        allRanks = new List<Rank>();

        RankData rankData = JsonUtility.FromJson<RankData>(dataAsJson);
        int highestRank = SceneController.controller.Rank;
        for (int i = 0; i < rankData.items.Length; i++)
        {
            string localizedName = LocalizationManager.instance.GetLocalizedValue(rankData.items[i].localizationNameKey);
            string localizedInfo = LocalizationManager.instance.GetLocalizedValue(rankData.items[i].localizationInfoKey);

            // Rank holds the highest rank index reached; with Rank 2 the first three items are
            // owned and buttons 0 to 2 are enabled.
            if (highestRank >= i)
            {
                myRank.Add(new Rank(rankData.items[i].id, rankData.items[i].name, localizedName, localizedInfo));
            }

            allRanks.Add(new Rank(rankData.items[i].id, rankData.items[i].name, localizedName, localizedInfo));
        }
        SetUpAllRankLevels();
    }
    public void SetUpAllRankLevels()
    {
        for (int i = 0; i < myRank.Count; i++)
        {
            // AddRankButton reads allRanks[index]; this matches myRank because owned ranks are
            // always the first entries of allRanks.
            AddRankButton(i);
        }
    }

    public Rank GetRankItem(int _index)
    {
        Debug.Log(_index);
        return allRanks[_index];
    }

    public Treasures GetTreasureItem(int index)
    {
        return allTreasure[index];
    }

    /// <summary>
    /// Appends to the owned list and uses the next free button. Example: with three owned, the new
    /// treasure goes to child 3.
    /// </summary>
    public void AddNewTreasure(int index)
    {
        myTreasure.Add(new Treasures(allTreasure[index].id, allTreasure[index].name, allTreasure[index].localizedName, allTreasure[index].localizedInfo, 1));
        AddTreasureButton(myTreasure.Count-1);
    }

    private void AddTreasureButton(int index)
    {
        // The holder needs a child at this index.
        GameObject treasureBtn = TreasureButtonHolder.GetChild(index).gameObject;
        string treasureImageName = "Image" + myTreasure[index].name;

        Sprite tempSprite;
        // When the sprite is missing, the error is logged and the button is still enabled with its
        // old image.
        if (ChangeQuality.SpriteDictionary.TryGetValue(treasureImageName, out tempSprite))
        {
            treasureBtn.GetComponent<Image>().sprite = ChangeQuality.SpriteDictionary["Image" + myTreasure[index].name];
        }
        else
        {
            Debug.LogError("Image" + myTreasure[index].name + ": Image Not found");
        }

        treasureBtn.GetComponent<Button>().interactable = true;

        // Copied into locals so the listener captures these values instead of reading the list
        // later.
        string newTreasureName = myTreasure[index].name;
        string newLocalizedTreasureName = myTreasure[index].localizedName;
        string newLocalizedTreasureInfo = myTreasure[index].localizedInfo;

        // AddListener adds to existing listeners, so enabling the same slot twice opens the window
        // twice per click.
        treasureBtn.GetComponent<Button>().onClick.AddListener(() => OpenInformationWindow(newTreasureName, newLocalizedTreasureName, newLocalizedTreasureInfo, treasureBtn, false));
    }

    public void AddRankButton(int index)
    {
        GameObject rankBtn = RankButtonHolder.GetChild(index).gameObject;
        string rankImageName = "Icon" + allRanks[index].name;

        Sprite tempSprite;
        if (ChangeQuality.SpriteDictionary.TryGetValue(rankImageName, out tempSprite))
        {
            rankBtn.GetComponent<Image>().sprite = ChangeQuality.SpriteDictionary["Icon" + allRanks[index].name];
        }
        else
        {
            Debug.LogError("Icon" + allRanks[index].name + ": Image Not found");
        }

        rankBtn.GetComponent<Button>().interactable = true;

        string newRankName = allRanks[index].name;
        string newLocalizedRankName = allRanks[index].localizationNameKey;
        string newLocalizedRankInfo = allRanks[index].localizationInfoKey;

        // The final true tells the info window this entry is a rank.
        rankBtn.GetComponent<Button>().onClick.AddListener(() => OpenInformationWindow(newRankName, newLocalizedRankName, newLocalizedRankInfo, rankBtn, true));
    }
}
