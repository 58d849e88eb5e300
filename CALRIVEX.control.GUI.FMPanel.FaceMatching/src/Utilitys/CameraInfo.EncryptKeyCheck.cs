/*
 * Tests an encryption key against a server by AES-encrypting a fixed phrase with a key built from
 * the given value and posting it to the server's check interface. It returns true only when the
 * first header status is OK and the JSON reply has a result of 0.
 */
using CALRIVEX.control.GUI.FMPanel.Genetec.Service;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    public static partial class CameraInfo
    {

        public static bool CheckEncryptKey(string svIp, string port, string encrypt_key)
        {
            JsonUtil json = new JsonUtil();
            string encryptval = CryptgraphyAES.Encrypt("Contoso Facial Features Search System", json.createEncryptKey(encrypt_key));

            InterfaceHeader interfaceHeader = new InterfaceHeader();
            // Runs before the interface URL is read from ParameterInfo.
            ParameterInfo.FixInitialize();

            dynamic interfaceJson = new Codeplex.Data.DynamicJson();

            interfaceJson.check_key = JsonUtil.GetCheckKey();
            interfaceJson.encrypt_data = encryptval;

            string jsonStr = json.PostJson(CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_CHECK_ENCRYPT_VALUE_5_0, svIp, port),
                interfaceJson.ToString(), interfaceHeader, false);

            // Any first status other than RES_OK returns false before the body is parsed.
            if (FaceMatchingConst.RES_OK != interfaceHeader.XStatus[0])
            {
                return false;
            }

            //APIで返された検査キーを判断する
            dynamic answerJson = Codeplex.Data.DynamicJson.Parse(jsonStr);
            // A reply without a result field counts as a failed check.
            if (answerJson.IsDefined("result") && (0 == answerJson.result))
            {
                return true;
            }
            return false;
        }
    }
}
