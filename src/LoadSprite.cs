/*
 * At Start, replaces the SpriteRenderer's sprite with the ChangeQuality.SpriteDictionary entry
 * keyed by SpriteName.
 */
using UnityEngine;

public class LoadSprite : MonoBehaviour
{
    public string SpriteName;

    //Unity functions
    //****************************************************

    void Start()
    {
        SpriteRenderer mySprite = GetComponent<SpriteRenderer>();
        mySprite.sprite = ChangeQuality.SpriteDictionary[SpriteName];
    }

    //Unity functions
    //****************************************************

}
