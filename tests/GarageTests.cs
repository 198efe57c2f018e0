/*
 * Drives the garage and store through TestHost commands and checks shown text, stored DataUtil
 * values, and the calls recorded by AndroidJavaObject and PlayGamesPlatform, which are cleared
 * first so only this test's calls count. The first test walks the car carousel through buying,
 * refused and locked cars, playing and leaving; the second sets store prices and completes in-app
 * purchases by success messages.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static TestHost;

public class GarageTests
{
    /// <summary>
    /// Shader name on the first child's renderer material, or null when it has no shader; the tests
    /// expect a car not yet bought to use Unlit/Color and an owned one not to.
    /// </summary>
    static string Shader(string car) { return Get(car).transform.GetChild(0).GetComponent<Renderer>().material.shader?.name; }

    [Fact]
    public void GarageSelectsBuysLocksAndPlaysCars()
    {
        Menu();
        AndroidJavaObject.Calls.Clear();
        PlayGamesPlatform.Progress.Clear();
        DataUtil.SetTotalGold(2000);
        DataUtil.SetCharactor("car1", 1);
        DataUtil.SetSelectCar("car1");
        Do("press GaragePress", "wait 1");
        Assert.Contains("play storebg", Log.ToString());
        Assert.Equal("2000", Text("Gold"));
        Assert.Equal("Unlit/Color", Shader("car2"));
        Assert.NotEqual("Unlit/Color", Shader("car1"));
        Assert.NotEqual("Unlit/Color", Shader("s1"));
        // The selected car1 sits at -170, and each drag of -170 moves one car on.
        Assert.Equal(-170, Get("ScrollView").transform.localPosition.x);
        Assert.Equal("DART", Text("CarName"));
        Assert.True(Active("PlayButton"));

        Do("drag -170", "wait 1");
        Assert.Equal(new[] { "COMET", "600" }, new[] { Text("CarName"), Text("Price") });
        Assert.Equal(new[] { 24f, 48, 24, 48, 48, 144 }, Get("GarageManager").GetComponent<GarageManager>().gageImage.Select(i => i.rectTransform.sizeDelta.x));
        Assert.True(Active("KillPurchaseButton") && !Active("PlayButton"));
        Do("press KillPuchasePress");
        // COMET costs 600: 2000 gold becomes 1400, and no car achievement is reported at two owned
        // cars.
        Assert.Equal(1400, DataUtil.GetTotalGold());
        Assert.Equal("1400", Text("Gold"));
        Assert.Equal(1, DataUtil.GetCharactor("car2"));
        Assert.Equal(2, DataUtil.GetCharactorCount());
        Assert.Contains("CallAndroid_CharacterBuy(Comet)", AndroidJavaObject.Calls);
        Assert.True(Active("PlayButton"));
        Assert.Empty(PlayGamesPlatform.Progress);

        // One below 20, so this purchase makes 20 and reports every car threshold up to it, in the
        // order 5, 10, 20; the car costs 900, leaving 500.
        DataUtil.SetCharactorCount(19);
        Do("drag -170", "wait 1", "press KillPuchasePress");
        Assert.Equal(500, DataUtil.GetTotalGold());
        Assert.Equal(new[] { "ACHIEVEMENT_ID_CARS_5", "ACHIEVEMENT_ID_CARS_10", "ACHIEVEMENT_ID_CARS_20" }, PlayGamesPlatform.Progress.Select(p => p.id));

        Do("drag -170", "wait 1", "press KillPuchasePress");
        // The next car costs more than 500, so gold stays put and the popup's right button opens
        // the store.
        Assert.Equal(500, DataUtil.GetTotalGold());
        Assert.Equal("Not enough gold. Visit the store?", Text("PopupMessage"));
        Do("press PopupRightButtonPress");
        Assert.True(Active("InApp") && !Active("Popup"));

        Do("drag -170", "wait 1");
        Assert.True(Active("KillLockButton"));
        Do("press KillLockPress");
        Assert.Equal("Kestrel must be bought first.", Text("PopupMessage"));

        // A drag of plus 340 moves back two cars, from the locked one to car3, bought above, which
        // the run then uses.
        Do("drag 340", "wait 1", "press PlayPress", "wait 1");
        Assert.Equal("car3", DataUtil.GetSelectCar());
        GameController gc = Get("GameController").GetComponent<GameController>();
        Assert.StartsWith("car3", gc.playerObject.name);
        Assert.Equal(3.25f, gc.SpeedMin);
        Assert.Equal(3.5f, gc.SpeedMax);

        // Back and the escape key each return to the menu, where GameController exists again and
        // GarageManager does not.
        Do("press GaragePress", "wait 1", "press BackPress", "wait 1");
        Assert.NotNull(GameObject.Find("GameController"));
        Do("press GaragePress", "wait 1", "key escape", "wait 1");
        Assert.NotNull(GameObject.Find("GameController"));
        Assert.Null(GameObject.Find("GarageManager"));
    }

    [Fact]
    public void StoreShowsPricesAsksTheActivityAndGrantsOnSuccess()
    {
        Menu();
        AndroidJavaObject.Calls.Clear();
        // The second send carries no prices and leaves the first set; parts one to five fill the
        // ads and crush labels.
        Do("send CallUnity_SetPriceInfo a|b|c|d|e|f|g|h|i|j", "send CallUnity_SetPriceInfo", "press GaragePress", "wait 1");
        Assert.Equal("abcde", string.Concat(new[] { "ads", "crush1", "crush2", "crush3", "crush4" }.Select(i => Text("Price_" + i))));
        Assert.True(Get("Item_ads").activeSelf);

        Do("drag -170", "wait 1", "drag -3060", "wait 1");
        Assert.Equal(new[] { "PHANTOM", "g" }, new[] { Text("CarName"), Text("InAppCarPrice") });
        Assert.True(Active("InAppPurchaseButton"));
        // Purchases only call the activity; nothing is granted until a CallUnity_PurchaseSuccess
        // message arrives.
        Do("press InAppPurchasePress", "press InAppItemPress crush1", "wait 1");
        Assert.Equal(new[] { "CallAndroid_Purchase(car2)", "CallAndroid_Purchase(crush1)" }, AndroidJavaObject.Calls.Where(c => c.StartsWith("CallAndroid_Purchase")));
        Assert.Equal(0, DataUtil.GetTotalGold());
        Assert.Equal(0, DataUtil.GetCharactor("s2"));

        GameObject apm = GameObject.Find("AndroidPluginManager");
        // From 0 gold the six successes leave 54750; the car2 type grants the car keyed s2, and
        // the ads type sets the ads flag.
        foreach (string type in new[] { "crush1", "crush2", "crush3", "crush4", "car2", "ads" })
            apm.SendMessage("CallUnity_PurchaseSuccess", type);
        Assert.Equal(54750, DataUtil.GetTotalGold());
        Assert.Equal("54750", Text("Gold"));
        Assert.Equal(1, DataUtil.GetCharactor("s2"));
        Assert.Equal("Unlit/Color", Shader("car1"));
        Assert.True(Active("PlayButton"));
        Assert.Equal(1, DataUtil.GetAds());
        Assert.Equal("Purchase complete.", Text("PopupMessage"));
        apm.SendMessage("CallUnity_PurchaseSuccess", "gems");
        Assert.Equal("Purchase failed.", Text("PopupMessage"));

        Do("press BackPress", "wait 1", "press GaragePress", "wait 1");
        Assert.False(Get("Item_ads").activeSelf);
    }
}
