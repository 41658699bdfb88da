/*
 * Shows the title screen's ads and starts the game. Awake registers, starts and shows two inline
 * ads, a top banner and a bottom one, keeping the view ids that show returns. PushStartButton
 * stores the chosen mode in the static startMode for GameManager.Awake to read, hides the bottom
 * banner and loads GameScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class TitleManager : MonoBehaviour
{
    // Ad spot ids; placeholders until the app is registered.
    const string IMOBILE_BANNER_SID = "YOUR_BANNER_SPOT_ID";
    const string IMOBILE_UNDERBANNER_SID = "YOUR_UNDERBANNER_SPOT_ID";

    /// <summary>
    /// Static so the value survives the scene load; GameManager treats 2 as continue and 1 as a new
    /// game.
    /// </summary>
    public static int startMode;
    int adBannerViewId;
    int adUnderBannerViewId;

    void Awake()
    {
        // 初期化
        IMobileSdkAdsUnityPlugin.registerInline("YOUR_PUBLISHER_ID", "YOUR_MEDIA_ID", IMOBILE_BANNER_SID);
        IMobileSdkAdsUnityPlugin.start(IMOBILE_BANNER_SID);
        adBannerViewId = IMobileSdkAdsUnityPlugin.show(IMOBILE_BANNER_SID, IMobileSdkAdsUnityPlugin.AdType.Banner, IMobileSdkAdsUnityPlugin.AdAlignPosition.Center, IMobileSdkAdsUnityPlugin.AdValignPosition.Top);
        // 初期化
        IMobileSdkAdsUnityPlugin.registerInline("YOUR_PUBLISHER_ID", "YOUR_MEDIA_ID", IMOBILE_UNDERBANNER_SID);
        IMobileSdkAdsUnityPlugin.start(IMOBILE_UNDERBANNER_SID);
        adUnderBannerViewId = IMobileSdkAdsUnityPlugin.show(IMOBILE_UNDERBANNER_SID, IMobileSdkAdsUnityPlugin.AdType.SmartPhoneBanner, IMobileSdkAdsUnityPlugin.AdAlignPosition.Center, IMobileSdkAdsUnityPlugin.AdValignPosition.Bottom);
    }

    // Use this for initialization
    void Start()
    {
        
    }
    
    // Update is called once per frame
    void Update()
    {
    }

    public void PushStartButton(int iStartMode)
    {
        startMode = iStartMode;
        // Only the bottom banner is hidden before the scene change.
        IMobileSdkAdsUnityPlugin.setVisibility(adUnderBannerViewId, false);
        SceneManager.LoadScene("GameScene");
    }

}
