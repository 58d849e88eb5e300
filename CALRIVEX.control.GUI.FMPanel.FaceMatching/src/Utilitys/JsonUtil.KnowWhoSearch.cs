/*
 * Builds the JSON request body for a KnowWho search, adding to a DynamicJson object only the
 * filters the caller supplied. Empty text filters are left out, the page number becomes a record
 * offset, and groups become an array of id objects. Up to two images are sent as Base64, each with
 * an optional face box. Any failure reaches the caller wrapped in FaceMatchingException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;
using Codeplex.Data;
using System.Windows.Media.Imaging;
using System.Collections;
using A9EKM_SME_XT02;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
	public partial class JsonUtil
	{
		#region  Json作成関数

		/// <summary>
		/// KnowWho検索用Jsonを作成
		/// </summary>
		/// <param name="page">ページ数</param>
		/// <param name="name1">名前1</param>
		/// <param name="name2">名前2</param>
		/// <param name="name3">名前3</param>
		/// <param name="group">グループ選択</param>
		/// <param name="img1Uri">画像1URI</param>
		/// <param name="img2Uri">画像2URI</param>
		/// <returns>作成したJson</returns>
		public String CreateJsonForKnowWhoSearch(
															string page, 
															string id_no, 
															string name1, 
															string name2, 
															string name3, 
															List<String> group, 
															string gender, 
															BitmapImage img1,  
															string img1Uri, 
															BitmapImage img2, 
															string img2Uri, 
															string searchInfo,
															String face1_x,
															String face1_y,
															String face1_w,
															String face1_h,
															String face2_x,
															String face2_y,
															String face2_w,
															String face2_h)
		{
			try
			{
				dynamic dj = new DynamicJson();

				dj.check_key = GetCheckKey();

				if (!string.IsNullOrEmpty(searchInfo))
				{
					dj.search_info_id = searchInfo;
				}

				// Turns the 1-based page into an offset in steps of 100: page "3" gives 3*100-100
				// = 200, and page "1" gives 0. A non-numeric page throws here.
				dj.page = (int.Parse(page) * 100 - 100).ToString();

				if (!string.IsNullOrEmpty(id_no))
				{
					dj.id_no = id_no;
				}

				if (!string.IsNullOrEmpty(name1))
				{
					dj.name1 = name1;
				}

				if (!string.IsNullOrEmpty(name2))
				{
					dj.name2 = name2;
				}

				if (!string.IsNullOrEmpty(name3))
				{
					dj.name3 = name3;
				}

				if (group != null && group.Count != 0)
				{
					var groupList = new ArrayList();

					foreach (var g in group)
					{
						// Each group becomes an object with one id member, giving an array such as
						// [{"id":"A"},{"id":"B"}].
						groupList.Add(new { id = g });
					}
					dj.sect_group = groupList.ToArray();
				}

                // A gender of "-1" is treated like no gender, so the field is omitted.
                if (!string.IsNullOrEmpty(gender)
                    && !gender.Equals("-1"))
                {
                    dj.gender = gender;
                }

				if (img1 != null)
				{
					// When a URI is given, the image is read from it and the BitmapImage only
					// decides whether the condition is sent.
					if (string.IsNullOrEmpty(img1Uri))
					{
						dj.img_cond_1 = ConvImageToBase64(img1);
					}
					else
					{
						dj.img_cond_1 = ConvUriToBase64(img1Uri);
					}

                    // Only face1_x is checked; the y, w and h values are copied as given.
                    if (!string.IsNullOrEmpty(face1_x) && CommonUtil.IsOverFMVer4_00())
                    {
                        dj.cond1_face_x = face1_x;
                        dj.cond1_face_y = face1_y;
                        dj.cond1_face_w = face1_w;
                        dj.cond1_face_h = face1_h;
                    }
				}
				if (img2 != null)
				{
					if (string.IsNullOrEmpty(img2Uri))
					{
						dj.img_cond_2 = ConvImageToBase64(img2);
					}
					else
					{
						dj.img_cond_2 = ConvUriToBase64(img2Uri);
					}

                    if (!string.IsNullOrEmpty(face2_x) && CommonUtil.IsOverFMVer4_00())
                    {
                        dj.cond2_face_x = face2_x;
                        dj.cond2_face_y = face2_y;
                        dj.cond2_face_w = face2_w;
                        dj.cond2_face_h = face2_h;
                    }
				}

				return dj.ToString();
			}
			catch (Exception e)
			{
				// Callers see only FaceMatchingException, with the original error inside.
				throw new FaceMatchingException(e);
			}
		}
		#endregion

	}
}
