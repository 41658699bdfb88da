using UnityEngine;
using UnityEngine.SceneManagement;

public partial class ClearManager : MonoBehaviour
{
    // Interstitial ad ids; placeholders until the app is registered.
    const string IMOBILE_INTERSTITIAL_PID = "YOUR_PUBLISHER_ID";
    const string IMOBILE_INTERSTITIAL_MID = "YOUR_MEDIA_ID";
    const string IMOBILE_INTERSTITIAL_SID = "YOUR_INTERSTITIAL_SPOT_ID";

    // Use this for initialization
    void Awake()
    {
        // 初期化
        IMobileSdkAdsUnityPlugin.registerFullScreen(IMOBILE_INTERSTITIAL_PID, IMOBILE_INTERSTITIAL_MID, IMOBILE_INTERSTITIAL_SID);
        // The SDK reports back by game object name, so the observer is registered before start.
        IMobileSdkAdsUnityPlugin.addObserver(this.gameObject.name);
        IMobileSdkAdsUnityPlugin.start(IMOBILE_INTERSTITIAL_SID);
        // Random.Range with int arguments excludes the maximum, so iRand is 0 to 99 and the
        // interstitial shows on about 30% of visits to this screen.
        int iRand = Random.Range(0, 100); // 広告を表示する確率
        if (iRand < 30)
        {
            IMobileSdkAdsUnityPlugin.show(IMOBILE_INTERSTITIAL_SID);
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void PushTitleButton()
    {
        SceneManager.LoadScene("TitleScene");
    }

}
