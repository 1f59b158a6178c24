using UnityEngine;

public class GameGridData : MonoBehaviour {

    // The x position of each column where a new row spawns. GameManager fills one column per
    // deck slot, so there are at most nine.
    public float[] gridRow = new float[] { -2.4f, -1.8f, -1.2f, -0.6f, 0f, 0.6f, 1.2f, 1.8f, 2.4f };
}
