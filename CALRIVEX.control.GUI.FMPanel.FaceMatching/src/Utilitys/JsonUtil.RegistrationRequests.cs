/*
 * Builds the JSON request strings for the face-matching registration screens: a know-who search by
 * ID, a registered-face list fetch with optional filter conditions, a single registration detail
 * request, and a bulk registration upload. Every method fills a DynamicJson object, adds optional
 * fields only when they carry a value, and returns the serialized text. All but the bulk upload
 * also stamp the request with GetCheckKey(). Any exception raised while building is wrapped in
 * FaceMatchingException, so callers only need to handle that one type.
 */
using Codeplex.Data;
using System;
using System.Collections;
using System.Diagnostics;
using static CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys.FaceMatchingConst;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys

{
    public partial class JsonUtil
    {

        /// <summary>
        /// json_know_who検索要求を作成する
        /// </summary>
        /// <param name="id_no">検索ID</param>
        /// <param name="searchInfo">検索情報</param>
        /// <returns>JSON情報</returns>
        public string CreateJsonForKnowWhoSearch_ByID(string id_no,string searchInfo)
        {
            try
            {
                dynamic json = new DynamicJson();
                // The check key is added first. Fields that were never assigned do not appear in
                // the serialized output at all.
                json.check_key = GetCheckKey();
                json.display_item = 1;
                // A null or empty searchInfo or id_no leaves its key out entirely, rather than
                // sending an empty string.
                if (!String.IsNullOrEmpty(searchInfo))
                    json.search_info_id = searchInfo;
                if (!String.IsNullOrEmpty(id_no))
                    json.id_no = id_no;

                return json.ToString();
            }
            catch (Exception e)
            {
                 // The original exception is kept as the inner cause of the wrapper.
                 throw new FaceMatchingException(e);
            }
        }

        /// <summary>
        /// json_照合リスト取得要求を作成する(カテゴリー and 検索条件)
        /// </summary>
        /// <param name="data_number">データ取得件数</param>
        public string CreateJsonForRegistFaceList(string searchKind, int data_number = 0)
        {
            try
            {
                // data_number is written only when it is zero or greater. A negative value such as
                // -1 leaves the key out, while 0 is sent and means unlimited.
                dynamic json = new DynamicJson();
                json.seach_kind = searchKind;   // 検索内容=カテゴリーand検索条件
                json.check_key = GetCheckKey();
                // 0：無制限, 1以上：最大検索件数
                if (0 <= data_number)
                    json.data_number = data_number;

                return json.ToString();
            }
            catch (Exception e)
            {
                throw new FaceMatchingException(e);
            }
        }

        /// <summary>
        /// json_照合リスト取得要求を作成する(条件)
        /// </summary>
        /// <param name="cond">検索条件</param>
        /// <param name="data_number">データ取得件数</param>
        public string CreateJsonForRegistFaceList(string searchKind, RegisteredImgCond cond, int data_number = 0)
        {
            try
            {
                dynamic json = new DynamicJson();
                json.seach_kind = searchKind;   // 検索内容=カテゴリーand検索条件
                json.check_key = GetCheckKey();
                // 0：無制限, 1以上：最大検索件数
                if (0 <= data_number)
                    json.data_number = data_number;

                // With a null cond, the output is the same as the overload without conditions.
                if (cond != null)
                {
                    // Collects anonymous objects, one per filter. Their property names become the
                    // JSON keys, and every filter is joined with "and".
                    ArrayList conds = new ArrayList();

                    // Only null skips this filter. An empty first_name is still sent as a "like"
                    // condition, unlike remarks below.
                    if (cond.first_name != null)
                        conds.Add(new
                        {
                            boolean = "and",
                            name = "first_name",
                            operator_sign = "like",
                            value = cond.first_name
                        });

                    // 年齢範囲 上限下限 指定有り
                    if (cond.age_min != null)
                    {
                        // The age filter takes one of three shapes. With both bounds it sends
                        // value1 and value2. With min 20 and no max it sends only value1 = 20.
                        // With only a max it sends only value2.
                        if (cond.age_max != null)
                        {
                            conds.Add(new
                            {
                                boolean = "and",
                                name = "age",
                                operator_sign = "range",
                                value1 = cond.age_min,
                                value2 = cond.age_max
                             });
                        }
                        else // 年齢下限指定有り、年齢上限指定無し
                        {
                            conds.Add(new
                            {
                                boolean = "and",
                                name = "age",
                                operator_sign = "range",
                                value1 = cond.age_min
                            });
                        }
                    }
                    else if (cond.age_max != null) // 年齢下限指定無し、年齢上限指定有り
                    {
                        conds.Add(new
                        {
                            boolean = "and",
                            name = "age",
                            operator_sign = "range",
                            value2 = cond.age_max
                        });
                    }

                    // sex and matching_status are sent as exact "equal" matches whenever they are
                    // non-null.
                    if (cond.sex != null)
                        conds.Add(new
                        {
                            boolean = "and",
                            name = "sex",
                            operator_sign = "equal",
                            value = cond.sex
                        });


                    if (cond.matching_status != null)
                        conds.Add(new
                        {
                            boolean = "and",
                            name = "matching_status",
                            operator_sign = "equal",
                            value = cond.matching_status
                        });

                    // A single category c is expressed as a range from c to c, using the same
                    // value for both bounds.
                    if (cond.category != null)
                        conds.Add(new
                        {
                            boolean = "and",
                            name = "category",
                            operator_sign = "range",
                            value1 = cond.category,
                            value2 = cond.category
                        });

                    // remarks is skipped when it is null or empty.
                    if (!string.IsNullOrEmpty(cond.remarks))
                        conds.Add(new
                        {
                            boolean = "and",
                            name = "remarks",
                            operator_sign = "like",
                            value = cond.remarks
                        });

                    // The area value is sent under the key area_id with the "include" operator.
                    if (cond.area != null)
                        conds.Add(new
                        {
                            boolean = "and",
                            name = "area_id",
                            operator_sign = "include",
                            value = cond.area
                        });

                    // If no filter was added, the cond key is omitted. A cond object whose fields
                    // are all null therefore yields the same JSON as passing no cond.
                    if (0 < conds.Count)
                        json.cond = conds.ToArray();
                }

                return json.ToString();
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// json_照合登録要求を作成する(保存・上書き用)
        /// </summary>
        /// <param name="person_id">登録ID</param>
        public string CreateJsonForRegistDetail(string person_id)
        {
            try
            {
                dynamic json = new DynamicJson();
                // The given person_id is placed under rt_alarm_matching_info_id, alongside the
                // check key.
                json.rt_alarm_matching_info_id = person_id;
                json.check_key = GetCheckKey();
                return json.ToString();
            }
            catch (Exception e)
            {
                // A trace line is written before the exception is wrapped and rethrown.
                Trace.WriteLine("Exception :JsonUtil CreateJsonForRegistDetail");
                throw new FaceMatchingException(e);
            }
        }


        /// <summary>
        /// json_照合登録要求を作成する
        /// </summary>
        /// <param name="dataCount">件数単位</param>
        /// <param name="regImagCondList">照合情報リスト</param>
        public string CreateJsonForRegistImg(string dataCount, ArrayList regImagCondList)
        {
            try
            {
                // Unlike the other builders, this request carries no check_key.
                dynamic json = new DynamicJson();
                // dataCount is passed through as the string it arrives as.
                json.data_count = dataCount;
                ArrayList items = new ArrayList();
                // Each list element is cast to RegImageCond. An element of another type, or a null
                // list, throws here, and the catch wraps that exception.
                foreach (RegImageCond regImgCond in regImagCondList)
                {
                    // When an image is present, it is base64-encoded through ConvImageToBase64.
                    // Otherwise the same fields are sent without the registered_img_binary key,
                    // not with a null value.
                    if (regImgCond.registeredImgBinary != null)
                        items.Add(new
                        {
                            rt_alarm_matching_info_id = regImgCond.rtAlearmMatchingInfoId,
                            last_name = regImgCond.lastName,
                            first_name = regImgCond.firstName,
                            age = regImgCond.age,
                            sex = regImgCond.sex,
                            remarks = regImgCond.remarks,
                            registration_status = regImgCond.registrationStatus,
                            matching_status = regImgCond.matchingStatus,
                            registered_img_binary = ConvImageToBase64(regImgCond.registeredImgBinary),
                            sensitivity = regImgCond.sensitivity
                        });
                    else
                    {
                        items.Add(new
                        {
                            rt_alarm_matching_info_id = regImgCond.rtAlearmMatchingInfoId,
                            last_name = regImgCond.lastName,
                            first_name = regImgCond.firstName,
                            age = regImgCond.age,
                            sex = regImgCond.sex,
                            remarks = regImgCond.remarks,
                            registration_status = regImgCond.registrationStatus,
                            matching_status = regImgCond.matchingStatus,
                            sensitivity = regImgCond.sensitivity
                        });
                    }

                }

                // The entries appear under sect_regist in list order. An empty input list produces
                // an empty array rather than omitting the key.
                json.sect_regist = items.ToArray();
                return json.ToString();
            }
            catch (Exception e)
            {
                throw new FaceMatchingException(e);
            }
        }

    }
}
