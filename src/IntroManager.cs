/*
 * Runs the intro scene. On Start it signs in, makes the Android plugin calls, applies the stored
 * music and effect settings, shows the CI splash for two seconds, and makes sure the first CarInfo
 * key is owned and a car is selected. Each tap on Touch slides the page panel one page left; the
 * tap after the third slide loads the tutorial or game scene.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;

using SmartLocalization;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IntroManager : MonoBehaviour
{

    public GameObject Loading;
    public GameObject CI;
    public AndroidPluginManager apm;
    private int page;
    // Use this for initialization
    void Start()
    {
        GooglePlayGame.Instance.Login();
        apm.CallAndroid_StartCall("StartCall");
        apm.CallAndroid_InAppCall("inAppCall");
        apm.CallAndroid_AdShow(DataUtil.GetAds().ToString());


        // A stored value of 0 means sound on at full volume; any other value mutes the bus.
        if (DataUtil.GetMusic() == 0)
            MasterAudio.SetBusVolumeByName("PlayBG", 1.0f);
        else
            MasterAudio.SetBusVolumeByName("PlayBG", 0);
        if (DataUtil.GetEffect() == 0)
            MasterAudio.SetBusVolumeByName("Effect", 1.0f);
        else
            MasterAudio.SetBusVolumeByName("Effect", 0);


        
        StartCoroutine(StartIntro());

        GameDataEditor.GDEDataManager.Init("gde_data_enc", true);


        List<string> CarInfoKey;
        GameDataEditor.GDEDataManager.GetAllDataKeysBySchema("CarInfo", out CarInfoKey);
        // Marks the first CarInfo key as owned on every launch; an empty schema makes this index
        // throw.
        DataUtil.SetCharactor(CarInfoKey[0], 1);

        string selectCar = CarInfoKey [0];
        // A null or empty stored selection falls back to the first CarInfo key.
        if (DataUtil.GetSelectCar () == null || DataUtil.GetSelectCar () == string.Empty) {
			
			DataUtil.SetSelectCar (selectCar);
		} else {
			selectCar = DataUtil.GetSelectCar ();
		}
    }

    IEnumerator StartIntro()
    {
        
        yield return new WaitForSeconds(2.0f);
        CI.SetActive(false);
        MasterAudio.PlaySound("introbg", 1);
        LanguageManager.Instance.ChangeLanguage(DataUtil.GetLang());
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// page starts at 0. Taps at pages 0, 1 and 2 slide the panel to x = -1280, -2560 and -3840;
    /// the tap at page 3 loads a scene instead.
    /// </summary>
    public void Touch(RectTransform panel)
    {
        MasterAudio.PlaySound("button", 1);
        if (page == 3)
        {
            // A tutorial value of 0 sends the player to the tutorial scene and sets TutorialMove
            // to 1 first.
            if (DataUtil.GetTutorial() == 0)
            {
                DataUtil.SetTutorialMove(1);
                StartCoroutine(LoadScene("TutorialScene"));
            }
            else
            {
                StartCoroutine(LoadScene("GameScene"));
            }

            return;
        }
        page++;
        panel.DOLocalMoveX(-1280 * page, 0.3f).SetEase(Ease.OutQuad);
    }

    /// <summary>
    /// Shows the loading overlay while the scene loads, then destroys this object once the load
    /// reports done.
    /// </summary>
    IEnumerator LoadScene(string sceneName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(sceneName);
        Loading.SetActive(true);
        yield return async;
        if (async.isDone)
        {
            Destroy(this.gameObject);
        }
    }

}
