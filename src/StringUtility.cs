/*
 * Static helpers for server-aligned timestamps, zero-terminated byte strings, time and number
 * formatting, and parsing of '|' and ',' separated strings. The timestamp methods share
 * timeOffset. Until SetTimestampOffset runs, the offset is zero and they return local UTC seconds
 * since the Unix epoch; afterwards they follow the value passed in.
 */
using System;
using System.Text;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using EVBEZA;

public class StringUtility
{
    /// <summary>
    /// Stores local seconds minus the given stamp, so later GetTimeStamp calls return that stamp
    /// plus the time elapsed since. Example: local 1000 and k_timeOffset 990 give an offset of 10,
    /// so a local 1005 reads as 995.
    /// </summary>
    public static void SetTimestampOffset(int k_timeOffset)
    {
        timeOffset = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds - k_timeOffset;
    }

    /// <summary>
    /// Counts bytes before the first zero. Null gives 0, and an array with no zero gives its full
    /// length.
    /// </summary>
    public static int strlen(byte[] str)
    {
        if (str == null)
            return 0;
        byte c = (byte)0;

        int n = 0;
        for (int i = 0; i < str.Length; i++)
        {
            if (c == str[i])
                break;

            n += 1;
        }
        return n;
    }

    public static string UTF8BytesToString(ref byte[] str)
    {
        if (str == null)
            return null;
        byte[] newBytes = new byte[strlen(str)];
        Buffer.BlockCopy(str, 0, newBytes, 0, newBytes.Length);
        return Encoding.UTF8.GetString(newBytes);
    }

    /// <summary>
    /// Hours appear only when nonzero; minutes and seconds always appear. Example: 3725 gives
    /// "01:02:05" and 59 gives "00:59". A negative input is treated as 0 and gives "00:00".
    /// </summary>
    public static string SecondsToHMS(int TotalSeconds)
    {
        if (TotalSeconds <= 0)
        {
            TotalSeconds = 0;
        }
        TimeSpan ms = new TimeSpan(0, 0, TotalSeconds);
        string hms = string.Empty;
        string h = string.Empty;
        string m = "00:";
        string ss = "00";

        if (ms.Hours > 9)
        {
            h = ms.Hours + ":";
        }
        else if (ms.Hours > 0 && ms.Hours <= 9)
        {
            h = "0" + ms.Hours + ":";
        }

        if (ms.Minutes > 9)
        {
            m = ms.Minutes + ":";
        }
        else if (ms.Minutes > 0 && ms.Minutes <= 9)
        {
            m = "0" + ms.Minutes + ":";
        }

        if (ms.Seconds > 9)
        {
            ss = ms.Seconds + string.Empty;
        }
        else if (ms.Seconds > 0 && ms.Seconds <= 9)
        {
            ss = "0" + ms.Seconds;
        }
        hms = h + m + ss;

        return hms;
    }

