/*
 * Turns a dynamic search response into an array of ThumbnailObjectClass timeline entries, one per
 * element of its sect_result list. Each entry gets the total count, a page number taken from the
 * response, a local timestamp, a display similarity string and any coordinate data present. Any
 * failure while reading the response is rethrown as a FaceMatchingException.
 */
#region

using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using Button = System.Windows.Controls.Button;
using CheckBox = System.Windows.Controls.CheckBox;
using ComboBox = System.Windows.Controls.ComboBox;
using Control = System.Windows.Controls.Control;

#endregion

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    ///     FaceMatchingEventSearchPageView.xaml の相互作用ロジック
    /// </summary>
    public partial class FaceMatchingEventSearchPageView : ISearchProcess, ISearchCancel
    {
        /// <summary>
        /// An empty array is returned when data_count is zero.
        /// </summary>
        private ThumbnailObjectClass[] EditRTTimeLineData(dynamic data)
        {
            ArrayList returnList = new ArrayList();

            try
            {
                // data_count may arrive as a string or as a number; a non-numeric string makes
                // int.Parse throw, which ends in the wrapper exception below.
                dynamic dataCount = data.data_count is string ? int.Parse(data.data_count) : data.data_count;
                if (data != null && dataCount != 0)
                {
                    // Defaults to page "1" when the response carries no page_num.
                    string pageNum = "1";
                    if (CheckPagenumExist(data) == true)
                    {
                        dynamic page = data.page_num is string ? int.Parse(data.page_num) : data.page_num;
                        // page_num is treated as a record offset. With integer values and a page
                        // size of 50, offset 0 gives (0+50)/50 = 1 and offset 100 gives 150/50 =
                        // 3.
                        page = (page + PageControlManage.PAGE_DATA_NO) / PageControlManage.PAGE_DATA_NO;
                        pageNum = page.ToString();
                    }

                    foreach (var item in data.sect_result)
                    {
                        ThumbnailObjectClass tomo = new ThumbnailObjectClass();
                        tomo.s_data_count = dataCount.ToString();
                        tomo.s_guid = item.guid;
                        bool flg = false;
                        // The ref flag comes back set by the conversion and is stored as the
                        // entry's summertime marker.
                        DateTime date = DateTimeUtil.ConvUTCToLocalDateTime(item.event_timestamp, Sdk, item.guid, ref flg);
                        tomo.summertime = flg;
                        // Invariant culture keeps the slash and colon separators fixed whatever
                        // the machine's locale is.
                        tomo.s_shot_date = date.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                        tomo.d_shot_date = date;
                        tomo.s_age = item.age;
                        tomo.s_sex = item.sex;

                        // An empty string or the literal "null" shows as "-". A double is
                        // formatted through CommonUtil. Any other type leaves the field unset.
                        if (item.degree_of_similarity is string)
                        {
                            tomo.s_degree_of_similarity = String.IsNullOrEmpty(item.degree_of_similarity) || item.degree_of_similarity == "null" ? "-" : item.degree_of_similarity;
                        }
                        else if (item.degree_of_similarity is double)
                        {
                            tomo.s_degree_of_similarity = CommonUtil.GetSimilarityString(((double)item.degree_of_similarity).ToString());
                        }

                        tomo.s_thumbnail_img_binary = item.matching_img_binary;
                        tomo.s_drop_img_binary = item.registered_img_binary;

                        tomo.s_user_id = GetUserID(item);
                        tomo.PageNum = pageNum;

                        tomo.Category = item.category;
                        // The presence of right_x alone is taken to mean that all four right and
                        // left coordinates are present.
                        if (item.IsDefined("right_x"))
                        {
                            tomo.right_x = item.right_x;
                            tomo.right_y = item.right_y;
                            tomo.left_x = item.left_x;
                            tomo.left_y = item.left_y;
                        }
                        // A missing status field defaults to "0".
                        tomo.notification_status = item.IsDefined("notification_status") ? item.notification_status : "0"; ;
                        tomo.detect_status = item.IsDefined("detect_status") ? item.detect_status : "0"; ;
                        // A detect_status of "1" replaces any similarity already set with "-".
                        if (tomo.detect_status == "1")
                        {
                            tomo.s_degree_of_similarity = "-";
                        }

                        if (item.IsDefined("face_x"))
                        {
                            tomo.face_x = item.face_x;
                            tomo.face_y = item.face_y;
                            tomo.face_w = item.face_w;
                            tomo.face_h = item.face_h;
                        }

                        returnList.Add(tomo);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Utilitys.FaceMatchingException(e);
            }

            return (ThumbnailObjectClass[])returnList.ToArray(typeof(ThumbnailObjectClass));
        }


    }
}
