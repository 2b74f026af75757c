/*
 * Static text formatters for times and numbers. The two float time methods round to two decimals
 * and cut the string apart, while the integer time method uses division. CurrencyFormat groups
 * digits in threes through RecheckStringLength, which works on the shared static fields
 * CurrencyFormat sets up.
 */
using UnityEngine;

/// <summary>
/// 轉換Format狽
/// </summary>
public class FormatConvetor : MonoBehaviour
{
    static string str;                  //將數字轉換成String
    static string[] strings;            //記錄該插入逗號的索引位置
    static int figureInsertCommaIndex;  //逗號位置

    /// <summary>
    /// Time轉TimeFormat( mm：ss：ms)
    /// </summary>
    /// <returns>The format t.</returns>
    /// <param name="t">The tee.</param>
    public static string TimeFormatTo_mm_ss_ms(float t)
    {
        // For t = 125.456 the string is "125.46": ms is "46" and 125 seconds splits into 2 minutes
        // 5, giving "2:05.46".
        string str = t.ToString("f2");

        //取得毫秒
        string ms = str.Remove(0, str.Length - 2);

        //秒
        str = str.Remove(str.Length - 3);

        //字串轉型
        int s = int.Parse(str);

        int min = s / 60;
        s %= 60;

        str = s.ToString();

        if (str.Length == 1)
        {
            str = "0" + str;
        }

        return min + ":" + str + "." + ms;
    }

    /// <summary>
    /// Time轉TimeFormat( mm：ss)
    /// </summary>
    /// <returns>The format h t.</returns>
    /// <param name="t">ConvertToTimeFomat.</param>
    public static string TimeFormatTo_mm_ss(float t)
    {
        // Rounding happens before the decimals are cut, so 59.999 becomes "60.00" and prints
        // "1:00".
        string str = t.ToString("f2");

        //秒
        str = str.Remove(str.Length - 3);

        //字串轉型
        int s = int.Parse(str);

        int min = s / 60;
        s %= 60;

        str = s.ToString();

        if (str.Length == 1)
        {
            str = "0" + str;
        }

        return min + ":" + str;
    }

    //===second換算成 hh:min:ss===
    public static string TimeFormatTo_hh_mm_ss(int second)
    {
        // For 3725 seconds this gives 1 hour, 62 % 60 = 2 minutes and 5 seconds, so "1:02:05";
        // hours are not zero-padded.
        int h = Mathf.FloorToInt(second / 60f / 60f);
        int min = Mathf.FloorToInt(second / 60f) % 60;
        int s = second % 60;

        string strH = h.ToString();
        string strMin = min.ToString();
        string strS = s.ToString();

        if (strMin.Length == 1)
        {
            strMin = "0" + strMin;
        }

        if (strS.Length == 1)
        {
            strS = "0" + strS;
        }

        return strH + ":" + strMin + ":" + strS;
    }

    /// <summary>
    /// 3位數插入逗號
    /// </summary>
    /// <returns>The format.</returns>
    /// <param name="num">Number.</param>
    public static string CurrencyFormat(int num)
    {
        // A negative number recurses on its absolute value and gets a minus prefixed.
        if (num < 0 && num != int.MinValue) return "-" + CurrencyFormat(-num);
        //數字轉成字串
        figureInsertCommaIndex = 0;
        str = num.ToString();

        //建立一個陣列存放該插入符號的位置
        int arrayStringLength = Mathf.FloorToInt(str.Length / 3);

        //如果輸出的數字小於3位數直接輸出數字
        if (str.Length <= 3)
        {
            return str;
        }

        //如果是被整除的
        if (str.Length % 3 == 0)
        {
            // A length that divides by 3 needs one fewer comma, e.g. 123456 gives 6 / 3 = 2 groups
            // but only one comma.
            arrayStringLength--;
        }

        //宣告一個陣列來保存顯示數字的起點
        strings = new string[arrayStringLength];

        //重新計算字串長度
        RecheckStringLength();

        return str;
    }

    //重新計算字串長度
    static void RecheckStringLength()
    {
        // Tracing 1234567: "567" and then "234" move into strings, leaving "1". The loop then
        // appends them in reverse order to give "1,234,567".
        if (str.Length >= 4)
        {
            //放到陣列裡面
            strings[figureInsertCommaIndex] = str.Substring(str.Length - 3);
            //然後從原字串將betStrings移除
            str = str.Remove(str.Length - 3);
            //索引值＋1
            figureInsertCommaIndex++;

            RecheckStringLength();
        }
        else
        {
            //將保存好的字串依序輸出
            for(int i = 0 ; i< strings.Length; i++)
            {
                str = str + "," + strings[strings.Length - i - 1];
            }
        }
    }


    /// <summary>
    /// Replaces the index.
    /// </summary>
    /// <returns>The index.</returns>
    /// <param name="res">原字串.</param>
    /// <param name="index">索引值.</param>
    /// <param name="str">新字串.</param>
    public static string ReplaceIndex(string res, int index, string str)
    {


        // Replaces the single character at index with str, e.g. ("abcd", 1, "XY") gives "aXYcd";
        // index must lie between 0 and res.Length - 1.
        return res.Substring(0, index) + str + res.Substring(index + 1);
    }
}
