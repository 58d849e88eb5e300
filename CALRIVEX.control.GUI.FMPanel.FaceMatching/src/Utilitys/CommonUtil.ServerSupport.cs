/*
 * Asks a FaceMatch server, through JSON POST requests, whether it supports person search and
 * encryption, and maps version strings, the unit version and operation modes to simpler values.
 * Both server queries follow the same steps. They call ParameterInfo.FixInitialize, build a
 * DynamicJson body with node_type and check_key, and post it to the URL from GetInterfaceUrl. They
 * then check the status that PostJson writes into the InterfaceHeader and parse the reply. Any
 * exception in either query is caught, and the query returns false.
 */
using Codeplex.Data;
using System;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    public static partial class CommonUtil
    {
        /// <summary>
        /// FaceMatchサーバ対人数によるグループ機能追加判定
        /// </summary>
        /// <param name="svIp">FaceMatchサーバIPアドレス</param>
        /// <param name="port">接続ポート番号</param>
        /// <returns>true:対応</returns>
        public static bool GetPeopleServerSupport(string svIp, string port)
        {
            // return値初期化 -----------------------------------------------------
            bool flLicence = false;

            // An exception from the request, the parsing or a conversion lands in the empty catch
            // below, so the method returns false; flLicence only becomes true as the last step.
            try
            {
                // パラメータ作成 -----------------------------------------------------
                JsonUtil objJU = new JsonUtil();
                InterfaceHeader Header = new InterfaceHeader();

                ParameterInfo.FixInitialize();

                dynamic Param = new DynamicJson();
                Param.node_type = "1";
                Param.check_key = JsonUtil.GetCheckKey();

                string strParam = Param.ToString();
                // PostJson fills Header, so Header.XStatus can only be read after this call.
                string strRet = objJU.PostJson(GetInterfaceUrl(ParameterInfo.KEY2_GET_SYSTEM_INFO, svIp, port), strParam, Header, false);
                // A non-OK status sets the result to false but does not return, so the reply is
                // still parsed below.
                if (FaceMatchingConst.RES_OK != Header.XStatus[0])
                    flLicence = false;

                dynamic jsonData = DynamicJson.Parse(strRet);
                
                // ライセンス情報確認
                if (jsonData.IsDefined("system_info"))
                {
                    // Scans the key/val pairs until a "face.person-search" entry has a value that
                    // converts to true; a matching entry whose value is false lets the scan
                    // continue, and a reply without system_info leaves the result false.
                    foreach (var it in jsonData.system_info)
                    {
                        if (it.key.ToString() == "face.person-search")
                        {
                            if (Convert.ToBoolean(it.val))
                            {
                                flLicence = true;
                                break;
                            }
                        }
                    }
                }
            }
            catch { }

            return flLicence;
        }

        /// <summary>
        /// 暗号化判定
        /// </summary>
        /// <param name="svIp">FaceMatchサーバIPアドレス</param>
        /// <param name="port">接続ポート番号</param>
        /// <returns>true:暗号化対応済み</returns>
        public static bool GetServerEncryptionValue(string svIp, string port)
        {
            // return値初期化 -----------------------------------------------------
            bool flAuthKey = false;

            try
            {
                // パラメータ作成 -----------------------------------------------------
                JsonUtil objJU = new JsonUtil();
                InterfaceHeader Header = new InterfaceHeader();

                ParameterInfo.FixInitialize();

                dynamic Param = new DynamicJson();
                Param.node_type = "0";
                Param.check_key = JsonUtil.GetCheckKey();

                string strParam = Param.ToString();
                // Same request shape as GetPeopleServerSupport, but with node_type "0" and the
                // server-info endpoint.
                string strRet = objJU.PostJson(GetInterfaceUrl(ParameterInfo.KEY2_GET_SERVER_INFO_5_0, svIp, port), strParam, Header, false);
                // A non-OK first status element returns false before the reply is parsed.
                if (FaceMatchingConst.RES_OK != Header.XStatus[0])
                    return flAuthKey;
                
                // encrypt_value is compared as a string, so a numeric 1 and "1" both give true;
                // any other value, or a missing key, gives false.
                dynamic jsonData = DynamicJson.Parse(strRet);
                
                // 暗号化情報確認
                if (jsonData.IsDefined("encrypt_value"))
                    flAuthKey = Convert.ToString((object)jsonData.encrypt_value) == "1";
            }
            catch { }

            return flAuthKey;
        }

        /// <summary>
        /// CommonCode.GetFMVerFromEnvSetting(システム情報)のバージョンは、表記が「K-1.4.57(fm_03-00_1740)」形式のため
        /// 文字列比較するための比較用変数を作成
        /// </summary>
        /// <param name="strVersion"></param>
        /// <returns></returns>
        public static int GetFMVerFromVerString(string strVersion)
        {
            try
            {
                // Markers are tested from newest to oldest, and the first Contains match wins; for
                // example, a string with FMVER_STR_VER6_01 but no FMVER_STR_VER6_02 returns 601.
                if (strVersion.Contains(FMVER_STR_VER6_02))
                    return 602;
                else if (strVersion.Contains(FMVER_STR_VER6_01))
                    return 601;
                else if (strVersion.Contains(FMVER_STR_VER6_00))
                    return FMVER_INT_VER6_00;
                else if (strVersion.Contains(FMVER_STR_VER5_00))
                    return FMVER_INT_VER5_00;
                else if (strVersion.Contains(FMVER_STR_VER4_00))
                    return FMVER_INT_VER4_00;
                else if (strVersion.Contains(FMVER_STR_VER3_00))
                    return 300;
                else if (strVersion.Contains(FMVER_STR_VER2_02))
                    return FMVER_INT_VER2_02;
            }
            catch { }

            // Reached when no marker matches, or when strVersion is null and Contains throws, so
            // an unrecognised version is treated as 601.
            return 601;
        }

        /// <summary>
        /// FM200かどうかチェック
        /// </summary>
        /// <returns>true:”ビデオマッチング”制限対象, false:”ビデオマッチング”制限対象外</returns>
        public static bool IsFMVer2_00()
        {
            // True only when the stored unit version is exactly 200.
            if (SettingNotifyItem.FMUnitVersion == 200) return true;
            return false;
        }

        /// <summary>
        /// 認証方法の表示名を返します
        /// </summary>
        /// <param name="opeMode"></param>
        /// <returns></returns>
        public static string GetOpeModeString(string opeMode)
        {
            string retVal = string.Empty;

            if (!string.IsNullOrEmpty(opeMode))
            {
                // "1" selects STR_09_203 and any other non-empty value selects STR_09_202; null or
                // empty input returns an empty string.
                retVal = opeMode == "1" ? Resources.STR_09_203 : Resources.STR_09_202;
            }
            return retVal;
        }
        
    }
}
