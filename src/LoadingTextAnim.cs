/*
 * Shows a loading label whose localized text, fetched once in Start, is followed by a dot count
 * cycling through 0, 1, 2 and 3 every 0.2 seconds. StartLoader shows the parent and starts the
 * cycle, and StopLoader ends it and hides the parent.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadingTextAnim : MonoBehaviour
{
    public Text TextComp;
    public string Key;

    private string localizedText;

    private string dots;
    private int dotCount;

    private bool loaderPlaying;



    //Unity functions
    //****************************************************

    void Start()
    {      
        localizedText = LocalizationManager.instance.GetLocalizedValue(Key);
    }

    #region Animation
    public void StartLoader()
    {
        gameObject.transform.parent.gameObject.SetActive(true);

        loaderPlaying = true;
        dotCount = 0;
        // Resetting dotCount first makes every start begin with no dots.
        StartCoroutine("LoaderAnimation");
    }

    public void StopLoader()
    {
        loaderPlaying = false;
        // Clearing loaderPlaying ends the loop after its current wait, and deactivating the parent
        // also stops coroutines running on this object.
        gameObject.transform.parent.gameObject.SetActive(false);
    }

    public IEnumerator LoaderAnimation()
    {

        while (loaderPlaying)
        {
            switch (dotCount)
            {
                case 0:
                    dots = string.Empty;
                    break;
                case 1:
                    dots = ".";
                    break;
                case 2:
                    dots = "..";
                    break;
                case 3:
                    dots = "...";
                    break;
            }

            TextComp.text = localizedText + dots;

            // After three dots the count wraps back to zero: 0, 1, 2, 3, 0 and so on.
            if (dotCount == 3) dotCount = 0;
            else dotCount++;

            yield return new WaitForSeconds(0.2f);

        }
    }
    #endregion

    //Unity functions
    //****************************************************
    
}
