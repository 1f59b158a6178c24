/*
 * Shrinks an object to zero scale, either at a fixed rate or over a set time. In seconds mode, it
 * then raises the static AnimationCallback event. The event is static, so every subscriber hears a
 * finish from any instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZoomOutAnim : MonoBehaviour {

    public delegate void CallbackZoomOutComplete();
    public static event CallbackZoomOutComplete AnimationCallback;

    float speed = 1.0f;
    float seconds = 0.4f;

    public void ZoomOutStart(string _durationUnit) {

        if (_durationUnit == "speed") {
            StartCoroutine(ZoomOverSpeed(transform, new Vector3(0, 0, 0), speed));
        } else {
            StartCoroutine(ZoomOverSeconds(transform, new Vector3(0, 0, 0), seconds));
        }
    }

    /// <summary>
    /// Speed mode ends without raising AnimationCallback.
    /// </summary>
    public IEnumerator ZoomOverSpeed(Transform _objectToZoom, Vector3 _end, float _speed) {
        while (_objectToZoom.localScale != _end) {

            _objectToZoom.localScale = Vector3.MoveTowards(_objectToZoom.localScale, _end, _speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator ZoomOverSeconds(Transform _objectToZoom, Vector3 _end, float _seconds) {

        float elapsedTime = 0.0f;
        Vector3 startingPos = _objectToZoom.localScale;

        while (elapsedTime < _seconds) {
            _objectToZoom.localScale = Vector3.Lerp(startingPos, _end, (elapsedTime / _seconds));
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // The loop stops before t reaches 1, so this sets the exact zero scale.
        _objectToZoom.localScale = _end;

        // The null check skips the call when there are no subscribers.
        if (AnimationCallback != null) {
            AnimationCallback();
        }
    }
}