    public static string BuildString(params string[] args)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < args.Length; ++i)
        {
            builder.Append(args[i]);
        }
        string res = builder.ToString();
        return res;
    }

    /// <summary>
    /// All three variants give the same count. This one and GetTimeStampint round to the nearest
    /// whole second, while GetTimeStampfloat keeps the fraction.
    /// </summary>
    public static string GetTimeStamp()
    {
        System.DateTime dtStart = new System.DateTime(1970, 1, 1);
        return (Convert.ToInt64((System.DateTime.UtcNow - dtStart).TotalSeconds) - timeOffset).ToString();
    }

    public static int GetTimeStampint()
    {
        System.DateTime dtStart = new System.DateTime(1970, 1, 1);
        return Convert.ToInt32((System.DateTime.UtcNow - dtStart).TotalSeconds) - timeOffset;
    }

    public static double GetTimeStampfloat()
    {
        System.DateTime dtStart = new System.DateTime(1970, 1, 1);
        return (System.DateTime.UtcNow - dtStart).TotalSeconds - timeOffset;
    }

    private static int timeOffset;

    /// <summary>
    /// Values up to 9999 print as they are. Larger ones are scaled to 万 (10^4) or 亿 (10^8), with
    /// fewer decimals as the value grows, and then trailing zeros are trimmed. Example: 12340 gives
    /// "1.234万" and 150000 gives "15万".
    /// </summary>
    public static string TransferNumber(uint i)
    {
        if (i <= 9999)
        {
            return i.ToString();
        }
        else if (i >= 10000 && i < 100000)
        {
            return RemoveLast0(string.Format("{0:f3}", ((float)i / 10000))) + "万";
        }
        else if (i >= 100000 && i < 1000000)
        {
            return RemoveLast0(string.Format("{0:f2}", ((float)i / 10000))) + "万";
        }
        else if (i >= 1000000 && i < 10000000)
        {
            return RemoveLast0(string.Format("{0:f1}", ((float)i / 10000))) + "万";
        }
        else if (i >= 10000000 && i < 100000000)
        {
            return RemoveLast0(string.Format("{0:f0}", ((float)i / 10000))) + "万";
        }
        else if (i >= 100000000 && i < 1000000000)
        {
            return RemoveLast0(string.Format("{0:f3}", ((float)i / 100000000))) + "亿";
        }
        else if (i >= 1000000000 && i < 10000000000)
        {
            return RemoveLast0(string.Format("{0:f2}", ((float)i / 100000000))) + "亿";
        }
        else if (i >= 10000000000 && i < 100000000000)
        {
            return RemoveLast0(string.Format("{0:f1}", ((float)i / 100000000))) + "亿";
        }
        else if (i >= 10000000000 && i < 100000000000)
        {
            return RemoveLast0(string.Format("{0:f0}", ((float)i / 100000000))) + "亿";
        }
        return string.Empty;
    }

    /// <summary>
    /// Strips trailing zeros after the point and drops the point when nothing is left. Example:
    /// "12.500" gives "12.5" and "3.000" gives "3". A string without '.' is returned unchanged.
    /// </summary>
    public static string RemoveLast0(string s)
    {
        string[] str = s.Split('.');
        if (str.Length <= 1)
        {
            return s;
        }
        while (str[1].Length > 0)
        {
            if (str[1][str[1].Length - 1] == '0')
            {
                str[1] = str[1].Remove(str[1].Length - 1);
            }
            else
            {
                break;
            }
        }
        if (str[1] != string.Empty)
        {
            return str[0] + "." + str[1];
        }
        else
        {
            return str[0] + (str[1]);
        }
    }

    /// <summary>
    /// Example: "1|2|3" gives [1, 2, 3]. int.Parse throws on any empty or non-numeric piece,
    /// including an empty input.
    /// </summary>
    public static List<int> ParseMulIntString(string s)
    {
        string[] strSpilt = s.Split('|');
        List<int> retList = new List<int>();
        for (int i = 0; i < strSpilt.Length; i++)
        {
            retList.Add(int.Parse(strSpilt[i]));
        }
        return retList;
    }

    public static Vector3 ParseStringToVector3(string s)
    {
        string[] strSpilt = s.Split(',');
        Vector3 retVector = new Vector3();
        // Fewer than three parts leave the zero vector, and parts after the third are ignored.
        // Example: "1,2,3" gives (1, 2, 3).
        if (strSpilt.Length >= 3)
        {
            retVector = new Vector3(float.Parse(strSpilt[0]), float.Parse(strSpilt[1]), float.Parse(strSpilt[2]));
        }
        return retVector;
    }

    public static List<AwardInfo> ParseAwardInfoListString(string s)
    {
        List<AwardInfo> retList = new List<AwardInfo>();
        string[] strSpilt1 = s.Split('|');
        for (int i = 0; i < strSpilt1.Length; i++)
        {
            string[] strSpilt = strSpilt1[i].Split(',');
            AwardInfo info = new AwardInfo();
            if (strSpilt.Length < 2)
            {
                // A piece with fewer than two fields stops parsing: entries before it are kept and
                // later ones are skipped. UnityEngine.Debug is named directly, so this error logs
                // even when the project's Debug wrapper is disabled.
                UnityEngine.Debug.LogError("ERROR In ParseAwardInfoListString");
                break;
            }
            info.m_awardType = int.Parse(strSpilt[0]);
            info.m_awardNum = int.Parse(strSpilt[1]);
            retList.Add(info);
        }
        return retList;
    }

    /// <summary>
    /// Greedy conversion to Roman numerals: each table value, from largest to smallest, is
    /// subtracted while it fits. Example: 1994 takes M, CM, XC and IV to give "MCMXCIV". An n of 0
    /// or below gives an empty string.
    /// </summary>
    public static string GetLoumaNumber(int n)
    {
        int[] num = new int[13];
        string[] str = new string[13];
        int i = 0;
        string result = string.Empty; ;

        num[0] = 1000;
        num[1] = 900;
        num[2] = 500;
        num[3] = 400;
        num[4] = 100;
        num[5] = 90;
        num[6] = 50;
        num[7] = 40;
        num[8] = 10;
        num[9] = 9;
        num[10] = 5;
        num[11] = 4;
        num[12] = 1;

        str[0] = "M";
        str[1] = "CM";
        str[2] = "D";
        str[3] = "CD";
        str[4] = "C";
        str[5] = "XC";
        str[6] = "L";
        str[7] = "XL";
        str[8] = "X";
        str[9] = "IX";
        str[10] = "V";
        str[11] = "IV";
        str[12] = "I";
        while (n > 0)
        {
            while (n >= num[i])
            {
                n = n - num[i];
                result = result + str[i];
            }
            i += 1;
        }
        return result;
    }
}
