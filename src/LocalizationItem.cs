/*
 * One localization entry: the lookup key and the text shown for it in the loaded language.
 */
using UnityEngine;

[System.Serializable]
public class LocalizationItem {
    public string key;
    public string value;

}
