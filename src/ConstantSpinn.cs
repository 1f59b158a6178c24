using UnityEngine;

/// <summary>
/// Turns its object about z at a constant speed, in degrees per second.
/// </summary>
public class ConstantSpinn : MonoBehaviour {

	public float speed = 90f;

	// Update is called once per frame
	void Update () {
		transform.Rotate(0, 0, speed * Time.deltaTime);
	}
}
