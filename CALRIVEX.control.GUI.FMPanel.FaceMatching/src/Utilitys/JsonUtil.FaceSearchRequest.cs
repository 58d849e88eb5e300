/*
 * Builds the JSON request body for a face search from the screen's filter values and returns it as
 * a string. Optional text filters are added only when non-empty, and each query image is
 * Base64-encoded from its file URI or its bitmap. Face boxes are sent only when the face-matching
 * version check passes, and any failure surfaces as FaceMatchingException.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web.Script.Serialization;



using System.Windows.Media.Imaging;

using System.Windows;
using Codeplex.Data;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys {
	public partial class JsonUtil {

		//Json create 
		public string CreateJsonForFaceSearch(string page, string startDate, string endDate, string sex, string ageLower, string ageUpper,
									 BitmapImage img1, BitmapImage img2, string img1Uri, string img2Uri,
									 string face1_x, string face1_y, string face1_w, string face1_h,
									 string face2_x, string face2_y, string face2_w, string face2_h,
									 string maskface,
									 ArrayList guidList, string sort, string sim, string searchInfo,
									 bool bLongSearch) {
		
			try {
				dynamic jsonObj = new DynamicJson();

				jsonObj.check_key =  GetCheckKey();
				
				if (!String.IsNullOrEmpty( searchInfo ) ) {
					jsonObj.search_info_id = searchInfo;
				}

				// Converts the one-based page number to a record offset: with a PAGE_DATA_NO of
				// 20, page "3" gives 3*20-20 = 40, and page "1" gives 0. A non-numeric page
				// throws, and the catch below wraps that error.
				jsonObj.page = (int.Parse(page) * UserControls.PageControlManage.PAGE_DATA_NO - UserControls.PageControlManage.PAGE_DATA_NO).ToString();
				if (!String.IsNullOrEmpty(sort)) { jsonObj.sort = sort; }
				if (!String.IsNullOrEmpty(startDate)) { jsonObj.start_date = startDate; }
				if (!String.IsNullOrEmpty(endDate)) { jsonObj.end_date = endDate; }
				if (!String.IsNullOrEmpty(sex)) { jsonObj.sex = sex; }
				if (!String.IsNullOrEmpty(ageLower)) { jsonObj.age_lower_limit = ageLower; }
				if (!String.IsNullOrEmpty(ageUpper)) { jsonObj.age_upper_limit = ageUpper; }
				if (img1 != null) {

					// When a URI is given, the file at that URI is encoded instead of the bitmap
					// itself.
					if (String.IsNullOrEmpty(img1Uri)) {
						jsonObj.img_cond_1 = ConvImageToBase64(img1);
					} else {
						jsonObj.img_cond_1 = ConvUriToBase64(img1Uri);
					}
					// Only face1_x is checked, so y, w and h are copied as they are, even if
					// empty.
					if (!String.IsNullOrEmpty(face1_x)) {
						if (CommonUtil.IsOverFMVer4_00()) {
							jsonObj.cond1_face_x = face1_x;
							jsonObj.cond1_face_y = face1_y;
							jsonObj.cond1_face_w = face1_w;
							jsonObj.cond1_face_h = face1_h;
						}
					}
				}
				if (img2 != null) {

					if (String.IsNullOrEmpty(img2Uri)) {
						jsonObj.img_cond_2 = ConvImageToBase64(img2);
					} else {
						jsonObj.img_cond_2 = ConvUriToBase64(img2Uri);
					}
					if (!String.IsNullOrEmpty(face2_x)) {
						if (CommonUtil.IsOverFMVer4_00()) {
							jsonObj.cond2_face_x = face2_x;
							jsonObj.cond2_face_y = face2_y;
							jsonObj.cond2_face_w = face2_w;
							jsonObj.cond2_face_h = face2_h;
						}
					}
				}

				// continue_flag is always sent, unlike the optional fields.
				if (bLongSearch) {
					jsonObj.continue_flag = "1";
				}
				else {
					jsonObj.continue_flag = "0";
				}

				if (guidList != null && guidList.Count != 0) {
					ArrayList ar = new ArrayList();
					// Each element is cast to string here, so a non-string entry throws; each id
					// becomes an object with a Value property.
					foreach (string gu in guidList) {
						ar.Add(new {Value = gu});
					}


					jsonObj.sect_camera = ar.ToArray();
				}
				if (!String.IsNullOrEmpty(sim)) { jsonObj.degree_of_similarity = sim; }
				if (!String.IsNullOrEmpty(maskface)) { jsonObj.is_mask_face = maskface;  }


				return jsonObj.ToString();

			} catch(Exception e) {
				throw new FaceMatchingException(e);
			}
		}
	}
}
