using System;
using System.Globalization;
using System.Windows.Controls;
using CALRIVEX.control.GUI.FMPanel.AreaRegist;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// 日時表示形式を保持するユーザーコントロール (the UserControl twin of ucDateTimeContainWindow;
    /// the formatting itself is DateTimeUtil's)
    /// </summary>
    public class ucDateTimeContain : UserControl, IDateTimeContain
    {
        #region private Field

        protected int m_intLangtype;

        protected int m_intDayType;
        protected int m_intTimeType;

        /// <summary>
        /// Date and time format; the same default as ucDateTimeContainWindow until SetDayFormat.
        /// </summary>
        private string m_strDayFormat = "dd/MMM/yyyy HH:mm:ss";

        #endregion

        #region public Field

        public int LangType
        {
            get { return this.m_intLangtype; }
            set { this.m_intLangtype = value; }
        }

        #endregion

        #region public method

        /// <summary>
        /// culture設定
        /// </summary>
        /// <param name="langType">言語種別</param>
        public void SetCulture(int langType)
        {
            this.m_intLangtype = langType;
        }

        /// <summary>
        /// 表示形式設定
        /// </summary>
        /// <param name="dayType">DayTypeコード</param>
        /// <param name="timeType">TimeTypeコード</param>
        public virtual void SetDayFormat(int dayType, int timeType)
        {
            this.m_intDayType = dayType;
            this.m_intTimeType = timeType;
            this.m_strDayFormat = this.GetDateFormat() + " " + this.GetTimeFormat();
        }

        #endregion

        #region protected method

        /// <summary>
        /// A page's start: the workspace's engine (a null workspace throws ArgumentNullException),
        /// whose language and date/time formats this control takes.
        /// </summary>
        protected IEngine SetHostFormat(Workspace workspace)
        {
            if (workspace == null)
            {
                throw new ArgumentNullException("workspace");
            }
            IEngine sdk = workspace.Sdk;
            SetCulture(sdk.LangType);
            SetDayFormat(sdk.DayType, sdk.TimeType);
            return sdk;
        }

        /// <summary>
        /// 表示形式(日付け)の取得
        /// </summary>
        protected string GetDateFormat()
        {
            return DateTimeUtil.GetDateFormat(this.m_intDayType);
        }

        /// <summary>
        /// 表示形式(時間)の取得
        /// </summary>
        protected string GetTimeFormat()
        {
            return DateTimeUtil.GetTimeFormat(this.m_intTimeType);
        }

        /// <summary>
        /// 言語種別のカルチャ名 (an unknown type gives "en-US")
        /// </summary>
        protected string GetCultureNameStr()
        {
            return DateTimeUtil.GetCultureNameStr(this.m_intLangtype);
        }

        /// <summary>
        /// サマータイムを適用した日時の表示形式 (summer time 1 puts "*" before the hour)
        /// </summary>
        /// <param name="summertime">サマータイムコード</param>
        protected string GetFormatedDateStr(int summertime)
        {
            return DateTimeUtil.GetFormatedDateStr(summertime, this.m_strDayFormat);
        }

        /// <summary>
        /// 日時を指定した言語、サマータイムを適用した文字列にする
        /// </summary>
        /// <param name="dttm">日時</param>
        /// <param name="summertime">サマータイムコード</param>
        protected string GetFormatedDate(DateTime dttm, int summertime)
        {
            return DateTimeUtil.GetFormatedDate(dttm, summertime, this.m_strDayFormat, this.GetCultureNameStr());
        }

        /// <summary>
        /// GetFormatedDate with the year always in the Gregorian calendar (A.D.), also for a
        /// language whose culture counts years otherwise.
        /// </summary>
        /// <param name="dttm">日時</param>
        /// <param name="summertime">サマータイムコード</param>
        protected string GetFormatedDateForAD(DateTime dttm, int summertime)
        {
            CultureInfo culture = new CultureInfo(this.GetCultureNameStr());
            culture.DateTimeFormat.Calendar = new GregorianCalendar();
            return dttm.ToString(this.GetFormatedDateStr(summertime), culture);
        }

        #endregion
    }
}
