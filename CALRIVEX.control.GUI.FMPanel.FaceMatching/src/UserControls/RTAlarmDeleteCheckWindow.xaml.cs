using System;
using System.Windows;
using Codeplex.Data;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// アラーム削除確認: shows the alarm and, on OK, asks the face server that raised it (server_id)
    /// to delete it (img_matching_id). The server then sends the delete to every client's alarm
    /// listener, which takes the row off (UCRTAlarmPanel.FaceAlarmDelete). A refusal leaves the
    /// alert message FaceAlarmDeleteErrorMessage.
    /// </summary>
    public partial class RTAlarmDeleteCheckWindow : Window
    {
        private readonly RTAlarmDataList _alarm;

        /// <summary>Genetecオブジェクト</summary>
        public Workspace WorkSpace { get; set; }

        public RTAlarmDeleteCheckWindow(RTAlarmDataList alarm)
        {
            InitializeComponent();
            _alarm = alarm;
            DataContext = alarm;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                XmlConfig.ServerInfo? server = XmlConfig.GetServer(_alarm.server_id);
                InterfaceHeader header = new InterfaceHeader();
                if (server != null)
                {
                    dynamic json = new DynamicJson();
                    json.matching_id = _alarm.img_matching_id;
                    json.check_key = JsonUtil.GetCheckKey();
                    new JsonUtil().PostJson(CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_DELETE_ALARM, server.Value.IpAddr, server.Value.Port),
                        json.ToString(), header, false);
                }
                if (server == null || header.XStatus == null || FaceMatchingConst.RES_OK != header.XStatus[0])
                {
                    CommonUtil.SettingNotifyItem.FaceAlarmDeleteErrorMessage = Properties.Resources.STR_01_056;
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
            Close();
        }
    }
}
