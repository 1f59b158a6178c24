/*
 * Fills this object's UI Text with the localized value for key. It subscribes to the static ready
 * event, asks the manager to poll and unsubscribes at the first notification, showing the error
 * text if loading timed out.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizedText : MonoBehaviour {

    public string key;
    
    void Start () {
        // Subscribes before requesting status, so a notification for a file that is already loaded
        // is not missed.
        LocalizationManager.LocalizationFileReady += ReadyToRequestLocalizationValue;
        LocalizationManager.instance.GetIsLocalizationFileReady();
    }

    void ReadyToRequestLocalizationValue(bool _localizationFileLoaded) {
        // Unsubscribes at once, because later status requests from other texts raise the same
        // static event again.
        LocalizationManager.LocalizationFileReady -= ReadyToRequestLocalizationValue;

        Text text = GetComponent<Text>();

        if (_localizationFileLoaded) {
            text.text = LocalizationManager.instance.GetLocalizedValue(key);
        } else {
            text.text = "Localization Error!";
        }

    }

    void OnDestroy() {
        // The event is static: a text destroyed before the file is ready must leave it.
        LocalizationManager.LocalizationFileReady -= ReadyToRequestLocalizationValue;
    }
}
