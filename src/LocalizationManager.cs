/*
 * Keeps a single persistent instance that picks a JSON file by system language (Swedish, or
 * English otherwise). It reads the file from StreamingAssets in a coroutine, fills a key-to-text
 * dictionary and raises the static LocalizationFileReady event. Callers subscribe first, then call
 * GetIsLocalizationFileReady, which polls until the file is ready and raises the event again, so
 * late subscribers still receive it.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class LocalizationManager : MonoBehaviour {

    // Handles localization of the game to selected language.

    public static LocalizationManager instance;
    Dictionary<string, string> localizedText;
    bool isReady;

    #region EVENTS ======================================================   
    public delegate void CallbackLocalizationFileRequest(bool FileLoaded);
    public static event CallbackLocalizationFileRequest LocalizationFileReady;
    #endregion

    void Awake() {
        if (instance == null) {
            instance = this;
        } else if(instance != this) {
            Destroy(this.gameObject);
        }

        DontDestroyOnLoad(this.gameObject);
        LoadLocalizedText(GetLocaleFile());
    }

    string GetLocaleFile() {
        // Load system language
        if(Application.systemLanguage == SystemLanguage.Swedish) {
            return "Localization_sv.json";
        } else {
            return "Localization_en.json";
        }
    }

    public void LoadLocalizedText(string fileName) {
        StartCoroutine(LoadStreamingAsset(Path.Combine(Application.streamingAssetsPath, fileName)));
    }

    IEnumerator LoadStreamingAsset(string filePath) {
        string result;

        // Paths with a URL scheme, such as the jar-based StreamingAssets path on Android, are read
        // through WWW; plain file paths are read directly.
        if ((filePath.Contains("://") || filePath.Contains(":///"))) {
            WWW www = new WWW(filePath);
            yield return www;
            result = www.text;
        } else
            result = System.IO.File.ReadAllText(filePath);

        ReadJson(result);
    }

    void ReadJson(string dataAsJson) {
        localizedText = new Dictionary<string, string>();
        LocalizationData loadedData = JsonUtility.FromJson<LocalizationData>(dataAsJson);

        for(int i=0; i<loadedData.items.Length; i++) {
            // Dictionary.Add throws on a duplicate key. That stops the load before isReady is set.
            localizedText.Add(loadedData.items[i].key, loadedData.items[i].value);
        }

        isReady = true;
        if (LocalizationFileReady != null) {
            LocalizationFileReady.Invoke(true);
        }
    }
    
    public string GetLocalizedValue(string key) {
        // Returned for an unknown key, or when no file has been loaded yet.
        string result = "Localization Error!";

        if (localizedText != null && localizedText.ContainsKey(key)) {
            result = localizedText[key];
        }

        return result;
    }

    public bool GetIsReady() {
        return isReady;
    }

    public void GetIsLocalizationFileReady() {
        StartCoroutine("CheckLocalizationFileStatus");
    }

    IEnumerator CheckLocalizationFileStatus() {
        // Waits up to 101 times for 0.2 s each, about 20 s, and then reports failure at i = 101.
        // Because the event is static, every current subscriber is notified, not just the caller.
        for(int i=0; i <= 101; i++) {
            if(isReady == false && i <= 100) {
                yield return new WaitForSeconds(0.2f);

            } else if (isReady == false && i > 100) {
                Debug.LogError("Could not load localization file in time");
                if (LocalizationFileReady != null) {
                    LocalizationFileReady.Invoke(false);
                }
            } else if(isReady == true && LocalizationFileReady != null) {
                LocalizationFileReady.Invoke(true);
                yield break;
            }
        }
    }
}
