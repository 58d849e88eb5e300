/*
 * Asks a face-matching server for its node list and feature settings over JSON POST requests, and
 * returns them through out parameters. The first call reads the server's interface version from
 * the response header, and that version decides whether a system-info call replaces the first
 * response and which one of two extra calls fetches encryption support and the server version. The
 * method returns false only on a non-OK status from the first or system-info call, or when the
 * body to parse is empty.
 */
namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    using System;
    using System.Collections.Generic;

    public static partial class CameraInfo
    {
        /// <summary>
        /// ノード情報取得
        /// </summary>
        /// <param name="svIp">サーバのIPアドレス</param>
        /// <param name="port">ポート番号</param>
        /// <param name="nodeInfo">ノード情報</param>
        /// <param name="particularPersonName">特定人物名称</param>
        /// <param name="particularPersonServerInfo">特定人物サーバー情報reqタグ</param>
        /// <param name="encryptionSupport">暗号化支持レベル</param>
        /// <param name="unregistDetection">未登録者検知有効設定</param>
        public static bool GetNodeInfo(string svIp, string port, out Dictionary<int, string> nodeInfo, out string particularPersonName, out int particularPersonServerInfo, out int encryptionSupport, out int unregistDetection, out string serverVersion)
        {
            // Stays false until a non-empty body is parsed, so an OK status with an empty body
            // still returns false.
            bool bRet = false;
            // Every out parameter gets a default first, so each early return hands back an empty
            // dictionary, empty strings and zeros.
            nodeInfo = new Dictionary<int, string>();
            particularPersonName = "";
            particularPersonServerInfo = 0;
            encryptionSupport = 0;
            unregistDetection = 0;
            serverVersion = string.Empty;

            JsonUtil jutil = new JsonUtil();
            InterfaceHeader intHeaderTmp = new InterfaceHeader();
            InterfaceHeader interHeader = new InterfaceHeader();

            // 初期化
            ParameterInfo.FixInitialize();

            // The same body, node_type "1" plus a check key, is posted to the server-info,
            // system-info and 6.0 endpoints.
            dynamic send = new Codeplex.Data.DynamicJson();
            send.node_type = "1";
            send.check_key = JsonUtil.GetCheckKey();
            string sendData = send.ToString();
            string url = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_SERVER_INFO, svIp, port);
            // PostJson writes the response header into intHeaderTmp, and each later call
            // overwrites it, so the status must be read right after its own call.
            string responsesNodeInfo = jutil.PostJson(url, sendData, intHeaderTmp, false);
            // ステータスコードチェック
            if (FaceMatchingConst.RES_OK != intHeaderTmp.XStatus[0])
            {
                return false;
            }

            // サーバ取得バージョンが3.0以上の場合はサーバ情報機能取得
            int fmVersionTmp = 0;
            // With no version header the version stays 0, so no further calls are made and only
            // this first response is parsed.
            if (intHeaderTmp.XIFVersion != null)
            {
                fmVersionTmp = CommonUtil.GetFMVerFromVerString(intHeaderTmp.XIFVersion[0]);
            }

            if (fmVersionTmp >= 300)
            {
                // This response replaces the first one as the body parsed below, while
                // fmVersionTmp keeps the version from the first call.
                responsesNodeInfo = jutil.PostJson(CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_SYSTEM_INFO, svIp, port), sendData, intHeaderTmp, false);
                // ステータスコードチェック
                if (FaceMatchingConst.RES_OK != intHeaderTmp.XStatus[0])
                {
                    return false;
                }
            }
            // json解析
            if (!string.IsNullOrEmpty(responsesNodeInfo))
            {
                dynamic data = Codeplex.Data.DynamicJson.Parse(responsesNodeInfo);
                if (data.IsDefined("sect_result"))
                {
                    // Keys are svr_id parsed as int, and the first entry for an id wins, so a
                    // sect_result entry takes precedence over an svr_list entry with the same id.
                    foreach (var find in data.sect_result)
                    {
                        // 指定サーバー以下に所属するカメラを配置
                        if (!nodeInfo.ContainsKey(int.Parse(find.svr_id)))
                        {
                            nodeInfo.Add(int.Parse(find.svr_id), find.ip_address.ToString());
                        }
                    }
                }

                // システム情報配置
                if (data.IsDefined("system_info"))
                {
                    // A disabled face.person-search entry does not stop the loop, so a later
                    // enabled entry with the same key still sets both values.
                    foreach (var find in data.system_info)
                    {
                        if (find.key.ToString() == "face.person-search")
                        {
                            if (Convert.ToBoolean(find.val))
                            {
                                particularPersonName = "PeopleSearch";
                                particularPersonServerInfo = 1;
                                break;
                            }
                        }
                    }

                    // Unlike the loop above, the break sits outside the inner check, so the first
                    // unregist.detection entry decides the value whether it is true or false.
                    foreach (var find in data.system_info)
                    {
                        if (find.key.ToString() == "unregist.detection")
                        {
                            if (Convert.ToBoolean(find.val))
                            {
                                unregistDetection = 1;
                            }
                            break;
                        }
                    }
                }

                if (data.IsDefined("svr_list"))
                {
                    foreach (var find in data.svr_list)
                    {
                        // 管理サーバー配置
                        if (!nodeInfo.ContainsKey(int.Parse(find.svr_id)))
                        {
                            nodeInfo.Add(int.Parse(find.svr_id), find.ip_address.ToString());
                        }
                    }
                }
                // Success is fixed here; a failed 6.0 or 5.0 call only leaves encryptionSupport
                // and serverVersion at their defaults.
                bRet = true;

                // At most one extra call is made: 600 or more uses the 6.0 endpoint, which also
                // returns the version, and otherwise FMVER_INT_VER5_00 or more uses the 5.0
                // endpoint.
                if (fmVersionTmp >= 600)
                {
                    string url2 = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_SERVER_INFO_6_0, svIp, port);
                    string response2 = jutil.PostJson(url2, sendData, intHeaderTmp, false);
                    // ステータスコードチェック
                    if (FaceMatchingConst.RES_OK == intHeaderTmp.XStatus[0])
                    {
                        if (!string.IsNullOrEmpty(response2))
                        {
                            data = Codeplex.Data.DynamicJson.Parse(response2);
                            // encrypt_value may arrive as a JSON string or a number, and a string
                            // goes through int.Parse.
                            encryptionSupport = (int)(data.encrypt_value is string ? int.Parse((string)(data.encrypt_value)) : (int)(data.encrypt_value));

                            serverVersion = (string)data.svr_version;
                            if (!String.IsNullOrEmpty(serverVersion))
                            {
                                string[] ripSvrVersion = serverVersion.Split(new string[] { " " }, StringSplitOptions.RemoveEmptyEntries);
                                if (ripSvrVersion.Length > 1)
                                {
                                    // For a value of the form "<name> V2.1.0", the last
                                    // space-separated token is kept with its leading V or Ver
                                    // removed, giving "2.1.0"; a single-token value is kept unchanged.
                                    serverVersion = ripSvrVersion[ripSvrVersion.Length - 1].TrimStart(new char[] { 'V', 'v', 'e', 'r' });
                                }
                            }
                        }
                    }
                }
                else if (fmVersionTmp >= CommonUtil.FMVER_INT_VER5_00)
                {
                    // Here the body is rebuilt with a fresh check key before the call, while the
                    // 6.0 branch reuses the first body.
                    send.node_type = "1";
                    send.check_key = JsonUtil.GetCheckKey();
                    sendData = send.ToString();
                    string url2 = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_SERVER_INFO_5_0, svIp, port);
                    string response2 = jutil.PostJson(url2, sendData, intHeaderTmp, false);
                    // ステータスコードチェック
                    if (FaceMatchingConst.RES_OK == intHeaderTmp.XStatus[0])
                    {
                        if (!string.IsNullOrEmpty(response2))
                        {
                            data = Codeplex.Data.DynamicJson.Parse(response2);
                            encryptionSupport = (int)(data.encrypt_value is string ? int.Parse((string)(data.encrypt_value)) : (int)(data.encrypt_value));
                        }
                    }
                }

                // Version2.0未満の場合、無効を固定する
                if (unregistDetection > 0)
                {
                    // The 1.0 default covers a version that System.Version cannot parse, since the
                    // exception is swallowed. Worked cases: "2.1.0" gives Major 2 and the flag is
                    // kept. A server below 600 never sets serverVersion, so the flag is always
                    // cleared for it.
                    System.Version curVer = new System.Version(1, 0);
                    try
                    {
                        curVer = new System.Version(serverVersion);
                    }
                    catch
                    {
                    }
                    if (curVer.Major < 2)
                    {
                        unregistDetection = 0;
                        
                    }
                }
            }
            return bRet;
        }
    }
}
