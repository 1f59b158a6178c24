/*
 * Serializable notification records, each an id, a name and two localization keys, with
 * NotificationData wrapping an array of them so a whole list serializes as one object.
 */
using UnityEngine;

[System.Serializable]
public class Notification {

    public int id;
    public string name;
    public string localizationNameKey;
    public string localizationInfoKey;

    public Notification(int _id, string _name, string _localizedName, string _localizedInfo) {
        id = _id;
        name = _name;
        localizationNameKey = _localizedName;
        localizationInfoKey = _localizedInfo;
    }
}

[System.Serializable]
public class NotificationData {
    /// <summary>
    /// Day reminders first (0 to 2), then week reminders (3 to 5).
    /// </summary>
    public Notification[] messages;
}
