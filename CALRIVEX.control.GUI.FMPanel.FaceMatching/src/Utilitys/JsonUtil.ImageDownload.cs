/*
 * Fetches face images from face-matching servers by POSTing a JSON body and reading the binary
 * reply, in three forms: a synchronous decode into a frozen BitmapImage, a synchronous save to a
 * file, and a BackgroundWorker that hands raw bytes to CompGetImage subscribers. Each path reads
 * the X-Status header before touching the body, and turns an NG status or any exception into an
 * ErrResult built from that header. Each path also picks a per-server key from XmlConfig by
 * matching the URL host, and passes the body through CryptgraphyAES.Decrypt when a key is found. A
 * static check key is built once by SetCheckKey from the MAC address of the local interface whose
 * address best matches the server's, and is sent in the thumbnail request JSON.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Text;
using System.Windows.Media.Imaging;
using Codeplex.Data;
using System.ComponentModel;
using System.Net.NetworkInformation;
namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    public partial class JsonUtil
    {
        private static Random rnd = new Random();
        private static int faceServerRspTime = 0;
        private static int faceServerLongRspTime = 0;


        //顔検索装置通信用に追加-----------

        private static string check_key = null;

        //----------------------------

        /// <summary>
        /// 送信したjsonの画像を取得
        /// </summary>
        private BitmapImage GetImageByJson(string url, string json, string session, int imageSize,
                                           out ErrResult err)
        {
            err = null;
            WebResponse objRes = null;
            try
            {
                // The request comes from CreateWebClient with the session. The body must be fully
                // written and its stream closed before GetResponse is called.
                HttpWebRequest httpWReq = CreateWebClient(url, session);


                Stream objStream = httpWReq.GetRequestStream();
                // ASCII encoding turns any non-ASCII character in the JSON into '?', so the JSON
                // is expected to hold ASCII text only.
                byte[] byteArray = System.Text.Encoding.ASCII.GetBytes(json);
                objStream.Write(byteArray, 0, byteArray.Length);
                objStream.Close();


                Trace.WriteLine("Json.GetIamgeByJson() Res");


                objRes = httpWReq.GetResponse();
                WebHeaderCollection headerCol = objRes.Headers;
                // Content-Length is read only for the trace line. The body is read to end of
                // stream below, not by this length.
                string[] headerVal = headerCol.GetValues(InterfaceHeader.KEY_CONTENT_LENGTH);
                Trace.WriteLine("Json.GetIamgeByJson() Content-Length: " + headerVal[0]);
      

                //明示的にストリームをコピー
                Stream receiveStream = objRes.GetResponseStream();

                //画像の取得処理を行う前に、エラーになっていないか判別する
                InterfaceHeader header = new InterfaceHeader();
                // Both headers are kept in an InterfaceHeader so that an NG reply can be handed
                // back unchanged inside the ErrResult.
                header.XStatus = headerCol.GetValues(InterfaceHeader.KEY_X_STATUS);
                header.XErrorCode = headerCol.GetValues(InterfaceHeader.KEY_X_ERROR_CODE);
                BitmapImage bi = new BitmapImage();
                // Only the first X-Status value is compared. Any value other than RES_NG is
                // treated as success and the body is read as an image.
                if (FaceMatchingConst.RES_NG != header.XStatus[0])
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        #region memory保存

                        // The body is copied in 32 KB chunks until Read returns 0, which marks the
                        // end of the stream. The whole image ends up in memory before it is
                        // decrypted or decoded.
                        byte[] byteBuffer = new byte[32768];
                        for (;;)
                        {
                            int readSize = receiveStream.Read(byteBuffer, 0, byteBuffer.Length);

                            if (readSize == 0)
                                break;


                            ms.Write(byteBuffer, 0, readSize);
                        }

                        Trace.WriteLine("Json.GetIamgeByJson() Receved data length: " + ms.Length);


                        #endregion

                        #region 復号化
                        // Rewinding is required because the copy loop left the position at the
                        // end, and both Decrypt and the decoder read from the current position.
                        ms.Seek(0, SeekOrigin.Begin);

                        bi.BeginInit();
                        // OnLoad makes EndInit decode the whole stream at once, so the image no
                        // longer needs ms after the using block disposes it.
                        bi.CacheOption = BitmapCacheOption.OnLoad;//これですべて読み込む
                        Uri tergetURI = new Uri(url);
                        string encryptkey = null;
                        // Key lookup by URL host. A server with a non-empty FMNodeList is matched
                        // only against that list: on a hit the search stops, and on a miss
                        // `continue` skips its IpAddr check. A server without a list is matched by
                        // IpAddr. For example, if host H is missing from server A's node list but
                        // equals server B's IpAddr (B has no list), B's key is used.
                        foreach ( XmlConfig.ServerInfo server in XmlConfig.GetAllServer() )
                        {
                            if (server.FMNodeList != null && server.FMNodeList.Count > 0)
                            {
                                foreach (string onenode in server.FMNodeList)
                                {
                                    if (onenode == tergetURI.Host)
                                    {
                                        encryptkey = createEncryptKey(server.EncryptionKey);
                                        break;
                                    }
                                }
                                if (encryptkey == null)
                                {
                                    continue;
                                }
                                break;
                            }
                            if (server.IpAddr == tergetURI.Host)
                            {
                                encryptkey = createEncryptKey(server.EncryptionKey);
                                break;
                            }
                        }

                        // With no key (null or empty), the received bytes are treated as a plain
                        // image.
                        if ( !String.IsNullOrEmpty(encryptkey) )
                        {
                            // The decrypted data is copied into a fresh MemoryStream so the stream
                            // returned by Decrypt can be closed here while the bitmap still holds
                            // its own copy.
                            MemoryStream decryptedms = CryptgraphyAES.Decrypt(ms, encryptkey);
                            byte[] decryptedbyteBuffer = decryptedms.ToArray();
                            bi.StreamSource = new MemoryStream(decryptedbyteBuffer);
                            decryptedms.Close();
                            decryptedms.Dispose();
                        }
                        else
                        {
                            bi.StreamSource = ms;
                        }

                        #endregion

                        // When only DecodePixelWidth is set, WPF scales the height in proportion.
                        // A value of 0 or less keeps the full decoded size.
                        if (imageSize > 0)
                            bi.DecodePixelWidth = imageSize;
                        bi.EndInit();
                        // Freezing makes the bitmap read-only, so it can be used from threads
                        // other than the one that created it.
                        bi.Freeze();
                        byteBuffer = null;
                        ms.Close();
                    }
                }
                else
                {
                    // On an NG status the method returns a null bitmap and an ErrResult carrying
                    // the server's own status and error code.
                    err = new ErrResult(0, header);
                    bi = null;
                }
                receiveStream.Close();
                objRes.Close();

                // Abort after Close drops the request object, so the connection is not held open
                // for reuse.
                httpWReq.Abort();
                httpWReq = null;
                return bi;
            }
            catch (Exception ex)
            {
                InterfaceHeader header = new InterfaceHeader();
                header.XStatus = new string[] { FaceMatchingConst.RES_NG };
                if (objRes != null)
                {
                    objRes.Close();
                }

                // The error code comes from cv.customSslPolicyError, compared with the
                // CertValidation.SslPolicyErrorsJsonCustom members. Any other value leaves
                // XErrorCode null, so callers see NG with no code.
                switch ( cv.customSslPolicyError )
                {
                    case (int)CertValidation.SslPolicyErrorsJsonCustom.CertificateErrors:
                        header.XErrorCode = new string[] { FaceMatchingConst.REG_FACE_CERTIFICATION_ERROS };
                        Trace.WriteLine("Exception :JsonUtil GetIamgeByJson CERTIFICATION_ERROS");
                        break;
                    case (int)CertValidation.SslPolicyErrorsJsonCustom.ExpiredDate:
                        header.XErrorCode = new string[] { FaceMatchingConst.REG_FACE_EXPIRED_DATE };
                        Trace.WriteLine("Exception :JsonUtil GetIamgeByJson EXPIRED_DATE");
                        break;
                    case (int)CertValidation.SslPolicyErrorsJsonCustom.NameMismatch:
                        header.XErrorCode = new string[] { FaceMatchingConst.REG_FACE_NAME_MISMATCH };
                        Trace.WriteLine("Exception :JsonUtil GetIamgeByJson NAME_MISMATCH");
                        break;
                    default:
                        break;
                }



                err = new ErrResult(0, header);


                // Only the inner exception goes to the trace. The caller gets a null bitmap and
                // the ErrResult.
                Trace.WriteLine("Exception :JsonUtil GetIamgeByJson " + ex.InnerException);
                return null;
            }
        }


        /// <summary>
        /// Builds the thumbnail request JSON from search_info_id, id_no and the cached check key,
        /// then saves the reply to savePath through SaveImageByJson with the current session id.
        /// The result is SaveImageByJson's result, or null if building the request throws.
        /// </summary>
        public ErrResult SaveThumbnailPersonSearch(string url, string searchInfoId, string id, string savePath, int size = 120)
        {
            try
            {
                dynamic json = new DynamicJson();
                json.search_info_id = searchInfoId;
                json.id_no = id;
                // Gives null if SetCheckKey has not yet run, so SetCheckKey should be called
                // before this request is built.
                json.check_key = GetCheckKey();
                string jsonStr = json.ToString();
                ErrResult err = SaveImageByJson(url, jsonStr, CommonUtil.GetSessionId(), savePath, size);
                return err;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same request and header handling as GetImageByJson, but the image bytes are written to
        /// savePath instead of being decoded. Returns null on success and an ErrResult on an NG
        /// status or an exception.
        /// </summary>
        private ErrResult SaveImageByJson(string url, string json, string session, string savePath, int imageSize)
        {
            ErrResult err = null;
            WebResponse objRes = null;
            try
            {
                //protocolをmultiimgの設定にあわせて修正
                if (url.IndexOf(":443") >= 0)
                {
                    url = url.Replace("http://", "https://");
                }
                else if (url.IndexOf("https://") >= 0)
                {
                    url = url.Replace(":80", ":443");
                }

                // The key is looked up by the rewritten URL's host, using the same matching rules
                // as in GetImageByJson.
                Uri tergetURI = new Uri(url);
                string encryptkey = null;
                foreach ( XmlConfig.ServerInfo server in XmlConfig.GetAllServer() )
                {
                    if (server.FMNodeList != null && server.FMNodeList.Count > 0)
                    {
                        foreach (string onenode in server.FMNodeList)
                        {
                            if (onenode == tergetURI.Host)
                            {
                                encryptkey = createEncryptKey(server.EncryptionKey);
                                break;
                            }
                        }
                        if (encryptkey == null)
                        {
                            continue;
                        }
                        break;
                    }
                    if (server.IpAddr == tergetURI.Host)
                    {
                        encryptkey = createEncryptKey(server.EncryptionKey);
                        break;
                    }
                }

                HttpWebRequest httpWReq = CreateWebClient(url, session);


                Stream objStream = httpWReq.GetRequestStream();
                byte[] byteArray = System.Text.Encoding.ASCII.GetBytes(json);
                objStream.Write(byteArray, 0, byteArray.Length);
                objStream.Close();


                Trace.WriteLine("Json.GetIamgeByJson() Res");


                objRes = httpWReq.GetResponse();
                WebHeaderCollection headerCol = objRes.Headers;
                string[] headerVal = headerCol.GetValues(InterfaceHeader.KEY_CONTENT_LENGTH);
                Trace.WriteLine("Json.GetIamgeByJson() Content-Length: " + headerVal[0]);


                //明示的にストリームをコピー
                Stream receiveStream = objRes.GetResponseStream();

                //画像の取得処理を行う前に、エラーになっていないか判別する
                InterfaceHeader header = new InterfaceHeader();
                header.XStatus = headerCol.GetValues(InterfaceHeader.KEY_X_STATUS);
                header.XErrorCode = headerCol.GetValues(InterfaceHeader.KEY_X_ERROR_CODE);

                // The file is created only on a non-NG status. An NG reply leaves any existing
                // file at savePath untouched.
                if (FaceMatchingConst.RES_NG != header.XStatus[0])
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        #region memory保存

                        byte[] byteBuffer = new byte[32768];
                        for (;;)
                        {
                            int readSize = receiveStream.Read(byteBuffer, 0, byteBuffer.Length);

                            if (readSize == 0)
                                break;


                            ms.Write(byteBuffer, 0, readSize);
                        }

                        Trace.WriteLine("Json.GetIamgeByJson() Receved data length: " + ms.Length);

                        #endregion


                        #region 復号化
                        // The buffer is sized to the received length, or to the decrypted length
                        // when a key is present, so exactly the image bytes are written.
                        byte[] imgbyteBuffer = new byte[ms.Length];
                        MemoryStream decryptedms = new MemoryStream();
                        if ( !String.IsNullOrEmpty(encryptkey) )
                        {
                            decryptedms = CryptgraphyAES.Decrypt(ms, encryptkey);
                            imgbyteBuffer = new byte[decryptedms.Length];
                        }
                        // FileMode.Create replaces an existing file at savePath with the new
                        // image.
                        using (System.IO.FileStream fs = new System.IO.FileStream(savePath,
                                   System.IO.FileMode.Create,
                                   System.IO.FileAccess.Write))
                        {
                            if ( !String.IsNullOrEmpty(encryptkey) )
                            {
                                decryptedms.Seek(0, SeekOrigin.Begin);
                                decryptedms.Read(imgbyteBuffer, 0, imgbyteBuffer.Length);
                            }
                            else
                            {
                                ms.Seek(0, SeekOrigin.Begin);
                                ms.Read(imgbyteBuffer, 0, imgbyteBuffer.Length);
                            }
                            fs.Write(imgbyteBuffer, 0, imgbyteBuffer.Length);
                            fs.Close();

                            byteBuffer = null;
                            ms.Close();
                            decryptedms.Close();
                        }
                        #endregion
                    }
                }
                else
                {
                    // NG status: the server's status and error code are returned, and nothing is
                    // written.
                    err = new ErrResult(0, header);
                }

                receiveStream.Close();
                objRes.Close();

                httpWReq.Abort();
                httpWReq = null;
                return err;
            }
            catch (Exception ex)
            {
                InterfaceHeader header = new InterfaceHeader();
                header.XStatus = new string[] { FaceMatchingConst.RES_NG };

                // Error codes are mapped exactly as in GetImageByJson. Values with no matching
                // case leave XErrorCode null.
                switch ( cv.customSslPolicyError )
                {
                    case (int)CertValidation.SslPolicyErrorsJsonCustom.CertificateErrors:
                        header.XErrorCode = new string[] { FaceMatchingConst.REG_FACE_CERTIFICATION_ERROS };
                        Trace.WriteLine("Exception :JsonUtil GetIamgeByJson CERTIFICATION_ERROS");
                        break;
                    case (int)CertValidation.SslPolicyErrorsJsonCustom.ExpiredDate:
                        header.XErrorCode = new string[] { FaceMatchingConst.REG_FACE_EXPIRED_DATE };
                        Trace.WriteLine("Exception :JsonUtil GetIamgeByJson EXPIRED_DATE");
                        break;
                    case (int)CertValidation.SslPolicyErrorsJsonCustom.NameMismatch:
                        header.XErrorCode = new string[] { FaceMatchingConst.REG_FACE_NAME_MISMATCH };
                        Trace.WriteLine("Exception :JsonUtil GetIamgeByJson NAME_MISMATCH");
                        break;
                    default:
                        break;
                }



                if (objRes != null)
                {
                    objRes.Close();
                }
                err = new ErrResult(0, header);

                Trace.WriteLine("Exception :JsonUtil GetIamgeByJson " + ex.InnerException);

                // On an exception the ErrResult always has XStatus NG, so callers can test
                // XStatus[0] the same way as for a server NG.
                return err;
            }
        }

        #region 非同期処理

        /// <summary>
        /// The worker started by the most recent GetImageByJsonAsync call. Each call replaces it,
        /// and the completion handler sets it back to null.
        /// </summary>
        public BackgroundWorker GetImageBGWorker { get; set; }
        /// <summary>
        /// Raised on the UI-side completion with the worker's event args. When not cancelled,
        /// Result is an object[] holding the image bytes (decrypted if a key matched, null on NG or
        /// failure) and an ErrResult (null on success).
        /// </summary>
        public event RunWorkerCompletedEventHandler CompGetImage;

        /// <summary>
        /// Starts a background fetch of the same request as GetImageByJson. The caller gets the
        /// outcome only through CompGetImage.
        /// </summary>
        private void GetImageByJsonAsync(string url, string json, string session, int imageSize)
        {
            try
            {
                GetImageBGWorker = new BackgroundWorker();
                GetImageBGWorker.WorkerSupportsCancellation = true;
                GetImageBGWorker.DoWork +=
                    new DoWorkEventHandler(BgGetImage_DoWork);
                GetImageBGWorker.RunWorkerCompleted +=
                    new RunWorkerCompletedEventHandler(BgGetImage_RunWorkerCompleted);

                // The argument array order (url, json, session, imageSize) must match the indexes
                // read in BgGetImage_DoWork.
                GetImageBGWorker.RunWorkerAsync(new object[] { url, json, session, imageSize });
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Exception :JsonUtil GetIamgeByJson " + ex.ToString());
            }
        }

        /// <summary>
        /// Forwards the completion to CompGetImage unless the work was cancelled.
        /// </summary>
        private void BgGetImage_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // When cancelled, subscribers are not told and GetImageBGWorker is not cleared.
                // Reading e.Result here would throw, because BackgroundWorker does not allow it
                // after cancellation.
                if (e.Cancelled)
                {
                    return;
                }

                if (CompGetImage != null)
                {
                    CompGetImage(sender, e);
                }

                GetImageBGWorker = null;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Exception :JsonUtil BgGetImage_RunWorkerCompleted " + ex.ToString());
            }
        }

        /// <summary>
        /// Runs on the worker thread. It posts the JSON, reads the reply into a byte array, and
        /// checks for cancellation after each blocking step, then decrypts the bytes outside the
        /// inner try. Any return from inside the inner try still runs the finally cleanup and skips
        /// the decrypt and Result steps.
        /// </summary>
        private void BgGetImage_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker worker = (BackgroundWorker)sender;
                byte[] byteArray = null;
                ErrResult objRet = null;
                string sUrl = (string)((object[])e.Argument)[0];
                string sJson = (string)((object[])e.Argument)[1];
                string sSession = (string)((object[])e.Argument)[2];
                // imageSize is unpacked here but is not used in this method; the bytes are
                // returned undecoded.
                int nImageSize = (int)((object[])e.Argument)[3];

                if (worker.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }


                // The request is kept in a field so that the finally block below can abort it.
                _objGetImageAsyncReq = CreateWebClient(sUrl, sSession);

                Stream objStream = null;
                Stream receiveStream = null;
                WebResponse objRes = null;
                try
                {
                    objStream = _objGetImageAsyncReq.GetRequestStream();
                    byte[] byteJson = System.Text.Encoding.ASCII.GetBytes(sJson);
                    objStream.Write(byteJson, 0, byteJson.Length);
                    objStream.Close();
                    if (worker.CancellationPending == true)
                    {
                        e.Cancel = true;
                        return;
                    }

                    // GetResponse can block for a long time. Cancellation is only noticed after it
                    // returns.
                    objRes = _objGetImageAsyncReq.GetResponse();
                    if (worker.CancellationPending == true)
                    {
                        e.Cancel = true;
                        return;
                    }

                    WebHeaderCollection headerCol = objRes.Headers;
                    string[] headerVal = headerCol.GetValues(InterfaceHeader.KEY_CONTENT_LENGTH);
                    Trace.WriteLine("Json.GetIamgeByJson() Content-Length: " + headerVal[0]);
   

                    //明示的にストリームをコピー
                    receiveStream = objRes.GetResponseStream();


					//画像の取得処理を行う前に、エラーになっていないか判別する
                    InterfaceHeader header = new InterfaceHeader();
                    header.XStatus = headerCol.GetValues(InterfaceHeader.KEY_X_STATUS);
                    header.XErrorCode = headerCol.GetValues(InterfaceHeader.KEY_X_ERROR_CODE);
                    if (worker.CancellationPending == true)
                    {
                    	e.Cancel = true;
                    	return;
                    }                    
                    // As in the synchronous paths, only a non-NG first X-Status value leads to
                    // reading the body.
                    if (FaceMatchingConst.RES_NG != header.XStatus[0])
                    {
	                    using (MemoryStream ms = new MemoryStream())
	                    {
	
	                        byte[] byteBuffer = new byte[32768];
	                        for (;;)
	                        {
	                            int readSize = receiveStream.Read(byteBuffer, 0, byteBuffer.Length);
	
	                            if (readSize == 0)
	                                break;
	
	                            //明示的に、ストリームをコピー
	                            ms.Write(byteBuffer, 0, readSize);
	                        }
	                        // The raw bytes are kept so the decrypt step can run after the network
	                        // resources are released in the finally block.
	                        byteArray = ms.ToArray();
	                        byteBuffer = null;
	                        ms.Close();
	                    }
                    }
                    else
                    {
                    	// On an NG status, byteArray stays null and objRet carries the server
                    	// headers.
                    	objRet = new ErrResult(0, header);
                    }
                    
                    if (worker.CancellationPending == true)
                    {
                    	e.Cancel = true;
                    	return;
                    }
                    
                }
                catch ( Exception ex )
                {
                    InterfaceHeader header = new InterfaceHeader();
                    header.XStatus = new string[] { FaceMatchingConst.RES_NG };

                    // Exceptions inside the request are mapped to an ErrResult the same way as the
                    // synchronous paths, and execution continues to the decrypt step with
                    // byteArray still null.
                    switch ( cv.customSslPolicyError )
                    {
                        case (int)CertValidation.SslPolicyErrorsJsonCustom.CertificateErrors:
                            header.XErrorCode = new string[] { FaceMatchingConst.REG_FACE_CERTIFICATION_ERROS };
                            Trace.WriteLine("Exception :JsonUtil GetIamgeByJson CERTIFICATION_ERROS");
                            break;
                        case (int)CertValidation.SslPolicyErrorsJsonCustom.ExpiredDate:
                            header.XErrorCode = new string[] { FaceMatchingConst.REG_FACE_EXPIRED_DATE };
                            Trace.WriteLine("Exception :JsonUtil GetIamgeByJson EXPIRED_DATE");
                            break;
                        case (int)CertValidation.SslPolicyErrorsJsonCustom.NameMismatch:
                            header.XErrorCode = new string[] { FaceMatchingConst.REG_FACE_NAME_MISMATCH };
                            Trace.WriteLine("Exception :JsonUtil GetIamgeByJson NAME_MISMATCH");
                            break;
                        default:
                            break;
                    }

                    objRet = new ErrResult(0, header);

                    Trace.WriteLine("Exception :JsonUtil BgGetImage_DoWork " + ex.ToString());
                }
                finally
                {
                    // Cancellation is checked again here so a request cancelled during cleanup is
                    // still reported as cancelled. Without a return, execution continues, and
                    // RunWorkerCompleted then drops the result.
                    if (worker.CancellationPending == true)
                    {
                        e.Cancel = true;
                    }

                    // Each resource is closed in its own try so that one failing Close does not
                    // stop the others, and the request is aborted last.
                    try
                    {
                        if (objStream != null)
                        {
                            objStream.Close();
                            objStream = null;
                        }
                    }
                    catch { }
                    try
                    {
                        if (receiveStream != null)
                        {
                            receiveStream.Close();
                            receiveStream = null;
                        }
                    }
                    catch { }
                    try
                    {
                        if (objRes != null)
                        {
                            objRes.Close();
                            objRes = null;
                        }
                    }
                    catch { }
                    try
                    {
                        if (_objGetImageAsyncReq != null)
                        {
                            _objGetImageAsyncReq.Abort();
                            _objGetImageAsyncReq = null;
                        }

                    }
                    catch { }
                }

                // Key lookup by the original URL host, with the same rules as GetImageByJson.
                Uri tergetURI = new Uri(sUrl);
                string encryptkey = null;
                foreach ( XmlConfig.ServerInfo server in XmlConfig.GetAllServer() )
                {
                    if (server.FMNodeList != null && server.FMNodeList.Count > 0)
                    {
                        foreach (string onenode in server.FMNodeList)
                        {
                            if (onenode == tergetURI.Host)
                            {
                                encryptkey = createEncryptKey(server.EncryptionKey);
                                break;
                            }
                        }
                        if (encryptkey == null)
                        {
                            continue;
                        }
                        break;
                    }
                    if (server.IpAddr == tergetURI.Host)
                    {
                        encryptkey = createEncryptKey(server.EncryptionKey);
                        break;
                    }
                }
                if ( !String.IsNullOrEmpty(encryptkey) )
                {
                    byteArray = CryptgraphyAES.Decrypt(byteArray, encryptkey);
                }
                // Result order is fixed: index 0 is the bytes, index 1 is the ErrResult.
                // CompGetImage subscribers depend on this order.
                e.Result = new object[] { byteArray, objRet };
            }
            catch (Exception ex)
            {
                // If anything escapes to here, e.Result is never set and subscribers receive a
                // null Result.
                Trace.WriteLine("Exception :JsonUtil BgGetImage_DoWork " + ex.ToString());
            }
        }
        #endregion
        
        //顔検索装置通信用に追加-----------------------------------------
        public static String GetCheckKey()
        {
            // Returns the cached value, or null before the first SetCheckKey call.
            return check_key;
        }

        /// <summary>
        /// The key text that A9EKM_SME_XT02.AE9K.mkck filled in, used as the BlowFish key.
        /// </summary>
        private static string sKey = string.Empty;
        public static void SetCheckKey(string sServerIpAddr)
        {
            // The key is computed only on the first call. Later calls with a different server
            // address keep the first result.
            if(check_key == null)
            {
                // The MAC address chosen for sServerIpAddr is the plaintext that gets encrypted
                // below.
                string adress = GetMacAddress(sServerIpAddr);

                string sMadeKey = string.Empty;

                // sMadeKey is filled through the ref argument, then used as the BlowFish key.
                A9EKM_SME_XT02.AE9K.mkck(1, ref sMadeKey);
                sKey = sMadeKey;
                
                BlowFishCS.BlowFish blowfish = new BlowFishCS.BlowFish(sKey);
                
                // The Encrypt_CBC output over the MAC string becomes the cached check key returned
                // by GetCheckKey.
                check_key = blowfish.Encrypt_CBC(adress);
            }
        }

        /// <summary>
        /// Picks the MAC address of the local interface whose unicast address string shares the
        /// longest leading run of characters with sServerIpAddr. For example, an address matching
        /// the first nine characters beats one matching six. Falls back to twelve zeros when no
        /// address shares even its first character.
        /// </summary>
        private static string GetMacAddress(string sServerIpAddr)
        {
            string macAddress = "000000000000";

            NetworkInterface[] networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();

            int nMaxCorrectedChar = 0;
            foreach (NetworkInterface networkInterface in networkInterfaces)
            {
                // Loopback and tunnel interfaces are skipped, so their addresses can never be
                // chosen.
                if (networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback
                    && networkInterface.NetworkInterfaceType != NetworkInterfaceType.Tunnel)
                {
                    IPInterfaceProperties ipInterfaceProperties = networkInterface.GetIPProperties();
                    if (ipInterfaceProperties != null)
                    {
                        foreach (UnicastIPAddressInformation unicastAddress in ipInterfaceProperties.UnicastAddresses)
                        {
                            string sInterfaceIpAddr = unicastAddress.Address.ToString();
                            int nCorrectChar = 0;
                            // Counts matching leading characters, stopping at the first difference
                            // or at the end of the shorter string.
                            for (nCorrectChar = 0; nCorrectChar < sServerIpAddr.Length; ++nCorrectChar)
                            {
                                if (nCorrectChar >= sInterfaceIpAddr.Length)
                                {
                                    break;
                                }

                                if (sServerIpAddr[nCorrectChar] != sInterfaceIpAddr[nCorrectChar])
                                {
                                    break;
                                }
                            }

                            // A strict greater-than means that, among equal match lengths, the
                            // first interface found keeps the result.
                            if (nMaxCorrectedChar < nCorrectChar)
                            {
                                nMaxCorrectedChar = nCorrectChar;
                                // PhysicalAddress.ToString gives the hex digits with no
                                // separators, in the same form as the default value.
                                macAddress = networkInterface.GetPhysicalAddress().ToString();
                            }
                        }
                    }
                }
            }


            // A match length of 0 means the zero default is returned. This is only logged at debug
            // level; the caller still encrypts it.
            if (nMaxCorrectedChar == 0)
            {
                CommonUtil.Log("FaceSearchMonitor",CommonUtil.Level.Debug,"JsonUtil GetMacAddress Error MACアドレス取得失敗");
            }
            return macAddress;
        }
        //----------------------------------------------------------------
    }
}
