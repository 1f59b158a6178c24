/*
 * Animates a window's transform with coroutines that lerp local position and scale together. A
 * zoom-in moves from a given start position to the origin while growing to zoomOverShoot and, if
 * bouncing, chains two 0.2-second follow-ups to zoomUnderShoot and then zoomFinal. The bounce flag
 * and steps counter set by StartZoomIn are shared across those chained runs. A zoom-out shrinks to
 * zero scale and then raises the static AnimationCallback.
 */
using UnityEngine;
using System.Collections;

public class WindowZoom : MonoBehaviour {
    public delegate void CallbackWindowZoomOutComplete();
    public static event CallbackWindowZoomOutComplete AnimationCallback;
    
    public float seconds = 0.4f;
    public Vector3 zoomOverShoot = new Vector3(1.2f, 1.2f, 1.2f);
    public Vector3 zoomUnderShoot = new Vector3(0.8f, 0.8f, 0.8f);
    public Vector3 zoomFinal = new Vector3(1f, 1f, 1f);

    private bool bounce;
    /// <summary>
    /// Counts bounce phases already started, so each chained run picks the next target; StartZoomIn
    /// resets it to 0.
    /// </summary>
    private int steps;

    public void StartZoomIn(Vector3 _startPos, bool _bounce) {
        bounce = _bounce;
        steps = 0;
        StartCoroutine(ZoomOverSeconds(transform, _startPos, new Vector3(0, 0, 0), zoomOverShoot, seconds));
    }
    public IEnumerator ZoomOverSeconds(Transform _object, Vector3 _startPos, Vector3 _endPos, Vector3 _endScale, float _seconds) {
        float _elapsedTime = 0;
        Vector3 _startingScale = _object.localScale;
        Vector3 _startingPos = _startPos;

        // The lerp factor is elapsed time over duration, so with seconds 0.4 and a 0.02 frame time
        // the transform moves about 5% per frame.
        while(_elapsedTime < _seconds) {
            _object.localPosition = Vector3.Lerp(_startingPos, _endPos, (_elapsedTime / _seconds));
            _object.localScale = Vector3.Lerp(_startingScale, _endScale, (_elapsedTime / _seconds));
            _elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // The loop stops just short of a factor of 1, so the exact end values are set here.
        // Chained runs start at _endPos and so only rescale; steps reaching 2 ends the chain.
        _object.localPosition = _endPos;
        _object.localScale = _endScale;
        
        // zoom under shoot
        if(bounce && steps == 0) {
            steps++;
            StartCoroutine(ZoomOverSeconds(transform, _endPos, _endPos, zoomUnderShoot, 0.2f));
        // zoom to final scale
        } else if(bounce && steps == 1) {
            steps++;
            StartCoroutine(ZoomOverSeconds(transform, _endPos, _endPos, zoomFinal, 0.2f));
        }
    }
    public void StartZoomOut(Vector3 _endPos) {
        StartCoroutine(ZoomOverSeconds(transform, _endPos, new Vector3(0, 0, 0), seconds));
    }
    public IEnumerator ZoomOverSeconds(Transform _object, Vector3 _endPos, Vector3 _endScale, float _seconds) {
        float _elapsedTime = 0;
        Vector3 _startingScale = _object.localScale;
        Vector3 _startingPos = _object.localPosition;
        
        while(_elapsedTime < _seconds) {
            _object.localPosition = Vector3.Lerp(_startingPos, _endPos, (_elapsedTime / _seconds));
            _object.localScale = Vector3.Lerp(_startingScale, _endScale, (_elapsedTime / _seconds));
            _elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        _object.localPosition = _endPos;
        _object.localScale = _endScale;

        // The event is static, so every subscriber hears any instance's zoom-out. The zoom-in
        // overload never raises it.
        if(AnimationCallback != null) {
            AnimationCallback();
        }
    }
}
