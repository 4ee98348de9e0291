using UnityEngine;

/// <summary>
/// Ad network ids, set in the inspector. It sits on the AdsController's object and is kept across
/// scene loads with it.
/// </summary>
public class Ad_Ids : MonoBehaviour
{
    public static Ad_Ids Instance;

    public string AppId;
    public string AdmobBannerId;
    public string AdmobInterstitialId;
    public string AdmobRewardedVideoID;
    public string unityid;
    public string heyzappid;
    public bool ShowDebugs;

    void Awake()
    {
        Instance = this;
    }
}
