/*
 * Fades a sprite out over two seconds, waits a random 1 to 3 seconds, then fades it back in, and
 * repeats. Each frame it sets the color to white with the current alpha, which replaces any tint.
 */
using UnityEngine;
using System;

public class WaveFade : MonoBehaviour {

    SpriteRenderer sprite;

    //Time variables.
    float fadeSpeed;
    float fadeTime = 2.0f;
    float lowRandomFadeTime = 1.0f;
    float highRandomFadeTime = 3.0f;

    float randomDelayFadeIn;

    float alphaValue;

    bool fadeAway = true;

	// Use this for initialization
	void Start () {
        sprite = GetComponent<SpriteRenderer>();

        alphaValue = sprite.color.a;

        // Alpha changes by 0.5 per second, so going from 1 to 0 takes 2 seconds.
        fadeSpeed = 1 / fadeTime;

        randomDelayFadeIn = UnityEngine.Random.Range(lowRandomFadeTime, highRandomFadeTime);
	}
	
	// Update is called once per frame
	void Update () {

        if (fadeAway) {

            alphaValue -= Time.deltaTime * fadeSpeed;
            sprite.color = new Color (1.0F, 1.0F, 1.0F, alphaValue);

            if (alphaValue <= 0) {

                // A new wait is drawn at every fade-out, so each pause can differ.
                randomDelayFadeIn = UnityEngine.Random.Range(lowRandomFadeTime, highRandomFadeTime);
                fadeAway = false;
            }
        } else {

            randomDelayFadeIn -= Time.deltaTime;

            if (randomDelayFadeIn <= 0) {

                alphaValue += Time.deltaTime * fadeSpeed;
                sprite.color = new Color (1.0F, 1.0F, 1.0F, alphaValue);

                if (alphaValue >= 1) {
                    fadeAway = true;
                }
            }

        }
		
	}
}
