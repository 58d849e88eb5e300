/*
 * Formats strings as CSV fields and talks to a face-matching server to check its authentication,
 * read its interface version and verify an encryption key. GetCSVEscapeString calls NeedCSVEscape
 * and, if it says yes, AddCSVEscapeString. Each server method first calls
 * ParameterInfo.FixInitialize, then builds a DynamicJson body holding a check_key. It posts the
 * body to a URL from GetInterfaceUrl and reads the outcome from the InterfaceHeader it passed to
 * PostJson.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Drawing.Imaging;
using System.Runtime.Serialization.Json;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using Codeplex.Data;
using System.Dynamic;
using System.ServiceModel.Configuration;
using CALRIVEX.control.GUI.FMPanel.FaceMatching;
using System.Runtime.CompilerServices;
using System.Net.Sockets;
using System.Timers;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /**
     * 共通処理のUtility集クラス
     */ 
    public static partial class CommonUtil
    {
        /// <summary>
        /// Returns the input unchanged unless escaping is needed. For example, a,b becomes "a,b".
        /// Exceptions are swallowed, so a null input (IndexOf throws on it) comes back as null.
        /// </summary>
        public static string GetCSVEscapeString(string orgStr)
        {
            string resultStr = orgStr;

            try
            {
                if (NeedCSVEscape(orgStr))
                {
                    resultStr = AddCSVEscapeString(orgStr);
                }
            }
            catch { }

            return resultStr;
        }

        private static string AddCSVEscapeString(string orgStr)
        {
            string resultStr = orgStr;

            // 「"」を「""」に変換する。
            if (orgStr.IndexOf('"') > -1)
            {
                // Quotes are doubled before the whole value is wrapped. For example, a"b becomes
                // a""b and then "a""b".
                resultStr = orgStr.Replace("\"", "\"\"");
            }
            // 「"」でくくる。
            resultStr = "\"" + resultStr + "\"";
            return resultStr;
        }

        private static bool NeedCSVEscape(string orgStr)
        {
            // Leading or trailing spaces and tabs also trigger quoting, so " x" is returned as ""
            // x"" with the outer quotes added.
            return orgStr.IndexOf('"') > -1 || orgStr.IndexOf(',') > -1 ||
                   orgStr.IndexOf('\r') > -1 ||  orgStr.IndexOf('\n') > -1 || 
                   orgStr.StartsWith(" ") || orgStr.StartsWith("\t") ||
                   orgStr.EndsWith(" ") || orgStr.EndsWith("\t");
        }

        // FMサーバーの認証と、バージョンの取得を行う
        public static int CheckServerAuthAndGetVer(string svIp, string port)
        {
            // Returns -1 when the first error code contains "0601". It returns the matching
            // constant passed through GetInt for the three license-related error codes, and 0 for
            // any other failure or a missing version. Otherwise it returns the version parsed from
            // XIFVersion.
            JsonUtil json = new JsonUtil();
            InterfaceHeader header = new InterfaceHeader();
            // URL生成用パラメータの初期化
            ParameterInfo.FixInitialize();
            dynamic jsonObj = new DynamicJson();

            // パラメータの設定
            jsonObj.node_type = "0";
            jsonObj.check_key = JsonUtil.GetCheckKey();
            string queryStr = jsonObj.ToString();

            // JSONの送信
            json.PostJson(GetInterfaceUrl(ParameterInfo.KEY2_GET_SERVER_INFO, svIp, port), queryStr, header, false);
            // 正常系以外の場合はエラー
            if (FaceMatchingConst.RES_OK != header.XStatus[0])
            {
                // Only the first element of XErrorCode is inspected. The checks use Contains and
                // the first match wins, so their order decides the result when codes overlap.
                if ((header.XErrorCode != null))
                {
                    // FMサーバー未起動時の処理
                    if (header.XErrorCode[0].Contains("0601"))
                    {
                        return -1;
                    }
                    // ライセンスキーが存在しないエラーの場合
                    else if (header.XErrorCode[0].Contains(FaceMatchingConst.REG_FACE_CERTIFICATION_ERROS))
                    {
                        return GetInt(FaceMatchingConst.REG_FACE_CERTIFICATION_ERROS, 0);
                    }
                    // ライセンスキーの有効期限が切れている場合
                    else if (header.XErrorCode[0].Contains(FaceMatchingConst.REG_FACE_EXPIRED_DATE))
                    {
                        return GetInt(FaceMatchingConst.REG_FACE_EXPIRED_DATE, 0);
                    }
                    // デバイス名称の不一致のエラーの場合
                    else if (header.XErrorCode[0].Contains(FaceMatchingConst.REG_FACE_NAME_MISMATCH))
                    {
                        return GetInt(FaceMatchingConst.REG_FACE_NAME_MISMATCH, 0);
                    }

                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }

            // A successful status without a version header is treated the same as a failure (0).
            if (header.XIFVersion == null)
            {
                return 0;
            }

            return GetFMVerFromVerString(header.XIFVersion[0]);
        }

        // FMサーバーの暗号鍵を確認する
        public static bool CheckEncryptionKey(string svIp, string port, string encryptionKey)
        {
            // Stays false for every failure path, including exceptions caught by the empty catch
            // below.
            bool checkResult = false;

            try
            {
                JsonUtil json = new JsonUtil();
                InterfaceHeader header = new InterfaceHeader();
                // URL生成用パラメータの初期化
                ParameterInfo.FixInitialize();

                // JSONパラメータの設定
                dynamic jsonObj = new DynamicJson();
                jsonObj.check_key = JsonUtil.GetCheckKey();
                string aesKey = json.createEncryptKey(encryptionKey);
                // A fixed plaintext is encrypted with the key derived from encryptionKey and sent
                // as encrypt_data for the server to check.
                jsonObj.encrypt_data = CryptgraphyAES.Encrypt("Lorvolin Facial Features Search System", aesKey);
                string queryStr = jsonObj.ToString();

                // JSONの送信、結果受け取り
                string resJson = json.PostJson(GetInterfaceUrl(ParameterInfo.KEY2_CHECK_ENCRYPT_VALUE_5_0, svIp, port), queryStr, header, false);

                // 正常系以外の場合はfalseで返却
                if (FaceMatchingConst.RES_OK != header.XStatus[0])
                {
                    // On a non-OK status the response body is not parsed.
                    return checkResult;
                }

                dynamic res = DynamicJson.Parse(resJson);
                if (res.IsDefined("result"))
                {
                    // The key counts as valid only when the response defines result and it equals
                    // 0. A missing result field leaves false.
                    checkResult = (bool)(res.result == 0);
                }
            }
            catch
            {
            }

            return checkResult;
        }
    }
}
