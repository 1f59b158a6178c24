/*
 * Queues treasure info requests and shows the first entry, zooming it in from the canvas point
 * under its world position. Exiting a window opened in game zooms it out to TreasureButton and
 * waits for WindowZoom's static AnimationCallback. TreasureWindowExited then either drops the
 * shown entry and loads the next one, or clears the queue and unpauses the GameManager. A window
 * not opened in game clears the queue at once and zooms back to its start point without the
 * callback.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TreasureInfoMaster : MonoBehaviour {

    public Text Title;
    public Image Image;
    public Text Information;

    //Should animate from this object.
    public RectTransform TreasureButton;

    // A reference to the parent/canvas rect
    public RectTransform CanvasRect;

    private Vector3 myRectStartPos;

    private List<InfoWindows> infoWindows = new List<InfoWindows> ();

    private bool openedInGame;

    public void LoadWindow(string name, string title, string info, bool imCalledFromInGame, Vector3 position, bool rank) {

        infoWindows.Add(new InfoWindows(name, title, info, imCalledFromInGame, position, rank));
        // Always shows entry 0. A request added while a window is open waits until
        // TreasureWindowExited removes the one before it.
        DoLoadWindow();
    }

    //Loads window
    private void DoLoadWindow() {

        openedInGame = infoWindows[0].WinImCalledFromInGame;

        Vector3 position = infoWindows[0].WinPosition;

        // The offset based on the middle of the screen
        Vector2 _offset = new Vector2(CanvasRect.sizeDelta.x / 2f, CanvasRect.sizeDelta.y / 2f);

        // Convert the World position to a Viewport position
        Vector2 _viewportPosition = Camera.main.WorldToViewportPoint(position);

        // Get the actual local position using the ViewPort position multiplied by the Rects size
        Vector2 _actualPosition = new Vector2(_viewportPosition.x * CanvasRect.sizeDelta.x, _viewportPosition.y * CanvasRect.sizeDelta.y);

        // Example: viewport (0.75, 0.5) on an 800x600 canvas gives (600, 300), minus the half-size
        // (400, 300), so the start point is (200, 0).
        Vector2 _centeredPos = _actualPosition - _offset;
        myRectStartPos = new Vector3(_centeredPos.x, _centeredPos.y, 0);

        Title.text = infoWindows[0].WinTitle;
        // The sprite key is "Image" plus the request name, so the dictionary must hold that key.
        Image.sprite = ChangeQuality.SpriteDictionary["Image" + infoWindows[0].WinName];
        Information.text = infoWindows[0].WinInfo;

        GetComponent<WindowZoom>().StartZoomIn(myRectStartPos,false);
    }

    public void ExitTreasureInfoWindow() {

        if(openedInGame == true) {

            // Subscribed just before the zoom-out so TreasureWindowExited runs when it completes.
            // TreasureWindowExited unsubscribes itself.
            WindowZoom.AnimationCallback += TreasureWindowExited;
            GetComponent<WindowZoom>().StartZoomOut(TreasureButton.position);

        } else {

            infoWindows.Clear();
            GetComponent<WindowZoom>().StartZoomOut(myRectStartPos);
        }
    }

    public void TreasureWindowExited() {

        WindowZoom.AnimationCallback -= TreasureWindowExited;

        // More than one entry means another request waits behind the shown one.
        if(infoWindows.Count > 1) {
            
            //Start another one.
            infoWindows.RemoveAt(0);
            DoLoadWindow();

        }else {

            Debug.Log("Windows In List: " + infoWindows.Count);
            infoWindows.Clear();

            if (openedInGame == true) {
                GameObject.FindWithTag("GameController").GetComponent<GameManager>().UnPauseGame();
            }
        }
    }
}

/// <summary>
/// One queued request. Its fields match the LoadWindow parameters.
/// </summary>
public class InfoWindows {

    public string WinName;
    public string WinTitle;
    public string WinInfo;
    public bool WinImCalledFromInGame;
    public Vector3 WinPosition;
    public bool WinRank;

    public InfoWindows(string _winName, string _winTitle, string _winInfo, bool _winImCalledFromInGame, Vector3 _position, bool _winRank) {

        WinName = _winName;
        WinTitle = _winTitle;
        WinInfo = _winInfo;
        WinImCalledFromInGame = _winImCalledFromInGame;
        WinPosition = _position;
        WinRank = _winRank;
    }
}
