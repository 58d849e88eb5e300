/*
 * Builds JSON request bodies for a face thumbnail lookup and for real-time alarm searches, each
 * carrying the value from GetCheckKey. The shorter alarm overload forwards to the full one with
 * deleted alarms excluded and no detect status. The full overload turns the page number into a
 * record offset, adds only the filters that were given, and nests camera GUIDs through
 * CreateSectCamera. Errors raised while building are rethrown wrapped in FaceMatchingException.
 */
using System;
using System.Collections;
using Codeplex.Data;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    public partial class JsonUtil
    {
        public string CreateJsonForFaceThumb(string guid, string recStartDate, string playTime)
        {
            try
            {
                dynamic dynObj = new DynamicJson();
                dynObj.check_key = GetCheckKey();
                dynObj.guid = guid;
                dynObj.rec_start_date = recStartDate;
                dynObj.play_time = playTime;

                return dynObj.ToString();
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }


        public string CreateJsonForRTAlarm(string page, string startDate, string endDate, string userId,
            string searchInfo, string category, ArrayList guidList)
        {
            bool isDelAlmContain = false;
            string detectStatus = null;

            // Passing false and null gives notification_status "0" and leaves detect_status out of
            // the request.
            return CreateJsonForRTAlarm(page, startDate, endDate, userId, searchInfo, category, isDelAlmContain,
                detectStatus, guidList);
        }


        public string CreateJsonForRTAlarm(string page, string startDate, string endDate, string userId,
            string searchInfo, string category, bool isDelAlmContain, string detectStatus, ArrayList guidList)
        {
            const int searchCount = 256;

            try
            {
                dynamic dynObj = new DynamicJson();
                // Turns a 1-based page into an offset in steps of 256: page "1" gives "0" and page
                // "3" gives "512". A page that is not a number makes int.Parse throw, which is
                // then wrapped below.
                dynObj.page = ((int.Parse(page)*searchCount) - searchCount).ToString();

                // Null or empty filters are left out of the JSON instead of being sent as empty
                // values.
                if (!string.IsNullOrEmpty(startDate))
                    dynObj.start_date = startDate;

                if (!string.IsNullOrEmpty(endDate))
                    dynObj.end_date = endDate;

                if (!string.IsNullOrEmpty(userId))
                    dynObj.user_id = userId;

                if (!string.IsNullOrEmpty(searchInfo))
                    dynObj.search_info_id = searchInfo;

                if (!string.IsNullOrEmpty(category))
                    dynObj.category_id = category;

                dynObj.check_key = GetCheckKey();

                // sect_camera is only added when at least one GUID is given.
                if (guidList != null && guidList.Count != 0)
                {
                    dynObj.sect_camera = CreateSectCamera(guidList);
                }

                // "2" when deleted alarms are included, otherwise "0".
                dynObj.notification_status = isDelAlmContain ? "2" : "0";

                if (!string.IsNullOrEmpty(detectStatus))
                    dynObj.detect_status = detectStatus;

                return dynObj.ToString();
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>
        /// sect_camera: the cameras' GUIDs as {Guid} (alarm and statistics requests).
        /// </summary>
        private static object[] CreateSectCamera(ArrayList guidList)
        {
            var sectCamera = new ArrayList();

            // Each element is cast to string, so an element of another type throws
            // InvalidCastException.
            foreach (string guid in guidList)
                sectCamera.Add(new {Guid = guid});

            return sectCamera.ToArray();
        }
    }
}
