/*
 * Wraps Unity Ads for one rewarded-video placement: a lazily created shared instance initializes
 * the SDK once Init is called, then ShowAd plays the ad or shows a toast.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdsMgr
{
    public const string GAME_ID_ANDROID = "YOUR_ANDROID_GAME_ID";
    public const string GAME_ID_IOS = "YOUR_IOS_GAME_ID";
    public const string ADS_PLACEMENT = "rewardedVideo";
    
    private static AdsMgr instance;
    public static AdsMgr Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new AdsMgr();
            }
            return instance;
        }
    }

    public void Init()
    {
        if (Advertisement.isSupported)
        {
            // Runs only on supported platforms; false turns test mode off.
            Advertisement.Initialize(GAME_ID_ANDROID, false);
        }
    }

    public void ShowAd(ShowOptions showOptions)
    {
        if (Advertisement.IsReady(ADS_PLACEMENT))
        {
            Advertisement.Show(ADS_PLACEMENT, showOptions);
        }
        else
        {
            // When the placement isn't ready, showOptions goes unused and a toast shows text entry
            // 15.
            UIMgr.Instance.Show("ToastUI", new UIToastContext()
            {
                Txt = ConfigManager.Instance.GetText(15)
            });
        }
    }
}
