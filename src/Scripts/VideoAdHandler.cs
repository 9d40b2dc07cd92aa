/*
 * Shows a rewarded video ad and runs the caller's callback only when the player watches it to the
 * end.
 */
using WelbeVel;
using WelbeVel.Menus;
using UnityEngine.Advertisements;


public class VideoAdHandler : WelbeVel.Singleton<VideoAdHandler> {

	private const string ZONE_ID = "rewardedVideo";

	private System.Action callBack;

	public bool IsReady() {
		return Advertisement.IsReady();
	}

	public void ShowAdvertisement(System.Action cb) {
		callBack = cb;
		ShowOptions options = new ShowOptions { resultCallback = OnVideoCompleted };
		Advertisement.Show(ZONE_ID, options);
	}

	private void OnVideoCompleted(ShowResult result){
		// A failed show opens the default message box; a skip grants nothing.
		switch(result){
		case ShowResult.Failed:
			MenuManager.instance.MessageBox("Unable to show the video", MessageType.Default);
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Finished:
			callBack();
			break;
		}
	}
}
