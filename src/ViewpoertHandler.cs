using UnityEngine;

/// <summary>
/// Adjusts Viewport resolution for other device to be displayed in different Aspect or size
/// </summary>
public class ViewpoertHandler : MonoBehaviour
{
	private string device = string.Empty;
	void Awake()
	{
		this.AdjustScreenResolutio();
	}

	public string GetDeviceBasedOnAspectRatio()
	{
		return device;
	}

	private void AdjustScreenResolutio()
	{
        Debug.Log("Aspect ratio cam: " + Camera.main.aspect);

        // Width over height of 0.5 or less means a tall narrow screen, which gets a larger
        // orthographic size; other screens keep the default and device stays empty.
        if (Camera.main.aspect <= 0.5) {
            Debug.Log("Aspect ratio changed");

            Camera.main.orthographicSize = 8.17f;
            device = "iPhoneX";
        }
	}
}
