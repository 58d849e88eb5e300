/*
 * Asks a face-matching server, over a JSON interface, whether it flags unregistered use and which
 * version it runs, and answers version questions from a stored unit version. The two server
 * methods share one path: call ParameterInfo.FixInitialize, build a body with node_type "0" and a
 * check key, post it with PostJson to a URL from GetInterfaceUrl, check the first header status,
 * then read the parsed response. Both return a default (false or empty string) on a non-OK status,
 * a missing field or any exception. The version predicates compare
 * SettingNotifyItem.FMUnitVersion, an integer, against fixed values, some named constants and some
 * literals.
 */
using System;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// SmartClientの共通処理を行うクラスです。
    /// </summary>
    public static partial class CommonUtil
    {
        #region サーバー登録済みチェック

        /// <summary>
        /// サーバー登録済みチェック
        /// </summary>
        /// <param name="svIp"></param>
        /// <param name="port"></param>
        /// <returns>FALSE：登録済み　TRUE：未登録</returns>
        public static bool GetServerUnRegistered(string svIp, string port)
        {
            // Stays false unless the matching system_info entry converts to true, so a non-OK
            // status, an empty body, a missing key or a swallowed exception all return false
            // (registered).
            bool isUnRegsit = false;
            try
            {
                JsonUtil util = new JsonUtil();
                InterfaceHeader i_head = new InterfaceHeader();

                ParameterInfo.FixInitialize();

                dynamic body = new Codeplex.Data.DynamicJson();
                body.node_type = "0";
                body.check_key = JsonUtil.GetCheckKey();

                string bodyjson = body.ToString();
                // i_head is read right after this call, so the status check relies on PostJson
                // filling its XStatus.
                string res = util.PostJson(GetInterfaceUrl(ParameterInfo.KEY2_GET_SYSTEM_INFO, svIp, port), bodyjson, i_head, false);

                // Only the first status entry is compared; if XStatus has no entries the index
                // throws and the catch returns false.
                if (FaceMatchingConst.RES_OK != i_head.XStatus[0])
                {
                    return isUnRegsit;
                }

                if (!string.IsNullOrEmpty(res))
                {
                    dynamic jd = Codeplex.Data.DynamicJson.Parse(res);

                    if (jd.IsDefined("system_info"))
                    {
                        // The loop stops at the first entry keyed "unregist.detection" whatever
                        // its value, so a later duplicate key is never read.
                        foreach (var item in jd.system_info)
                        {
                            if (item.key.ToString() == "unregist.detection")
                            {
                                // A value Convert.ToBoolean cannot convert throws, and the catch
                                // below turns that into a false result.
                                if (Convert.ToBoolean(item.val))
                                {
                                    isUnRegsit = true;
                                    break;
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                //Streamの出力異常は通過させる
            }
            return isUnRegsit;
        }

        #endregion

        #region ASMのバージョン判定（バージョンごとに処理を行う際に呼ぶ）
        /// <summary>
        /// CYRETIX_FaceMatching登場当初のバージョンの場合、true
        /// </summary>
        /// <returns></returns>
        public static bool IsFMVer2_02()
        {
            // Exact match: true only when the stored version equals this constant, unlike the
            // IsOver methods.
            if (SettingNotifyItem.FMUnitVersion == FMVER_INT_VER2_02)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// CYRETIX_FaceMatching ver4.00の場合、true
        /// </summary>
        /// <returns></returns>
        public static bool IsFMVer4_00()
        {
            if (SettingNotifyItem.FMUnitVersion == FMVER_INT_VER4_00)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// CYRETIX_FaceMatching ver5.00の場合、true
        /// </summary>
        /// <returns></returns>
        public static bool IsFMVer5_00()
        {
            if (SettingNotifyItem.FMUnitVersion == FMVER_INT_VER5_00)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// CYRETIX_FaceMatching ver6.00の場合、true
        /// </summary>
        /// <returns></returns>
        public static bool IsFMVer6_00()
        {
            if (SettingNotifyItem.FMUnitVersion == FMVER_INT_VER6_00)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Uses &gt;=, so any version at or above the constant also returns true.
        /// </summary>
        public static bool IsOverFMVer6_00()
        {
            if (SettingNotifyItem.FMUnitVersion >= FMVER_INT_VER6_00)
            {
                return true;
            }
            return false;
        }
        public static bool IsFMVer6_01()
        {
            // This check and the next four compare against literals rather than named constants.
            if (SettingNotifyItem.FMUnitVersion == 601)
            {
                return true;
            }
            return false;
        }
        public static bool IsOverFMVer6_01()
        {
            if (SettingNotifyItem.FMUnitVersion >= 601)
            {
                return true;
            }
            return false;
        }
        
        public static bool IsFMVer6_02()
        {
            if (SettingNotifyItem.FMUnitVersion == 602)
            {
                return true;
            }
            return false;
        }
        public static bool IsOverFMVer6_02()
        {
            if (SettingNotifyItem.FMUnitVersion >= 602)
            {
                return true;
            }
            return false;
        }
        public static bool IsOverFMVer5_00()
        {
            if (SettingNotifyItem.FMUnitVersion >= FMVER_INT_VER5_00)
            {
                return true;
            }
            return false;
        }
        public static bool IsOverFMVer4_00()
        {
            if (SettingNotifyItem.FMUnitVersion >= FMVER_INT_VER4_00)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// CYRETIX_FaceMatching ver3.00の場合、true
        /// </summary>
        /// <returns></returns>
        public static bool IsFMVer3_00()
        {
            if (SettingNotifyItem.FMUnitVersion == 300)
            {
                return true;
            }
            return false;
        }

        public static bool IsOverFMVer3_00()
        {
            // Like the other IsOver methods, a higher stored version still counts, so 601 returns
            // true here.
            if (SettingNotifyItem.FMUnitVersion >= 300)
            {
                return true;
            }
            return false;
        }

        public static bool IsOverFMVer2_02()
        {
            if (SettingNotifyItem.FMUnitVersion >= FMVER_INT_VER2_02)
            {
                return true;
            }
            return false;
        }

        public static bool IsOverFMVer2_00()
        {
            if (SettingNotifyItem.FMUnitVersion >= 200)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Gives the same result as IsOverFMVer2_02: false below the constant, true at or above it.
        /// </summary>
        public static bool IsFMVerSupportAlmDel()
        {
            if (SettingNotifyItem.FMUnitVersion < FMVER_INT_VER2_02)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the same literal that IsOverFMVer2_00 uses as its threshold.
        /// </summary>
        public static int GetFMVer2_00()
        {
            return 200;
        }

        public static bool IsFMVerSupported()
        {
            // Only the exact values 601 and 602 pass; any other value, higher ones included,
            // returns false.
            if (SettingNotifyItem.FMUnitVersion == 602 || SettingNotifyItem.FMUnitVersion == 601)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region サーバ バージョン取得
        /// <summary>
        /// サーバ バージョンを取得する。
        /// </summary>
        /// <param name="svIp"></param>
        /// <param name="port"></param>
        /// <returns></returns>
        public static string GetASFServerVersion(string svIp, string port)
        {
            // Returned unchanged when the status is not OK, the body is empty, svr_version is
            // missing, the string has fewer than two tokens, or an exception is caught.
            string svrVer = string.Empty;

            try
            {
                JsonUtil util = new JsonUtil();
                InterfaceHeader i_head = new InterfaceHeader();

                ParameterInfo.FixInitialize();

                dynamic body = new Codeplex.Data.DynamicJson();
                body.node_type = "0";
                body.check_key = JsonUtil.GetCheckKey();

                string bodyjson = body.ToString();
                // Same request body as GetServerUnRegistered, sent to a different interface key.
                string res = util.PostJson(GetInterfaceUrl(ParameterInfo.KEY2_GET_SERVER_INFO_5_0, svIp, port), bodyjson, i_head, false);

                if (FaceMatchingConst.RES_OK != i_head.XStatus[0])
                {
                    return svrVer;
                }

                if (!string.IsNullOrEmpty(res))
                {
                    dynamic jd = Codeplex.Data.DynamicJson.Parse(res);

                    string ver = string.Empty;
                    // Without svr_version, ver stays empty and the method returns an empty string.
                    if (jd.IsDefined("svr_version"))
                    {
                        ver = jd.svr_version;
                    }

                    //CYRETIX_FaceMatching Ver5.00
                    //"CALRIVEX オートメーション５　フェースマッチング Ver5.00"
                    if (!string.IsNullOrEmpty(ver))
                    {
                        // The version string is split on single spaces with empty entries dropped,
                        // so runs of spaces do not shift the token positions. A full-width space
                        // inside the product name is not a separator here, so the version token is
                        // taken as the last space-delimited word.
                        string[] vers = ver.Split(new string[]{" "}, StringSplitOptions.RemoveEmptyEntries);
                        // A single-word version string has no separate version token, so it yields
                        // an empty result.
                        if (vers.Length > 1)
                        {
                            //最後の文字列から先頭の"V"または"Ver"を除いたもの
                            ver = vers[vers.Length - 1].TrimStart(new char[] { 'V', 'v', 'e', 'r' });
                            // TrimStart strips any leading run of the characters V, v, e and r,
                            // not a fixed prefix: for "Automation Ver5.00" the tokens are
                            // ["Automation", "Ver5.00"] and the result is "5.00".
                            svrVer = ver;
                        }
                    }
                }
            }
            catch
            {
                //Streamの出力異常は通過させる
            }

            return svrVer;
        }
        #endregion


        #region リアルタイムリストエリアの画像の大きさ
        /// <summary>
        /// リアルタイムリストエリアの画像の大きさを返します。リアルタイム表示でなければ100
        /// </summary>
        /// <returns></returns>
        public static double GetRTAlarmListImageSize(bool isRTAlarm)
        {
            // 100 is kept both when isRTAlarm is false and when reading the setting throws.
            double rtSize = 100;
            try
            {
                if (isRTAlarm)
                {
                    // The integer setting is widened to double for the caller.
                    rtSize = GetAsInt(STR_REG_FACE_RTALMLIST_IMGSIZE);
                }
            }
            catch (Exception ex)
            {
                // Unlike the two server methods, this one passes the exception to
                // ExceptionAfterProc rather than dropping it silently.
                ExceptionAfterProc.AfterProc(ex);
            }
            return rtSize;
        }
        #endregion
    }
}
