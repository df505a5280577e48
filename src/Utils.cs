/*
 * Static helpers for the rest of the game. They cover hex colour parsing, list and array
 * shuffling, duration formatting, character checks, MD5 hex digests, Unix-second conversion and a
 * cached save directory. The duration formatters share one split of seconds into days, hours,
 * minutes and seconds, and the worded formatter reads its unit labels from Locale.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using System.Text;

public class Utils
{
    private class TimeFormat
    {
        public int days = 0;
        public int hours = 0;
        public int mins = 0;
        public int secs = 0;
    }

    private static string m_cachedApplicationPath;

    /// <summary>
    /// Takes RRGGBB hex digits and splits the integer into bytes: "FF8000" is 16744448, so B = 0, R
    /// = 255 and G = (16744448 - 16711680) / 256 = 128. Alpha is always 1.
    /// </summary>
    public static Color convertToColor(string hex)
    {
        int nHex = System.Convert.ToInt32(hex, 16);
        int nB = nHex % 256;
        int nR = nHex / (256 * 256);
        int nG = (nHex - nR * 256 * 256 - nB) / 256;
        return new Color(nR / 255.0f,
            nG / 255.0f,
            nB / 255.0f,
            1.0f);
    }

    /// <summary>
    /// Assigns a new shuffled list to the caller's variable, so other references to the old list
    /// keep the old order.
    /// </summary>
    public static void shuffle<T>(ref List<T> l)
    {
        T[] arr = l.ToArray();
        shuffle<T>(arr);
        l = new List<T>(arr);
    }

    public static void shuffle<T>(T[] l)
    {
        // Swaps each slot with a random slot at or after it, in place, so every order is equally
        // likely; an empty array is left as is.
        for (int i = 0; i < l.Length; ++i)
        {
            int rNext = UnityEngine.Random.Range(i, l.Length);
            T tmp = l[i];
            l[i] = l[rNext];
            l[rNext] = tmp;
        }
    }

    /// <summary>
    /// Days are split off first, so 90061 becomes 1 day, then 3661 seconds give 1 hour, 1 minute
    /// and 1 second.
    /// </summary>
    private static TimeFormat getTimeFormat(int time)
    {
        TimeFormat timeFormat = new TimeFormat();
        timeFormat.secs = time;
        if (timeFormat.secs >= 24*3600)
        {
            timeFormat.days = timeFormat.secs / (24 * 3600);
            timeFormat.secs -= timeFormat.days * (24 * 3600);
        }
        timeFormat.hours = timeFormat.secs / 3600;
        timeFormat.secs -= timeFormat.hours * 3600;
        timeFormat.mins = timeFormat.secs / 60;
        timeFormat.secs -= timeFormat.mins * 60;

        return timeFormat;
    }

    /// <summary>
    /// Because days are split off, hours cover only the part within a day, so 90061 prints
    /// "01:01:01". Each field is zero-padded to two digits.
    /// </summary>
    public static string getTimeFormatHMS(int time)
    {
        TimeFormat timeFormat = getTimeFormat(time);

        string sHours = (timeFormat.hours >= 10 ? "" + timeFormat.hours : "0" + timeFormat.hours);
        string sMins = (timeFormat.mins >= 10 ? "" + timeFormat.mins : "0" + timeFormat.mins);
        string sSeconds = (timeFormat.secs >= 10 ? "" + timeFormat.secs : "0" + timeFormat.secs);
        return sHours + ":" + sMins + ":" + sSeconds;
    }

    /// <summary>
    /// Shows only minutes and seconds, so whole hours and days drop out: 3661 gives "01:01".
    /// </summary>
    public static string getTimeFormatMS(int time)
    {
        TimeFormat timeFormat = getTimeFormat(time);

        string sMins = (timeFormat.mins >= 10 ? "" + timeFormat.mins : "0" + timeFormat.mins);
        string sSeconds = (timeFormat.secs >= 10 ? "" + timeFormat.secs : "0" + timeFormat.secs);
        return sMins + ":" + sSeconds;
    }

    /// <summary>
    /// Emits at most availDigs units, from largest to smallest, and skips zero units without
    /// counting them. With 3601 and availDigs 2, the zero minutes are skipped, so the result is one
    /// hour plus one second.
    /// </summary>
    public static string getTimeFormat(int time, int availDigs)
    {
        TimeFormat timeFormat = getTimeFormat(time);

        string sTimeFormat = "";

        int digIndex = 0;
        if (digIndex < availDigs && timeFormat.days > 0) { sTimeFormat = timeFormat.days + Locale.getString("TIME_DAYS"); digIndex++; }
        if (digIndex < availDigs && timeFormat.hours > 0) { sTimeFormat = sTimeFormat + timeFormat.hours + Locale.getString("TIME_HOURS"); digIndex++; }
        if (digIndex < availDigs && timeFormat.mins > 0) { sTimeFormat = sTimeFormat + timeFormat.mins + Locale.getString("TIME_MINS"); digIndex++; }
        if (digIndex < availDigs && timeFormat.secs > 0) { sTimeFormat = sTimeFormat + timeFormat.secs + Locale.getString("TIME_SECS"); digIndex++; }
        // Time of zero or less, or availDigs of zero or less, gives "0" with the seconds label.
        if (digIndex == 0) { sTimeFormat = ("0" + Locale.getString("TIME_SECS")); }

        return sTimeFormat;
    }

    /// <summary>
    /// Returns true for an empty string. char.IsLetter and char.IsDigit also accept non-ASCII
    /// letters and digits.
    /// </summary>
    public static bool hasOnlyLDU(string str)
    {
        foreach (char item in str)
        {
            if (!char.IsLetter(item) && !char.IsDigit(item) && item != '_')
            {
                return false;
            }
        }
        return true;

    }

    public static int toInt32(string s)
    {
        // A null string yields 0, and non-numeric text throws FormatException.
        return System.Convert.ToInt32(s);
    }

    /// <summary>
    /// Hashes the UTF-8 bytes and emits two lowercase hex characters per byte, 32 in all.
    /// </summary>
    public static string getMD5(string src)
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] data = md5.ComputeHash(Encoding.UTF8.GetBytes(src));

        string res = "";
        foreach (var v in data)
        {
            res += v.ToString("x2");
        }

        return res;
    }

    /// <summary>
    /// Whole seconds since the Unix epoch of a local time, as a string.
    /// </summary>
    public static string getTimeSpanFromLocal(System.DateTime time)
    {
        return new System.DateTimeOffset(time).ToUnixTimeSeconds().ToString();
    }

    public static System.DateTime getLocalDateTime(string timeSpan)
    {
        // Reverses getTimeSpanFromLocal and returns local time. Text that is not a whole number
        // throws.
        return System.DateTimeOffset.FromUnixTimeSeconds(System.Convert.ToInt64(timeSpan)).LocalDateTime;
    }

    /// <summary>
    /// Today's local midnight: the statistics' day key, which holds no '-'.
    /// </summary>
    public static string getTodayTimeSpan()
    {
        return getTimeSpanFromLocal(System.DateTime.Today);
    }

    public static string getApplicationDataSavePath()
    {
        // The path is resolved once and reused. iOS and Android use the temporary cache folder,
        // and other platforms use persistentDataPath.
        if (m_cachedApplicationPath == null)
        {
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                m_cachedApplicationPath = Application.temporaryCachePath;
            }
            else if (Application.platform == RuntimePlatform.Android)
            {
                m_cachedApplicationPath = Application.temporaryCachePath;
            }
            else
            {
                m_cachedApplicationPath = Application.persistentDataPath;
            }
        }
        return m_cachedApplicationPath;
    }
}
