using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using Codeplex.Data;
using System;
using System.Collections.Generic;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// カメラ情報取得クラス
    /// </summary>
    public static partial class CameraInfo
    {
        /// <summary>
        /// 施設情報を取得する
        /// </summary>
        public static bool GetNodeInfo(FMUnit fmunit, out Dictionary<int, string> nodeInfo)
        {
            bool ret = false;
            // nodeInfo is always assigned, so callers get an empty dictionary on every false
            // return.
            nodeInfo = new Dictionary<int, string>();

            JsonUtil jsonutil = new JsonUtil();
            InterfaceHeader header = new InterfaceHeader();
            InterfaceHeader resheader = new InterfaceHeader();

            //パラメータ情報のCHECK KEYを作成するため
            ParameterInfo.FixInitialize();

            // Jsonを作成する
            dynamic data = new DynamicJson();
            data.node_type = "1";
            data.check_key = JsonUtil.GetCheckKey();

            string sendjson = data.ToString();

            // Web接続し、Response受領
            String resjson = jsonutil.PostJson(CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_SERVER_INFO, fmunit.IPAddr, fmunit.Port), sendjson, header, false);

            // The status is read from the header object passed into PostJson. A non-OK first entry
            // shows the error and returns false without parsing the body.
            if (FaceMatchingConst.RES_OK != header.XStatus[0])
            {
                //エラー画面を表示する
                CommonUtil.MsgDisplayToOpe(new ErrResult(fmunit.LogicalId, header));
                return false;
            }

            // An OK status with an empty body leaves ret false and nodeInfo empty.
            if (!String.IsNullOrEmpty(resjson))
            {
                // 帰ってきたJsonをパースする
                dynamic dynamicJson = DynamicJson.Parse(resjson);

                foreach (var result in dynamicJson.sect_result)
                {
                    // Jsonの結果より、カメラ情報を取得する
                    // Jsonがダブって帰ってくるため、登録済みのIDは登録しない
                    if (!nodeInfo.ContainsKey(Int32.Parse(result.svr_id)))
                    {
                        // Int32.Parse throws on a non-numeric svr_id. For a repeated ID, the first
                        // IP address seen is kept.
                        nodeInfo.Add(Int32.Parse(result.svr_id), result.ip_address.ToString());
                    }
                }

                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// サーバアドレスを取得する
        /// </summary>
        private static string GetServerAddress(string svIp, string port)
        {
            string address = "";

            try
            {
                string protcol = XmlConfig.GetXmlConfigInfo(XmlConfig.SRV_PROTCOL);
                string addr = svIp;

                address = protcol + "://" + addr + ":" + port;
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }

            return address;
        }
    }
}
