/*
 * Bridges Unity and the Android host activity in both directions. Awake looks up the running
 * activity once, and each CallAndroid_ method passes its single string to the Java method of the
 * same name on that activity. The CallUnity_ methods are not called from inside this class and are
 * reached by name. They play a sound and start a reward coroutine, store language and price data
 * in DataUtil, count shares toward achievements, or pass purchase results on to GarageManager.
 * Every outgoing call depends on curActivity, which only Awake sets.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class AndroidPluginManager : MonoBehaviour {
	private AndroidJavaObject curActivity;
	private AndroidJavaClass firstPluginJc;
	/// <summary>
	/// While this is false, Awake sets curActivity. If it were true, curActivity would stay null
	/// and every forwarding method would throw.
	/// </summary>
	private bool ignoreAdClass = false;

	public UIManager uiManager;
	public GarageManager garageManager;
	
	private void Awake(){
		if (!ignoreAdClass) {
			AndroidJavaClass jc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
			// currentActivity is UnityPlayer's static reference to the running Activity, and every
			// Java call in this class is made on it.
			curActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");
		}
	}

	//unity_ads
	public void CallAndroid_UnityADS_Unity(string strMsg)
	{
		// Call looks up a Java method by this exact name with one String parameter, so renaming
		// either side breaks the link.
		curActivity.Call ("CallAndroid_UnityADS", strMsg);
	}

    //native android share
    public void CallAndroid_Share_Unity(string strMsg) {
        curActivity.Call("CallAndroid_Share", strMsg);
    }

    public void CallAndroid_Recommand_Unity(string strMsg)
    {
        curActivity.Call("CallAndroid_Recommand", strMsg);
    }

    public void CallAndroid_Store_Unity(string strMsg)
    {
        curActivity.Call("CallAndroid_Store", strMsg);
    }

    public void CallAndroid_Purchase(string inappID)
    {
        curActivity.Call("CallAndroid_Purchase", inappID);
    }

    public void CallAndroid_AdsRemove(string AdsRemove) {
        curActivity.Call("CallAndroid_AdsRemove",AdsRemove);
    }
    
    public void CallAndroid_Review(string review) {
        curActivity.Call("CallAndroid_Review",review);
    }

    public void CallAndroid_FullScreenADFunc(string playCount) {
        curActivity.Call("CallAndroid_FullScreenADFunc", playCount);
    }
    
    public void CallAndroid_AdShow(string AdsRemove) {
        curActivity.Call("CallAndroid_AdShow",AdsRemove);
    }

    public void CallAndroid_CharacterBuy(string name)
    {
        curActivity.Call("CallAndroid_CharacterBuy", name);
    }
    
    public void CallAndroid_Vibe_Strong(string str) {
        curActivity.Call ("CallAndroid_Vibe_Strong", str);
    }

    public void CallAndroid_Vibe_Light(string str) {
        curActivity.Call ("CallAndroid_Vibe_Light", str);
    }

    public void CallAndroid_InAppCall(string str) {
        Debug.Log("android inapp call");
        curActivity.Call ("CallAndroid_InAppCall", str);
    }

    public void CallAndroid_StartCall(string str)
    {
        Debug.Log("android inapp call");
        curActivity.Call("CallAndroid_StartCall", str);
    }

    //callunity
    protected void CallUnity_RewordOK(string strLog) {
        MasterAudio.PlaySound("gift");
        Debug.Log("call reword");
        // The coroutine lives on uiManager but is started by this component, so it stops if this
        // object is disabled or destroyed.
        StartCoroutine(uiManager.RewordCrush());
    }

    protected void CallUnity_FileName(string strLog) {
        Debug.Log("filename share:" + PlayerPrefs.GetString("file"));
        // PlayerPrefs returns an empty string when "file" was never saved, and that empty value is
        // still sent back.
        curActivity.Call("CallAndroid_FileName", PlayerPrefs.GetString("file"));
    }

    protected void CallUnity_LanguageSetting(string lang) {
        Debug.Log("CallUnity_LanguageSetting:" + lang);
        DataUtil.SetLang(lang);
    }

    protected void CallUnity_SetPriceInfo(string priceInfo) {
        // An empty message is ignored, so the prices stored before are kept. A null message passes
        // this check.
        if(priceInfo == string.Empty) return;
        Debug.Log("set price info:" + priceInfo);
        DataUtil.SetInAppPrice(priceInfo);
    }

    protected void CallUnity_Country(string country) {
        Debug.Log("set country info:" + country);
    }

    protected void CallUnity_ShareAchievement(string log)
    {
        // The count is saved through DataUtil before any threshold is checked. At 25 shares, both
        // the 10 and 20 unlock requests are sent again on every later share.
        DataUtil.SetShareCount(DataUtil.GetShareCount() + 1);
        Debug.Log("Share:" + DataUtil.GetShareCount());
        if (DataUtil.GetShareCount() >= 10)
        {
            GooglePlayGame.Instance.unAchievement("ACHIEVEMENT_ID_SHARE_10");
        }
        if (DataUtil.GetShareCount() >= 20)
        {
            GooglePlayGame.Instance.unAchievement("ACHIEVEMENT_ID_SHARE_20");
        }
        if (DataUtil.GetShareCount() >= 50)
        {
            GooglePlayGame.Instance.unAchievement("ACHIEVEMENT_ID_SHARE_50");
        }
    }


    private void CallUnity_PurchaseSuccess(string type)
    {
        // The type string goes to GarageManager unchanged.
        garageManager.InAppSuccess(type);
    }
}
