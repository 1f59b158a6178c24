/*
 * Serializable rank records, each an id, a name and two localization keys, which RankData collects
 * in one array so a whole list serializes as one object.
 */
using UnityEngine;

[System.Serializable]
public class Rank {

    public int id;
    public string name;
    public string localizationNameKey;
    public string localizationInfoKey;

    public Rank(int newId, string newName, string newLocalizedName, string newLocalizedInfo) {

        //Rank
        id = newId;
        name = newName;
        localizationNameKey = newLocalizedName;
        localizationInfoKey = newLocalizedInfo;
    }
}

[System.Serializable]
public class RankData {
    public Rank[] items;
}
