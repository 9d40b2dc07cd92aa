/*
 * Drives the startup screen through three states: show the logo for logoTime seconds, then load
 * scene 1 in the background, then activate it. The optional slider fills to 0.6 during the logo
 * and from 0.6 to 1 while the scene loads.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Analytics;
using UnityEngine.UI;
using WelbeVel;

public class Initialization : MonoBehaviour {
  public float logoTime;
  public Slider slider;
  float loadCounter;
  AsyncOperation async;

  public UnityEvent onAuthenticate;

  public enum State {
    ShowLogo = 0,
    LoadScene,
    StartScene
  }
  StateMachine<State> state;

  void Awake() {
    state = new StateMachine<State>(this);
  }

  void Update() {
    state.Update();
  }

  void Start() {
    state.SetState(State.ShowLogo);
    AnalyticsManager.instance.CreateScreen("Game Started Up");
  }

  void Update_ShowLogo() {
    loadCounter += Time.deltaTime;
    if(slider != null) {
      slider.value = (loadCounter / (logoTime)) * 0.6f;
    }
    if(loadCounter > logoTime) {
      state.SetState(State.LoadScene);
    }
  }

  void Begin_LoadScene() {
    // The sign-in result only raises onAuthenticate on success, and loading starts without waiting
    // for it.
    Social.localUser.Authenticate((b) => {
      if(b) {
        onAuthenticate.Invoke();
      }
    });
    async = SceneManager.LoadSceneAsync(1);
    // Holding activation keeps the loaded scene out until StartScene; Unity's progress then stops
    // at 0.9, so the loop waits for 0.85.
    async.allowSceneActivation = false;
    StartCoroutine(LoadSceneByIndex());
  }


  IEnumerator LoadSceneByIndex() {
    while(async.progress < 0.85f) {
      // Maps load progress onto the rest of the bar; for example, 0.5 gives 0.8.
      var progress = 0.6f + async.progress * 0.4f;
      if(slider != null) {
        slider.value = progress;
      }
      yield return null;
    }
    state.SetState(State.StartScene);
  }

  void Begin_StartScene() {
    if(slider != null) {
      slider.value = 1;
    }
    async.allowSceneActivation = true;
  }
}
