// The player's and the physics engine's part in the example host: simulated time, clicks, the
// pointer, and the ball's contacts, which a Unity physics step would deliver.
using System;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Play {

    public const float Frame = 1f / 30f;

    /// <summary>A fresh engine with the scenes registered, loading the first scene.</summary>
    public static void Boot() {
        Host.Reset();
        Scenes.Register();
        SceneManager.LoadScene("Loading");
        Host.RunFrames(1, Frame);
    }

    /// <summary>From the loading scene to the menu.</summary>
    public static void ToMenu() {
        Boot();
        Seconds(2.5f);
    }

    public static void Seconds(float seconds) {
        Host.RunFrames((int)Math.Ceiling(seconds / Frame), Frame);
    }

    /// <summary>Clicks the button or toggle at the path; false when the click does not reach it.</summary>
    public static bool Click(string path) {
        GameObject control = GameObject.Find(path);
        if (control == null) {
            return false;
        }
        Button button = control.GetComponent<Button>();
        return button != null ? button.Click() : control.GetComponent<Toggle>().Click();
    }

    /// <summary>The texts a window shows, in order.</summary>
    public static string Shows(GameObject window) {
        StringBuilder shown = new StringBuilder();
        void Walk(Transform t) {
            if (!t.gameObject.activeSelf) {
                return;
            }
            Text text = t.GetComponent<Text>();
            if (text != null && text.text != "") {
                shown.Append(shown.Length > 0 ? " | " : "").Append(text.text);
            }
            for (int i = 0; i < t.childCount; i++) {
                Walk(t.GetChild(i));
            }
        }
        Walk(window.transform);
        return shown.ToString();
    }

    /// <summary>A window is on screen once its first part has zoomed in.</summary>
    public static bool Showing(GameObject window) {
        return window.activeInHierarchy && window.GetComponent<WindowAnimController>().IntroOrder[0].transform.localScale.x > 0.9f;
    }

    /// <summary>The screen point where the camera shows a world point.</summary>
    public static Vector3 OnScreen(float x, float y) {
        Vector3 viewport = Camera.main.WorldToViewportPoint(new Vector3(x, y, 0));
        return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, 0);
    }

    /// <summary>Presses and releases the pointer at a world point above the ball.</summary>
    public static void Shoot(float x) {
        Vector3 screen = OnScreen(x, 3);
        Input.Press(screen);
        Host.RunFrames(3, Frame);
        Input.Release(screen);
        Host.RunFrames(1, Frame);
    }

    /// <summary>Both sides of a contact get OnCollisionEnter2D.</summary>
    public static void Contact(GameObject mover, GameObject other) {
        Vector2 velocity = mover.GetComponent<Rigidbody2D>().velocity;
        mover.SendMessage("OnCollisionEnter2D", new Collision2D(other, velocity));
        other.SendMessage("OnCollisionEnter2D", new Collision2D(mover, velocity * -1));
    }

    /// <summary>The lowest square still standing, or null.</summary>
    public static GameObject LowestSquare() {
        GameObject lowest = null;
        foreach (GameObject square in Squares()) {
            if (lowest == null || square.transform.position.y < lowest.transform.position.y) {
                lowest = square;
            }
        }
        return lowest;
    }

    /// <summary>The squares on the field that can still be hit.</summary>
    public static GameObject[] Squares() {
        Transform field = GameObject.FindWithTag("GameField").transform;
        System.Collections.Generic.List<GameObject> squares = new System.Collections.Generic.List<GameObject>();
        for (int i = 0; i < field.childCount; i++) {
            BoxCollider2D box = field.GetChild(i).GetComponent<BoxCollider2D>();
            if (box != null && box.enabled) {
                squares.Add(box.gameObject);
            }
        }
        return squares.ToArray();
    }

    /// <summary>The ball lands in the sand, then, a moment later, every squid ball.</summary>
    public static void Land() {
        GameObject bottom = GameObject.FindWithTag("Bottom");
        Contact(GameObject.FindWithTag("Player"), bottom);
        Host.RunFrames(2, Frame);
        foreach (GameObject squidBall in GameObject.FindGameObjectsWithTag("SquidBall")) {
            Contact(squidBall, bottom);
        }
    }
}
