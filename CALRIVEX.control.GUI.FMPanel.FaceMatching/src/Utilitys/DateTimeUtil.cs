/*
 * Converts shot-date strings between UTC and local time, and builds, formats or parses
 * culture-specific date strings that mark daylight-saving times with an asterisk. The string
 * conversions work on the fixed pattern "yyyy-MM-ddTHH:mm:ss.fff" with invariant culture. Most of
 * them use the machine's TimeZoneInfo.Local, while the SDK overload of ConvUTCToLocalDateTime
 * applies the camera's own minute offset plus a summer-time hour. GetDateFormat, GetTimeFormat and
 * GetCultureNameStr turn numeric settings into patterns and culture names. The GetFormated*
 * methods then swap the space before the hour field for "*" when summertime is 1, or turn "*" back
 * into a space otherwise, before formatting or parsing.
 */
using System;
using System.Linq;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using System.Diagnostics;
using System.Globalization;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>DateTime処理に関するクラスです。</summary>
    public class DateTimeUtil
    {
        /// <summary>s_shot_dateをUTCの日時へ変換する。</summary>
        /// <param name="s_shot_date">s_shot_date</param>
        /// <returns>UTC日時</returns>
        public static DateTime UTCDateTime(string s_shot_date)
        {
            // Returned unchanged when the input is null or empty, so callers get DateTime.MinValue
            // rather than an exception in that case.
            DateTime original = new DateTime();

            try
            {
                if (!string.IsNullOrEmpty(s_shot_date))
                {
                    // The pattern must match exactly, including three millisecond digits; a string
                    // such as one ending in ":ss" without ".fff" throws FormatException. The
                    // result has no zone information, so its Kind is Unspecified.
                    original = DateTime.ParseExact(s_shot_date, "yyyy-MM-ddTHH:mm:ss.fff",
                        System.Globalization.DateTimeFormatInfo.InvariantInfo, DateTimeStyles.NoCurrentDateDefault);
                }
            }
            catch (Exception ex)
            {
                // Any parse failure reaches callers as FaceMatchingException, never as the raw
                // FormatException.
                throw new FaceMatchingException(ex);
            }
            return original;
        }

        /// <summary>s_shot_dateをローカルの日時へ変換する。</summary>
        /// <param name="s_shot_date">s_shot_date</param>
        /// <returns>ローカル日時</returns>
        public static DateTime LocalDateTime(string s_shot_date)
        {
            DateTime outTime = new DateTime();

            try
            {
                if (!string.IsNullOrEmpty(s_shot_date))
                {
                    //TimeZone設定はトリプルビューア側で合わせる。
                    TimeZoneInfo cameraTimeZone = TimeZoneInfo.Local;
                    //epoch_dateから TimeZone で調整済みの d_shot_date を計算する。
                    DateTime adj_d_shot_Date = TimeZoneInfo.
                        ConvertTimeFromUtc(UTCDateTime(s_shot_date), cameraTimeZone);

                    outTime = adj_d_shot_Date;
                }
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
            return outTime;
        }

        /// <summary>ローカル日付をUTCへ変換</summary>
        /// <param name="s_shot_date">局所時間</param>
        /// <returns>UTC日時</returns>
        public static DateTime LocalToUTCDateTime(string s_shot_date)
        {

            DateTime outTime = new DateTime();

            try
            {
                if (!string.IsNullOrEmpty(s_shot_date))
                {

                    // Parsed separately rather than through UTCDateTime, so that method's
                    // exception wrapping is not nested here.
                    DateTime src = DateTime.ParseExact(s_shot_date, "yyyy-MM-ddTHH:mm:ss.fff",
                                    System.Globalization.DateTimeFormatInfo.InvariantInfo, DateTimeStyles.NoCurrentDateDefault);

                    TimeZoneInfo cameraTimeZone = TimeZoneInfo.Local;
                    //epoch_dateから TimeZone で調整済みの d_shot_date を計算する。
                    DateTime adj_d_shot_Date = TimeZoneInfo.
                        ConvertTimeToUtc(src, cameraTimeZone);

                    outTime = adj_d_shot_Date;
                }
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
            return outTime;
        }

        /// <summary>カメラ設定タイムゾーンをUTCへ変換（カメラマスタ登録時に呼ばれる）</summary>
        /// <param name="s_shot_date">局所時間</param>
        /// <returns>UTC日時</returns>
        public static DateTime ConvLocalToUTCDateTime(string s_shot_date)
        {

            DateTime outTime = new DateTime();

            try
            {
                if (!string.IsNullOrEmpty(s_shot_date))
                {
                    // DateTime.Parse uses the current culture, so it accepts looser inputs.
                    // Rewriting the value into the exact pattern lets the following ParseExact
                    // succeed, and any digits finer than milliseconds are dropped by "fff".
                    s_shot_date = DateTime.Parse(s_shot_date).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);

                    DateTime src = DateTime.ParseExact(s_shot_date, "yyyy-MM-ddTHH:mm:ss.fff",
                                    System.Globalization.DateTimeFormatInfo.InvariantInfo, DateTimeStyles.NoCurrentDateDefault);

                    {
                        TimeZoneInfo cameraTimeZone = TimeZoneInfo.Local;
                        //epoch_dateから TimeZone で調整済みの d_shot_date を計算する。
                        DateTime adj_d_shot_Date = TimeZoneInfo.
                            ConvertTimeToUtc(src, cameraTimeZone);

                        outTime = adj_d_shot_Date;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
            return outTime;
        }

        /// <summary>UTCをローカルタイムゾーンへ変換</summary>
        /// <param name="s_shot_date">UTC日時</param>
        /// <returns>局所日時</returns>
        public static DateTime ConvUTCToLocalDateTime(string s_shot_date)
        {

            DateTime outTime = new DateTime();

            try
            {
                // Parsing happens before the empty check. A null input therefore throws
                // ArgumentNullException and an empty one throws FormatException, both wrapped
                // below, instead of returning the default value. Unlike the previous overload,
                // this parse uses invariant culture.
                s_shot_date = DateTime.Parse(s_shot_date, CultureInfo.InvariantCulture).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);

                if (!string.IsNullOrEmpty(s_shot_date))
                {
                    //TimeZone設定はトリプルビューア側で合わせる。
                    TimeZoneInfo cameraTimeZone = TimeZoneInfo.Local;
                    //epoch_dateから TimeZone で調整済みの d_shot_date を計算する。
                    DateTime adj_d_shot_Date = TimeZoneInfo.
                        ConvertTimeFromUtc(UTCDateTime(s_shot_date), cameraTimeZone);

                    outTime = adj_d_shot_Date;
                }
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
            return outTime;
        }

        /// <summary>UTCをカメラサマータイム設定に応じてローカル時間へ変換</summary>
        /// <param name="s_shot_date">UTC表記時間</param>
        /// <param name="sdk">SDK Engine</param>
        /// <param name="guid">カメラGUID</param>
        /// <param name="summertime">サマータイム判定</param>
        /// <returns>局所時間表記日時</returns>
        public static DateTime ConvUTCToLocalDateTime(string s_shot_date, CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.IEngine sdk, string guid, ref bool summertime)
        {
            // Runs outside the try block, so a failure to look up or cast the camera is neither
            // logged nor wrapped.
            var camera = (Camera)GenetecSdkUtil.GetCameraEntity(sdk, guid);
            // Used below as a number of minutes to add to the UTC time. For example, 540 shifts by
            // +9 hours and -300 by -5 hours.
            int cameraTimeZone = camera.TimeZone;
            DateTime d = new DateTime();
            try
            {
                d = DateTime.Parse(s_shot_date, CultureInfo.InvariantCulture);
                // With an offset of 540, a UTC time of 00:00 becomes 09:00. The input is parsed
                // with invariant culture and no exact pattern.
                d = d.AddMinutes(cameraTimeZone);
                // IsSummertime receives the already shifted time, the camera, the original string
                // and the offset. If it returns true, one hour is added: an offset of -300 then
                // gives a net shift of -4 hours. The ref flag lets callers mark the result as
                // summer time when displaying it.
                if (CommonUtil.IsSummertime(d, camera, s_shot_date, cameraTimeZone))
                {
                    d = d.AddHours(1);
                    summertime = true;
                }
                else
                {
                    summertime = false;
                }
                s_shot_date = d.ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
            }
            catch (Exception e)
            {
                // Logs the input and offset at debug level before rethrowing. s_shot_date may
                // already hold the reformatted value if the failure happens late.
                CommonUtil.Log("DateTimeUtil", CommonUtil.Level.Debug, "ConvUTCToLocalDateTime()  ★ローカル時刻変換失敗 s_shot_date = " + s_shot_date + " timeZone = " + cameraTimeZone);
                throw new FaceMatchingException(e);
            }
            return d;
        }

        /// <summary>CultureNameStrを取得</summary>
        /// <param name="lang">言語</param>
        /// <returns>CultureNameStr</returns>
        public static string GetCultureNameStr(int lang)
        {
            string cultureName = null;

            // Maps a language setting index to a culture name; some entries are neutral cultures
            // without a region.
            switch (lang)
            {
                case 0:
                    cultureName = "en-US";
                    break;
                case 1:
                    cultureName = "zh-cn";
                    break;
                case 2:
                    cultureName = "ja-JP";
                    break;
                case 3:
                    cultureName = "de";
                    break;
                case 4:
                    cultureName = "es";
                    break;
                case 5:
                    cultureName = "fr";
                    break;
                case 6:
                    cultureName = "it";
                    break;
                case 7:
                    cultureName = "ru";
                    break;
                case 8:
                    cultureName = "th";
                    break;
                // Any index outside 0–8 falls back to the same culture as index 0.
                default:
                    cultureName = "en-US";
                    break;
            }

            return cultureName;
        }

        /// <summary>フォーマットした日付を返却</summary>
        /// <param name="dttm">日付</param>
        /// <param name="summertime">サマータイム判定</param>
        /// <param name="format">表記</param>
        /// <param name="clt">カルチャ</param>
        /// <returns>フォーマットした日付</returns>
        public static DateTime GetFormatedDateString(string dttm, int summertime, string format, string clt)
        {
            // Parses a display string back into a DateTime using a caller-supplied pattern and
            // culture name, after adjusting the pattern's summer-time marker.
            string year_month_day_formatString = format;
            string cultureName = clt;

            // 夏時間だったら時間表記の先頭に*を付ける
            if (summertime == 1)
            {
                // Skips insertion when the pattern is already marked, so the asterisk is never
                // doubled.
                if (!year_month_day_formatString.Contains("*"))
                {
                    // A pattern ending in the AM/PM designator "tt" is taken to use 12-hour "hh",
                    // otherwise 24-hour "HH". Only the space directly before the hour field is
                    // replaced, so "dd/MM/yyyy HH:mm:ss" becomes "dd/MM/yyyy*HH:mm:ss".
                    if (year_month_day_formatString.EndsWith("tt"))
                    {
                        year_month_day_formatString = year_month_day_formatString.Replace(" hh", "*hh");
                    }
                    else
                    {
                        year_month_day_formatString = year_month_day_formatString.Replace(" HH", "*HH");
                    }
                }
            }
            else
            {
                if (year_month_day_formatString.Contains("*"))
                {
                    // Removing every "*" lets a pattern already marked for summer time be reused
                    // for a normal time.
                    year_month_day_formatString = year_month_day_formatString.Replace("*", " "); 
                }
            }

            // "*" is not a format specifier, so it must appear literally in dttm at that position.
            // The culture supplies month names for "MMM" and the AM/PM designators. An unknown
            // culture name throws CultureNotFoundException.
            return DateTime.ParseExact(dttm, year_month_day_formatString, new CultureInfo(cultureName));
        }

        /// <summary>フォーマットした日付を返却</summary>
        /// <param name="dttm">日付</param>
        /// <param name="summertime">サマータイム判定</param>
        /// <param name="day">表記</param>
        /// <param name="lang">カルチャ</param>
        /// <returns>フォーマットした日付</returns>
        public static DateTime GetFormatedDayString(string dttm, int summertime, int day, int lang)
        {

            string cultureName = null;

            // Date-only patterns contain no " hh" or " HH", so the summer-time replacement below
            // leaves them unchanged and dttm must hold a date only. Indices outside 0–4 give an
            // empty pattern, and ParseExact then throws FormatException.
            string year_month_day_formatString = GetDateFormat(day);

            cultureName = GetCultureNameStr(lang);

            // 夏時間だったら時間表記の先頭に*を付ける
            if (summertime == 1)
            {
                if (!year_month_day_formatString.Contains("*"))
                {
                    if (year_month_day_formatString.EndsWith("tt"))
                    {
                        year_month_day_formatString = year_month_day_formatString.Replace(" hh", "*hh");
                    }
                    else
                    {
                        year_month_day_formatString = year_month_day_formatString.Replace(" HH", "*HH");
                    }
                }
            }
            else
            {
                if (year_month_day_formatString.Contains("*"))
                {
                    year_month_day_formatString = year_month_day_formatString.Replace("*", " ");
                }
            }

            return DateTime.ParseExact(dttm, year_month_day_formatString, new CultureInfo(cultureName));
        }
        /// <summary>サマータイムフォーマットを返却</summary>
        /// <param name="summertime">サマータイム判定</param>
        /// <param name="format">表記</param>
        /// <returns>サマータイムフォーマット</returns>
        public static string GetFormatedDateStr(int summertime, string format)
        {
            // Returns the pattern itself with the summer-time marker added or removed, for callers
            // that format or parse it themselves.
            string hyphenDateTimeFormat = format;
            string hyphenDateTimeStr = hyphenDateTimeFormat;

            // 夏時間だったら時間表記の先頭に*を付ける
            if (summertime == 1)
            {
                if (!hyphenDateTimeFormat.Contains("*"))
                {
                    if (hyphenDateTimeFormat.EndsWith("tt"))
                    {
                        hyphenDateTimeStr = hyphenDateTimeFormat.Replace(" hh", "*hh");
                    }
                    else
                    {
                        hyphenDateTimeStr = hyphenDateTimeFormat.Replace(" HH", "*HH");
                    }
                }
            }
            else
            {
                if (hyphenDateTimeFormat.Contains("*"))
                {
                    hyphenDateTimeStr = hyphenDateTimeFormat.Replace("*", " ");
                }
            }

            return hyphenDateTimeStr;
        }

        /// <summary>フォーマットされた日付文字列を取得</summary>
        /// <param name="dttm">日時</param>
        /// <param name="summertime">サマータイム判定</param>
        /// <param name="day">表記</param>
        /// <param name="time">時間表記</param>
        /// <param name="clt">カルチャ</param>
        /// <returns>フォーマットされた日付文字列</returns>
        public static string GetFormatedDate(DateTime dttm, int summertime, int day, int time, string clt)
        {
            // For day 2 and time 1 this builds "MM/dd/yyyy hh:mm:ss tt". Because it ends in "tt",
            // summer time turns it into "MM/dd/yyyy*hh:mm:ss tt". An unknown time index leaves a
            // trailing space after the date.
            string year_month_day_formatString = GetDateFormat(day) + " " + GetTimeFormat(time);
            return GetFormatedDate(dttm, summertime, year_month_day_formatString, clt);
        }

        /// <summary>フォーマットされた日付文字列を取得</summary>
        /// <param name="dttm">日時</param>
        /// <param name="summertime">サマータイム判定</param>
        /// <param name="format">表記</param>
        /// <param name="clt">カルチャ</param>
        /// <returns>フォーマットされた日付文字列</returns>
        public static string GetFormatedDate(DateTime dttm, int summertime, string format, string clt)
        {
            string year_month_day_formatString = format;
            string cultureName = clt;

            // 夏時間だったら時間表記の先頭に*を付ける
            if (summertime == 1)
            {
                if (!year_month_day_formatString.Contains("*"))
                {
                    if (year_month_day_formatString.EndsWith("tt"))
                    {
                        year_month_day_formatString = year_month_day_formatString.Replace(" hh", "*hh");
                    }
                    else
                    {
                        year_month_day_formatString = year_month_day_formatString.Replace(" HH", "*HH");
                    }
                }
            }
            else
            {
                if (year_month_day_formatString.Contains("*"))
                {
                    year_month_day_formatString = year_month_day_formatString.Replace("*", " "); 
                }
            }

            // In summer time the output reads like "12/31/yyyy*09:30:00" with the asterisk copied
            // literally. An empty pattern makes ToString fall back to the general format.
            return dttm.ToString(year_month_day_formatString, new CultureInfo(cultureName));
        }

        /// <summary>フォーマットされた日付文字列を取得</summary>
        /// <param name="dttm">日時</param>
        /// <param name="summertime">サマータイム判定</param>
        /// <param name="day">表記</param>
        /// <param name="lang">カルチャ</param>
        /// <returns>フォーマットされた日付文字列</returns>
        public static string GetFormatedDay(DateTime dttm, int summertime, int day, int lang)
        {
            // Date-only, so summer time never inserts an asterisk here; an unknown index gives an
            // empty pattern and the general format.
            string format = GetDateFormat(day);
            string clt = GetCultureNameStr(lang);

            return DateTimeUtil.GetFormatedDate(dttm, summertime, format, clt);
        }

        /// <summary>DateFormatを取得</summary>
        /// <param name="day">表記</param>
        /// <returns>DateFormat</returns>
        public static string GetDateFormat(int day)
        {
            // Indices outside 0–4 return this empty string, which callers pass on as a pattern.
            string resultDateFormat = "";

            switch (day)
            {
                case 0:
                    resultDateFormat = "dd/MM/yyyy";
                    break;
                // "MMM" is the abbreviated month name, taken from the culture chosen by the
                // caller.
                case 1:
                    resultDateFormat = "dd/MMM/yyyy";
                    break;
                case 2:
                    resultDateFormat = "MM/dd/yyyy";
                    break;
                case 3:
                    resultDateFormat = "MMM/dd/yyyy";
                    break;
                case 4:
                    resultDateFormat = "yyyy/MM/dd";
                    break;
            }

            return resultDateFormat;
        }

        /// <summary>TimeFormatを取得</summary>
        /// <param name="time">表記</param>
        /// <returns>TimeFormat</returns>
        public static string GetTimeFormat(int time)
        {

            // Indices other than 0 and 1 return an empty string.
            string resultTimeFormat = "";

            switch (time)
            {
                case 0:
                    resultTimeFormat = "HH:mm:ss";
                    break;
                // Ends in "tt", which makes the summer-time marker go before "hh" rather than
                // "HH".
                case 1:
                    resultTimeFormat = "hh:mm:ss tt";
                    break;
            }

            return resultTimeFormat;
        }
    }
}
