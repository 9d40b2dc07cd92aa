using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using WelbeVel;

[RequireComponent(typeof(Button))]
public class SocialButton : MonoBehaviour, IPointerClickHandler {
    public SocalType socalType;
    [Header("For Website and Rate only")]
    public string iOSGameID = string.Empty;
    public string iOSPublisherID= string.Empty;
    public string AndroidGameID = string.Empty;
    public string AndroidPublisherID = string.Empty;

	public enum SocalType{
        Facebook,Instagram,Twitter,Website,RateMe, Achievements
    }
    public void OnPointerClick(PointerEventData eventData) {
                switch (socalType)
                {
                    case SocalType.Facebook:
                        Application.OpenURL("https://www.facebook.com/SampleStudio");
                        break;
                    case SocalType.Instagram: Application.OpenURL("https://www.instagram.com/samplestudio/");
                        break;
                    case SocalType.Twitter: Application.OpenURL("https://twitter.com/samplestudio");
                        break;                    
                    case SocalType.Website: MoreGames();
                        break;
                    case SocalType.RateMe: Rate();
                        break;
                    case SocalType.Achievements:
                        #if UNITY_IOS
                        UnityEngine.SocialPlatforms.GameCenter.GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
                        Social.ShowAchievementsUI();
                        #endif
                        #if UNITY_ANDROID
                        Social.ShowAchievementsUI();
                        #endif
                        break;
                }
                if (socalType == SocalType.Twitter || socalType == SocalType.Facebook || socalType == SocalType.Instagram)
                {
                    Singleton<AchievementsManager>.instance.ProgressAchievement(AchievementsManager.AchievementsType.FacebookShare, 1, true);                                        
                }

            WelbeVel.Singleton<AnalyticsManager>.instance.CreateEvent("Social", socalType.ToString());
        }

    void Rate(){        
        #if UNITY_ANDROID
        Singleton<GameData>.instance.gameGotRated = true;
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + AndroidGameID);
        #endif
        #if UNITY_IOS
        Application.OpenURL ("itms://itunes.apple.com/us/app/apple-store/id" + iOSGameID + "?mt=8");
        #endif
    }
    void MoreGames()
    {
        #if UNITY_ANDROID
        Application.OpenURL ("market://search?q=pub:" + AndroidPublisherID);
        #endif
        #if UNITY_IOS
        Application.OpenURL ("itms://itunes.apple.com/us/artist/id" + iOSPublisherID);
        #endif
    }
}
