/*
 * Holds the shared state of a partial JSON REST helper: an error-logging flag set by the
 * constructors, a stored web request, and the certificate-validation object read from
 * CertValidation.Instanse for each instance.
 */
using System.CodeDom;
using System.Data.SqlTypes;
using System.Net;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Web;
using CALRIVEX.control.GUI.FMPanel.AreaRegist;
using CALRIVEX.control.GUI.FMPanel.Genetec;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// Json を分析処理するです。
    /// Json形式のREST APIを処理します。
    /// </summary>
    public partial class JsonUtil
    {
        private bool _errLogEnable;

        private HttpWebRequest _objGetImageAsyncReq;

        private CertValidation cv = CertValidation.Instanse;

        public JsonUtil()
        {
            // Error logging defaults to on; pass false to the other constructor to turn it off.
            this._errLogEnable = true;
        }

        public JsonUtil(bool errLogEnable)
        {
            this._errLogEnable = errLogEnable;
        }
    }
}
