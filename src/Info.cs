using UnityEngine;

/// <summary>
/// Fields are public and serializable so that JsonUtility can fill them. The constructor parameter
/// names don't match the field names.
/// </summary>
[System.Serializable]
public class Info {

    // This data is used by multiple scripts for information in the game.
    // One build's the treasure and rank data from.
    // One is for the wind up boots in the different games.
    // One is a sign used below the character for information.

    public int id;
    public string name;
    public string localizationNameKey;
    public string localizationInfoKey;

    public Info(int _id, string _name, string _localizedName, string _localizedInfo) {
        id = _id;
        name = _name;
        localizationNameKey = _localizedName;
        localizationInfoKey = _localizedInfo;
    }
}
