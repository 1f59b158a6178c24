/*
 * Offers a five-second chance to continue after a loss. LoadWindow resets state and plays the
 * intro, and the intro callback starts the countdown. Either a Continue press or the countdown
 * running out plays the outro. The outro callback then resumes play, by clearing the zone and
 * adding a row on GameManager (after an ad when adverts are on), or else opens the game-over
 * window. abortCountDown lets only the first of these choices count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class ContinueMaster : MonoBehaviour {

Text countDownText;
int countDownInt;
/// <summary>
/// Each ad wait allows 5 ticks of _yieldTime 0.5 s, so up to 2.5 s for initializing and 2.5 s more
/// for a ready video.
/// </summary>
int initTimeoutTicks = 5;
int showTimeoutTicks = 5;
bool countDownStarted;
/// <summary>
/// Set by ContinueGame and read when the outro ends, to choose between resuming and game over.
/// </summary>
bool continueGame;
bool abortCountDown;
float _yieldTime = 0.5f;


// Use this for initialization
void Start () {
// Child 2 is the countdown label. Children 1 and 3 are buttons that LoadWindow enables and the
// countdown disables.
countDownText = transform.GetChild(2).gameObject.GetComponent<Text> ();
}

public void LoadWindow () {
transform.GetChild (1).GetComponent<Button> ().interactable = true;
transform.GetChild (3).GetComponent<Button> ().interactable = true;
countDownStarted = false;
continueGame = false;
abortCountDown = false;
countDownInt = 5;
countDownText.text = countDownInt.ToString ();
// The countdown waits for the intro callback, so it does not tick while the window animates in.
WindowAnimController.IntroAnimCallback += StartCountDown;
GetComponent<WindowAnimController> ().Intro ();
}
void StartCountDown () {
countDownStarted = true;
// Removed at once, so a later intro callback does not start a second countdown.
WindowAnimController.IntroAnimCallback -= StartCountDown;
StartCoroutine ("CountDownSequence");
}
/// <summary>
/// Ignored before the intro finishes and after the window is left, so the buttons do nothing during
/// the animations and the countdown's end does nothing after a press.
/// </summary>
public void ContinueGame () {
if (countDownStarted && !abortCountDown) {
continueGame = true;
abortCountDown = true;
WindowAnimController.OutroAnimCallback += ExitContinueWindow;
GetComponent<WindowAnimController> ().Outro ();
}
}
void ExitContinueWindow () {
WindowAnimController.OutroAnimCallback -= ExitContinueWindow;
if (continueGame) {
if (SceneController.controller.AdvertisementOn) {
  StartCoroutine("ShowAdWhenReady");
} else {
  GameObject.FindWithTag ("GameController").GetComponent<GameManager> ().ClearZone ();
  GameObject.FindWithTag ("GameController").GetComponent<GameManager> ().NewRow ();
}
} else {
GameObject.FindWithTag ("WindowController").GetComponent<WindowController> ().GameOver.GetComponent<GameOverMaster> ().LoadWindow ();
}
}

IEnumerator ShowAdWhenReady () {

  // Every exit path below resumes play the same way, so no connection, no ad support or a timeout
  // only skips the ad.
  if(Application.internetReachability == NetworkReachability.NotReachable){
    Debug.LogWarning("No internet connection");
    GameObject.FindWithTag ("GameController").GetComponent<GameManager> ().ClearZone ();
    GameObject.FindWithTag ("GameController").GetComponent<GameManager> ().NewRow ();
    yield break;
  }
  int ticks = 0;

if (!Advertisement.isSupported) {
Debug.LogWarning("Unity Ads not supported");
GameObject.FindWithTag ("GameController").GetComponent<GameManager> ().ClearZone ();
GameObject.FindWithTag ("GameController").GetComponent<GameManager> ().NewRow ();
yield break;
}

while(!Advertisement.isInitialized) {
  if (ticks >= initTimeoutTicks) {
    Debug.LogWarning("Unity Ads failed to initialize in a timely manner.");
    GameObject.FindWithTag ("GameController").GetComponent<GameManager> ().ClearZone ();
    GameObject.FindWithTag ("GameController").GetComponent<GameManager> ().NewRow ();
      yield break;
  }
  ticks++;
  yield return new WaitForSeconds(_yieldTime);
}
Debug.Log("Unity Ads has finished initializing. Waiting for ads to be ready...");


  // ticks restarts at 0, so waiting for a ready "video" placement gets its own 2.5 s.
  ticks = 0;
while(!Advertisement.IsReady ("video")) {
  if (ticks >= showTimeoutTicks) {
    Debug.LogWarning("Unity Ads failed to be ready in a timely manner.");
    GameObject.FindWithTag ("GameController").GetComponent<GameManager> ().ClearZone ();
    GameObject.FindWithTag ("GameController").GetComponent<GameManager> ().NewRow ();
    yield break;
  }
  ticks++;
  yield return new WaitForSeconds(_yieldTime);
}

var options = new ShowOptions { resultCallback = HandleShowResult };
Advertisement.Show("video", options);
}

void HandleShowResult (ShowResult result) {
// Finished, skipped and failed ads all resume play alike; only the log differs.
switch (result) {
case ShowResult.Finished:
Debug.Log ("The ad was successfully shown.");
GameObject.FindWithTag ("GameController").GetComponent<GameManager>().ClearZone ();
GameObject.FindWithTag ("GameController").GetComponent<GameManager>().NewRow ();
break;
case ShowResult.Skipped:
Debug.Log ("The ad was skipped before reaching the end.");
GameObject.FindWithTag ("GameController").GetComponent<GameManager>().ClearZone ();
GameObject.FindWithTag ("GameController").GetComponent<GameManager>().NewRow ();
break;
case ShowResult.Failed:
Debug.LogError ("The ad failed to be shown.");
GameObject.FindWithTag ("GameController").GetComponent<GameManager>().ClearZone ();
GameObject.FindWithTag ("GameController").GetComponent<GameManager>().NewRow ();
break;
}
}
public void GoToGameOverWindow () {
if (countDownStarted && !abortCountDown) {
// Leaves continueGame false, so the outro callback opens the game-over window.
abortCountDown = true;
WindowAnimController.OutroAnimCallback += ExitContinueWindow;
GetComponent<WindowAnimController> ().Outro ();
}
}
public IEnumerator CountDownSequence () {
// Trace: countDownInt goes 5, 4, 3, 2, 1, 0, one second apart. On the fifth pass it reaches 0, the
// buttons lock, one more second passes and the window heads to game over, about six seconds after
// the intro ends.
for (int i = 0; i < 5; i++) {
if (abortCountDown) {
yield break;
} else {
yield return new WaitForSeconds (1);
countDownInt -= 1;
countDownText.text = countDownInt.ToString ();
}
if (countDownInt == 0) {
transform.GetChild (1).GetComponent<Button> ().interactable = false;
transform.GetChild (3).GetComponent<Button> ().interactable = false;
yield return new WaitForSeconds (1);
GoToGameOverWindow ();
}
}
}
}
