using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;

[assembly: InternalsVisibleTo("CALRIVEX.control.GUI.FMPanel.Tests")]

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys {
    /// <summary>
    /// グラフ共通処理
    /// The statistics answer (KEY2_GET_TIME_STATISTICS) holds sect_result rows of string members
    /// guid, aggregation_date (yyyy/MM/dd), sex_code, age_code, class_code (waiting-time class),
    /// HHMM (start of the 15-minute slot) and headcount. The Get*Data methods turn a camera's rows
    /// into class code -> X value -> head count, every class with every X value (0 when none),
    /// classes in ascending order.
    /// </summary>
    internal partial class GraphUtil {
        /// <summary>Age/gender report (the age class of a row comes from its sex and age codes)</summary>
        public const string KIND_AGE_GENDER = ChartParameter.MODE_AGEANDGENDER;
        /// <summary>Waiting-time report (the class of a row is its class_code)</summary>
        public const string KIND_ELAPSED_TIME = ChartParameter.MODE_WAITINGTIME;

        /// <summary>
        /// Age class code = sex code (ChartParts.MANID, WOMENID, UNKNOWNID) * this + age code, so
        /// men's classes come first, then women's, then the unknown one.
        /// </summary>
        private const int SEX_CLASS_STEP = 100;

        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        /// <summary>
        /// Splits the statistics answer by camera: one entry per camera of the list (empty when
        /// the camera has no rows), or null when there is no answer. For the age/gender report each
        /// row's class_code is set to its age class; a sex/age pair with no class of its own
        /// counts as unknown. The answer covers only the period asked for, so selectDate,
        /// selectMonth and sdk take no part.
        /// </summary>
        public Dictionary<string, object[]> DivideGuidData(string kind, object data, ArrayList cameraList, string selectDate, string selectMonth, IEngine sdk)
        {
            try
            {
                if (data == null)
                {
                    return null;
                }
                dynamic answer = data;
                object[] rows = answer.IsDefined("sect_result") ? (object[])answer.sect_result : new object[0];
                if (kind == KIND_AGE_GENDER)
                {
                    String[] classCodes = GetClassCodeArray(kind);
                    string unknownCode = GetAgeClassCodes(ChartParts.UNKNOWNID, "unknown_age_code_notes").First();
                    foreach (dynamic row in rows)
                    {
                        string code = (int.Parse(row.sex_code, Inv) * SEX_CLASS_STEP + int.Parse(row.age_code, Inv)).ToString(Inv);
                        row.class_code = classCodes.Contains(code) ? code : unknownCode;
                    }
                }
                Dictionary<string, object[]> divided = new Dictionary<string, object[]>();
                foreach (TreeInfo camera in cameraList)
                {
                    divided[camera.guid] = rows.Where(row => ((dynamic)row).guid == camera.guid).ToArray();
                }
                return divided;
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// All cameras' rows together (the total tab).
        /// </summary>
        public object[] ConcatDivideArray(Dictionary<string, object[]> divData)
        {
            return divData.Values.SelectMany(rows => rows).ToArray();
        }

        /// <summary>
        /// Class codes of a report kind, from the class notes of ParameterInfo.
        /// </summary>
        public String[] GetClassCodeArray(string kind)
        {
            if (kind == KIND_AGE_GENDER)
            {
                return GetAgeClassCodes(ChartParts.MANID, "man_age_code_notes")
                    .Concat(GetAgeClassCodes(ChartParts.WOMENID, "women_age_code_notes"))
                    .Concat(GetAgeClassCodes(ChartParts.UNKNOWNID, "unknown_age_code_notes")).ToArray();
            }
            return ParameterInfo.GetParameterSelectKey(ParameterInfo.KEY1_AGGREGATE_CLASS_NOTES).Keys.Cast<string>().ToArray();
        }

        /// <summary>
        /// The selected day in 15-minute slots ("HH:mm").
        /// </summary>
        public Dictionary<int, Dictionary<string, Double>> Get15minData(string kind, string ymd, dynamic[] data)
        {
            return GetTimeOfDayData(kind, ymd, data, 15);
        }

        /// <summary>
        /// The selected day in 30-minute slots ("HH:mm").
        /// </summary>
        public Dictionary<int, Dictionary<string, Double>> Get30minData(string kind, string ymd, dynamic[] data)
        {
            return GetTimeOfDayData(kind, ymd, data, 30);
        }

        /// <summary>
        /// The selected day in hours ("HH:mm").
        /// </summary>
        public Dictionary<int, Dictionary<string, Double>> Get1hourData(string kind, string ymd, dynamic[] data)
        {
            return GetTimeOfDayData(kind, ymd, data, 60);
        }

        /// <summary>
        /// Every day of the selected day's month ("MM/dd").
        /// </summary>
        public Dictionary<int, Dictionary<string, Double>> Get1dayData(string kind, string ymd, dynamic[] data)
        {
            return GetDaysData(kind, ymd, data, day => true);
        }

        /// <summary>
        /// The days of the selected day's month that fall on its day of the week ("MM/dd").
        /// </summary>
        public Dictionary<int, Dictionary<string, Double>> GetDayOfTheWeekData(string kind, string ymd, dynamic[] data)
        {
            DayOfWeek dayOfWeek = DateTime.Parse(ymd, Inv).DayOfWeek;
            return GetDaysData(kind, ymd, data, day => day.DayOfWeek == dayOfWeek);
        }

        private IEnumerable<string> GetAgeClassCodes(int sexId, string notesKey)
        {
            return ParameterInfo.GetParameterSelectKey(notesKey).Keys.Cast<string>()
                .Select(age => (sexId * SEX_CLASS_STEP + int.Parse(age, Inv)).ToString(Inv));
        }

        private Dictionary<int, Dictionary<string, Double>> GetTimeOfDayData(string kind, string ymd, dynamic[] data, int minutes)
        {
            try
            {
                DateTime targetDate = DateTime.Parse(ymd, Inv);
                List<string> xValues = new List<string>();
                for (int slot = 0; slot < 24 * 60; slot += minutes)
                {
                    xValues.Add(DateTime.MinValue.AddMinutes(slot).ToString("HH:mm", Inv));
                }
                // HHMM "0915" is 9 * 60 + 15 minutes into the day; the row goes to the slot holding it.
                return GetChartData(kind, data.Where(res => DateTime.Parse(res.aggregation_date, Inv) == targetDate),
                    xValues, res =>
                    {
                        int hhmm = int.Parse(res.HHMM, Inv);
                        return DateTime.MinValue.AddMinutes((hhmm / 100 * 60 + hhmm % 100) / minutes * minutes).ToString("HH:mm", Inv);
                    });
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        private Dictionary<int, Dictionary<string, Double>> GetDaysData(string kind, string ymd, dynamic[] data, Func<DateTime, bool> dayFilter)
        {
            try
            {
                DateTime targetDate = DateTime.Parse(ymd, Inv);
                List<string> xValues = new List<string>();
                for (DateTime day = new DateTime(targetDate.Year, targetDate.Month, 1); day.Month == targetDate.Month; day = day.AddDays(1))
                {
                    if (dayFilter(day))
                    {
                        xValues.Add(day.ToString("MM/dd", Inv));
                    }
                }
                // A row of another month or another day of the week has no X value and is left out.
                return GetChartData(kind, data.Where(res => DateTime.Parse(res.aggregation_date, Inv).Year == targetDate.Year),
                    xValues, res => DateTime.Parse(res.aggregation_date, Inv).ToString("MM/dd", Inv));
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// As Get1monthData: head counts summed per class code and X value, zero where no row
        /// falls, sorted by the integer class code.
        /// </summary>
        private Dictionary<int, Dictionary<string, Double>> GetChartData(string kind, IEnumerable<dynamic> rows, List<string> xValues, Func<dynamic, string> xValueOf)
        {
            Dictionary<string, int> sums = new Dictionary<string, int>();
            foreach (dynamic res in rows)
            {
                string key = (string)res.class_code + "|" + xValueOf(res);
                int sum;
                sums.TryGetValue(key, out sum);
                sums[key] = sum + int.Parse(res.headcount, Inv);
            }
            SortedDictionary<int, Dictionary<string, Double>> dataList = new SortedDictionary<int, Dictionary<string, Double>>();
            foreach (string classCode in GetClassCodeArray(kind))
            {
                Dictionary<string, double> chartData = new Dictionary<string, double>();
                foreach (string xValue in xValues)
                {
                    int sum;
                    sums.TryGetValue(classCode + "|" + xValue, out sum);
                    chartData.Add(xValue, sum);
                }
                dataList.Add(int.Parse(classCode, Inv), chartData);
            }
            return dataList.ToDictionary(p => p.Key, p => p.Value);
        }
    }
}
