/*
 * Queries a face matching server over its JSON interface for its interface version, encryption
 * support, server version and an operation mode. A system-info request always runs first. Its
 * response header gives the interface version, and its body can set opeMode from the
 * "unregist.detection" entry. That version decides which of two server-info endpoints a second
 * request uses, or whether that request is skipped. A request whose first status is not OK ends
 * the call with false and passes out the header's first error code, if any.
 */
using System;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// カメラ機能取得
    /// </summary>
    public static partial class CameraInfo
    {
        /// <summary>
        /// カメラ暗号化の情報を取得
        /// </summary>
        public static bool GetServerEncryptValue(string svIp, string port, out string ErrorCode, out int IFVersion, out bool ServerEncryptionSupport, out string asfVersion, out string opeMode)
        {
            // ErrorCode stays empty unless a failed request supplies an error code.
            ErrorCode = string.Empty;

            asfVersion = "";
            opeMode = "";

            var postresponse = new JsonUtil();
            var xheaderresponse = new InterfaceHeader();

            // FixInitialize runs before each request body in this method, including both
            // second-request branches.
            ParameterInfo.FixInitialize();
            dynamic obj = new Codeplex.Data.DynamicJson();

            //仕様上ハードコード
            obj.node_type = "0";

            //チェックキー
            obj.check_key = JsonUtil.GetCheckKey();

            string param = obj.ToString();

            //旧IFバージョン取得
            string rep = postresponse.PostJson(CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_SYSTEM_INFO, svIp, port), param, xheaderresponse, false);
            // Only the first status entry decides success. On failure IFVersion becomes 0, and
            // asfVersion and opeMode keep their empty starting values.
            if (xheaderresponse.XStatus[0] != FaceMatchingConst.RES_OK)
            {
                IFVersion = 0;
                ServerEncryptionSupport = false;
                if (xheaderresponse.XErrorCode != null && xheaderresponse.XErrorCode.Length > 0)
                {
                    ErrorCode = xheaderresponse.XErrorCode[0];
                }
                return false;
            }
            // A header with no version array is treated as 200, which is below 600, so it never
            // takes the 6.0 branch.
            IFVersion = xheaderresponse.XIFVersion != null ? CommonUtil.GetFMVerFromVerString(xheaderresponse.XIFVersion[0]) : 200;

            dynamic systemInfo = Codeplex.Data.DynamicJson.Parse(rep);

            // opeMode becomes "1" or "0" from the first "unregist.detection" entry's boolean value
            // and stays "" when there is no such entry. Only the 6.0 branch keeps this value; the
            // other branches reset it.
            if (systemInfo.IsDefined("system_info"))
            {
                foreach (dynamic iterator in systemInfo.system_info)
                {
                    if (iterator.key.ToString() == "unregist.detection")
                    {
                        if (Convert.ToBoolean(iterator.val))
                        {
                            opeMode = "1";
                        }
                        else
                        {
                            opeMode = "0";
                        }
                        break;
                    }
                }
            }


            //システム情報取得IFのバージョンが6.0以上だったらFM対応確認が必要
            if (IFVersion >= 600)
            {
                var encpostresponse = new JsonUtil();
                var encxheaderresponse = new InterfaceHeader();
                ParameterInfo.FixInitialize();
                dynamic encobj = new Codeplex.Data.DynamicJson();

                //仕様上ハードコード
                encobj.node_type = "0";

                //チェックキー
                encobj.check_key = JsonUtil.GetCheckKey();

                string encparam = encobj.ToString();

                // The body has the same shape as the first request; only the interface key
                // differs.
                string encrep = encpostresponse.PostJson(CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_SERVER_INFO_6_0, svIp, port), encparam, encxheaderresponse, false);
                if (encxheaderresponse.XStatus[0] != FaceMatchingConst.RES_OK)
                {
                    ServerEncryptionSupport = false;
                    if (encxheaderresponse.XErrorCode != null && encxheaderresponse.XErrorCode.Length > 0)
                    {
                        ErrorCode = encxheaderresponse.XErrorCode[0];
                    }
                    return false;
                }

                dynamic encSystemInfo = Codeplex.Data.DynamicJson.Parse(encrep);
                if (encSystemInfo.IsDefined("encrypt_value"))
                {
                    // Support is true only when the value's string form is "1". A missing key
                    // gives false.
                    ServerEncryptionSupport = Convert.ToString((object)encSystemInfo.encrypt_value) == "1";
                }
                else
                {
                    ServerEncryptionSupport = false;
                }

                // This is the fallback when the response has no svr_version, and the trimming
                // below turns it into "1.00".
                string svrVersion = "WV-ASF950 V1.00";
                if (encSystemInfo.IsDefined("svr_version"))
                {
                    svrVersion = encSystemInfo.svr_version;
                }

                // A present but empty svr_version is replaced with "1.00".
                if (!string.IsNullOrEmpty(svrVersion))
                {
                    // Keeps the last space-separated token without its leading V or Ver, e.g.
                    // "WV-ASF950 V1.00" gives "1.00". A value with one token is kept unchanged.
                    var versionWords = svrVersion.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                    if (versionWords.Length > 1)
                    {
                        // TrimStart removes any leading run of the characters V, v, e and r, so a
                        // last token of "Ver2.10" becomes "2.10".
                        svrVersion = versionWords[versionWords.Length - 1].TrimStart('V', 'v', 'e', 'r');
                    }
                }
                else
                {
                    svrVersion = "1.00";
                }
                asfVersion = svrVersion;
            }
            else if (IFVersion >= CommonUtil.FMVER_INT_VER5_00)
            {
                var encpostresponse = new JsonUtil();
                var encxheaderresponse = new InterfaceHeader();
                ParameterInfo.FixInitialize();
                dynamic encobj = new Codeplex.Data.DynamicJson();

                //仕様上ハードコード
                encobj.node_type = "0";

                //チェックキー
                encobj.check_key = JsonUtil.GetCheckKey();

                string encparam = encobj.ToString();

                string encrep = encpostresponse.PostJson(CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_SERVER_INFO_5_0, svIp, port), encparam, encxheaderresponse, false);
                if (encxheaderresponse.XStatus[0] != FaceMatchingConst.RES_OK)
                {
                    ServerEncryptionSupport = false;
                    if (encxheaderresponse.XErrorCode != null && encxheaderresponse.XErrorCode.Length > 0)
                    {
                        ErrorCode = encxheaderresponse.XErrorCode[0];
                    }
                    return false;
                }

                dynamic encSystemInfo = Codeplex.Data.DynamicJson.Parse(encrep);
                if (encSystemInfo.IsDefined("encrypt_value"))
                {
                    ServerEncryptionSupport = Convert.ToString((object)encSystemInfo.encrypt_value) == "1";
                }
                else
                {
                    ServerEncryptionSupport = false;
                }
                // This branch always reports "1.0" and clears the mode read from the system info.
                asfVersion = "1.0";
                opeMode = "";
            }
            else
            {
                // Below the 5.0 threshold no second request is made, yet the call still succeeds
                // with encryption reported as unsupported.
                ServerEncryptionSupport = false;
                asfVersion = "";
                opeMode = "";
            }

            // Reaching this point means every request that was made returned an OK status.
            return true;
        }
    }
}
