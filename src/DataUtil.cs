/*
 * Persists game settings and progress as named entries in one encrypted ES2 file, data.es, under
 * Unity's persistent data path. Every method builds an ES2 path whose query string turns on
 * encryption with the global default password and picks the entry by its tag, so each setter and
 * getter pair shares one tag string. Setters write the value straight through. Getters check that
 * the tag exists, load it with the setter's type, and fall back to 0 or an empty string when it is
 * absent or any exception occurs. All members are static, so no instance state is involved.
 */
using UnityEngine;

public class DataUtil : MonoBehaviour {

    /// <summary>
    /// Read once, when the class's static fields are initialized, and reused by every path below,
    /// so moving the save file means changing only this value.
    /// </summary>
    private static string rootPath = Application.persistentDataPath;

    /// <summary>
    /// The tag is the caller's string itself, so these entries share one namespace with the fixed
    /// tags used below. Callers must not pass a name equal to a fixed tag such as "Score" or
    /// "Lang", or both would use one entry.
    /// </summary>
    public static void SetCharactor(string charactor, int isCharactor)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag={2}", rootPath, ES2GlobalSettings.defaultEncryptionPassword, charactor);
        // Save errors are not caught here, unlike in the getters, so they reach the caller.
        ES2.Save(isCharactor, dataPath);
    }

    /// <summary>
    /// Returns the stored int for this charactor, or 0 when nothing has been saved under that tag,
    /// so an unknown name reads the same as one explicitly set to 0.
    /// </summary>
    public static int GetCharactor(string charactor)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag={2}", rootPath, ES2GlobalSettings.defaultEncryptionPassword, charactor);

        try
        {
            // Checking Exists first gives a missing entry the default without relying on the
            // catch, and the catch covers any exception that Exists or Load throws.
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<int>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        // Reached when the tag is missing or an exception was caught.
        return 0;
    }

    /// <summary>
    /// Stores the key under the fixed tag SelectCar, and the getter returns it unchanged.
    /// </summary>
    public static void SetSelectCar(string key)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=SelectCar", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(key, dataPath);
    }

    public static string GetSelectCar()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=SelectCar", rootPath, ES2GlobalSettings.defaultEncryptionPassword);

        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<string>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        // An empty string, not null, means no car has been saved, so callers can compare against
        // string.Empty.
        return string.Empty;
    }


    /// <summary>
    /// Scores are saved as long, and GetScore loads long with the same tag, so the pair must keep
    /// matching types.
    /// </summary>
    public static void SetScore(long score)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=Score", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(score, dataPath);
    }

    /// <summary>
    /// Returns 0 on a first run, so a score of 0 and no saved score cannot be told apart.
    /// </summary>
    public static long GetScore()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=Score", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<long>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        return 0;
    }

    /// <summary>
    /// Overwrites the stored count and adds nothing to it, so a caller that counts games reads
    /// GetTotalGames first and saves the new total.
    /// </summary>
    public static void SetTotalGames(int games)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=TotalGames", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(games, dataPath);
    }

    public static int GetTotalGames()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=TotalGames", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<int>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        return 0;
    }



    /// <summary>
    /// Overwrites the best score with whatever is passed, without comparing it to the stored value,
    /// so keeping it the maximum is up to the caller.
    /// </summary>
    public static void SetBest(long score)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=Best", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(score, dataPath);
    }

    /// <summary>
    /// Loads as long to match SetBest, and yields 0 when there is no file or tag yet.
    /// </summary>
    public static long GetBest()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=Best", rootPath, ES2GlobalSettings.defaultEncryptionPassword);

        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<long>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        return 0;
    }

    /// <summary>
    /// BestCrush is an int entry, unlike Best and Score, which are long.
    /// </summary>
    public static void SetBestCrush(int score)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=BestCrush", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(score, dataPath);
    }

    public static int GetBestCrush()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=BestCrush", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<int>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        return 0;
    }

    /// <summary>
    /// Same write-through as SetBestCrush, stored under its own tag, BestCombo.
    /// </summary>
    public static void SetBestCombo(int score)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=BestCombo", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(score, dataPath);
    }

    public static int GetBestCombo()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=BestCombo", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<int>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        return 0;
    }

    /// <summary>
    /// TotalScore is kept as long, so a running sum has the range of a long rather than an int.
    /// </summary>
    public static void SetTotalScore(long score)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=TotalScore", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(score, dataPath);
    }

    public static long GetTotalScore()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=TotalScore", rootPath, ES2GlobalSettings.defaultEncryptionPassword);

        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<long>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        return 0;
    }

    /// <summary>
    /// TotalGold is an int and is overwritten like every other entry, so adding gold means reading
    /// GetTotalGold first.
    /// </summary>
    public static void SetTotalGold(int gold)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=TotalGold", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(gold, dataPath);
    }

    public static int GetTotalGold()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=TotalGold", rootPath, ES2GlobalSettings.defaultEncryptionPassword);

        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<int>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        return 0;
    }


    /// <summary>
    /// The flag is stored as a plain int, and nothing here limits it to 0 or 1.
    /// </summary>
    public static void SetMusic(int isOff)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=Music", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(isOff, dataPath);
    }

    /// <summary>
    /// Returns 0 when nothing has been saved, so whatever state callers give to 0 is the default on
    /// a fresh install.
    /// </summary>
    public static int GetMusic()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=Music", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<int>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        return 0;
    }

    /// <summary>
    /// Stored under the tag Effect, separate from Music, so each can be set on its own.
    /// </summary>
    public static void SetEffect(int isOff)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=Effect", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(isOff, dataPath);
    }

    public static int GetEffect()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=Effect", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<int>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        return 0;
    }

    /// <summary>
    /// Same int flag pattern under the tag Vibe.
    /// </summary>
    public static void SetVibe(int isOff)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=Vibe", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(isOff, dataPath);
    }

    public static int GetVibe()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=Vibe", rootPath, ES2GlobalSettings.defaultEncryptionPassword);

        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<int>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        return 0;
    }

    /// <summary>
    /// InAppMove and ReStartMove are separate int entries, and each getter defaults to 0 on its
    /// own.
    /// </summary>
    public static void SetInAppMove(int isOn)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=InAppMove", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(isOn, dataPath);
    }

    public static int GetInAppMove()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=InAppMove", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<int>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        return 0;
    }

    public static void SetReStartMove(int isOn)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=ReStartMove", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(isOn, dataPath);
    }

    public static int GetReStartMove()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=ReStartMove", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<int>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        return 0;
    }



    /// <summary>
    /// Tutorial and TutorialMove are kept under different tags, so saving one leaves the other
    /// unchanged.
    /// </summary>
    public static void SetTutorial(int isOn)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=Tutorial", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(isOn, dataPath);
    }

    /// <summary>
    /// Returns 0 until SetTutorial has saved a value, so a fresh install reads 0 here.
    /// </summary>
    public static int GetTutorial()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=Tutorial", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<int>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        return 0;
    }

    public static void SetTutorialMove(int isOn)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=TutorialMove", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(isOn, dataPath);
    }

    public static int GetTutorialMove()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=TutorialMove", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<int>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        return 0;
    }


    

    /// <summary>
    /// Keeps the price as the string passed in, with no parsing or formatting.
    /// </summary>
    public static void SetInAppPrice(string price)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=InAppPrice", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(price, dataPath);
    }

    /// <summary>
    /// Returns an empty string when no price has been saved yet or the load fails, so a caller that
    /// shows it gets blank text rather than null.
    /// </summary>
    public static string GetInAppPrice()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=InAppPrice", rootPath, ES2GlobalSettings.defaultEncryptionPassword);

        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<string>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        return string.Empty;
    }

    /// <summary>
    /// Overwrites the count, which starts at 0 through the getter's default.
    /// </summary>
    public static void SetShareCount(int count)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=ShareCount", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(count, dataPath);
    }

    public static int GetShareCount()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=ShareCount", rootPath, ES2GlobalSettings.defaultEncryptionPassword);

        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<int>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        return 0;
    }



    /// <summary>
    /// CharactorCount is a fixed tag, so it is also one of the names that SetCharactor callers must
    /// avoid.
    /// </summary>
    public static void SetCharactorCount(int charactorCount)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=CharactorCount", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(charactorCount, dataPath);
    }


    public static int GetCharactorCount()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=CharactorCount", rootPath, ES2GlobalSettings.defaultEncryptionPassword);

        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<int>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        return 0;
    }



    /// <summary>
    /// Stores the type as a string, and the getter hands it back unchanged or as an empty string.
    /// </summary>
    public static void SetBackButtonType(string type)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=BackButtonType", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(type, dataPath);
    }

    public static string GetBackButtonType()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=BackButtonType", rootPath, ES2GlobalSettings.defaultEncryptionPassword);

        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<string>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        return string.Empty;
    }


    /// <summary>
    /// The entry's tag is BarnTime, which differs from the method name. Renaming it here would
    /// leave GetAdViewTime and any value already saved out of step.
    /// </summary>
    public static void SetAdViewTime(long time)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=BarnTime", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(time, dataPath);
    }

    /// <summary>
    /// Returns the long stored under BarnTime, or 0 when none is saved. The unit of the time is
    /// whatever the caller saved.
    /// </summary>
    public static long GetAdViewTime()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=BarnTime", rootPath, ES2GlobalSettings.defaultEncryptionPassword);

        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<long>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }

        return 0;
    }

    /// <summary>
    /// Int entry under the tag Ads, read back as 0 until something is saved.
    /// </summary>
    public static void SetAds(int ads)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=Ads", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(ads, dataPath);
    }

    public static int GetAds()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=Ads", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<int>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        return 0;
    }

    /// <summary>
    /// Stores the language string as given, without checking its form.
    /// </summary>
    public static void SetLang(string lang)
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=Lang", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        ES2.Save(lang, dataPath);
    }


    /// <summary>
    /// Returns the saved language or an empty string, so callers need their own fallback when
    /// nothing has been chosen.
    /// </summary>
    public static string GetLang()
    {
        string dataPath = string.Format("{0}/data.es?encrypt=true&password={1}&tag=Lang", rootPath, ES2GlobalSettings.defaultEncryptionPassword);
        try
        {
            if (ES2.Exists(dataPath))
            {
                return ES2.Load<string>(dataPath);
            }
        }
        catch (System.Exception e)
        {

        }
        // Empty string for a missing tag or any caught exception, matching the other string
        // getters.
        return string.Empty;
    }
}
