/*
 * Collects static date helpers: current UTC and local time, lenient string parsing, whole-second
 * differences, a blocking HTTP fetch of network time, and a search for the most recent given
 * weekday. The weekday search passes through StringToDateTime, so an unparsable string becomes
 * DateTime.MinValue rather than an exception.
 */
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;





public class TimeTools
{
    /// <summary>
    /// 获取协调世界时间
    /// </summary>
    /// <returns></returns>
    public static DateTime NowDateTime_Utc()
    {
        return DateTime.UtcNow;
    }


    /// <summary>
    /// 获取本地时间
    /// </summary>
    /// <returns></returns>
    public static DateTime NowDateTime()
    {
        return DateTime.Now;
    }


    /// <summary>
    /// string 类型 DateTime
    /// </summary>
    /// <param name="stringDateTime"></param>
    /// <returns></returns>
    public static DateTime StringToDateTime(string stringDateTime)
    {
        DateTime dateTime;
        // The TryParse result is ignored; on failure the out value is DateTime.MinValue, which is
        // returned instead of throwing. Parsing uses the current culture.
        DateTime.TryParse(stringDateTime, out dateTime);

        return dateTime;
    }


    /// <summary>
    /// 得到两个时间相差的秒数
    /// </summary>
    /// <param name="targetDateTime"></param>
    /// <param name="theLastDateTime"></param>
    /// <returns></returns>
    public static int GetTheLastDateTimeToTargetDateTimePassedSecond(DateTime targetDateTime, DateTime theLastDateTime)
    {
        // The cast truncates toward zero, so 2.9 s gives 2 and -2.9 s gives -2. The result is
        // negative when targetDateTime is earlier.
        return (int)(targetDateTime - theLastDateTime).TotalSeconds;
    }


    /// <summary>
    /// 从NIST获取网络时间
    /// </summary>
    /// <returns></returns>
    public static System.DateTime GetNistTime()
    {
        // Stays DateTime.MinValue when the status is not OK. Error statuses and network failures
        // raised by GetResponse surface as WebException instead.
        System.DateTime dateTime = System.DateTime.MinValue;
        System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create("http://nist.time.gov/actualtime.cgi?lzbc=siqm9b");
        request.Method = "GET";
        request.Accept = "text/html, application/xhtml+xml, */*";
        request.UserAgent = "Mozilla/5.0 (compatible; MSIE 10.0; Windows NT 6.1; Trident/6.0)";
        request.ContentType = "application/x-www-form-urlencoded";
        request.CachePolicy = new System.Net.Cache.RequestCachePolicy(System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
        // GetResponse is synchronous, so the calling thread blocks until the time service answers
        // or the request times out.
        using (System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse())
        if (response.StatusCode == HttpStatusCode.OK)
        {
            System.IO.StreamReader stream = new System.IO.StreamReader(response.GetResponseStream());
            string html = stream.ReadToEnd();
            // The lookbehind takes the text inside the quotes after time= in the response. An
            // empty match makes Convert.ToInt64 throw FormatException.
            string time = Regex.Match(html, @"(?<=\btime="")[^""]*").Value;
            // The value is read as microseconds since the Unix epoch, so 1,500,000 becomes 1,500
            // ms.
            double milliseconds = Convert.ToInt64(time) / 1000.0;
            // The epoch DateTime has unspecified kind, which ToLocalTime treats as UTC, so the
            // result is in local time.
            dateTime = new DateTime(1970, 1, 1).AddMilliseconds(milliseconds).ToLocalTime();
        }
        return dateTime;
    }


    /// <summary>
    /// 获取前一个指定的星期几
    /// </summary>
    /// <param name="dateTime"></param>
    /// <param name="lastDayOfWeek"></param>
    /// <returns></returns>
    public static DateTime GetLastDay(string dateTime, DayOfWeek lastDayOfWeek)
    {
        return GetLastDay(StringToDateTime(dateTime), lastDayOfWeek);
    }


    /// <summary>
    /// 获取前一个指定的星期几
    /// </summary>
    /// <param name="dateTime"></param>
    /// <param name="lastDayOfWeek"></param>
    /// <returns></returns>
    public static DateTime GetLastDay(DateTime dateTime, DayOfWeek lastDayOfWeek)
    {
        // Steps back one day at a time, at most six steps, and returns a date already on the
        // wanted weekday as is. From a Wednesday with Monday wanted, it goes back two days.
        if (dateTime.DayOfWeek != lastDayOfWeek)
        {
            for (; ; )
            {
                if (dateTime.DayOfWeek == lastDayOfWeek)
                    break;

                dateTime = dateTime.AddDays(-1);
            }
        }
        // Round-tripping through the short date string drops the time of day and leaves midnight.
        // This relies on ToShortDateString and TryParse using the same culture.
        dateTime = TimeTools.StringToDateTime(dateTime.ToShortDateString());

        return dateTime;
    }
}
