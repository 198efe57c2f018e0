/*
 * Drives the main menu UI: Awake turns the saved sound and vibration flags into MasterAudio bus
 * volumes and toggle states, and Start fills the score labels, starts the ad countdown coroutine
 * and decides whether to show the new-car marker. Button handlers play the "button" sound and then
 * open popups, call the Android plugin or the GooglePlayGame singleton, or change scene through
 * LoadScene. The shared popType string records which popup is open, so PopupRightPress and
 * PopupCancelPress know what to do. RewordCrush stores the ad view time, and AdTimeCheck reads it
 * once a second to show a countdown until adTerm has passed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using SmartLocalization;
using DarkTonic.MasterAudio;

using System;

public class UIManager : MonoBehaviour {

    /// <summary>
    /// Scaled up and down forever by the tween started in Start.
    /// </summary>
    public RectTransform touch;
	/// <summary>
	/// Set to "end", "save" or "load" when a popup is opened, and compared by PopupRightPress and
	/// PopupCancelPress.
	/// </summary>
	public string popType = "";

    public MainManager mainManager;
    public Text score;
    public Text bestScore;
    public Text kill;
    public Text AdFree; //광고해제 텍스트
    public Text AdFreeSec; //광고해제 텍스트 초

    public GameObject SettingPopUp;
    public Toggle musicToggle;
    public Toggle effectToggle;
    public Toggle vibeToggle;
    public GameObject Loading;
    public Popup Popup;
    public GameObject PausePopup;
    public GameObject newCar;

    public LanguageManager languageManager;

    public AndroidPluginManager apm;

    /// <summary>
    /// The Unix epoch in UTC; CurrentTimeMillis counts from it.
    /// </summary>
    private static readonly DateTime Jan1st1970 = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Minutes converted to milliseconds, so an AdTerm of 5 gives 300000.
    /// </summary>
    private long adTerm = Constants.AdTerm * 60 * 1000;


    /// <summary>
    /// A stored flag of 0 means the feature is on, so the toggles work as mute switches: flag 0
    /// leaves the toggle off and the bus at full volume.
    /// </summary>
    void Awake(){ 
        languageManager = LanguageManager.Instance;
        if (DataUtil.GetMusic () == 0) { //0 사운드 있을 때
            MasterAudio.SetBusVolumeByName("PlayBG", 1);
            musicToggle.isOn = false;
        }else{
            MasterAudio.SetBusVolumeByName("PlayBG", 0);
            musicToggle.isOn = true;
        }
        if (DataUtil.GetEffect () == 0) { //0 이펙트 있을 때
            // The effect setting covers two buses, EngineBG and Effect, so both are set together.
            MasterAudio.SetBusVolumeByName("EngineBG", 1);
            MasterAudio.SetBusVolumeByName("Effect", 1);
            effectToggle.isOn = false;
        }else{
            MasterAudio.SetBusVolumeByName("EngineBG", 0);
            MasterAudio.SetBusVolumeByName("Effect", 0);
            effectToggle.isOn = true;
        }
        // Vibration has no audio bus; only the toggle shows the flag.
        if (DataUtil.GetVibe () == 0) { //0 진동 있을 때
            vibeToggle.isOn = false;
        }else{
            vibeToggle.isOn = true;
        } 
    }

	void Start(){

        // Registers this manager with the GooglePlayGame singleton.
        GooglePlayGame.Instance.SetGM (this);

		//터치 애니
		this.touch.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 1f).SetLoops(-1, LoopType.Yoyo);

		bestScore.text = DataUtil.GetBest().ToString();
		score.text = DataUtil.GetScore ().ToString();
		// The kill label shows the total gold.
		kill.text = DataUtil.GetTotalGold ().ToString ();

        // If Constants.AdFree were 100, this would read "100 " followed by the localized ADFree
        // text.
        AdFree.text = Constants.AdFree.ToString() + " " + languageManager.GetTextValue("ADFree");

        // The coroutine runs until the AdFree panel's grandparent is inactive.
        StartCoroutine(AdTimeCheck());

        #region 카 새걸로 한대라도 있으면 느낌표 on
        // The loop walks the CarInfo keys and stops at the first car whose stored value is 0,
        // leaving carInfo set to that car. The marker is shown only if the player's gold covers
        // that car's price.
        List<string> keysInSchema;
        GameDataEditor.GDECarInfoData carInfo = null;
        bool hasNewCar = false;
        // The data manager is initialised before its CarInfo keys are read.
        GameDataEditor.GDEDataManager.Init("gde_data_enc", true);
        GameDataEditor.GDEDataManager.GetAllDataKeysBySchema("CarInfo", out keysInSchema);
        for (int i = 0; i < keysInSchema.Count; i++ )
        {
            if (
                !GameDataEditor.DictionaryExtensions.TryGetCustom(
                    GameDataEditor.GDEDataManager.DataDictionary,
                    keysInSchema[i],
                    out carInfo
                )
            )
            {
                Debug.LogError("Error reading tunic data!");
            }
            if (DataUtil.GetCharactor(keysInSchema[i]) == 0){ //0이 안산거
                if (
                !GameDataEditor.DictionaryExtensions.TryGetCustom(
                    GameDataEditor.GDEDataManager.DataDictionary,
                    keysInSchema[i],
                    out carInfo
                )
            )
                {
                    Debug.LogError("Error reading tunic data!");
                }
                hasNewCar = true;
                break;
            }   
        }
        // The carInfo check covers a failed read. With a price of 500 and gold of 600 the marker
        // turns on; with gold of 400 it stays off.
        if (hasNewCar && carInfo != null && (DataUtil.GetTotalGold() >= (carInfo.Price))){
            newCar.SetActive(true);    
        }
        #endregion
	}


    /// <summary>
    /// Escape is the Android back key. What it does depends on the stored back-button state:
    /// "ready" asks whether to quit, and "gaming" pauses.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (DataUtil.GetBackButtonType() == "ready")
            {
                // Fills the two-button popup with localized texts; the quit itself happens in
                // PopupRightPress once popType is "end".
                this.Popup.TwoButtonSetting(languageManager.GetTextValue("PopupEndGame"), languageManager.GetTextValue("PopupCancel"), languageManager.GetTextValue("PopupEndGameMessage"));
                this.popType = "end";
                this.Popup.gameObject.SetActive(true);
            }
            else if (DataUtil.GetBackButtonType() == "gaming")
            {
                // PausePress also freezes time by setting timeScale to 0.
                PausePress(PausePopup);
            }
            else if (DataUtil.GetBackButtonType() == "gameover") { }
        }
    }

	//------------MENU BUTTON -----------------------
	public void SettingPress(){
        MasterAudio.PlaySound("button");

		SettingPopUp.SetActive (true);
	}

	public void StorePress(){
        MasterAudio.PlaySound("button");
	}

	public void GaragePress(){
        MasterAudio.PlaySound("button");

        StartCoroutine(LoadScene("GarageScene"));

	}
    
    /// <summary>
    /// Starts the scene load, shows the Loading overlay, waits for the load to finish, and then
    /// destroys this UI object.
    /// </summary>
    private IEnumerator LoadScene(string sceneName)
    {
        AsyncOperation async = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneName);   
        
        Loading.SetActive(true);
        
        // The coroutine resumes only after the load completes.
        yield return async;
        
        if (async.isDone)
        {
            Destroy(this.gameObject);
        }
    }

	public void AchievementPress(){
        MasterAudio.PlaySound("button");

		GooglePlayGame.Instance.ShowAchievementBoard ();
	}

	/// <summary>
	/// Swaps between two tween sets looked up by id. Indexing [0] needs at least one tween with
	/// each id. Restart(true) replays a tween including its delay.
	/// </summary>
	public void GameServiceChanged(Toggle toggle){
        MasterAudio.PlaySound("button");

		// When on, the toggle's Image is hidden, the "2" tweens pause and the "1" tweens restart;
		// the else branch does the reverse.
		if (toggle.isOn == true) {
			toggle.gameObject.GetComponent<Image>().enabled = false;
			DG.Tweening.DOTween.TweensById("RankMove2")[0].Pause();
			DG.Tweening.DOTween.TweensById("AchievementMove2")[0].Pause();
			DG.Tweening.DOTween.TweensById("RankMove1")[0].Restart(true);
			DG.Tweening.DOTween.TweensById("AchievementMove1")[0].Restart(true);
		} else {
			toggle.gameObject.GetComponent<Image>().enabled = true;
			DG.Tweening.DOTween.TweensById("RankMove1")[0].Pause();
			DG.Tweening.DOTween.TweensById("AchievementMove1")[0].Pause();
			DG.Tweening.DOTween.TweensById("RankMove2")[0].Restart(true);
			DG.Tweening.DOTween.TweensById("AchievementMove2")[0].Restart(true);
		}
	}

	public void LikePress(){
        MasterAudio.PlaySound("button");

		apm.CallAndroid_Recommand_Unity ("recommand");

	}

	public void SharePress(){
        MasterAudio.PlaySound("button");


		Debug.Log ("share");
        apm.CallAndroid_Share_Unity ("share");
	}

	/// <summary>
	/// Uses the same two-set tween swap as GameServiceChanged, with the Share and Like tweens.
	/// </summary>
	public void ShareChanged(Toggle toggle){
        MasterAudio.PlaySound("button");

		if (toggle.isOn == true) {
			toggle.gameObject.GetComponent<Image>().enabled = false;
			DG.Tweening.DOTween.TweensById("ShareMove2")[0].Pause();
			DG.Tweening.DOTween.TweensById("LikeMove2")[0].Pause();
			DG.Tweening.DOTween.TweensById("ShareMove1")[0].Restart(true);
			DG.Tweening.DOTween.TweensById("LikeMove1")[0].Restart(true);
		} else {
			toggle.gameObject.GetComponent<Image>().enabled = true;
			DG.Tweening.DOTween.TweensById("ShareMove1")[0].Pause();
			DG.Tweening.DOTween.TweensById("LikeMove1")[0].Pause();
			DG.Tweening.DOTween.TweensById("ShareMove2")[0].Restart(true);
			DG.Tweening.DOTween.TweensById("LikeMove2")[0].Restart(true);
		}
	}

	/// <summary>
	/// The mirror of Awake: on stores 1 and mutes PlayBG, off stores 0 and restores it.
	/// </summary>
	public void MusicChanged(Toggle toggle){
        MasterAudio.PlaySound("button");

		if (toggle.isOn == true) {
			toggle.gameObject.GetComponent<Image>().enabled = false;
			DataUtil.SetMusic(1);

            MasterAudio.SetBusVolumeByName("PlayBG", 0);
            
		} else {
			toggle.gameObject.GetComponent<Image>().enabled = true;
			DataUtil.SetMusic(0);

            MasterAudio.SetBusVolumeByName("PlayBG", 1);
            
		}
    }

    /// <summary>
    /// Both effect buses follow the toggle, matching how Awake restores them.
    /// </summary>
    public void EffectChanged(Toggle toggle)
    {
        MasterAudio.PlaySound("button");

        if (toggle.isOn == true)
        {
            toggle.gameObject.GetComponent<Image>().enabled = false;
            DataUtil.SetEffect(1);
            MasterAudio.SetBusVolumeByName("Effect", 0);
            MasterAudio.SetBusVolumeByName("EngineBG", 0);
        }
        else
        {
            toggle.gameObject.GetComponent<Image>().enabled = true;
            DataUtil.SetEffect(0);
            MasterAudio.SetBusVolumeByName("Effect", 1);
            MasterAudio.SetBusVolumeByName("EngineBG", 1);
        }
    }

    /// <summary>
    /// Only stores the flag and shows or hides the toggle image.
    /// </summary>
    public void VibeChanged(Toggle toggle)
    {
        MasterAudio.PlaySound("button");

        if (toggle.isOn == true)
        {
            toggle.gameObject.GetComponent<Image>().enabled = false;
            DataUtil.SetVibe(1);
        }
        else
        {
            toggle.gameObject.GetComponent<Image>().enabled = true;
            DataUtil.SetVibe(0);
        }
    }

	public void SettingClosePress(){
        MasterAudio.PlaySound("button");

		SettingPopUp.SetActive (false);
	}

	/// <summary>
	/// Only opens the confirmation popup; the save runs in PopupRightPress when popType is "save".
	/// </summary>
	public void SavePress(){
        MasterAudio.PlaySound("button");

		this.Popup.TwoButtonSetting (languageManager.GetTextValue("PopupSave"), languageManager.GetTextValue("PopupCancel"), languageManager.GetTextValue("PopUpSaveMessage"));
		this.popType = "save";
		this.Popup.gameObject.SetActive (true);

	}

	/// <summary>
	/// Acts on popType; any other value does nothing. The popup is not closed here.
	/// </summary>
	public void PopupRightPress(){
        MasterAudio.PlaySound("button");

		if (this.popType == "save") {
			GooglePlayGame.Instance.SaveButton();
		} else if (this.popType == "load") {
			GooglePlayGame.Instance.LoadButton();
		} else if (this.popType == "end") {
            Application.Quit();
		}
	}

	/// <summary>
	/// Always closes the popup. When popType equals "loadSuceess", as spelled, it also loads
	/// GameScene.
	/// </summary>
	public void PopupCancelPress(){
        MasterAudio.PlaySound("button");

		if (this.popType == "loadSuceess") {
            StartCoroutine(LoadScene("GameScene"));

		}
		this.Popup.gameObject.SetActive (false);
	}

	public void LoadPress(){
        MasterAudio.PlaySound("button");

		this.Popup.TwoButtonSetting (languageManager.GetTextValue("PopupLoad"), languageManager.GetTextValue("PopupCancel"), languageManager.GetTextValue("PopUpLoadMessage"));
		this.popType = "load";
		this.Popup.gameObject.SetActive (true);

	}

	public void RankPress(){
        MasterAudio.PlaySound("button");

		Debug.Log ("RankPress");
		GooglePlayGame.Instance.ShowLeaderBoard ();
	}

	public void InAppMovePress(){
        MasterAudio.PlaySound("button");

		// Stores 1 in the in-app move flag before moving to GarageScene.
		DataUtil.SetInAppMove (1);
        StartCoroutine(LoadScene("GarageScene"));

	}

	public void EndReStart (){
        MasterAudio.PlaySound("button");

		DataUtil.SetReStartMove (1);
        StartCoroutine(LoadScene("GameScene"));
	}

    /// <summary>
    /// Loads GameScene like EndReStart, but without setting the restart flag.
    /// </summary>
    public void EndHome()
    {
        MasterAudio.PlaySound("button");

        StartCoroutine(LoadScene("GameScene"));
    }

	public void EndShare ()
	{
        MasterAudio.PlaySound("button");

        apm.CallAndroid_Share_Unity ("share");
	}

	/// <summary>
	/// With timeScale at 0, scaled-time waits stall, including AdTimeCheck's WaitForSeconds, so the
	/// countdown freezes while paused.
	/// </summary>
	public void PausePress (GameObject popup){
        MasterAudio.PlaySound("button");

		popup.SetActive (true);
		Time.timeScale = 0;
	}

	/// <summary>
	/// Restores normal time before hiding the pause popup.
	/// </summary>
	public void ResumePress (GameObject popup){
        MasterAudio.PlaySound("button");

		Time.timeScale = 1;
		popup.SetActive (false);
	}

	public void TotorialPress ()
	{
        MasterAudio.PlaySound("button");

		DataUtil.SetTutorialMove (1);
        StartCoroutine(LoadScene("TutorialScene"));
	}

	public void AdPress ()
	{
        MasterAudio.PlaySound("button");

        apm.CallAndroid_UnityADS_Unity ("1");
	}

	/// <summary>
	/// Stores the view time before building the countdown text, so the first value is the full
	/// term. Then it grants Constants.AdFree gold.
	/// </summary>
	public IEnumerator RewordCrush(){

        // Storing the time first makes the elapsed time near zero at the text step: with an adTerm
        // of 300000 the label shows 300 SEC.
        DataUtil.SetAdViewTime(CurrentTimeMillis());
        MasterAudio.PlaySound("gift");

        // Switches to the countdown panel right away, without waiting for AdTimeCheck's next tick.
        AdFree.rectTransform.parent.gameObject.SetActive(false);
        AdFreeSec.rectTransform.parent.gameObject.SetActive(true);

        // Loads the gift particle prefab from Resources and parents it under this UI.
        GameObject particle = Instantiate (Resources.Load<GameObject> ("Prefabs/giftParticle"));
		particle.transform.SetParent (this.transform);
        AdFreeSec.text = languageManager.GetTextValue("ADFreeSec") +" "+ ((adTerm/(1000)) - ((CurrentTimeMillis() - DataUtil.GetAdViewTime()) / 1000)).ToString() + " SEC";
		// The gold label is refreshed straight after the gold is added.
		DataUtil.SetTotalGold (DataUtil.GetTotalGold () + Constants.AdFree);
        kill.text = DataUtil.GetTotalGold().ToString();
		yield return null;
	}

	/// <summary>
	/// Milliseconds since the Unix epoch in UTC; the cast drops the fractional part.
	/// </summary>
	public static long CurrentTimeMillis(){
		return (long)(System.DateTime.UtcNow  - Jan1st1970).TotalMilliseconds;    
	}
    
    /// <summary>
    /// Loops until the panel's grandparent is inactive. On each pass it waits one second and then
    /// shows the AdFree panel when no view time is stored or the term has passed, or shows the
    /// countdown otherwise. With an adTerm of 300000 and an ad viewed 120500 ms ago, integer
    /// division gives 300 - 120 = 180 SEC.
    /// </summary>
    public IEnumerator AdTimeCheck() // 광고 시간체크 딜레이 함수
    {
        while (true)
        {
            // This check runs before the wait, so the loop ends on the first pass after the panel
            // is hidden.
            if (AdFree.rectTransform.parent.parent.gameObject.activeSelf == false) break;
            if (AdFree.rectTransform.parent != null)
            {
                yield return new WaitForSeconds(1.0f);
                // A stored time of 0 means no ad has been viewed; continue skips the elapsed-time
                // comparisons.
                if (DataUtil.GetAdViewTime() == 0)
                {
                    AdFree.rectTransform.parent.gameObject.SetActive(true);
                    AdFreeSec.rectTransform.parent.gameObject.SetActive(false);
                    continue;
                }
                if ((CurrentTimeMillis() - DataUtil.GetAdViewTime()) > adTerm)
                {
                    AdFree.rectTransform.parent.gameObject.SetActive(true);
                    AdFreeSec.rectTransform.parent.gameObject.SetActive(false);
                }
                if ((CurrentTimeMillis() - DataUtil.GetAdViewTime()) < adTerm)
                {
                    AdFree.rectTransform.parent.gameObject.SetActive(false);
                    AdFreeSec.rectTransform.parent.gameObject.SetActive(true);    
                    AdFreeSec.text = languageManager.GetTextValue("ADFreeSec") + " " + ((adTerm/(1000)) - ((CurrentTimeMillis() - DataUtil.GetAdViewTime()) / 1000)).ToString() + " SEC";
                }
            }
        }
    }
}
