/*
 * Builds the legend and color sets for the face-matching charts from configuration read through
 * ParameterInfo. Each entry pairs a group or class id, a label and a Color. Label tables are
 * sorted by their text and reversed, while color tables are sorted by key and then reversed by
 * GetChartColorList. The two are paired by position, so the i-th label gets the i-th color. Colors
 * are stored as "r,g,b" strings, and every public method rethrows any failure as
 * FaceMatchingException.
 */
namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    using CALRIVEX.control.GUI.FMPanel.FaceMatching;
    using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
    using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;

    public class ChartParts
    {
        /// <summary>
        /// Group ids that GetAgeColumnParts stores as Item1 of its entries; GetAgePieParts numbers
        /// its slices differently, with 0 for unknown and 2 for man.
        /// </summary>
        public const int UNKNOWNID = 2;
        public const int WOMENID = 1;
        public const int MANID = 0;

        public Dictionary<int, Tuple<int, string, Color>> ColumnChartSet { get; set; }

        public Dictionary<int, Tuple<string, Color>> TotalChartSet { get; set; }

        public Dictionary<int, Tuple<int, string, Color>> PieChartSet { get; set; }

        /// <summary>
        /// Returns one entry per age band, keyed in sequence: key 0 is the first unknown label with
        /// group 2, then the women bands with group 1, then the man bands with group 0. For
        /// example, with three bands per sex the keys are 0 for unknown, 1 to 3 for women and 4 to
        /// 6 for man. Both loops run over the man label count and index labels and colors by that
        /// position, so every list they read must hold at least that many items.
        /// </summary>
        public Dictionary<int, Tuple<int, string, Color>> GetAgeColumnParts()
        {
            Hashtable hashtable2;
            Hashtable hashtable4;
            Hashtable hashtable5;
            try
            {
                Hashtable parameterSelectKey = ParameterInfo.GetParameterSelectKey("man_age_code_notes");
                Hashtable hashtable3 = new Hashtable();
                // A missing parameter table leaves the label table empty instead of failing here.
                if (parameterSelectKey != null)
                {
                    foreach (string str in parameterSelectKey.Keys)
                    {
                        // An entry whose value is null or not a string is skipped without error.
                        try
                        {
                            // The replacement is case-sensitive and also matches "man" inside
                            // longer words.
                            string str2 = ((string) parameterSelectKey[str]).Replace("man", Resources.STR_01_046);
                            hashtable3.Add(str, str2);
                        }
                        catch
                        {
                        }
                    }
                }
                Hashtable hashtable = ParameterInfo.GetParameterSelectKey("women_age_code_notes");
                hashtable2 = new Hashtable();
                if (hashtable != null)
                {
                    foreach (string str3 in hashtable.Keys)
                    {
                        try
                        {
                            string str4 = ((string) hashtable[str3]).Replace("women", Resources.STR_01_047);
                            hashtable2.Add(str3, str4);
                        }
                        catch
                        {
                        }
                    }
                }
                Hashtable hashtable6 = ParameterInfo.GetParameterSelectKey("unknown_age_code_notes");
                Hashtable hashtable7 = new Hashtable();
                if (hashtable6 != null)
                {
                    foreach (string str5 in hashtable6.Keys)
                    {
                        try
                        {
                            string str6 = ((string) hashtable6[str5]).Replace("Unknown", Resources.STR_01_048);
                            hashtable7.Add(str5, str6);
                        }
                        catch
                        {
                        }
                    }
                }
                Hashtable hashtable14 = ParameterInfo.GetParameterSelectKey("man_graph_color");
                hashtable4 = ParameterInfo.GetParameterSelectKey("women_graph_color");
                hashtable5 = ParameterInfo.GetParameterSelectKey("unknown_graph_color");
                // Sorting and then reversing orders the labels by descending text, not by their
                // parameter keys.
                ArrayList list = new ArrayList(hashtable3.Values);
                list.Sort();
                list.Reverse();
                ArrayList list2 = new ArrayList(hashtable2.Values);
                list2.Sort();
                list2.Reverse();
                // Unknown labels keep hashtable order and only the first is read below; an empty
                // table makes list3[0] throw.
                ArrayList list3 = new ArrayList(hashtable7.Values);
                SortedList chartList = new SortedList(hashtable14);
                SortedList list6 = new SortedList(hashtable4);
                SortedList list7 = new SortedList(hashtable5);
                // Colors come out in descending key order and are matched to labels by index, so
                // the highest-keyed color goes with the label that sorts last by text.
                Color[] listArray = this.GetChartColorList(chartList);
                Color[] listArray2 = this.GetChartColorList(list6);
                Color[] listArray3 = this.GetChartColorList(list7);
                Dictionary<int, Tuple<int, string, Color>> dictionary = new Dictionary<int, Tuple<int, string, Color>>();
                int key = 0;
                Tuple<int, string, Color> tuple = Tuple.Create<int, string, Color>(2, (string) list3[0], listArray3[0]);
                dictionary.Add(key, tuple);
                int num2 = 1;
                for (int i = 0; i < list.Count; i++)
                {
                    key++;
                    Tuple<int, string, Color> tuple2 = Tuple.Create<int, string, Color>(num2, (string) list2[i], listArray2[i]);
                    dictionary.Add(key, tuple2);
                }
                int num4 = 0;
                for (int j = 0; j < list.Count; j++)
                {
                    key++;
                    Tuple<int, string, Color> tuple3 = Tuple.Create<int, string, Color>(num4, (string) list[j], listArray[j]);
                    dictionary.Add(key, tuple3);
                }
                hashtable3 = null;
                hashtable2 = null;
                hashtable7 = null;
                return dictionary;
            }
            catch (Exception exception)
            {
                // Any failure, including a null color table handed to the SortedList constructor,
                // surfaces as FaceMatchingException.
                throw new FaceMatchingException(exception);
            }
        }

        /// <summary>
        /// Returns three fixed pie slices whose key equals their Item1: 0 unknown, 1 women, 2 man,
        /// each labeled from resources. The man and women colors come from total_graph_color and
        /// the unknown color from unknown_graph_color.
        /// </summary>
        public Dictionary<int, Tuple<int, string, Color>> GetAgePieParts()
        {
            try
            {
                Dictionary<int, Tuple<int, string, Color>> dictionary = new Dictionary<int, Tuple<int, string, Color>>();
                string parameterSelectKey = ParameterInfo.GetParameterSelectKey("total_graph_color", ParameterInfo.KEY2_MAN_TOTAL);
                string str2 = ParameterInfo.GetParameterSelectKey("total_graph_color", ParameterInfo.KEY2_WOMEN_TOTAL);
                string str3 = ParameterInfo.GetParameterSelectKey("unknown_graph_color", ParameterInfo.KEY2_UNKNOWN);
                Color manChartColor = this.GetChartColor(parameterSelectKey);
                Color womenChartColor = this.GetChartColor(str2);
                Color unknownChartColor = this.GetChartColor(str3);
                Tuple<int, string, Color> tuple = Tuple.Create<int, string, Color>(0, Resources.STR_07_023, unknownChartColor);
                dictionary.Add(0, tuple);
                Tuple<int, string, Color> tuple2 = Tuple.Create<int, string, Color>(1, Resources.STR_07_022, womenChartColor);
                dictionary.Add(1, tuple2);
                Tuple<int, string, Color> tuple3 = Tuple.Create<int, string, Color>(2, Resources.STR_07_021, manChartColor);
                dictionary.Add(2, tuple3);
                return dictionary;
            }
            catch (Exception exception)
            {
                throw new FaceMatchingException(exception);
            }
        }

        /// <summary>
        /// Builds one entry per aggregate class, with key and Item1 both equal to the position
        /// after sorting labels by descending text. Colors are paired by that position, so a color
        /// table shorter than the label table fails. Unlike GetAgeColumnParts, a null label table
        /// is not tolerated and makes the ArrayList constructor throw.
        /// </summary>
        public Dictionary<int, Tuple<int, string, Color>> GetWaitingColumnParts()
        {
            try
            {
                Hashtable parameterSelectKey = ParameterInfo.GetParameterSelectKey(ParameterInfo.KEY1_AGGREGATE_CLASS_NOTES);
                Hashtable parameterSelectKey2 = ParameterInfo.GetParameterSelectKey(ParameterInfo.KEY1_AGGREGATE_GRAPH_COLOR);
                ArrayList list = new ArrayList(parameterSelectKey.Values);
                list.Sort();
                list.Reverse();
                SortedList chartList = new SortedList(parameterSelectKey2);
                Color[] listArray = this.GetChartColorList(chartList);
                Dictionary<int, Tuple<int, string, Color>> dictionary = new Dictionary<int, Tuple<int, string, Color>>();
                for (int i = 0; i < list.Count; i++)
                {
                    Tuple<int, string, Color> tuple = Tuple.Create<int, string, Color>(i, (string) list[i], listArray[i]);
                    dictionary.Add(i, tuple);
                }
                return dictionary;
            }
            catch (Exception exception)
            {
                throw new FaceMatchingException(exception);
            }
        }

        /// <summary>
        /// Returns a single entry under key 0 for the total line, using the line key of
        /// total_graph_color for its color.
        /// </summary>
        public Dictionary<int, Tuple<string, Color>> GetTotalParts()
        {
            try
            {
                Dictionary<int, Tuple<string, Color>> dictionary = new Dictionary<int, Tuple<string, Color>>();
                string parameterSelectKey = ParameterInfo.GetParameterSelectKey("total_graph_color", ParameterInfo.KEY2_LINE);
                Color chartColor = this.GetChartColor(parameterSelectKey);
                Tuple<string, Color> tuple = Tuple.Create<string, Color>(Resources.STR_07_039, chartColor);
                dictionary.Add(0, tuple);
                return dictionary;
            }
            catch (Exception exception)
            {
                throw new FaceMatchingException(exception);
            }
        }

        /// <summary>
        /// Returns the labels of legendAllList in descending key order, with any prefix up to and
        /// including the first colon removed. For a set from GetAgeColumnParts this puts the man
        /// bands first and the unknown entry last.
        /// </summary>
        public ArrayList GetLegendStringRemove(Dictionary<int, Tuple<int, string, Color>> legendAllList)
        {
            try
            {
                ArrayList list = new ArrayList();
                foreach (KeyValuePair<int, Tuple<int, string, Color>> pair in legendAllList.OrderByDescending<KeyValuePair<int, Tuple<int, string, Color>>, int>(x => x.Key).ToDictionary<KeyValuePair<int, Tuple<int, string, Color>>, int, Tuple<int, string, Color>>(y => y.Key, z => z.Value))
                {
                    Tuple<int, string, Color> tuple = pair.Value;
                    // Only the first colon counts, so "A:B:C" becomes "B:C"; a label without a
                    // colon is added unchanged.
                    int num = tuple.Item2.IndexOf(":");
                    if (num >= 0)
                    {
                        list.Add(tuple.Item2.Remove(0, num + 1));
                    }
                    else
                    {
                        list.Add(tuple.Item2);
                    }
                }
                return list;
            }
            catch (Exception exception)
            {
                throw new FaceMatchingException(exception);
            }
        }

        /// <summary>
        /// Parses each value in the list's key order into an opaque Color, then reverses the array
        /// so that index 0 holds the color of the highest key. For keys 1 and 2 holding "255,0,0"
        /// and "0,0,255", the result is blue then red. An empty list yields an empty array.
        /// </summary>
        public Color[] GetChartColorList(SortedList chartList)
        {
            try
            {
                Color[] reds = new Color[chartList.Count];
                for (int i = 0; i < chartList.Count; i++)
                {
                    string[] strArray = ((string) chartList.GetByIndex(i)).Split(new char[] { ',' });
                    // Parts past the third are ignored. Fewer than three parts, a non-integer part
                    // or a value outside 0 to 255 throws.
                    reds[i] = Color.FromArgb(int.Parse(strArray[0]), int.Parse(strArray[1]), int.Parse(strArray[2]));
                }
                Array.Reverse(reds);
                return reds;
            }
            catch (Exception exception)
            {
                throw new FaceMatchingException(exception);
            }
        }

        /// <summary>
        /// Parses one "r,g,b" string, such as "12,34,56", into an opaque Color; a null, malformed
        /// or out-of-range value is rethrown as FaceMatchingException.
        /// </summary>
        public Color GetChartColor(string chartList)
        {
            try
            {
                string[] strArray = chartList.Split(new char[] { ',' });
                return Color.FromArgb(int.Parse(strArray[0]), int.Parse(strArray[1]), int.Parse(strArray[2]));
            }
            catch (Exception exception)
            {
                throw new FaceMatchingException(exception);
            }
        }
    }
}
