using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Media.Imaging;
using Codeplex.Data;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// HTTP core: JSON is POSTed to the face-matching server, the answer's X- headers fill the
    /// caller's InterfaceHeader and the body comes back as text. Also images and the AES key.
    /// </summary>
    public partial class JsonUtil
    {
        #region 定数
        /// <summary>Wait [ms] of PostJsonStandardWaitTime while faceServerRspTime is unset.</summary>
        private const int STANDARD_WAIT_TIME = 60000;
        /// <summary>Wait [ms] of PostJsonFaceSearch while faceServerLongRspTime is unset.</summary>
        private const int LONG_WAIT_TIME = 300000;
        /// <summary>Length of the AES-256 key text (32 characters = 32 bytes in UTF-8).</summary>
        private const int ENCRYPT_KEY_LENGTH = 32;
        #endregion

        /// <summary>
        /// Raised when ConvUriToImage cannot load an image, so the caller can retry later.
        /// </summary>
        public event EventHandler ImageLoadError;

        #region 送信
        /// <summary>
        /// JSONを送信する(標準の応答待ち)
        /// </summary>
        /// <param name="url">送信先</param>
        /// <param name="json">送信するJSON</param>
        /// <param name="header">応答ヘッダの格納先</param>
        /// <param name="keepAlive">false: the connection is closed after the answer</param>
        /// <returns>応答のJSON; null when no answer was read (header then holds NG)</returns>
        public string PostJson(string url, string json, InterfaceHeader header, bool keepAlive)
        {
            return Post(url, json, header, null, keepAlive, 0);
        }

        /// <summary>
        /// JSONを送信する(検索用の応答待ち、セッション付き)
        /// </summary>
        public string PostJsonStandardWaitTime(string url, string json, InterfaceHeader header, string session, bool keepAlive = false)
        {
            return Post(url, json, header, session, keepAlive, faceServerRspTime > 0 ? faceServerRspTime : STANDARD_WAIT_TIME);
        }

        /// <summary>
        /// JSONを送信する(顔検索: 長い応答待ち、ページ送りはX-Mddb-Session-Idのセッションで続ける)
        /// </summary>
        public string PostJsonFaceSearch(string url, string json, InterfaceHeader header, string session, bool keepAlive)
        {
            return Post(url, json, header, session, keepAlive, faceServerLongRspTime > 0 ? faceServerLongRspTime : LONG_WAIT_TIME);
        }

        /// <summary>
        /// POST要求を作成する (JSON, no proxy, session header when a session is given)
        /// </summary>
        public HttpWebRequest CreateWebClient(string url, string session)
        {
            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);
            req.Method = "POST";
            req.ContentType = "application/json";
            req.Proxy = null;
            if (!string.IsNullOrEmpty(session))
            {
                req.Headers.Add(InterfaceHeader.KEY_X_MDDB_SESSION_ID, session);
            }
            return req;
        }

        /// <summary>
        /// A timeout throws NoResponseException; any other failure sets NG in the header and
        /// returns null. timeout 0 keeps the framework's default wait.
        /// </summary>
        private string Post(string url, string json, InterfaceHeader header, string session, bool keepAlive, int timeout)
        {
            WebResponse res = null;
            try
            {
                HttpWebRequest req = CreateWebClient(url, session);
                req.KeepAlive = keepAlive;
                if (timeout > 0)
                {
                    req.Timeout = timeout;
                    req.ReadWriteTimeout = timeout;
                }
                // A search thread hands its request to the progress dialog, whose cancel aborts it.
                if (CommonUtil.IsSearchTheadStarting)
                {
                    CommonUtil.SearchWebClient = req;
                }

                byte[] body = Encoding.UTF8.GetBytes(json ?? string.Empty);
                req.ContentLength = body.Length;
                using (Stream reqStream = req.GetRequestStream())
                {
                    reqStream.Write(body, 0, body.Length);
                }

                try
                {
                    res = req.GetResponse();
                }
                catch (WebException we) when (we.Response != null)
                {
                    // An HTTP error status still carries the server's X- headers and body.
                    res = we.Response;
                }
                SetHeader(header, res.Headers);
                using (StreamReader sr = new StreamReader(res.GetResponseStream(), Encoding.UTF8))
                {
                    return sr.ReadToEnd();
                }
            }
            catch (WebException ex) when (ex.Status == WebExceptionStatus.Timeout)
            {
                throw new NoResponseException(ex);
            }
            catch (Exception ex)
            {
                SetNgHeader(header);
                WriteErrLog("JsonUtil Post " + url + " " + ex.Message);
                return null;
            }
            finally
            {
                if (res != null)
                {
                    res.Close();
                }
            }
        }

        /// <summary>
        /// 応答ヘッダを格納する (a header the answer lacks is null)
        /// </summary>
        private static void SetHeader(InterfaceHeader header, WebHeaderCollection col)
        {
            header.ContentType = col.GetValues(InterfaceHeader.KEY_CONTENT_TYPE);
            header.Connection = col.GetValues(InterfaceHeader.KEY_CONNECTION);
            header.ContentLength = col.GetValues(InterfaceHeader.KEY_CONTENT_LENGTH);
            header.XMddbSessionId = col.GetValues(InterfaceHeader.KEY_X_MDDB_SESSION_ID);
            header.XStatus = col.GetValues(InterfaceHeader.KEY_X_STATUS);
            header.XErrorCode = col.GetValues(InterfaceHeader.KEY_X_ERROR_CODE);
            header.XIFVersion = col.GetValues(InterfaceHeader.KEY_X_IFVERSION);
        }

        /// <summary>
        /// 通信失敗のヘッダ: status NG; a failed certificate check gives its error code.
        /// </summary>
        private void SetNgHeader(InterfaceHeader header)
        {
            SetHeader(header, new WebHeaderCollection());
            header.XStatus = new string[] { FaceMatchingConst.RES_NG };
            switch ((CertValidation.SslPolicyErrorsJsonCustom)cv.customSslPolicyError)
            {
                case CertValidation.SslPolicyErrorsJsonCustom.CertificateErrors:
                    header.XErrorCode = new string[] { FaceMatchingConst.REG_FACE_CERTIFICATION_ERROS };
                    break;
                case CertValidation.SslPolicyErrorsJsonCustom.ExpiredDate:
                    header.XErrorCode = new string[] { FaceMatchingConst.REG_FACE_EXPIRED_DATE };
                    break;
                case CertValidation.SslPolicyErrorsJsonCustom.NameMismatch:
                    header.XErrorCode = new string[] { FaceMatchingConst.REG_FACE_NAME_MISMATCH };
                    break;
            }
        }

        private void WriteErrLog(string message)
        {
            if (_errLogEnable)
            {
                CommonUtil.Log("FaceMatching", CommonUtil.Level.Error, message);
            }
        }
        #endregion

        #region 解析・暗号鍵
        /// <summary>
        /// JSON文字列をdynamicに変換する (null when the text is empty or not JSON)
        /// </summary>
        public dynamic JsonToDynamicData(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            try
            {
                return DynamicJson.Parse(json);
            }
            catch (Exception ex)
            {
                WriteErrLog("JsonUtil JsonToDynamicData " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// サーバの暗号化キーからAESキーを作成する: the hash chosen by CommonUtil.EncryptHashType
        /// (MD5 or SHA-256) of the key, as lower-case hex cut to 32 characters. null for no key.
        /// </summary>
        public string createEncryptKey(string encryptionKey)
        {
            if (string.IsNullOrEmpty(encryptionKey))
            {
                return null;
            }
            using (HashAlgorithm hash = CommonUtil.EncryptHashType == CommonUtil.EHASHTYPE.E_SHA256
                       ? (HashAlgorithm)SHA256.Create() : MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in hash.ComputeHash(Encoding.UTF8.GetBytes(encryptionKey)))
                {
                    sb.Append(b.ToString("x2"));
                }
                return sb.ToString(0, ENCRYPT_KEY_LENGTH);
            }
        }

        /// <summary>
        /// 画像の送信元ホストの暗号鍵: a server with FM nodes matches on its nodes, the others on
        /// their address; null when no server matches or it has no key.
        /// </summary>
        private string GetEncryptKeyForHost(string host)
        {
            foreach (XmlConfig.ServerInfo server in XmlConfig.GetAllServer())
            {
                bool hasNodes = server.FMNodeList != null && server.FMNodeList.Count > 0;
                if (hasNodes ? server.FMNodeList.Contains(host) : server.IpAddr == host)
                {
                    string key = createEncryptKey(server.EncryptionKey);
                    if (key != null || !hasNodes)
                    {
                        return key;
                    }
                }
            }
            return null;
        }
        #endregion

        #region 画像
        /// <summary>
        /// URI(http or file)の画像を取得する。サーバの画像は暗号鍵があれば復号する。
        /// </summary>
        private byte[] ReadUriBytes(string uri)
        {
            WebRequest req = WebRequest.Create(uri);
            req.Proxy = null;
            using (WebResponse res = req.GetResponse())
            using (Stream stream = res.GetResponseStream())
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                string key = GetEncryptKeyForHost(new Uri(uri).Host);
                return string.IsNullOrEmpty(key) ? ms.ToArray() : CryptgraphyAES.Decrypt(ms.ToArray(), key);
            }
        }

        /// <summary>
        /// URIの画像をBitmapImageにする (null for no URI; null and ImageLoadError on a failure)
        /// </summary>
        public BitmapImage ConvUriToImage(string uri)
        {
            int width;
            int height;
            return ConvUriToImage(uri, out width, out height);
        }

        /// <summary>
        /// URIの画像をBitmapImageにする。width/height: the image's own pixel size (0 on failure).
        /// </summary>
        public BitmapImage ConvUriToImage(string uri, out int width, out int height)
        {
            width = 0;
            height = 0;
            if (string.IsNullOrEmpty(uri))
            {
                return null;
            }
            try
            {
                BitmapImage bi = new BitmapImage();
                using (MemoryStream ms = new MemoryStream(ReadUriBytes(uri)))
                {
                    bi.BeginInit();
                    bi.CacheOption = BitmapCacheOption.OnLoad;
                    bi.StreamSource = ms;
                    bi.EndInit();
                }
                bi.Freeze();
                width = bi.PixelWidth;
                height = bi.PixelHeight;
                return bi;
            }
            catch (Exception ex)
            {
                WriteErrLog("JsonUtil ConvUriToImage " + uri + " " + ex.Message);
                if (ImageLoadError != null)
                {
                    ImageLoadError(this, EventArgs.Empty);
                }
                return null;
            }
        }

        /// <summary>
        /// 縮小画像のURI: the image URI with the thumb flag the face server's image URIs take.
        /// </summary>
        public string GetSmallImageUri(string uri)
        {
            if (string.IsNullOrEmpty(uri))
            {
                return uri;
            }
            return uri + (uri.Contains("?") ? "&" : "?") + "thumb=1";
        }

        /// <summary>
        /// 画像IDでFMノードから画像を取得する (the node's port is that of the server it belongs to)
        /// </summary>
        public BitmapImage GetImageFromFMNodeById(string imgId, int searchKind, string nodeAddr)
        {
            foreach (XmlConfig.ServerInfo server in XmlConfig.GetAllServer())
            {
                if (server.IpAddr == nodeAddr || (server.FMNodeList != null && server.FMNodeList.Contains(nodeAddr)))
                {
                    return ConvUriToImage(CommonUtil.MakeFaceUrl(nodeAddr, server.Port, searchKind.ToString(), imgId, GetCheckKey(), ""));
                }
            }
            return null;
        }

        /// <summary>
        /// 画像をJPEGのBase64文字列にする
        /// </summary>
        public string ConvImageToBase64(BitmapImage img)
        {
            JpegBitmapEncoder encoder = new JpegBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(img));
            using (MemoryStream ms = new MemoryStream())
            {
                encoder.Save(ms);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        /// <summary>
        /// URIの画像ファイルをそのままBase64文字列にする
        /// </summary>
        public string ConvUriToBase64(string uri)
        {
            return Convert.ToBase64String(ReadUriBytes(uri));
        }

        /// <summary>
        /// 人物検索の顔画像を取得する (err: NG header of a refusal or failure, null on success)
        /// </summary>
        public BitmapImage GetThumbnailPersonSearch(string url, string searchInfoId, string id, out ErrResult err, int size = 120)
        {
            return GetImageByJson(url, CreateJsonForThumbnailPersonSearch(searchInfoId, id), CommonUtil.GetSessionId(), size, out err);
        }

        /// <summary>
        /// 人物検索の顔画像を非同期で取得する; the result comes through CompGetImage.
        /// </summary>
        public void GetThumbnailPersonSearchAsync(string url, string searchInfoId, string id, int size = 120)
        {
            GetImageByJsonAsync(url, CreateJsonForThumbnailPersonSearch(searchInfoId, id), CommonUtil.GetSessionId(), size);
        }
        #endregion

        #region  Json作成関数
        /// <summary>
        /// 認証情報(check_key)のみのJSONを作成する
        /// </summary>
        public string CreateJsonOnlyAuth()
        {
            dynamic json = new DynamicJson();
            json.check_key = GetCheckKey();
            return json.ToString();
        }

        private string CreateJsonForThumbnailPersonSearch(string searchInfoId, string id)
        {
            dynamic json = new DynamicJson();
            json.search_info_id = searchInfoId;
            json.id_no = id;
            json.check_key = GetCheckKey();
            return json.ToString();
        }

        /// <summary>
        /// json_待ち時間統計要求を作成する
        /// </summary>
        /// <param name="date">集計開始日(yyyy-MM-dd)</param>
        /// <param name="month">集計月数</param>
        /// <param name="guidList">カメラGUID(string)リスト</param>
        public string CreateJsonForWaitTime(string date, string month, ArrayList guidList)
        {
            try
            {
                dynamic json = new DynamicJson();
                json.check_key = GetCheckKey();
                json.start_date = date;
                json.month = month;
                // Like CreateJsonForRTAlarm, an empty camera list leaves sect_camera out.
                if (guidList != null && guidList.Count != 0)
                {
                    json.sect_camera = CreateSectCamera(guidList);
                }
                return json.ToString();
            }
            catch (Exception e)
            {
                throw new FaceMatchingException(e);
            }
        }

        /// <summary>
        /// json_照合登録要求を作成する(複数顔画像)
        /// </summary>
        /// <param name="dataCount">顔画像の件数</param>
        /// <param name="regImagCondList">照合情報(RegImageCond)リスト</param>
        /// <param name="rtFinalMatchingInfoId">最終照合情報ID</param>
        public string CreateJsonForRegistImg2(string dataCount, ArrayList regImagCondList, int rtFinalMatchingInfoId)
        {
            try
            {
                dynamic json = new DynamicJson();
                json.check_key = GetCheckKey();
                json.data_count = dataCount;
                json.rt_final_matching_info_id = rtFinalMatchingInfoId;
                ArrayList items = new ArrayList();
                foreach (RegImageCond cond in regImagCondList)
                {
                    ArrayList faces = new ArrayList();
                    if (cond.faces != null)
                    {
                        foreach (RegFaces face in cond.faces)
                        {
                            faces.Add(CreateRegistFaceItem(face));
                        }
                    }
                    // The images go in sect_face (the main face has img_id "0"), so the entry
                    // carries no registered_img_binary of its own.
                    items.Add(new
                    {
                        rt_alarm_matching_info_id = cond.rtAlearmMatchingInfoId,
                        matching_list_id = cond.matching_list_id,
                        last_name = cond.lastName,
                        first_name = cond.firstName,
                        age = cond.age,
                        sex = cond.sex,
                        remarks = cond.remarks,
                        category = cond.category,
                        display_status = cond.display_status,
                        registration_status = cond.registrationStatus,
                        matching_status = cond.matchingStatus,
                        sensitivity = cond.sensitivity,
                        expire_date = cond.expire_date,
                        delete_type_flg = cond.delete_type_flg,
                        sect_face = faces.ToArray()
                    });
                }
                json.sect_regist = items.ToArray();
                return json.ToString();
            }
            catch (Exception e)
            {
                throw new FaceMatchingException(e);
            }
        }

        /// <summary>
        /// 顔画像1件: eye positions are empty text when not set (as RegEye.DynamicToPosion reads
        /// them); a face already registered (matching info id set) carries no image.
        /// </summary>
        private object CreateRegistFaceItem(RegFaces face)
        {
            RegEye eye = face.eye;
            string rightX = eye.bEyeRegist ? eye.rightX.ToString() : "";
            string rightY = eye.bEyeRegist ? eye.rightY.ToString() : "";
            string leftX = eye.bEyeRegist ? eye.leftX.ToString() : "";
            string leftY = eye.bEyeRegist ? eye.leftY.ToString() : "";
            if (face.imgBinary == null)
            {
                return new
                {
                    img_id = face.imgId,
                    rt_alarm_matching_info_id = face.rtAlarmMatchingInfoId,
                    right_x = rightX, right_y = rightY, left_x = leftX, left_y = leftY
                };
            }
            return new
            {
                img_id = face.imgId,
                rt_alarm_matching_info_id = face.rtAlarmMatchingInfoId,
                right_x = rightX, right_y = rightY, left_x = leftX, left_y = leftY,
                registered_img_binary = ConvImageToBase64(face.imgBinary)
            };
        }
        #endregion
    }
}
