/*
 * Runs one fixed statistics answer through GraphUtil and CsvExport as the report panel does. The
 * answer is parsed and split into rows per requested camera. Those rows are then summed into
 * 15-minute series per class or per-day series per sex and age class, or written as CSV. Every
 * test splits through the same Divide helper, so each check starts from the same split of Answer.
 * The last test covers an answer with no rows and a null answer.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using Xunit;

namespace CALRIVEX.control.GUI.FMPanel.Tests
{
    /// <summary>The statistics reports: the server's answer split by camera, aggregated for the charts, exported.</summary>
    public class ReportTests
    {
        /// <summary>
        /// Only CamA and CamB are asked for. The third guid in Answer is not, so its row (headcount
        /// 9) must appear in no result.
        /// </summary>
        private const string CamA = "a1b2c3d4-0000-4000-8000-00000000000a";
        private const string CamB = "a1b2c3d4-0000-4000-8000-00000000000b";

        // A statistics answer as the face server gives it: one row per camera, day, 15-minute slot
        // and class. The last row is of a camera that was not asked for.
        private static readonly string Answer = "{\"data_count\":\"7\",\"sect_result\":[" +
            Row(CamA, "2024/03/01", "0", "20", "1", "0900", "3") + "," +
            Row(CamA, "2024/03/01", "0", "20", "1", "0910", "2") + "," +
            Row(CamA, "2024/03/01", "1", "30", "2", "0915", "4") + "," +
            Row(CamA, "2024/03/02", "0", "-1", "1", "0900", "7") + "," +
            Row(CamB, "2024/03/01", "0", "20", "1", "0900", "1") + "," +
            Row(CamB, "2024/03/01", "2", "40", "5", "2345", "6") + "," +
            Row("a1b2c3d4-0000-4000-8000-00000000000c", "2024/03/01", "0", "20", "1", "0900", "9") + "]}";

        /// <summary>
        /// Every field, headcount included, is a JSON string, so the aggregation must parse counts
        /// from text.
        /// </summary>
        private static string Row(string guid, string date, string sex, string age, string cls, string hhmm, string count)
        {
            return "{\"guid\":\"" + guid + "\",\"aggregation_date\":\"" + date + "\",\"sex_code\":\"" + sex +
                   "\",\"age_code\":\"" + age + "\",\"class_code\":\"" + cls + "\",\"HHMM\":\"" + hhmm +
                   "\",\"headcount\":\"" + count + "\"}";
        }

        private static ArrayList Cameras()
        {
            return new ArrayList { new TreeInfo { guid = CamA, dispName = "Gate" }, new TreeInfo { guid = CamB, dispName = "Hall" } };
        }

        /// <summary>Splits an answer as the report panel does, for the two cameras asked for.</summary>
        private static Dictionary<string, object[]> Divide(GraphUtil util, string kind, string answer)
        {
            object data = new JsonUtil().JsonToDynamicData(answer);
            return util.DivideGuidData(kind, data, Cameras(), "2024-03-01T00:00:00.000", "1", null);
        }

        [Fact]
        public void WaitingTimeAnswerBecomesEachCamerasAndTheTotal15MinuteSeries()
        {
            GraphUtil util = new GraphUtil();
            var divided = Divide(util, GraphUtil.KIND_ELAPSED_TIME, Answer);

            Assert.Equal(new[] { CamA, CamB }, divided.Keys.OrderBy(k => k));
            // Class 1 at 09:00 is 5 because the 0900 row (3) and the 0910 row (2) fall in the same
            // 15-minute slot. The 2024/03/02 row (7) is outside the day asked for, so camA sums to
            // 3 + 2 + 4 = 9. Classes 3 to 5 have no rows but still get a full 96-slot series.
            var camA = util.Get15minData(ChartParameter.MODE_WAITINGTIME, "2024/03/01", divided[CamA]);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, camA.Keys);
            Assert.All(camA.Values, series => Assert.Equal(96, series.Count));
            Assert.Equal("00:00", camA[1].Keys.First());
            Assert.Equal("23:45", camA[1].Keys.Last());
            Assert.Equal(5, camA[1]["09:00"]);
            Assert.Equal(4, camA[2]["09:15"]);
            Assert.Equal(9, camA.Values.Sum(series => series.Values.Sum()));

            // Summed across cameras, class 1 at 09:00 is camA's 5 plus camB's 1, and class 5 at
            // 23:45 is camB's 6. The total of 16 is 9 + 1 + 6, without the other camera's 9.
            var total = util.Get15minData(ChartParameter.MODE_WAITINGTIME, "2024/03/01", util.ConcatDivideArray(divided));
            Assert.Equal(6, total[1]["09:00"]);
            Assert.Equal(6, total[5]["23:45"]);
            Assert.Equal(16, total.Values.Sum(series => series.Values.Sum()));
        }

        [Fact]
        public void AgeReportCountsEachSexAndAgeClassPerDayAndTheRestAsUnknown()
        {
            GraphUtil util = new GraphUtil();
            var divided = Divide(util, GraphUtil.KIND_AGE_GENDER, Answer);

            // Women's classes add 100, so women aged 30 (sex code 1, age code 30) land in 130,
            // while the sex code 2 row and the age code -1 row land in 199. For example, class 20
            // on 03/01 is 3 + 2 from camA plus 1 from camB. Class 199 holds camB's 6 on 03/01 and
            // camA's 7 on 03/02, and the grand total is 5 + 1 + 4 + 6 + 7 = 23. Each series has
            // one entry per day of March.
            var days = util.Get1dayData(ChartParameter.MODE_AGEANDGENDER, "2024/03/01", util.ConcatDivideArray(divided));

            // Men's classes, then women's, then the single unknown one.
            Assert.Equal(new[] { 10, 20, 30, 40, 50, 60, 110, 120, 130, 140, 150, 160, 199 }, days.Keys);
            Assert.Equal(31, days[20].Count);
            Assert.Equal(6, days[20]["03/01"]);
            Assert.Equal(4, days[130]["03/01"]);
            Assert.Equal(6, days[199]["03/01"]);
            Assert.Equal(7, days[199]["03/02"]);
            Assert.Equal(23, days.Values.Sum(series => series.Values.Sum()));
        }

        [Fact]
        public void CsvHoldsTheHeaderAndOneLinePerRowOfTheCamera()
        {
            var divided = Divide(new GraphUtil(), GraphUtil.KIND_ELAPSED_TIME, Answer);
            // The CSV goes to a temporary file, which the finally block deletes even when an
            // assertion fails.
            string path = Path.GetTempFileName();
            try
            {
                using (StreamWriter writer = new StreamWriter(path, false, Encoding.UTF8))
                {
                    // Each written line is guid, date, sex code, age code, HHMM and headcount.
                    // class_code is left out, as the expected lines below show.
                    new CsvExport().StreamWrite(writer, divided[CamB]);
                }

                Assert.Equal(new[]
                {
                    Resources.STR_07_040,
                    CamB + ",2024/03/01,0,20,0900,1",
                    CamB + ",2024/03/01,2,40,2345,6",
                }, File.ReadAllLines(path, Encoding.UTF8));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ReportWithNoDataGivesEmptyCamerasZeroSeriesAndNoExport()
        {
            GraphUtil util = new GraphUtil();
            // An answer with data_count but no sect_result still gives one entry per requested
            // camera, each with no rows.
            var divided = Divide(util, GraphUtil.KIND_ELAPSED_TIME, "{\"data_count\":\"0\"}");

            Assert.All(divided.Values, rows => Assert.Empty(rows));
            var total = util.Get15minData(ChartParameter.MODE_WAITINGTIME, "2024/03/01", util.ConcatDivideArray(divided));
            // Even with no rows, all five classes come back, with every slot at zero.
            Assert.Equal(5, total.Count);
            Assert.All(total.Values, series => Assert.All(series.Values, count => Assert.Equal(0, count)));
            // No answer at all: the panel shows every camera empty.
            Assert.Null(util.DivideGuidData(GraphUtil.KIND_ELAPSED_TIME, null, Cameras(), "2024-03-01T00:00:00.000", "1", null));
            // Nothing to export: no dialog opens, no file is written.
            new CsvExport().ReportCsvExport(util.ConcatDivideArray(divided), "Gate", "240301", "240401");
        }
    }
}
