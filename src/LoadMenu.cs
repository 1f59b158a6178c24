/*
 * Preloads texture resources on start, then after a two-second countdown starts loading the "Menu"
 * scene asynchronously. The delay flag makes sure that load is requested only once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadMenu : MonoBehaviour {
    //Scene manager.

    float delayBeforeLoad = 2f;
    bool delay = true;

    void Start() {
        // Build the textures in to memory.
        ChangeQuality.LoadTextureResources();

    }

    void Update () {

        delayBeforeLoad -= Time.deltaTime;

        if (delayBeforeLoad <= 0 && delay) {
            delay = false;
            LoadTheMenu();
        }
    }

    void LoadTheMenu() {
        SceneManager.LoadSceneAsync("Menu");
    }
}
