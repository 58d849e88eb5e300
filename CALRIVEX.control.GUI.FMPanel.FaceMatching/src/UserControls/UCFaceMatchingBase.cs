using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Controls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching
{
    /// <summary>
    /// 顔照合画面の共通部 (what the face-matching screens share: the one running person
    /// registration program, and the alarm notice handed from the real-time alarm page to the popup)
    /// </summary>
    public class UCFaceMatchingBase : UserControl
    {
        /// <summary>
        /// 起動中の人物登録プログラム (PersonRegist.exe); null until the first start
        /// </summary>
        public static Process hPersonRegistProcess = null;

        /// <summary>
        /// 人物登録プログラム終了時 (its Exited handler): the face image handed over as a temp
        /// file (-f) is no longer needed.
        /// </summary>
        public static void proceeEnd(object sender, EventArgs e)
        {
            try
            {
                File.Delete(Path.Combine(Path.GetTempPath(), "temp.bmp"));
            }
            catch (Exception ex)
            {
                Trace.WriteLine("UCFaceMatchingBase proceeEnd: " + ex.Message);
            }
        }

        /// <summary>
        /// アラーム通知 (one received alarm with the camera it came from)
        /// </summary>
        public class AlarmNoticeEventArgs : EventArgs
        {
            public AlarmNoticeEventArgs(RTAlarmDataList alarmData, Camera cameraData)
            {
                this.AlarmData = alarmData;
                this.CameraData = cameraData;
            }

            /// <summary>アラーム情報</summary>
            public RTAlarmDataList AlarmData { get; private set; }

            /// <summary>発生カメラ (null when the host does not know the camera)</summary>
            public Camera CameraData { get; private set; }
        }
    }
}
