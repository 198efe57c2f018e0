/*
 * Wraps Google Play Games sign-in, achievements, leaderboards and cloud saves in one singleton
 * that survives scene loads. Saving runs SaveButton, then SaveDataInit into slot0, then
 * SavedGameOpened commits slot0's bytes, and SavedGameWritten reports the result. Loading runs
 * LoadButton, then LoadGameOpened (which reopens the snapshot by filename), then SavedGameOpened
 * reads the bytes, and SavedGameLoaded rebuilds slot0 and hands its string to DataLoad. The
 * mSaving flag is set before each open and tells the shared SavedGameOpened callback which branch
 * to take. gm must be set through SetGM before a save or load finishes, because the result
 * callbacks drive its Loading overlay and Popup.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.UI;
using System;
public class GooglePlayGame : MonoBehaviour
{
	/// <summary>
	/// UI manager whose Loading, Popup, languageManager and popType are used by the save and load
	/// callbacks; it stays null until SetGM is called.
	/// </summary>
	UIManager gm;

    public void SetGM(UIManager _gm)
    {
        gm = _gm;
    }
    public void SetSolt0(GameData _slot0)
    {
        slot0 = _slot0;
    }

    /// <summary>
    /// Returns the object recorded by Awake; before any Awake has run it logs an error and returns
    /// null instead of creating one.
    /// </summary>
    public static GooglePlayGame Instance
    {
        get
        {
            if (instance == null)
            {
                Debug.LogError("cSingleton == null");
            }
            return instance;
        }
    }

    void Awake()
    {
        // Each Awake overwrites the static reference, so the most recently awakened copy becomes
        // Instance.
        instance = this;



        // Keeps this object, and with it slot0 and the static reference, alive across scene loads.
        DontDestroyOnLoad(this);
        InitConfig();
    }

    /// <summary>
    /// Creates an empty slot0 and registers Play Games with saved games enabled; it runs in Awake,
    /// ahead of any authenticate, score or saved-game call made here.
    /// </summary>
    void InitConfig()
    {
        SetSolt0(new GameData("New Game"));

        GooglePlayGames.BasicApi.PlayGamesClientConfiguration config =
        new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.
        Builder().EnableSavedGames().Build();

        PlayGamesPlatform.InitializeInstance(config);
        // Activate makes Play Games the Social.Active platform, which the PlayGamesPlatform casts
        // in the other methods depend on.
        PlayGamesPlatform.Activate();

    }
    /// <summary>
    /// Only logs the outcome; the leaderboard, achievement and save methods each authenticate again
    /// before acting.
    /// </summary>
    public void Login()
    {
        Social.localUser.Authenticate((bool success) =>
            {

                if (success)
                {
                    Debug.Log("Login OK");

                }
                else
                {
                    Debug.Log("Login fail");
                }
            });
    }

    /// <summary>
    /// Reporting 100 percent progress unlocks the achievement with this id; the result is only
    /// logged.
    /// </summary>
    public void unAchievement(string achievement)
    {
        Social.ReportProgress(achievement, 100.0f, (bool success) =>
        {
            // handle success or failure
            if (success)
            {
                Debug.Log("unAchievement");
            }
            else
            {
                Debug.Log("unAchievement fail");
            }
        });
    }

    public void ReportScore(long score, string rankingIdentify)
    {
        Social.ReportScore(score, rankingIdentify, (bool success) =>
        {
            if (success)
            {
                Debug.Log("ReportScore:" + score);
            }
            else
            {
                Debug.Log("ReportScore fail");
            }
        });
    }

    /// <summary>
    /// Authenticates first and opens the leaderboard UI only on success; failure is only logged.
    /// </summary>
    public void ShowLeaderBoard()
    {
        Social.localUser.Authenticate((bool success) =>
            {

                if (success)
                {
                    ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI();
                }
                else
                {
                    Debug.Log("Login fail");
                }
            });
    }

    public void ShowAchievementBoard()
    {
        Social.localUser.Authenticate((bool success) =>
            {

                if (success)
                {
                    Social.ShowAchievementsUI();


                }
                else
                {
                    Debug.Log("Login fail");
                }
            });
    }

    public void Logout()
    {
        ((PlayGamesPlatform)Social.Active).SignOut();
    }

    private static GooglePlayGame instance = null;
    private System.Action<bool> mAuthCallback;
    /// <summary>
    /// The single save slot; its Data string carries every saved value, and its TotalPlayingTime is
    /// written into the snapshot metadata.
    /// </summary>
    private GameData slot0;
    private Texture2D mScreenImage;

    // whether we're currently opening a saved game
    private bool mSaving;

    /// <summary>
    /// Builds the save string: CarInfo key@value pairs joined by '#', then eleven '&amp;'-separated
    /// values in the fixed order that DataLoad reads back by index. For keys A (value 1) and B
    /// (value 0), the loop adds "A@1#" and then "B@0", and the method returns "A@1#B@0&amp;"
    /// followed by the selected car and the counters.
    /// </summary>
    public string SaveDataInit()
    {
        // The data manager is initialized with the encrypted data file before its schema keys are
        // queried.
        GameDataEditor.GDEDataManager.Init("gde_data_enc", true);


        List<string> allKeys;
        GameDataEditor.GDEDataManager.GetAllDataKeysBySchema("CarInfo", out allKeys);


        GameDataEditor.GDECarInfoData CarInfo_data;

        string character = string.Empty;
        for (int i = 0; i < allKeys.Count; i++)
        {
            Debug.Log("allKeys:" + allKeys[i]);
            // A failed lookup is only logged; the key is still written to the string.
            if (!GameDataEditor.GDEDataManager.DataDictionary.TryGetCustom(allKeys[i], out CarInfo_data))
            {
                Debug.LogError("Error reading tunic data!");
            }
            string tmp = string.Empty;
            // The last key gets no '#', so DataLoad's split produces no empty trailing entry.
            if (i != allKeys.Count - 1)
                tmp = "#";
            character += allKeys[i] + "@" + DataUtil.GetCharactor(allKeys[i]).ToString() + tmp;
        }
        Debug.Log("character:" + character);
        string str = character + "&" + DataUtil.GetSelectCar() + "&" + DataUtil.GetScore() + "&" + DataUtil.GetTotalGames() + "&" + DataUtil.GetBest() + "&"
            + DataUtil.GetBestCrush() + "&" + DataUtil.GetBestCombo() + "&" + DataUtil.GetTotalScore() + "&" + DataUtil.GetTotalGold() + "&" + DataUtil.GetShareCount() + "&"
            + DataUtil.GetCharactorCount() + "&" + DataUtil.GetAds();

       
        Debug.Log("str:" + str);
        return str;
    }

    /// <summary>
    /// Refreshes slot0.Data before opening, so the commit in SavedGameOpened writes current values
    /// rather than stale ones.
    /// </summary>
    public void SaveButton()
    {
        Social.localUser.Authenticate((bool success) =>
            {

                if (success)
                {

                    slot0.Data = SaveDataInit();

                    // Must be set before the open call, because SavedGameOpened branches on it
                    // when the open completes.
                    mSaving = true;
                    ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
                    // Opens the snapshot named "save"; when copies conflict, the one with the
                    // longest played time is kept.
                    savedGameClient.OpenWithAutomaticConflictResolution("save",
                        DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);
                    // The overlay stays up until SavedGameWritten or SavedGameLoaded hides it.
                    gm.Loading.SetActive(true);
                }
                else
                {
                    Debug.Log("Login fail");
                }
            });

    }

    /// <summary>
    /// The open result goes to LoadGameOpened, which opens the snapshot a second time by its
    /// filename before reading.
    /// </summary>
    public void LoadButton()
    {
        Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {

                    mSaving = false;
                    ISavedGameClient savedGameClient = PlayGamesPlatform.Instance.SavedGame;
                    savedGameClient.OpenWithAutomaticConflictResolution("save",
                        DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, LoadGameOpened);

                    gm.Loading.SetActive(true);

                }
                else
                {
                    Debug.Log("Login fail");
                }
            });
    }

    /// <summary>
    /// On success, opens the snapshot again by its metadata filename with SavedGameOpened as the
    /// next step. On failure, routes to SavedGameLoaded with null data, which hides the overlay and
    /// shows the load-failure popup.
    /// </summary>
    public void LoadGameOpened(SavedGameRequestStatus status,
                    ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {

            string name = game.Filename;


            Debug.Log("opening saved game:  " + game);

            if (mSaving)
            {
                // if we are saving and don't have a name,
                // show some junk
                if (name == null || name.Length == 0)
                {
                    // In the saving branch an empty filename is replaced by "save" plus the long
                    // from DateTime.ToBinary.
                    name = "save" + DateTime.Now.ToBinary();
                }
            }
            if (mSaving)
            {
                slot0.State = "Saving to " + name;
            }
            else
            {
                slot0.State = "Loading from " + name;
            }

            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(name,
                DataSource.ReadCacheOrNetwork, ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);
        }
        else
        {
            Debug.LogWarning("Error selecting save game: " + status);
            SavedGameLoaded(status, null);
        }
    }

    /// <summary>
    /// Shared open callback for both flows. When saving, it commits slot0's bytes with updated
    /// played time and description to SavedGameWritten. When loading, it reads the snapshot bytes
    /// into SavedGameLoaded.
    /// </summary>
    public void SavedGameOpened(SavedGameRequestStatus status,
                                ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {

            if (mSaving)
            {
                slot0.State = "Opened, now writing";

                Debug.Log("Saving to " + game);

                byte[] b = slot0.ToBytes();
                // The played time written here is the value the UseLongestPlaytime strategy
                // compares on later opens.
                TimeSpan tt = slot0.TotalPlayingTime;
                SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();


                SavedGameMetadataUpdate updatedMetadata = builder.WithUpdatedPlayedTime(tt).WithUpdatedDescription("Saved Game at " + DateTime.Now)
                    .Build();
                ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, b,
                    SavedGameWritten);
            }
            else
            {
                slot0.State = "Opened, reading...";
                ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, SavedGameLoaded);
            }
        }
        else
        {
            Debug.LogWarning("Error opening game: " + status);
            // Hides the loading overlay and shows the failure, as a failed write or read does.
            if (mSaving)
                SavedGameWritten(status, game);
            else
                SavedGameLoaded(status, null);
        }
    }

    /// <summary>
    /// Reverses SaveDataInit. For "A@1#B@0&amp;A&amp;500&amp;...", the '&amp;' split gives field 0
    /// = "A@1#B@0", which restores A to 1 and B to 0, while field 1 "A" becomes the selected car
    /// and field 2 "500" the score. Each later index maps to one setter in the saved order; any
    /// non-numeric or missing field makes the Parse or array access throw.
    /// </summary>
    public void DataLoad(string str)
    {
        Debug.Log("loadData:" + str);

        string[] load_str = str.Split('&');

        string[] charactor = load_str[0].Split('#');

        for (int i = 0; i < charactor.Length; i++)
        {
            string[] tmp = (charactor[i].Split('@'));
            DataUtil.SetCharactor(tmp[0], int.Parse(tmp[1]));
        }
        DataUtil.SetSelectCar(load_str[1]);
        DataUtil.SetScore(long.Parse(load_str[2]));
        DataUtil.SetTotalGames(int.Parse(load_str[3]));
        DataUtil.SetBest(long.Parse(load_str[4]));
        DataUtil.SetBestCrush(int.Parse(load_str[5]));
        DataUtil.SetBestCombo(int.Parse(load_str[6]));
        DataUtil.SetTotalScore(long.Parse(load_str[7]));
        DataUtil.SetTotalGold(int.Parse(load_str[8]));
        DataUtil.SetShareCount(int.Parse(load_str[9]));
        DataUtil.SetCharactorCount(int.Parse(load_str[10]));
        DataUtil.SetAds(int.Parse(load_str[11]));
        Debug.Log("5");
        Debug.Log("str:" + str);
    }

    /// <summary>
    /// On success, replaces slot0 with the deserialized snapshot, applies its string through
    /// DataLoad, hides the overlay and shows the completion popup, marking popType. On failure,
    /// which includes null data from the error paths, only the overlay and failure popup are
    /// handled.
    /// </summary>
    public void SavedGameLoaded(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("SaveGameLoaded, success=" + status);


            slot0 = GameData.FromBytes(data);
            Debug.Log("SaveGameLoaded !!!, data=" + slot0.Data);
            DataLoad(slot0.Data);



            gm.Loading.SetActive(false);
            gm.Popup.OneButtonSetting(gm.languageManager.GetTextValue("PopUpConfim"), gm.languageManager.GetTextValue("PopUpLoadCompleteMessage"));
            gm.Popup.gameObject.SetActive(true);
            gm.popType = "loadSuceess";


        }
        else
        {

            Debug.LogWarning("Error reading game: " + status);
            gm.Loading.SetActive(false);
            gm.Popup.OneButtonSetting(gm.languageManager.GetTextValue("PopUpConfim"), gm.languageManager.GetTextValue("PopUpLoadFailMessage"));
            gm.Popup.gameObject.SetActive(true);

        }
    }

    /// <summary>
    /// Hides the loading overlay in both branches and shows the save-complete or save-failed popup;
    /// only success marks slot0 as saved.
    /// </summary>
    public void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {

            Debug.Log("Game !!!" + game.Description + " written");
            slot0.State = "Saved!";

            gm.Loading.SetActive(false);
            gm.Popup.OneButtonSetting(gm.languageManager.GetTextValue("PopUpConfim"), gm.languageManager.GetTextValue("PopUpSaveCompleteMessage"));
            gm.Popup.gameObject.SetActive(true);
            

        }
        else
        {
            gm.Loading.SetActive(false);
            gm.Popup.OneButtonSetting(gm.languageManager.GetTextValue("PopUpConfim"), gm.languageManager.GetTextValue("PopUpSaveFailMessage"));
            gm.Popup.gameObject.SetActive(true);
        }
    }
}
