/*
 * Top-level shape of a localization JSON file: an items array that LocalizationManager reads with
 * JsonUtility.
 */
using UnityEngine;

[System.Serializable]
public class LocalizationData {
    public LocalizationItem[] items;
}
