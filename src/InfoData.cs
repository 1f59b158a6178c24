/*
 * Wraps an Info array so JsonUtility can read a JSON object holding a list of items.
 */
using UnityEngine;

[System.Serializable]
public class InfoData {
    public Info[] items;
}
