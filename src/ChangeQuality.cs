using System.Collections.Generic;
using UnityEngine;

public class ChangeQuality : MonoBehaviour {

    // Every sprite the windows and squares look up by name, loaded once at start.
    public static Dictionary<string, Sprite> SpriteDictionary = new Dictionary<string, Sprite>();

    public static void LoadTextureResources() {

        // All sprites in the Resources folder Sprites, keyed by the sprite's name.
        foreach (Sprite sprite in Resources.LoadAll<Sprite>("Sprites")) {
            SpriteDictionary[sprite.name] = sprite;
        }
    }
}
