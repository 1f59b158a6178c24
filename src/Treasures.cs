/*
 * Serializable data shapes for treasures. Treasures holds resolved localized text plus an
 * inCollection value. TreasuresJSON holds only localization keys. Each *Data class wraps an array
 * of these in a field named items.
 */
using UnityEngine;

[System.Serializable]
public class Treasures {

    public int id;
    public string name;
    public string localizedName;
    public string localizedInfo;
    public int inCollection;

    public Treasures(int newId, string newName, string newLocalizedName, string newLocalizedInfo, int newInCollection) {

        //Treasures
        id = newId;
        name = newName;
        localizedName = newLocalizedName;
        localizedInfo = newLocalizedInfo;
        inCollection = newInCollection;
    }
}

[System.Serializable]
public class TreasuresData {
    public Treasures[] items;

}

[System.Serializable]
public class TreasuresJSON {

    public int id;
    public string name;
    public string localizationNameKey;
    public string localizationInfoKey;

    /// <summary>
    /// The newLocalized* arguments are stored as localization keys, not as translated text.
    /// </summary>
    public TreasuresJSON(int newId, string newName, string newLocalizedName, string newLocalizedInfo) {

        //Treasures
        id = newId;
        name = newName;
        localizationNameKey = newLocalizedName;
        localizationInfoKey = newLocalizedInfo;
    }
}

[System.Serializable]
public class TreasuresJSONData {
    public TreasuresJSON[] items;
}
