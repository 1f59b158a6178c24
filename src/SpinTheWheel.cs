/*
 * Runs a prize wheel. WheelAction switches between StartWheel and StopWheel. StartWheel charges
 * 3000 coins unless the scene controller grants a free spin, and StopWheel begins slowing the
 * wheel. Update speeds up or slows down the wheel each frame by a random step chosen for each
 * spin, then rotates it. Once speed drops below zero, the nearest angle in prizePoints is chosen
 * and SetToWonItem eases the wheel there. CollectPrize then grants the matching reward, ends
 * free-spin mode and saves. The button is disabled while spinning and shows its price label again
 * after BackFromWinningWindow.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpinTheWheel : MonoBehaviour {

    /// <summary>
    /// speed is the turn rate in degrees per second passed to transform.Rotate. increments is the
    /// change applied each frame, drawn again at every start and stop.
    /// </summary>
    private float speed, increments;
    private bool spin;

    public GameObject TheButton;
    public GameObject Coins;

    /// <summary>
    /// Position in prizePoints of the prize to award. 1000 means no result yet and falls to the
    /// default branch in CollectPrize.
    /// </summary>
    private int winIndex;
    public GameObject WinningWindow;

    /// <summary>
    /// Wheel angles in degrees, one per segment. The array position becomes winIndex, so this order
    /// must match the CollectPrize cases.
    /// </summary>
    float[] prizePoints = new float[] {203.2f, 247.9f, 292.2f, 337.3f, 22.772f, 67.1f, 112.4f, 157.5f};

    void Start() {

        // In free-spin mode, child 1 of the button is hidden and child 0 is relabeled once
        // localization is ready.
        if (SceneController.controller.RouletWheel) {
            StartCoroutine("GetLocalizationData");

            TheButton.transform.GetChild(1).gameObject.SetActive(false);

        }
        
    }

    IEnumerator GetLocalizationData() {

        for (int i = 0; i <= 10; i++) {

            if (LocalizationManager.instance.GetIsReady() == false) {
                yield return new WaitForSeconds(1);
                i++;
            } else {
                TheButton.transform.GetChild(0).gameObject.GetComponent<Text>().text = LocalizationManager.instance.GetLocalizedValue("title_free_spin");
            }
        }
    }

    public void WheelAction() {

        if (spin) {
            StopWheel();
        } else {
            StartWheel();
        }
    }

    void StartWheel() {

        if (!SceneController.controller.RouletWheel) {
            // Needs at least 3000 coins; with fewer the shop opens instead.
            if (SceneController.controller.MyCoins >= 3000) {
                winIndex = 1000;
                // Speeds up by 2 to 3 per frame. At 2.5 from rest, speed reaches 250 after 100
                // frames, still passes the <= 250 test and ends at 252.5.
                increments = UnityEngine.Random.Range(2f, 3f);
                spin = true;

                // Coins are taken and the display is refreshed as the spin starts.
                SceneController.controller.MyCoins -= 3000;
                Coins.GetComponent<MyCoins>().UpdateCoins();

                TheButton.GetComponent<Button>().interactable = false;

                // Stop can only be pressed after two seconds of spin-up.
                StartCoroutine("ActivateButtonAgain");
            } else {

                //Load shop.
                WindowController.instance.Shop.GetComponent<ShopMaster>().LoadShopList();
            }
            
        } else {

            winIndex = 1000;

            increments = UnityEngine.Random.Range(2f, 3f);
            spin = true;

            TheButton.GetComponent<Button>().interactable = false;

            StartCoroutine("ActivateButtonAgain");
        }
    }

    void StopWheel() {

        TheButton.GetComponent<Button>().interactable = false;

        // Slows by 1 to 3 per frame. From 252.5 at 1.5 per frame, speed first goes below zero on
        // frame 169.
        increments = UnityEngine.Random.Range(1f, 3f);
        spin = false;
    }

    void Update() {

        // spinning up
        if (spin && speed <= 250) {
            speed += increments;
        }

        // spinning down
        else if (!spin && speed > 0) {
            speed -= increments;
        }

        // stopped.
        else if (!spin && speed < 0) {
            // Speed only goes negative on the frame the slowdown passes zero. Setting it to 0
            // means none of the three branches matches again, so this runs once per stop.
            speed = 0;
            var angle = GetComponent<RectTransform>().eulerAngles.z;
            int closestIndex = 1000;
            float closestDifference = 1000;

            for (int i = 0; i < prizePoints.Length; i++) {
                // Uses the plain difference to the current z angle. At 30 degrees the gaps to
                // 22.772 and 67.1 are 7.2 and 37.1, so index 4 wins.
                if (Mathf.Abs(prizePoints[i] - angle) < closestDifference) {
                    closestDifference = Mathf.Abs(prizePoints[i] - angle);
                    closestIndex = i;
                }
            }

            winIndex = closestIndex;

            // Turns to the exact segment angle at 20 degrees per second. The prize is granted only
            // after that coroutine ends.
            StartCoroutine(SetToWonItem(new Vector3(0, 0, prizePoints[closestIndex]), 20));
        }

        // Also runs during the snap, but speed is 0 then, so no extra turn is added.
        transform.Rotate(0, 0, speed * Time.deltaTime);
    }

    public IEnumerator ActivateButtonAgain() {

        yield return new WaitForSeconds(2);
        TheButton.transform.GetChild(1).gameObject.SetActive(false);

        TheButton.transform.GetChild(0).gameObject.GetComponent<Text>().text = LocalizationManager.instance.GetLocalizedValue("title_stop");

        // Enables Stop. StopWheel disables the button again until BackFromWinningWindow.
        TheButton.GetComponent<Button>().interactable = true;
    }

    public void ActivateButton() {
        // Restores the paid-spin label and child 1 of the button.
        TheButton.transform.GetChild(0).gameObject.GetComponent<Text>().text = "3000    ";
        TheButton.transform.GetChild(1).gameObject.SetActive(true);
        TheButton.GetComponent<Button>().interactable = true;
    }

    public IEnumerator SetToWonItem(Vector3 _end, float _speed) {

        // Exits once the angles are within 0.01 degrees of the target, as an angle read back from
        // the stored rotation may be slightly off; MoveTowards lands on the target once within one
        // step.
        while ((transform.GetComponent<RectTransform>().eulerAngles - _end).magnitude > 0.01f) {

            GetComponent<RectTransform>().eulerAngles = Vector3.MoveTowards(GetComponent<RectTransform>().eulerAngles, _end, _speed * Time.deltaTime);
            yield return new WaitForEndOfFrame();
        }

        //Congratulate.
        CollectPrize();
    }

    public void CollectPrize() {

        GetComponent<AudioSource>().Play();

        // Each case adds its reward to the SceneController counters and opens the matching
        // SpinWheelWinning view. Coin rewards also refresh the coin display.
        switch (winIndex) {
            case 0:

                SceneController.controller.Squids ++;
                SceneController.controller.LuckyCoin ++;
                SceneController.controller.BombUpgrades ++;

                SceneController.controller.MyCoins += 3000;
                Coins.GetComponent<MyCoins>().UpdateCoins();

                //Open window to tell the player what s/he has won.
                WinningWindow.GetComponent<SpinWheelWinning>().WinSuperChest();

                break;

            case 1:

                SceneController.controller.LuckyCoin += 2;

                //Open window to tell the player what s/he has won.
                WinningWindow.GetComponent<SpinWheelWinning>().WinDoubleAim();

                break;

            case 2:

                SceneController.controller.BombUpgrades ++;

                //Open window to tell the player what s/he has won.
                WinningWindow.GetComponent<SpinWheelWinning>().WinSingleBomb();

                break;

            case 3:

                SceneController.controller.Squids += 2;

                WinningWindow.GetComponent<SpinWheelWinning>().WinDoubleSquid();
                break;

            case 4:

                SceneController.controller.LuckyCoin ++;

                WinningWindow.GetComponent<SpinWheelWinning>().WinSingleAim();
                break;

            case 5:

                //3 000 Coins
                SceneController.controller.MyCoins += 3000;
                Coins.GetComponent<MyCoins>().UpdateCoins();

                //Open window to tell the player what s/he has won.
                WinningWindow.GetComponent<SpinWheelWinning>().WinCoins();

                break;

            case 6:

                //1 squid
                SceneController.controller.Squids ++;

                WinningWindow.GetComponent<SpinWheelWinning>().WinSingleSquid();
                break;

            case 7:

                SceneController.controller.BombUpgrades += 2;

                WinningWindow.GetComponent<SpinWheelWinning>().WinDoubleBomb();
                break;

            default:
                Debug.LogError("WinIndex is out of range!!");
                break;
        }

        // Any outcome ends free-spin mode, so the next StartWheel charges 3000 coins.
        if (SceneController.controller.RouletWheel) {
            SceneController.controller.RouletWheel = false;
        }

        //Save Data
        SceneController.controller.SaveData();

    } //Collect Prize Method

    public void BackFromWinningWindow() {

        ActivateButton();
    }
}
