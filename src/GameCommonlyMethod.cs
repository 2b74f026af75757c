/*
 * Static helpers for formatting times and grouped numbers, replacing one character in a string,
 * and testing whether a transform is on screen. Format_Currency works through the shared static
 * fields str, strings and figureInsertCommaIndex, which it resets and RecheckStringLength then
 * consumes recursively. CheckVisible caches Camera.main on first use.
 */
using UnityEngine;

public class GameCommonlyMethod : MonoBehaviour
{
    private static string str;
    private static string[] strings;
    private static int figureInsertCommaIndex;
    private static Camera mainCam;
    /// <summary>
    /// 時間格式化
    /// "m:ss.mm"
    /// </summary>
    public static string Format_Time_mm_ss_ms(float t)
    {
        // Rounds to two decimals and splits the text: 125.456 becomes "125.46", with ms "46"
        // (hundredths) and whole seconds "125", giving "2:05.46". Rounding can carry, so 59.999
        // shows as "1:00.00".
        string number = t.ToString("f2");
        string ms = number.Remove(0, number.Length - 2);
        string tSecond = number.Remove(number.Length - 3);

        int tSecondInt = int.Parse(tSecond);
        int minute = tSecondInt / 60;
        tSecondInt = tSecondInt % 60;
        tSecond = tSecondInt.ToString();
        if (tSecond.Length == 1)
        {
            tSecond = "0" + tSecond;
        }

        return minute + ":" + tSecond + "." + ms;
    }
    /// <summary>
    /// 時間格式化
    /// "m:ss"
    /// </summary>
    public static string Format_Time_mm_ss(float t)
    {
        // Uses the same two-decimal rounding, so 59.996 shows as "1:00".
        string number = t.ToString("f2");
        string tSecond = number.Remove(number.Length - 3);

        int tSecondInt = int.Parse(tSecond);
        int minute = tSecondInt / 60;
        tSecondInt = tSecondInt % 60;
        tSecond = tSecondInt.ToString();
        if (tSecond.Length == 1)
        {
            tSecond = "0" + tSecond;
        }

        return minute + ":" + tSecond;
    }
    public static string Format_Time_hh_mm_ss(int second)
    {
        // 3725 gives hh 1, mm 62 % 60 = 2 and ss 5, so "1:02:05"; hours are not padded.
        int hh = Mathf.FloorToInt(second / 60f / 60f);
        int mm = Mathf.FloorToInt(second / 60f) % 60;
        int ss = second % 60;

        string hh_S = hh.ToString();
        string mm_S = mm.ToString();
        string ss_S = ss.ToString();
        if (mm_S.Length == 1)
        {
            mm_S = "0" + mm_S;
        }

        if (ss_S.Length == 1)
        {
            ss_S = "0" + ss_S;
        }

        return hh_S + ":" + mm_S + ":" + ss_S;
    }
    /// <summary>
    /// 千分位
    /// </summary>
    public static string Format_Currency(int num)
    {
        figureInsertCommaIndex = 0;
        str = num.ToString();
        // Number of comma groups: 1234567 has 7 digits, and floor(7 / 3) = 2. A length divisible
        // by 3 needs one fewer, so 123456 gives 1.
        int res = Mathf.FloorToInt(str.Length / 3.0f);
        if (str.Length <= 3)
        {
            return str;
        }
        else
        {
            if (str.Length % 3 == 0)
            {
                res--;
            }
            strings = new string[res];
            RecheckStringLength();
            return str;
        }
    }

    /// <summary>
    /// Cuts the last three digits into strings until at most three remain, then appends the groups
    /// in reverse. For "1234567" it stores "567", then "234", leaving "1", which becomes
    /// "1,234,567".
    /// </summary>
    private static void RecheckStringLength()
    {
        if (str.Length >= 4)
        {
            strings[figureInsertCommaIndex] = str.Substring(str.Length - 3);
            str = str.Remove(str.Length - 3);
            figureInsertCommaIndex++;
            RecheckStringLength();
        }
        else
        {
            for (int i = 0; i < strings.Length; i++)
            {
                str = str + "," + strings[strings.Length - 1 - i];
            }
        }
    }

    /// <summary>
    /// 取代字符串某個index裡的字母
    /// </summary>
    public static string ReplaceIndex(string res, int index, string str)
    {
        // Replaces the single character at index with str of any length, so ("abc", 1, "XY") gives
        // "aXYc".
        return res.Substring(0, index) + str + res.Substring(index + 1);
    }

    public static bool CheckVisible(Transform _transform)
    {
        if(mainCam == null)
        {
            mainCam = Camera.main;
        }
        Vector3 screenPoint = mainCam.WorldToScreenPoint(_transform.position);
        // Only the x and y screen coordinates are tested against the screen rectangle.
        if (new Rect(0, 0, Screen.width, Screen.height).Contains(screenPoint) == false)
        {
            return false;
        }
        return true;
    }
}
