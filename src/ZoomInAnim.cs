/*
 * Pops an object in by scaling it. Seconds mode lerps to 1.2 over the set duration. With bounce
 * on, it then lerps to 0.8 and to 1.0 in 0.2 seconds each, and steps counts these phases. Speed
 * mode moves toward 1.2 at a fixed rate with no bounce.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZoomInAnim : MonoBehaviour {

    public float speed = 1.0f;
    public float seconds = 0.4f;

    public Vector3 zoomOverShoot = new Vector3(1.2f, 1.2f, 1.2f);
    public Vector3 zoomUnderShoot = new Vector3(0.8f, 0.8f, 0.8f);

    public Vector3 zoomFinal = new Vector3(1.0f, 1.0f, 1.0f);

    int steps = 0;
    bool bounce = true;

    public void ZoomInStart(bool _bounce, string _durationUnit) {

        bounce = _bounce;
        // Resetting steps lets a new call repeat the full bounce sequence.
        steps = 0;

        if (_durationUnit == "speed") {
            StartCoroutine(ZoomOverSpeed(transform, zoomOverShoot, speed));
        } else {
            StartCoroutine(ZoomOverSeconds(transform, zoomOverShoot, seconds));
        }
    }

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
            // The loop ends before t reaches 1, so the assignment after it sets the exact target.
            _objectToZoom.localScale = Vector3.Lerp(startingPos, _end, (elapsedTime / _seconds));
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        _objectToZoom.localScale = _end;

        // With the default 0.4 seconds, the sequence runs 1.2, 0.8, then 1.0, for 0.8 seconds in
        // all. A third finish has steps at 2 and starts nothing.
        if (bounce) {

            if (steps == 0) {

                steps++;
                StartCoroutine(ZoomOverSeconds(transform, zoomUnderShoot, 0.2f));

            } else if (steps == 1) {
                
                steps++;
                StartCoroutine(ZoomOverSeconds(transform, zoomFinal, 0.2f));
            }
        }
    }
}
