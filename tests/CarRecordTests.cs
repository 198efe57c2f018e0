/*
 * Checks the CarInfo table read through GDEDataManager: car3's loaded values, that a change made
 * on one record object is seen by a later lookup of the same key, and that Reset_Price and
 * ResetAll restore the table values both on that object and for new lookups.
 */
using System.Collections.Generic;
using GameDataEditor;
using Xunit;

public class CarRecordTests
{
    private static GDECarInfoData LoadCar(string key)
    {
        // Init runs before every lookup and both steps are asserted, so a missing data set or key
        // fails here.
        Assert.True(GDEDataManager.Init("gde_data_enc", true));
        GDECarInfoData car;
        Assert.True(GDEDataManager.DataDictionary.TryGetCustom(key, out car));
        return car;
    }

    [Fact]
    public void CarRecordLoadsTableKeepsChangesAndResets()
    {
        TestHost.Fresh();

        GDECarInfoData car = LoadCar("car3");
        List<string> keys;
        GDEDataManager.GetAllDataKeysBySchema("CarInfo", out keys);
        Assert.Equal(23, keys.Count);
        Assert.Equal("car3", keys[3]);
        Assert.Equal("car3", car.Key);
        Assert.True(car.IsLock);
        Assert.False(car.IsCash);
        Assert.Equal(900, car.Price);
        Assert.Equal(2, car.MaxSpeed);
        Assert.Equal(1, car.MinSpeed);
        Assert.Equal(2, car.Handing);
        Assert.Equal(1, car.Drift);
        Assert.Equal(2, car.Living);
        Assert.Equal(6, car.Obstacle);
        Assert.Equal(3, car.Order);
        Assert.Equal(2, car.HumanFragment);
        Assert.Equal(48, car.SpeedUpValue);
        Assert.Equal("Bramble", car.Name);

        car.Price = 1234;
        car.Name = "Renamed";
        car.IsLock = false;
        GDECarInfoData again = LoadCar("car3");
        Assert.Equal(1234, again.Price);
        Assert.Equal("Renamed", again.Name);
        Assert.False(again.IsLock);
        Assert.Equal(2, again.MaxSpeed);

        again.Reset_Price();
        Assert.Equal(900, again.Price);
        Assert.Equal(900, LoadCar("car3").Price);

        // MaxSpeed is changed after Reset_Price, so ResetAll is shown undoing it together with the
        // earlier Name and IsLock changes.
        again.MaxSpeed = 7;
        again.ResetAll();
        Assert.Equal(2, again.MaxSpeed);
        Assert.Equal("Bramble", again.Name);
        Assert.True(again.IsLock);
        GDECarInfoData reloaded = LoadCar("car3");
        Assert.Equal(2, reloaded.MaxSpeed);
        Assert.Equal("Bramble", reloaded.Name);
        Assert.True(reloaded.IsLock);
    }
}
