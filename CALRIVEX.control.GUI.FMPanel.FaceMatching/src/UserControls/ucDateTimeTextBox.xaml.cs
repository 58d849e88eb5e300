/*
 * Formats and parses date-time text in a selected language and display layout, for a Window that
 * implements IDateTimeContain. Integer codes select the layout: SetDayFormat joins a date pattern
 * and a time pattern into one format string, and LangType selects the culture used for month names
 * and AM/PM marks. GetFormatedDate turns a DateTime into text, and GetFormatedDateString parses
 * text back. Both apply the same summer-time marking, which swaps the space before the hour for an
 * asterisk. The format string keeps its default until SetDayFormat is called.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Globalization;

using CALRIVEX.control.GUI.FMPanel.AreaRegist;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// 日時表示形式を保持するウィンドウ
    /// </summary>

    public class ucDateTimeContainWindow : Window, IDateTimeContain
    {
        #region private Field

        /// <summary>
        /// Codes 0 to 8 map to the cultures en-US, zh-cn, ja-JP, de, es, fr, it, ru and th in the
        /// two format methods.
        /// </summary>
        protected int m_intLangtype;

        /// <summary>
        /// Codes 0 to 4 select a date pattern in GetDateFormat. The time-type code below selects 0
        /// for 24-hour time or 1 for 12-hour time with AM/PM.
        /// </summary>
        protected int m_intDayType;
        protected int m_intTimeType;

        /// <summary>
        /// Used until SetDayFormat runs. It is the same text that dayType 1 with timeType 0
        /// produces.
        /// </summary>
        private string m_strDayFormat = "dd/MMM/yyyy HH:mm:ss";

        #endregion

        #region public Field

        /// <summary>
        /// The setter writes the same field as SetCulture.
        /// </summary>
        public int LangType
        {
            get
            {
                return this.m_intLangtype;
            }
            set
            {
                this.m_intLangtype = value;
            }
        }


        #endregion


        #region public method


        /// <summary>
        /// コンストラクタ
        /// </summary>

        public ucDateTimeContainWindow()
        {
        }


        /// <summary>
        /// culture設定
        /// </summary>
        /// <param name="langType">言語種別</param>

        public void SetCulture(int langType)
        {
            this.m_intLangtype = langType;
        }


        #endregion

        #region protected method

        /// <summary>
        /// 指定した言語に適合した日付のフォーマット、サマータイムのコード
        /// </summary>
        /// <param name="dttm">日時</param>
        /// <param name="summertime">サマータイムコード</param>

        protected DateTime GetFormatedDateString(string dttm, int summertime)
        {
            DateTime retdate;

            // A local copy, so the summer-time edits below never change m_strDayFormat.
            string dateformat = this.m_strDayFormat;
            string strculture = null;

            // "MMM" and "tt" depend on the culture, so text must be parsed with the culture it was
            // formatted in.
            switch (this.LangType)
            {
                case 0:
                    strculture = "en-US";

                    break;
                case 1:
                    strculture = "zh-cn";

                    break;
                case 2:
                    strculture = "ja-JP";

                    break;
                case 3:
                    strculture = "de";

                    break;
                case 4:
                    strculture = "es";

                    break;
                case 5:
                    strculture = "fr";

                    break;
                case 6:
                    strculture = "it";

                    break;
                case 7:
                    strculture = "ru";

                    break;
                case 8:
                    strculture = "th";

                    break;
            }


            // With summer-time code 1, the space before the hour becomes '*'. For example,
            // "MM/dd/yyyy hh:mm:ss tt" becomes "MM/dd/yyyy*hh:mm:ss tt", and "yyyy/MM/dd HH:mm:ss"
            // becomes "yyyy/MM/dd*HH:mm:ss". The check for "tt" at the end picks which hour
            // pattern to look for.
            if (summertime == 1)
            {
                if (!dateformat.Contains("*"))
                {
                    if (dateformat.EndsWith("tt"))
                    {
                        dateformat = dateformat.Replace(" hh", "*hh");
                    }
                    else
                    {
                        dateformat = dateformat.Replace(" HH", "*HH");
                    }
                }
            }
            else
            {
                // Any other code turns each '*' back into a space.
                if (dateformat.Contains("*"))
                {

                    dateformat = dateformat.Replace("*", " ");

                }
            }

            // '*' is not a .NET format specifier, so it is matched literally. ParseExact throws
            // FormatException unless dttm matches the format exactly, marker included.
            retdate = DateTime.ParseExact(dttm, dateformat, new CultureInfo(strculture));

            return retdate;
        }


        /// <summary>
        /// 文字列を指定した言語、サマータイムを適応した文字列を作る
        /// </summary>
        /// <param name="dttm">日時</param>
        /// <param name="summertime">サマータイムコード</param>

        protected string GetFormatedDate(DateTime dttm, int summertime)
        {
            string dateformat = this.m_strDayFormat;
            string strculture = null;
            string retstr = "";

            switch (this.LangType)
            {
                case 0:
                    strculture = "en-US";

                    break;
                case 1:
                    strculture = "zh-cn";

                    break;
                case 2:
                    strculture = "ja-JP";

                    break;
                case 3:
                    strculture = "de";

                    break;
                case 4:
                    strculture = "es";

                    break;
                case 5:
                    strculture = "fr";

                    break;
                case 6:
                    strculture = "it";

                    break;
                case 7:
                    strculture = "ru";

                    break;
                case 8:
                    strculture = "th";

                    break;

                // Codes outside 0 to 8 return an empty string without formatting.
                default:
                    return retstr;
            }


            // Uses the same marking as the parse method, so formatted text parses back with the
            // same code. '*' is written out as a literal asterisk.
            if (summertime == 1)
            {
                if (!dateformat.Contains("*"))
                {
                    if (dateformat.EndsWith("tt"))
                    {
                        dateformat = dateformat.Replace(" hh", "*hh");
                    }
                    else
                    {
                        dateformat = dateformat.Replace(" HH", "*HH");
                    }
                }
            }
            else
            {
                if (dateformat.Contains("*"))
                {

                    dateformat = dateformat.Replace("*", " ");

                }

            }

            retstr = dttm.ToString(dateformat, new CultureInfo(strculture));

            return retstr;
        }



        #endregion
        #region Interface method


        /// <summary>
        /// 表示形式設定
        /// </summary>
        /// <param name="dayType">DayTypeコード</param>
        /// <param name="timeType">TimeTypeコード</param>

        public void SetDayFormat(int dayType, int timeType)
        {
            // Stores the codes, then rebuilds the format from both patterns. For example, dayType
            // 4 with timeType 1 gives "yyyy/MM/dd hh:mm:ss tt".
            this.m_intDayType = dayType;
            this.m_intTimeType = timeType;

            string daytype = this.GetDateFormat();
            string timetype = this.GetTimeFormat();

            this.m_strDayFormat = daytype + " " + timetype;
        }


        /// <summary>
        /// 表示形式(日付け)の取得
        /// </summary>
        /// <returns>戻り値：登録形式(日付け)</returns>

        protected string GetDateFormat()
        {
            string retstr = "";


            // An unknown code yields an empty pattern. Then, for example, dayType 7 with timeType
            // 0 leaves the format as " HH:mm:ss".
            switch (this.m_intDayType)
            {
                case 0:
                    retstr = "dd/MM/yyyy";
                    break;
                case 1:
                    retstr = "dd/MMM/yyyy";
                    break;
                case 2:
                    retstr = "MM/dd/yyyy";
                    break;
                case 3:
                    retstr = "MMM/dd/yyyy";
                    break;
                case 4:
                    retstr = "yyyy/MM/dd";
                    break;
            }

            return retstr;

        }


        /// <summary>
        /// 表示形式(時間)の取得
        /// </summary>
        /// <returns>戻り値：登録形式(時間)</returns>
        protected string GetTimeFormat()
        {
            string retstr = "";

            // An unknown code yields an empty time pattern, which leaves a trailing space after
            // the date.
            switch (this.m_intTimeType)
            {
                case 0:
                    retstr = "HH:mm:ss";
                    break;
                case 1:
                    retstr = "hh:mm:ss tt";
                    break;
            }

            return retstr;

        }



        #endregion
    }
}
