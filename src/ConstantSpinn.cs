using UnityEngine;

/// <summary>
/// Update is empty, so this component has no effect as shown.
/// </summary>
public class ConstantSpinn : MonoBehaviour {

	// Update is called once per frame
	void Update () {
	}
}
