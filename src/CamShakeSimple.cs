/*
 * Shakes the main camera for 0.3 seconds after each 2D collision of this object, with strength
 * scaled by impact speed.
 */
using UnityEngine;

public class CamShakeSimple : MonoBehaviour {

  private float shakeAmt;

  private Camera mainCamera;
  private Vector3 originalCameraPosition = new Vector3 (0, 0, -10);
  // Use this for initialization
  void Start () {
    mainCamera = Camera.main;
  }

  void OnCollisionEnter2D (Collision2D coll) {
    shakeAmt = coll.relativeVelocity.magnitude * 0.0025f;
    InvokeRepeating ("CameraShake", 0f, 0.01f);
    Invoke ("StopShaking", 0.3f);
  }

  void CameraShake () {
    if (shakeAmt > 0) {
      // An impact speed of 40 gives shakeAmt 0.1, so each tick moves x and y by one shared random
      // amount between -0.1 and 0.1.
      float quakeAmt = Random.value * shakeAmt * 2 - shakeAmt;
      Vector3 cameraPosition = mainCamera.transform.position;
      cameraPosition.y += quakeAmt;
      cameraPosition.x += quakeAmt;
      mainCamera.transform.position = cameraPosition;
    }
  }

  void StopShaking () {
    CancelInvoke ("CameraShake");
    // Restores the fixed (0, 0, -10), not the position the camera had before the shake.
    mainCamera.transform.position= originalCameraPosition;
  }
}
