/*
 * Runs the menu scene end to end through TestHost: first boot and intro, scores and the new-car
 * badge, settings, cloud save, boards, Android buttons and the rewarded ad, the back key, messages
 * from the Android side, and localized labels. Results are read from DataUtil, scene objects,
 * audio bus volumes, and the call lists kept by AndroidJavaObject and PlayGamesPlatform.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static TestHost;

public class MenuTests
{

    [Fact]
    public void IntroSignsInSetsUpAndSlidesToTheTutorialThenTheGame()
    {
        TestHost.Fresh();
        DataUtil.SetMusic(1);
        AndroidJavaObject.Calls.Clear();
        Host.Boot();
        Assert.Contains("Login OK", TestHost.Log.ToString());
        Assert.Equal(new[] { "CallAndroid_StartCall(StartCall)", "CallAndroid_InAppCall(inAppCall)", "CallAndroid_AdShow(0)" }, AndroidJavaObject.Calls);
        // Music setting 1 means muted, so PlayBG boots at volume 0 while the effect bus stays at
        // 1; a first boot also owns and selects car0.
        Assert.Equal(0, MasterAudio.GetBusVolume("PlayBG"));
        Assert.Equal(1, MasterAudio.GetBusVolume("Effect"));
        Assert.Equal(1, DataUtil.GetCharactor("car0"));
        Assert.Equal("car0", DataUtil.GetSelectCar());

        // The CI object still shows at 1.9 seconds and is gone by 2.1, by which time the intro
        // music has started.
        TestHost.Do("wait 1.9");
        Assert.True(Active("CI"));
        TestHost.Do("wait 0.2");
        Assert.False(Active("CI"));
        Assert.Contains("play introbg", TestHost.Log.ToString());
        Transform panel = TestHost.Get("Panel").transform;
        // Each touch slides the panel 1280 further left and has finished within 0.4 seconds;
        // positions are compared to three decimals.
        foreach (float x in new[] { -1280f, -2560f, -3840f })
        {
            TestHost.Do("press Touch Panel", "wait 0.4");
            Assert.Equal(x, panel.localPosition.x, 3);
        }
        // A fourth touch starts a run, in tutorial mode because the tutorial is not yet marked
        // done.
        TestHost.Do("press Touch Panel", "wait 0.1");
        Assert.True(TestHost.Script<GameController>().isTutorial);

        // With the tutorial done, the same touches start a normal run, and car2 stays selected
        // rather than resetting to car0.
        DataUtil.SetTutorial(1);
        DataUtil.SetSelectCar("car2");
        Host.Boot();
        TestHost.Do("wait 2.1", "press Touch Panel", "press Touch Panel", "press Touch Panel", "press Touch Panel", "wait 0.1");
        Assert.False(TestHost.Script<GameController>().isTutorial);
        Assert.Equal("car2", DataUtil.GetSelectCar());
    }

    [Fact]
    public void MenuShowsScoresGoldAndTheNewCarBadgeWhenGoldCoversTheNextCar()
    {
        TestHost.Menu(() =>
        {
            DataUtil.SetBest(120);
            DataUtil.SetScore(45);
            DataUtil.SetTotalGold(299);
        });
        Assert.Equal("120", TestHost.Text("BestScore"));
        Assert.Equal("45", TestHost.Text("LastScore"));
        Assert.Equal("299", TestHost.Text("Gold"));
        // With 299 gold the badge is hidden; with 300 it shows once EndHome rebuilds the menu.
        Assert.False(Active("NewCarBadge"));

        DataUtil.SetTotalGold(300);
        TestHost.Do("press EndHome", "wait 0.1");
        Assert.True(Active("NewCarBadge"));
    }

    [Fact]
    public void SettingsTogglesAreStoredAppliedAndRestored()
    {
        TestHost.Menu();
        TestHost.Do("press SettingPress");
        Assert.True(Active("SettingPopup"));
        TestHost.Do("press MusicChanged MusicToggle", "press EffectChanged EffectToggle", "press VibeChanged VibeToggle", "press SettingClosePress");
        Assert.False(Active("SettingPopup"));
        // Each press flips its setting from 0 to 1, and all three buses drop to volume 0.
        Assert.Equal(new[] { 1, 1, 1 }, new[] { DataUtil.GetMusic(), DataUtil.GetEffect(), DataUtil.GetVibe() });
        Assert.Equal(new[] { 0f, 0f, 0f }, new[] { "PlayBG", "Effect", "EngineBG" }.Select(MasterAudio.GetBusVolume));

        TestHost.Do("press EndHome", "wait 0.1");
        Assert.All(new[] { "MusicToggle", "EffectToggle", "VibeToggle" }, t => Assert.True(TestHost.Get(t).GetComponent<Toggle>().isOn));
        // The toggles reload as on from storage, and pressing music again stores 0 and brings
        // PlayBG back to 1.
        TestHost.Do("press MusicChanged MusicToggle");
        Assert.Equal(0, DataUtil.GetMusic());
        Assert.Equal(1, MasterAudio.GetBusVolume("PlayBG"));
    }

    [Fact]
    public void CloudSaveWritesAndLoadRestoresThenReloadsTheGame()
    {
        TestHost.Menu();
        // Loading before any save shows the load failure.
        TestHost.Do("press LoadPress", "press PopupRightPress", "wait 0.5");
        Assert.Equal(Lang("PopUpLoadFailMessage"), TestHost.Text("PopupMessage"));
        TestHost.Do("press PopupCancelPress");

        DataUtil.SetTotalGold(640);
        DataUtil.SetBest(88);
        TestHost.Do("press SavePress");
        Assert.Equal(Lang("PopUpSaveMessage"), TestHost.Text("PopupMessage"));
        // Save waits for confirmation: PopupRightPress runs it, and the completion message shows
        // half a second later.
        TestHost.Do("press PopupRightPress", "wait 0.5");
        Assert.Equal(Lang("PopUpSaveCompleteMessage"), TestHost.Text("PopupMessage"));
        TestHost.Do("press PopupCancelPress");

        DataUtil.SetTotalGold(5);
        DataUtil.SetBest(1);
        // Local values are spoiled first, so 640 and 88 after the load can only come from the
        // saved copy.
        TestHost.Do("press LoadPress", "press PopupRightPress", "wait 0.5");
        Assert.Equal(Lang("PopUpLoadCompleteMessage"), TestHost.Text("PopupMessage"));
        Assert.Equal(640, DataUtil.GetTotalGold());
        Assert.Equal(88, DataUtil.GetBest());
        GameController before = TestHost.Script<GameController>();
        // Closing the popup reloads the scene: a new GameController replaces the old one, and the
        // menu shows the restored gold.
        TestHost.Do("press PopupCancelPress", "wait 0.1");
        Assert.NotSame(before, TestHost.Script<GameController>());
        Assert.Equal("640", TestHost.Text("Gold"));

        // With no network the open fails: the loading overlay goes and the failure shows.
        CloudSavedGameClient.Offline = true;
        TestHost.Do("wait 1.5", "press SavePress", "press PopupRightPress", "wait 0.5");
        Assert.False(Active("Loading"));
        Assert.Equal(Lang("PopUpSaveFailMessage"), TestHost.Text("PopupMessage"));
        TestHost.Do("press PopupCancelPress", "press LoadPress", "press PopupRightPress", "wait 0.5");
        Assert.False(Active("Loading"));
        Assert.Equal(Lang("PopUpLoadFailMessage"), TestHost.Text("PopupMessage"));
    }

    [Fact]
    public void RankAndAchievementButtonsSignInAndOpenTheirBoards()
    {
        TestHost.Menu();
        PlayGamesPlatform.BoardsShown.Clear();
        TestHost.Do("press RankPress", "press AchievementPress");
        // Boards open in press order.
        Assert.Equal(new[] { "leaderboard", "achievements" }, PlayGamesPlatform.BoardsShown);
    }

    [Fact]
    public void AndroidButtonsCallTheActivityAndTheRewardedAdGivesGoldUntilTheTermIsOver()
    {
        TestHost.Menu();
        AndroidJavaObject.Calls.Clear();
        TestHost.Do("press SharePress", "press LikePress", "press AdPress");
        Assert.Equal(new[] { "CallAndroid_Share(share)", "CallAndroid_Recommand(recommand)", "CallAndroid_UnityADS(1)" }, AndroidJavaObject.Calls);

        // The reward adds 200 gold, hides the offer and starts a countdown; the regex accepts any
        // count from 170 to 189 seconds.
        TestHost.Do("send CallUnity_RewordOK", "wait 1.1");
        Assert.Equal(200, DataUtil.GetTotalGold());
        Assert.Equal("200", TestHost.Text("Gold"));
        Assert.False(Active("AdOffer"));
        Assert.Matches("^" + Lang("ADFreeSec") + " 1[78][0-9] SEC$", TestHost.Text("AdFreeSecText"));

        // AdTerm is multiplied out to milliseconds, so the view time lands one millisecond past
        // the term; the next check then brings the offer back and hides the countdown.
        DataUtil.SetAdViewTime(UIManager.CurrentTimeMillis() - Constants.AdTerm * 60 * 1000 - 1);
        TestHost.Do("wait 1.1");
        Assert.True(Active("AdOffer"));
        Assert.False(Active("AdCountdown"));
    }

    [Fact]
    public void BackKeyAsksToQuitOnTheMenuAndPausesARun()
    {
        TestHost.Menu();
        TestHost.Do("key escape");
        Assert.Equal(Lang("PopupEndGameMessage"), TestHost.Text("PopupMessage"));
        TestHost.Do("press PopupRightPress");
        Assert.True(Engine.quit);
        // Engine.quit is a static flag, so it is cleared for the steps below.
        Engine.quit = false;

        // TurnPlayer starts a run; escape pauses it with timeScale 0, so the car's z holds for a
        // second, then advances more than 1 within half a second of resuming.
        TestHost.Do("press PopupCancelPress", "press TurnPlayer", "wait 1", "key escape");
        Assert.True(Active("PausePopup"));
        Assert.Equal(0, Time.timeScale);
        Transform car = TestHost.Script<GameController>().playerObject;
        float z = car.position.z;
        TestHost.Do("wait 1");
        Assert.Equal(z, car.position.z);
        TestHost.Do("press ResumePress PausePopup", "wait 0.5");
        Assert.False(Active("PausePopup"));
        Assert.True(car.position.z > z + 1);
    }

    [Fact]
    public void AndroidMessagesSetLanguageFileNamePricesAndShareAchievements()
    {
        TestHost.Menu();
        TestHost.Do("send CallUnity_LanguageSetting en");
        Assert.Equal("en", DataUtil.GetLang());

        AndroidJavaObject.Calls.Clear();
        PlayerPrefs.SetString("file", "/shots/screenshot.png");
        // The path stored under the file PlayerPrefs key is forwarded to the activity.
        TestHost.Do("send CallUnity_FileName");
        Assert.Equal(new[] { "CallAndroid_FileName(/shots/screenshot.png)" }, AndroidJavaObject.Calls);

        // The empty second send leaves the stored prices unchanged.
        TestHost.Do("send CallUnity_SetPriceInfo 1|2|3", "send CallUnity_SetPriceInfo");
        Assert.Equal("1|2|3", DataUtil.GetInAppPrice());

        PlayGamesPlatform.Progress.Clear();
        // Each send adds one share, making 9, 10, 20 and 50, and a send that reaches a threshold
        // reports it and every lower one: 9 reports nothing, 10 reports SHARE_10, 20 reports
        // SHARE_10 and SHARE_20, and 50 reports all three.
        foreach (int count in new[] { 8, 9, 19, 49 })
        {
            DataUtil.SetShareCount(count);
            TestHost.Do("send CallUnity_ShareAchievement");
        }
        Assert.Equal(50, DataUtil.GetShareCount());
        Assert.Equal(new[] { "ACHIEVEMENT_ID_SHARE_10", "ACHIEVEMENT_ID_SHARE_10", "ACHIEVEMENT_ID_SHARE_20", "ACHIEVEMENT_ID_SHARE_10", "ACHIEVEMENT_ID_SHARE_20", "ACHIEVEMENT_ID_SHARE_50" },
            PlayGamesPlatform.Progress.Select(p => p.id));
    }

    [Fact]
    public void LocalizedLabelShowsItsTextAndFollowsALanguageChange()
    {
        TestHost.Menu();
        Text label = TestHost.Get("Touch").GetComponent<Text>();
        Assert.Equal(Lang("Start"), label.text);
        // The label is emptied first, so matching text after ChangeLanguage shows that the change
        // refilled it.
        label.text = "";
        LanguageManager.Instance.ChangeLanguage("en");
        Assert.Equal(Lang("Start"), label.text);
    }
}
