/*
 * Drives the car-selection garage screen: it reads car records from the GDE data store, dims cars
 * that are still locked, and reacts to CharacterDection.CarInfoSelect by filling in the name, the
 * price and six stat bars and by choosing which of four action buttons to show. Gold purchases
 * spend the total saved by DataUtil and store the unlock, while cash cars and gold packs go
 * through apm and are applied in InAppSuccess. carInfo, carInfoPrev, key and currentIndex are
 * shared state set by CarInfoSelect and read by the press handlers, so a car must be selected
 * before those buttons act. Play, Back and Escape all leave through LoadScene, which loads
 * GameScene.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using GameDataEditor;
using SmartLocalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GarageManager : MonoBehaviour {
    /// <summary>
    /// Width in UI units of one stat point; a stat of 5 gives a bar 120 wide.
    /// </summary>
    private const int kGageOne=24;

    public Text CarName;
    public Text Price;

    public Text InAppCarPriceText;
    public GameObject scrollView;
    public Text kill;
    public Image[] gageImage;

    /// <summary>
    /// carInfo is the car currently shown; carInfoPrev is the car before it in allKeys order,
    /// filled only when a locked gold car is selected and used in the lock popup's message.
    /// </summary>
    private GDECarInfoData carInfo, carInfoPrev;

    /// <summary>
    /// Key of the last car reported by CarInfoSelect; PlayPress saves it as the selected car.
    /// </summary>
    private string key;
    public GameObject Gage;
    public GameObject Text;
    public GameObject[] Car;

    public GameObject UnLockInfo;
    public GameObject LockInfo;
    public GameObject PlayButton;
    public GameObject KillPurchaseButton;
    public GameObject InAppPurchaseButton;
    public GameObject KillLockButton;

    public Popup Popup;

    /// <summary>
    /// Every CarInfo key from the data store; its order must match the Car array, since both are
    /// walked by the same index.
    /// </summary>
    private List<string> allKeys;

    LanguageManager languageManager;

    public GameObject partical;

    public GameObject InApp;

    /// <summary>
    /// Index into allKeys and Car of the selected locked gold car, kept so KillPuchasePress can
    /// restore that car's material.
    /// </summary>
    int currentIndex;

    public GameObject Loading;

    public Text[] InAppPrice;

    /// <summary>
    /// Store prices for the five cash cars, filled from the sixth saved price onward by InAppInit
    /// and looked up by InAppCarPriceSetting.
    /// </summary>
    private string[] InAppCarPrice;

    public AndroidPluginManager apm;

    /// <summary>
    /// Set on the first Escape press so that repeated presses start only one scene load.
    /// </summary>
    bool isBackButton;
    void Awake(){

        InAppCarPrice = new string[5];

        languageManager = LanguageManager.Instance;
        LanguageManager.Instance.ChangeLanguage(DataUtil.GetLang());
        // The data store must be initialised before the schema keys are read below and before any
        // CarInfoSelect lookup.
        GDEDataManager.Init("gde_data_enc", true);

        // Subscribed here and removed in OnDestroy, so a destroyed garage no longer receives
        // selections.
        CharacterDection.CarInfoSelect += CarInfoSelect;

        GDEDataManager.GetAllDataKeysBySchema("CarInfo",out allKeys);

        // A stored setting of 0 means on and sets volume 1; any other value mutes the bus.
        if(DataUtil.GetMusic()==0)
        {
            MasterAudio.SetBusVolumeByName("PlayBG", 1);
        }else
        {
            MasterAudio.SetBusVolumeByName("PlayBG", 0);
        }

        if (DataUtil.GetEffect() == 0) {
            MasterAudio.SetBusVolumeByName("Effect", 1);
        } else {
            MasterAudio.SetBusVolumeByName("Effect", 0);
        }
    }

    IEnumerator LoadScene() {
        AsyncOperation async = SceneManager.LoadSceneAsync("GameScene");

        Loading.SetActive(true);
        // Yielding the AsyncOperation resumes this coroutine only after the load finishes.
        yield return async;

        if (async.isDone) {
            Destroy(gameObject);
        }

    }

    /// <summary>
    /// Shows exactly one of the four action buttons by hiding all of them first and then enabling
    /// the given one.
    /// </summary>
    void ButtonEnable(GameObject button) {
        PlayButton.SetActive(false);
        KillPurchaseButton.SetActive(false);
        InAppPurchaseButton.SetActive(false);
        KillLockButton.SetActive(false);
        button.SetActive(true);
    }

    // Use this for initialization
    void Start() {
        
        kill.text = DataUtil.GetTotalGold().ToString();

        MasterAudio.PlaySound("storebg");

        StartCoroutine(SelectCarFirst());

        StartCoroutine(InAppInit());

        // When the ads flag is 1, the parent of the first store price entry is hidden.
        if(DataUtil.GetAds()==1)
        {
            InAppPrice[0].transform.parent.gameObject.SetActive(false);
        }

    }

    IEnumerator SelectCarFirst() {
       
        // Waits one frame before touching the scene objects.
        yield return null;

        for (int i = 0; i < allKeys.Count; i++) {

            Debug.Log("allKeys:" + allKeys[i]);

            if (!GDEDataManager.DataDictionary.TryGetCustom(allKeys[i], out carInfo)) {
                Debug.LogError("Error reading tunic data!");
            }

            // Locked gold cars get a flat unlit colour; cash cars keep their material even while
            // locked.
            if (DataUtil.GetCharactor(allKeys[i]) == 0 && !carInfo.IsCash) {
                Car[i].transform.GetChild(0).GetComponent<Renderer>().material.shader = Shader.Find("Unlit/Color");
                Car[i].transform.GetChild(0).GetComponent<Renderer>().material.color = new Color(0.29803923f, 0.29803923f, 0.29803923f);
            }

        }

        if (key != string.Empty) {

            if (!GDEDataManager.DataDictionary.TryGetCustom(DataUtil.GetSelectCar(), out carInfo)) {
                Debug.LogError("Error reading tunic data!");
            }

            Debug.Log("Order:"+carInfo.Order);
            // Scrolls the list to the saved car at 170 units per position; Order 3 moves it to x =
            // -510.
            SpringPanel.Begin(scrollView, new Vector3(carInfo.Order * -170,45, 0), 100);
        }

    }

    /// <summary>
    /// Event handler that loads the named car, chooses which action button and lock panel to show,
    /// then fills in the name, the price and the stat bars.
    /// </summary>
    void CarInfoSelect(string objectName) {
        key = objectName;

        if (!GDEDataManager.DataDictionary.TryGetCustom(objectName, out carInfo)) {
            Debug.LogError("Error reading tunic data!");
        }

        Debug.Log("Name:"+carInfo.Name);

        // Cash cars always show the unlocked panel and offer the store purchase until the car is
        // owned.
        if (carInfo.IsCash) {
            if (DataUtil.GetCharactor(carInfo.Key) == 0)
            {
                ButtonEnable(InAppPurchaseButton);
            }else
            {
                ButtonEnable(PlayButton);
            }

            UnLockInfo.SetActive(true);
            LockInfo.SetActive(false);
        } else {

            if (DataUtil.GetCharactor(carInfo.Key) == 0) {
                UnLockInfo.SetActive(false);
                LockInfo.SetActive(true);

                // Finds the car's position so it can look up the car before it, making gold cars
                // unlock in list order: if the previous car is still locked only the lock button
                // appears, otherwise the gold purchase button does.
                for (int i = 0; i < allKeys.Count; i++) {
                    if (objectName == allKeys[i]) {
                        currentIndex = i;
                        if (!GDEDataManager.DataDictionary.TryGetCustom(allKeys[i - 1], out carInfoPrev)) {
                            Debug.LogError("Error reading tunic data!");
                        }

                        if (DataUtil.GetCharactor(carInfoPrev.Key) == 0) {
                            ButtonEnable(KillLockButton);

                        } else {
                            ButtonEnable(KillPurchaseButton);
                        }
                    }
                }
            } else {
                ButtonEnable(PlayButton);

                UnLockInfo.SetActive(true);
                LockInfo.SetActive(false);
            }

        }


        CarName.text = carInfo.Name.ToUpper();

        // Cash cars show the store price string, while gold cars show their gold cost in Price.
        if (carInfo.IsCash)
        {
            InAppCarPriceText.text = InAppCarPriceSetting(carInfo.Key);

        } else {
            Price.text = carInfo.Price.ToString();
        }


        // Each bar keeps its height and takes a width of kGageOne times the stat; for example,
        // Drift 4 gives 96.
        gageImage[0].rectTransform.sizeDelta = new Vector2(kGageOne * carInfo.MinSpeed, gageImage[0].rectTransform.sizeDelta.y);
        gageImage[1].rectTransform.sizeDelta = new Vector2(kGageOne * carInfo.MaxSpeed, gageImage[1].rectTransform.sizeDelta.y);
        gageImage[2].rectTransform.sizeDelta = new Vector2(kGageOne * carInfo.Handing, gageImage[2].rectTransform.sizeDelta.y);
        gageImage[3].rectTransform.sizeDelta = new Vector2(kGageOne * carInfo.Drift, gageImage[3].rectTransform.sizeDelta.y);
        gageImage[4].rectTransform.sizeDelta = new Vector2(kGageOne * carInfo.Living, gageImage[4].rectTransform.sizeDelta.y);
        gageImage[5].rectTransform.sizeDelta = new Vector2(kGageOne * carInfo.Obstacle, gageImage[5].rectTransform.sizeDelta.y);


        Popup.gameObject.SetActive(false);
        InApp.SetActive(false);
        MasterAudio.PlaySound("scroll");
        // A saved in-app move flag opens the store panel once, and the flag is cleared so later
        // selections do not reopen it.
        if (DataUtil.GetInAppMove() == 1) {
            InApp.SetActive(true);
            DataUtil.SetInAppMove(0);
        }
 
        Loading.SetActive(false);
    }

    /// <summary>
    /// Maps the cash car keys s1 to s5 onto the five stored car prices; any other key yields "-".
    /// </summary>
    string InAppCarPriceSetting(string key)
    {
        if(key=="s1")
        {
            return InAppCarPrice[0];
        }else if(key=="s2")
        {
            return InAppCarPrice[1];
        }else if(key=="s3")
        {
            return InAppCarPrice[2];
        }else if(key =="s4")
        {
            return InAppCarPrice[3];
        }else if(key == "s5")
        {
            return InAppCarPrice[4];
        }

        return "-";

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!isBackButton)
            {
                isBackButton = true;
                StartCoroutine(LoadScene());

            }

        }
    }

    public void BackPress() {
        MasterAudio.PlaySound("button");

        StartCoroutine(LoadScene());

    }

    public void PlayPress() {
        if (key != string.Empty) {
            DataUtil.SetSelectCar(key);
            MasterAudio.PlaySound("button");

            StartCoroutine(LoadScene());
        }
    }

    /// <summary>
    /// Spends gold on the shown car when the total covers its Price; for example, a total of 800
    /// and a Price of 500 leaves 300, which is saved and displayed.
    /// </summary>
    public void KillPuchasePress() {
        if (DataUtil.GetTotalGold() >= carInfo.Price) {

            DataUtil.SetTotalGold(DataUtil.GetTotalGold() - carInfo.Price);
            ButtonEnable(PlayButton);
            kill.text = DataUtil.GetTotalGold().ToString();
            // Switching back to a lit shader removes the dim look applied in SelectCarFirst.
            Car[currentIndex].transform.GetChild(0).GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Diffuse");
            DataUtil.SetCharactor(carInfo.Key, 1);

            UnLockInfo.SetActive(true);
            LockInfo.SetActive(false);
            // Turning the effect off and then on restarts it even if it was already active.
            partical.SetActive(false);
            partical.SetActive(true);

           

            MasterAudio.PlaySound("newcar");

            CarAchievement();



        } else {

            // Not enough gold, so a two-button popup appears; PopupRightButtonPress leads from it
            // to the store panel.
            Popup.TwoButtonSetting(languageManager.GetTextValue("PopUpMoveStore"), languageManager.GetTextValue("PopupCancel"), languageManager.GetTextValue("PopupNoGold"));
            Popup.gameObject.SetActive(true);
            MasterAudio.PlaySound("button");
        }
    }

    /// <summary>
    /// Raises the saved owned-car count and reports milestones: a count of 0 jumps straight to 2,
    /// so the first purchase records two cars, and each later purchase adds one.
    /// </summary>
    void CarAchievement()
    {
        if (DataUtil.GetCharactorCount() == 0)
        {
            DataUtil.SetCharactorCount(2);
        }
        else
        {
            DataUtil.SetCharactorCount(DataUtil.GetCharactorCount() + 1);
        }

        apm.CallAndroid_CharacterBuy(carInfo.Name);

        // The checks are cumulative, so reaching 10 also sends the 5-car achievement again.
        if (DataUtil.GetCharactorCount() >= 5)
        {
            GooglePlayGame.Instance.unAchievement("ACHIEVEMENT_ID_CARS_5");
        }

        if (DataUtil.GetCharactorCount() >= 10)
        {
            GooglePlayGame.Instance.unAchievement("ACHIEVEMENT_ID_CARS_10");
        }

        if (DataUtil.GetCharactorCount() >= 20)
        {
            GooglePlayGame.Instance.unAchievement("ACHIEVEMENT_ID_CARS_20");
        }


    }

    public void KillLockPress() {
        MasterAudio.PlaySound("button");
        Debug.Log("killLock");
        // The message names carInfoPrev, the car that must be unlocked first.
        Popup.OneButtonSetting(languageManager.GetTextValue("PopUpConfim"), carInfoPrev.Name + languageManager.GetTextValue("PopUpLockMessage"));
        Popup.gameObject.SetActive(true);


    }

    public void InAppPurchasePress() {
        MasterAudio.PlaySound("button");
        // Translates the data keys s1 to s5 into the product ids car1 to car5; other keys do
        // nothing.
        if (carInfo.Key == "s1") {
            InAppItemPress("car1");

        } else if (carInfo.Key == "s2") {
            InAppItemPress("car2");
        } else if (carInfo.Key == "s3") {
            InAppItemPress("car3");
        } else if (carInfo.Key == "s4") {
            InAppItemPress("car4");
        } else if (carInfo.Key == "s5") {
            InAppItemPress("car5");
        }
    }

    /// <summary>
    /// Switches the stats area between the bar view and the text view; while the toggle is on, its
    /// own image is hidden.
    /// </summary>
    public void CarInfoChange(Toggle toggle) {
        MasterAudio.PlaySound("button");
        if (toggle.isOn) {
            toggle.gameObject.GetComponent<Image>().enabled = false;
            Gage.SetActive(false);
            Text.SetActive(true);
        } else {
            toggle.gameObject.GetComponent<Image>().enabled = true;
            Gage.SetActive(true);
            Text.SetActive(false);
        }
    }

    void OnDestroy() {
        CharacterDection.CarInfoSelect -= CarInfoSelect;
    }

    public void PopupRightButtonPress() {
       
        MasterAudio.PlaySound("button");
        Popup.gameObject.SetActive(false);

        InAppButtonPress();

    }

    public void PopupLeftButtonPress() {
        MasterAudio.PlaySound("button");
        Popup.gameObject.SetActive(false);
    }

    public void PopupCenterButtonPress() {
        MasterAudio.PlaySound("button");
        Popup.gameObject.SetActive(false);
    }

    public void InAppButtonPress() {
        MasterAudio.PlaySound("button");
        Popup.gameObject.SetActive(false);
        InApp.SetActive(true);
    }

    public void InAppCloseButtonPress() {
        MasterAudio.PlaySound("button");
        Popup.gameObject.SetActive(false);
        InApp.SetActive(false);
    }

    IEnumerator InAppInit() {
       
        yield return null;

        Debug.Log("inapp:" + DataUtil.GetInAppPrice());
        // The saved price string is split on '|': the first five entries go to the InAppPrice
        // texts and the rest to InAppCarPrice, so a sixth entry becomes the price for s1.
        string[] MarketPrice = DataUtil.GetInAppPrice().Split('|');

        for(int i = 0; i < MarketPrice.Length; i++)
        {
            Debug.Log("MarketPrice"+MarketPrice[i]);
            if(MarketPrice!=null) {

                if (i < 5) {
                    InAppPrice[i].text = MarketPrice[i];
                } else {
                    InAppCarPrice[i - 5] = MarketPrice[i];
                }
            }else
            {
                InAppPrice[i].text = "-";
            }
        }

        // Refreshes the shown cash price now that InAppCarPrice is filled, since CarInfoSelect may
        // have run earlier while those entries were empty.
        InAppCarPriceText.text = InAppCarPriceSetting(carInfo.Key);
   
    }

    public void InAppItemPress(string type) {

        MasterAudio.PlaySound("button");

        apm.CallAndroid_Purchase(type);
    }

    /// <summary>
    /// Applies a completed purchase by product id: ads sets the ads flag, crush1 to crush4 add
    /// 1000, 5250, 11000 or 37500 gold, and car1 to car5 unlock the car currently held in carInfo.
    /// </summary>
    public void InAppSuccess(string type) {

        InApp.SetActive(false);

        int goldCount = 0;
        if (type == "ads")
        {

            DataUtil.SetAds(1);
            apm.CallAndroid_AdsRemove(DataUtil.GetAds().ToString());
        } else if (type == "crush1") {
            goldCount = 1000;
            DataUtil.SetTotalGold(DataUtil.GetTotalGold() + goldCount);
            kill.text = DataUtil.GetTotalGold().ToString();

        } else if (type == "crush2") {
            goldCount = 5250;
            DataUtil.SetTotalGold(DataUtil.GetTotalGold() + goldCount);
            kill.text = DataUtil.GetTotalGold().ToString();
        } else if (type == "crush3") {
            goldCount = 11000;
            DataUtil.SetTotalGold(DataUtil.GetTotalGold() + goldCount);
            kill.text = DataUtil.GetTotalGold().ToString();
        } else if (type == "crush4") {
            goldCount = 37500;
            DataUtil.SetTotalGold(DataUtil.GetTotalGold() + goldCount);
            kill.text = DataUtil.GetTotalGold().ToString();
        } else if (type == "car1" || type == "car2" || type == "car3" || type == "car4" || type == "car5") {
            ButtonEnable(PlayButton);
            // Uses the index of the shown car, so the purchased car must still be the selected
            // one.
            Car[allKeys.IndexOf(carInfo.Key)].transform.GetChild(0).GetComponent<Renderer>().material.shader = Shader.Find("Mobile/Diffuse");
            DataUtil.SetCharactor(carInfo.Key, 1);

            UnLockInfo.SetActive(true);
            LockInfo.SetActive(false);
            partical.SetActive(false);
            partical.SetActive(true);

           

            MasterAudio.PlaySound("newcar");

            CarAchievement();

        } else {

            // Unknown ids show the failure popup and return before the success popup.
            Popup.OneButtonSetting(languageManager.GetTextValue("PopUpConfim"), languageManager.GetTextValue("InAppFail"));

            Popup.gameObject.SetActive(true);

            return;
        }

        Popup.OneButtonSetting(languageManager.GetTextValue("PopUpConfim"), languageManager.GetTextValue("InAppSucess"));

        Popup.gameObject.SetActive(true);
    }
}
