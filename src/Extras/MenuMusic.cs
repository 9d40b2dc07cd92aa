/*
 * Plays the menu clip through the shared AudioManager on start, and stops the music whenever the
 * loading screen reports a scene change.
 */
using WelbeVel;
using WelbeVel.Menus;
using UnityEngine;

public class MenuMusic : MonoBehaviour {

	public AudioClip menuSound;

	private void Start(){
		LoadingScreen.instance.onSceneChanged += onSceneChanged;
		AudioManager.instance.PlayMusic( menuSound , 1);
	}

	private void OnDisable(){
		LoadingScreen.instance.onSceneChanged -= onSceneChanged;
	}

	private void onSceneChanged(string sceneName){
		AudioManager.instance.StopMusic();
	}
}
