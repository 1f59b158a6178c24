using System.Collections;
using UnityEngine;

public class SlideAnim : MonoBehaviour {

    public float speed = 3000.0f;
    // How far off screen the object waits: below its place, or to the right of it.
    public float distance = 1500.0f;

    Vector2 place;
    bool placeKnown;

    /// <summary>
    /// Slides the object in from off screen to its place, or from its place out. Vertical slides
    /// come from below, horizontal ones from the right.
    /// </summary>
    public void StartSlide(string _durationUnit, bool _vertical, float _seconds, bool _slideIn) {

        RectTransform rect = GetComponent<RectTransform>();

        // The place is where the object stands before its first slide.
        if (!placeKnown) {
            place = rect.anchoredPosition;
            placeKnown = true;
        }

        Vector2 offScreen = _vertical ? place + new Vector2(0, -distance) : place + new Vector2(distance, 0);
        Vector2 start = _slideIn ? offScreen : place;
        Vector2 end = _slideIn ? place : offScreen;

        if (_durationUnit == "speed") {
            rect.anchoredPosition = start;
            StartCoroutine(SlideOverSpeed(rect, end, speed));
        } else {
            StartCoroutine(SlideOverSeconds(rect, start, end, _seconds));
        }
    }

    public IEnumerator SlideOverSpeed(RectTransform _rect, Vector2 _end, float _speed) {
        while (_rect.anchoredPosition != _end) {

            _rect.anchoredPosition = Vector2.MoveTowards(_rect.anchoredPosition, _end, _speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }
    }

    public IEnumerator SlideOverSeconds(RectTransform _rect, Vector2 _start, Vector2 _end, float _seconds) {

        float elapsedTime = 0.0f;

        while (elapsedTime < _seconds) {
            _rect.anchoredPosition = Vector3.Lerp(_start, _end, (elapsedTime / _seconds));
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // Snaps to the exact place because the last Lerp fraction is below 1.
        _rect.anchoredPosition = _end;
    }
}
