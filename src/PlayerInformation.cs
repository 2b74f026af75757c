/*
 * Holds the player's saved progress as static state backed by PlayerPrefs. Money, OwnCars and
 * UsingCarNum have no cache and go through DataEncryption on every read and write. The statistics,
 * chosen car, tutorial flag and gift time are cached in static fields that LoadGameDatas fills
 * once and the Add and Set methods update and save together. Every setter calls PlayerPrefs.Save
 * immediately, while the team and room channel values live only in memory.
 */
using System;
using UnityEngine;
using Photon.Pun;

public class PlayerInformation : MonoBehaviour
{
    public static int usingCarIndex = 0;
    public static CarColor usingCarColor;

    public static int theBestSurviveScore = 0;

    public static int surviveQuantity = 0;
    public static int weekSurviveQuantity = 0;

    public static int totalKillsQuantity = 0;

    public static string theLastGotFreeGiftDateTime;
    public static int nextFreeGiftNeedSecond = 3600 * 3; //3小時有一次禮物

    /// <summary>
    /// Same default value as the OwnCars getter writes.
    /// </summary>
    public static string ownCars = "1000000000000000000000000000000000000000";

    private static bool wasLoadedDatas;

    public static bool wasTutorialFinished;

    /// <summary>
    /// If the decoded value is empty, the getter stores 0 through the setter and returns it, so the
    /// key exists after the first read. int.Parse throws if the decoded text is not a number.
    /// </summary>
    public static int Money
    {
        get
        {
            string encodeMoney = DataEncryption.Decode(PlayerPrefs.GetString("Money", string.Empty), "Money");
            if (encodeMoney == string.Empty)
            {
                return Money = 0;
            }
            return int.Parse(encodeMoney);
        }
        set
        {
            PlayerPrefs.SetString("Money", DataEncryption.Encryption(value, "Money"));
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// BuyCar writes "1" at a car's index in this string. Empty stored data is replaced by the
    /// default, and shorter data is padded with "0" to 40 characters and saved back, e.g. a
    /// 38-character value gains two zeros. Longer values are returned unchanged.
    /// </summary>
    public static string OwnCars
    {
        get
        {
            string encodeOwnCars = DataEncryption.Decode(PlayerPrefs.GetString("OwnCars", string.Empty), "OwnCars");
            if (encodeOwnCars == string.Empty)
            {
                string ownCars = "1000000000000000000000000000000000000000";
                OwnCars = ownCars;
                return ownCars;
            }
            else
            {
                if (encodeOwnCars.Length < 40)
                {
                    int countHasNot40 = 40 - encodeOwnCars.Length;
                    string add = string.Empty;
                    for (int a = 0; a < countHasNot40; a++)
                    {
                        add += "0";
                    }
                    string ownCars = encodeOwnCars + add;
                    OwnCars = ownCars;
                    return ownCars;
                }
            }
            return encodeOwnCars;
        }
        set
        {
            PlayerPrefs.SetString("OwnCars", DataEncryption.Encryption(value, "OwnCars"));
            PlayerPrefs.Save();
        }
    }
    public static int UsingCarNum
    {
        get
        {
            string usingCarNum = DataEncryption.Decode(PlayerPrefs.GetString("UsingCarNum", string.Empty), "UsingCarNum");
            if (usingCarNum == string.Empty)
            {
                // Defaults to car number 2 and saves it, so later reads find the key.
                return UsingCarNum = 2;
            }
            return int.Parse(usingCarNum);
        }
        set
        {
            PlayerPrefs.SetString("UsingCarNum", DataEncryption.Encryption(value, "UsingCarNum"));
            PlayerPrefs.Save();
        }
    }
    public static int UsingControllerType
    {
        get
        {
             // Stored as a plain int, not encoded, with a default of 1.
             return PlayerPrefs.GetInt("UsingControllerType", 1);
        }
        set
        {
            PlayerPrefs.SetInt("UsingControllerType", value);
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Saves the index and color as plain ints. The color enum is stored by its numeric value and
    /// cast back in LoadGameDatas.
    /// </summary>
    public static void ChooseCar(int _usingCarIndex, CarColor _usingCarColor)
    {
        usingCarIndex = _usingCarIndex;
        usingCarColor = _usingCarColor;
        PlayerPrefs.SetInt("UsingCarIndex", usingCarIndex);
        PlayerPrefs.SetInt("UsingCarColor", (int)usingCarColor);
        PlayerPrefs.Save();
    }

    public static void BuyCar(int carIndex)
    {
        // Reads the current string, replaces the character at carIndex with "1" through
        // FormatConvetor.ReplaceIndex, and stores the result through the encoding setter.
        OwnCars = FormatConvetor.ReplaceIndex(OwnCars, carIndex, "1");
    }

    public static void SetFreeGiftTime(string newStringDateTime)
    {
        theLastGotFreeGiftDateTime = newStringDateTime;
        PlayerPrefs.SetString("TheLastGotFreeGiftDateTime", theLastGotFreeGiftDateTime);
        PlayerPrefs.Save();
    }

    public static void LoadGameDatas()
    {
        // What was saved is loaded, only on the first call.
        if(!wasLoadedDatas)
        {
            wasLoadedDatas = true;
            wasTutorialFinished = PlayerPrefs.GetInt("TutorialFinished", 0) == 0 ? false : true;
            usingCarIndex = PlayerPrefs.GetInt("UsingCarIndex", 0);
            usingCarColor = (CarColor)PlayerPrefs.GetInt("UsingCarColor", 0);
            surviveQuantity = PlayerPrefs.GetInt("SurviveQuantity", 0);
            weekSurviveQuantity = PlayerPrefs.GetInt("WeekSurviveQuantity", 0);
            totalKillsQuantity = PlayerPrefs.GetInt("TotalKillsQuantity", 0);
            theBestSurviveScore = PlayerPrefs.GetInt("TheBestSurviveScore", 0);
            theLastGotFreeGiftDateTime = PlayerPrefs.GetString("TheLastGotFreeGiftDateTime", string.Empty);
        }
    }

    /// <summary>
    /// The weekly count is added and saved in its own call before the total is saved.
    /// </summary>
    public static void AddSurviveQuantity(int quantity)
    {
        surviveQuantity += quantity;
        AddWeekSurviveQuantity(quantity);
        PlayerPrefs.SetInt("SurviveQuantity", surviveQuantity);
        PlayerPrefs.Save();
    }

    public static void AddWeekSurviveQuantity(int quantity)
    {
        weekSurviveQuantity += quantity;
        PlayerPrefs.SetInt("WeekSurviveQuantity", weekSurviveQuantity);
        PlayerPrefs.Save();
    }
    public static void AddTotalKillsQuantity(int quantity)
    {
        totalKillsQuantity += quantity;
        PlayerPrefs.SetInt("TotalKillsQuantity", totalKillsQuantity);
        PlayerPrefs.Save();
    }
    public static void SetTheBestSurviveScore(int score)
    {
        // Scores below 1 are stored as 1, so 0 or -5 become 1. The new value replaces the stored
        // best without being compared to it.
        theBestSurviveScore = score < 1 ? 1 : score;
        PlayerPrefs.SetInt("TheBestSurviveScore", theBestSurviveScore);
        PlayerPrefs.Save();
    }
    public static void TutorialFinish()
    {
        wasTutorialFinished = true;
        PlayerPrefs.SetInt("TutorialFinished", 1);
        PlayerPrefs.Save();
    }

    private static string playerNetworkID = string.Empty;
    /// <summary>
    /// An id containing "/" leaves the cache empty, but the raw id is still written to prefs.
    /// GetPlayerNetworkID then loads it, rejects it and writes an empty id back.
    /// </summary>
    public static void SetPlayerNetworkID(string id) 
    {
        playerNetworkID = id;
        if(playerNetworkID.Contains("/"))
        {
            playerNetworkID = string.Empty;
        }
        PlayerPrefs.SetString("NetworkID", id);
        PlayerPrefs.Save();
    }
    /// <summary>
    /// Reads prefs only when the cache is empty. An empty value or one containing "/" resets both
    /// the cache and prefs to empty, so callers get either an id without "/" or an empty string.
    /// </summary>
    public static string GetPlayerNetworkID()
    {
        if (playerNetworkID == string.Empty)
        {
            playerNetworkID = PlayerPrefs.GetString("NetworkID", string.Empty);
        }
        if(playerNetworkID == string.Empty || playerNetworkID.Contains("/"))
        {
            playerNetworkID = string.Empty;
            SetPlayerNetworkID(string.Empty);
        }
        return playerNetworkID;
    }

    public static string MyName
    {
        get
        {
            return PlayerPrefs.GetString("MyName", string.Empty);
        }
        set
        {
            PlayerPrefs.SetString("MyName", value);
            PlayerPrefs.Save();
        }
    }

    private static string _MyTeamID;
    public static string MyTeamID
    {
        get
        {
            return _MyTeamID;
        }
        set
        {
            _MyTeamID = value;
        }
    }

    private static string _MyTeamChannel;
    public static string MyTeamChannel
    {
        get
        {
            return _MyTeamChannel;
        }
        set
        {
            _MyTeamChannel = value;
        }
    }

    private static string _MyRoomChannel;
    public static string MyRoomChannel
    {
        get
        {
            return _MyRoomChannel;
        }
        set
        {
            _MyRoomChannel = value;
        }
    }

    /// <summary>
    /// Zeroes the weekly count once 7 or more days have passed since the saved Monday. The
    /// short-date round trip drops the time of day first, so only whole days count. On the first
    /// run, the Monday from TimeTools.GetLastDay is saved. A today exactly 7 days after the saved
    /// Monday gives an interval of 7, which resets the count and saves a new Monday.
    /// </summary>
    public static void SetLastMondayDateTime(DateTime todayDateTime)
    {
        string lastMondayDateTime = PlayerPrefs.GetString("LastMondayDateTime", string.Empty);
        todayDateTime = TimeTools.StringToDateTime(todayDateTime.ToShortDateString());
        DateTime lastMonday;
        if (lastMondayDateTime == string.Empty)
        {
            lastMonday = TimeTools.GetLastDay(todayDateTime, DayOfWeek.Monday);
            PlayerPrefs.SetString("LastMondayDateTime", lastMonday.ToString());
        }
        else
        {
            lastMonday = TimeTools.StringToDateTime(lastMondayDateTime);
        }

        int intervalDay = (todayDateTime - lastMonday).Days;
        if (intervalDay >= 7)
        {
            lastMonday = TimeTools.GetLastDay(todayDateTime, DayOfWeek.Monday);
            PlayerPrefs.SetString("LastMondayDateTime", lastMonday.ToString());
            weekSurviveQuantity = 0;
            PlayerPrefs.SetInt("WeekSurviveQuantity", weekSurviveQuantity);
        }
        PlayerPrefs.Save();
    }
}
