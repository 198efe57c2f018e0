/*
 * Round-trips every value the cloud save covers: SetAll writes seed 0 values, SaveDataInit turns
 * them into a payload, and SetAll overwrites them with seed 1. DataLoad on that payload, passed
 * through GameData's byte form, must then bring the seed 0 values back.
 */
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;
using Xunit;

public class CloudSaveTests
{
    private static void SetAll(List<string> cars, int seed)
    {
        // Ownership alternates and flips with the seed: seed 0 gives car index 0 the value 0 and
        // index 1 the value 1, and seed 1 gives the reverse.
        for (int i = 0; i < cars.Count; i++)
            DataUtil.SetCharactor(cars[i], (i + seed) % 2);
        // Needs at least four CarInfo keys: seed 0 selects cars[2] and seed 1 selects cars[3].
        DataUtil.SetSelectCar(cars[seed + 2]);
        DataUtil.SetScore(5000000000L + seed);
        DataUtil.SetTotalGames(40 + seed);
        DataUtil.SetBest(6000000000L + seed);
        DataUtil.SetBestCrush(70 + seed);
        DataUtil.SetBestCombo(12 + seed);
        DataUtil.SetTotalScore(7000000000L + seed);
        DataUtil.SetTotalGold(3200 + seed);
        DataUtil.SetShareCount(3 + seed);
        DataUtil.SetCharactorCount(6 + seed);
        DataUtil.SetAds(seed);
    }

    private static void AssertAll(List<string> cars, int seed)
    {
        for (int i = 0; i < cars.Count; i++)
            Assert.Equal((i + seed) % 2, DataUtil.GetCharactor(cars[i]));
        Assert.Equal(cars[seed + 2], DataUtil.GetSelectCar());
        Assert.Equal(5000000000L + seed, DataUtil.GetScore());
        Assert.Equal(40 + seed, DataUtil.GetTotalGames());
        Assert.Equal(6000000000L + seed, DataUtil.GetBest());
        Assert.Equal(70 + seed, DataUtil.GetBestCrush());
        Assert.Equal(12 + seed, DataUtil.GetBestCombo());
        Assert.Equal(7000000000L + seed, DataUtil.GetTotalScore());
        Assert.Equal(3200 + seed, DataUtil.GetTotalGold());
        Assert.Equal(3 + seed, DataUtil.GetShareCount());
        Assert.Equal(6 + seed, DataUtil.GetCharactorCount());
        Assert.Equal(seed, DataUtil.GetAds());
    }

    [Fact]
    public void LoadingTheSavePayloadRestoresEverySavedValue()
    {
        TestHost.Fresh();
        GDEDataManager.Init("gde_data_enc", true);
        List<string> cars;
        GDEDataManager.GetAllDataKeysBySchema("CarInfo", out cars);
        GameObject host = new GameObject("GooglePlayGame");
        GooglePlayGame playGame = host.AddComponent<GooglePlayGame>();

        SetAll(cars, 0);
        string payload = playGame.SaveDataInit();
        SetAll(cars, 1);
        // Proves the overwrite took effect, so the last check can pass only through DataLoad.
        AssertAll(cars, 1);

        playGame.DataLoad(GameData.FromBytes(new GameData(payload).ToBytes()).Data);
        AssertAll(cars, 0);
        Object.Destroy(host);
    }
}
