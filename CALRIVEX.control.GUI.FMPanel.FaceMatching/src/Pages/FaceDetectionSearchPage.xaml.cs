/*
 * Turns one page of a face-detection search response, held as a dynamic object, into an array of
 * thumbnail records for display. EditTimeLineData reads the result count and page number, and
 * stores the search id and the given session id on the page for later calls. It then copies each
 * entry of sect_result into a ThumbnailObjectClass, converting the shot time from UTC to local
 * time. Any exception raised along the way is rethrown wrapped in FaceMatchingException.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
	public partial class FaceDetectionSearchPageView : ucDateTimeContain, ISearchProcess, ISearchCancel
	{
		private ThumbnailObjectClass[] EditTimeLineData(dynamic data, string x_Mddb)
		{
			ArrayList arrayList = new ArrayList();
			try
			{
				if (!this.CheckPagenumExist(data))
				{
					// When CheckPagenumExist reports false, the caller gets null rather than an
					// empty array.
					return null;
				}
				dynamic num;
				// data_count may arrive as a string or as a number, and both forms end up in num.
				if (data.data_count is string)
				{
					num = int.Parse(data.data_count);
				}
				else
				{
					num = data.data_count;
				}
				// When num is zero, nothing is added and an empty array is returned.
				if (data != null && num != 0)
				{
					this.search_info_id = data.search_info_id;
					x_Mddb_Session_id = x_Mddb;
					string text = "1";
					if (this.CheckPagenumExist(data) == true)
					{
						dynamic text2;
						if (data.page_num is string)
						{
							text2 = int.Parse(data.page_num);
						}
						else
						{
							text2 = data.page_num;
						}
						// Derives a one-based page number from page_num: with integer values, a
						// PAGE_DATA_NO of 20 and a page_num of 40 give (40 + 20) / 20 = 3.
						text2 = (text2 + PageControlManage.PAGE_DATA_NO) / PageControlManage.PAGE_DATA_NO;
						text = text2.ToString();
					}
					foreach (dynamic current in data.sect_result)
					{
						ThumbnailObjectClass thumbnailObjectClass = new ThumbnailObjectClass();
						thumbnailObjectClass.s_data_count = num.ToString();
						thumbnailObjectClass.s_guid = current.guid;
						bool flag = false;
						// The ref flag receives the conversion's summertime result, which is kept
						// on the record.
						DateTime dateTime = DateTimeUtil.ConvUTCToLocalDateTime(current.shot_date, this.Sdk, current.guid, ref flag);
						thumbnailObjectClass.summertime = flag;
						// The invariant culture keeps this text format the same on every system
						// locale.
						thumbnailObjectClass.s_shot_date = dateTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
						thumbnailObjectClass.d_shot_date = dateTime;
						thumbnailObjectClass.s_age = current.age;
						thumbnailObjectClass.s_sex = current.sex;
						thumbnailObjectClass.s_ethnicity = current.ethnicity;
						// Similarity may be a string or a double. Empty or "null" strings show as
						// "-", and any other type leaves the field unset.
						if (current.degree_of_similarity is string)
						{
							string text3;
							if (string.IsNullOrEmpty(current.degree_of_similarity) || current.degree_of_similarity == "null")
							{
								text3 = "-";
							}
							else
							{
								text3 = current.degree_of_similarity;
							}
							thumbnailObjectClass.s_degree_of_similarity = text3;
						}
						else
						{
							if (current.degree_of_similarity is double)
							{
								thumbnailObjectClass.s_degree_of_similarity = CommonUtil.GetSimilarityString(((double)current.degree_of_similarity).ToString());
							}
						}
						thumbnailObjectClass.s_img_id = current.img_matching_id;
						thumbnailObjectClass.s_fm_node_addr = current.ip_address;
						thumbnailObjectClass.i_search_kind = 0;
						thumbnailObjectClass.s_thumbnail_img_binary = current.thumbnail_img_binary;
						thumbnailObjectClass.s_drop_img_binary = null;
						thumbnailObjectClass.PageNum = text;
						// Eye, lip and face-box coordinates are copied only when the entry defines
						// them.
						if (current.IsDefined("right_x"))
						{
							thumbnailObjectClass.right_x = current.right_x;
							thumbnailObjectClass.right_y = current.right_y;
							thumbnailObjectClass.left_x = current.left_x;
							thumbnailObjectClass.left_y = current.left_y;
						}
						if (current.IsDefined("center_upper_lip_x_position"))
						{
							thumbnailObjectClass.upper_lip_x = current.center_upper_lip_x_position;
							thumbnailObjectClass.upper_lip_y = current.center_upper_lip_y_position;
						}
						if (current.IsDefined("face_x"))
						{
							thumbnailObjectClass.face_x = current.face_x;
							thumbnailObjectClass.face_y = current.face_y;
							thumbnailObjectClass.face_w = current.face_w;
							thumbnailObjectClass.face_h = current.face_h;
						}
						arrayList.Add(thumbnailObjectClass);
					}
				}
			}
			catch (Exception e)
			{
				throw new FaceMatchingException(e);
			}
			return (ThumbnailObjectClass[])arrayList.ToArray(typeof(ThumbnailObjectClass));
		}
	}
}
