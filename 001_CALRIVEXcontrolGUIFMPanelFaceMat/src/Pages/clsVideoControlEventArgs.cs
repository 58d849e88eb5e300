using System;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// 映像再生の依頼 (raised through VideoControl to hand playback to the host)
    /// </summary>
    public class clsVideoControlEventArgs : EventArgs
    {
        /// <summary>
        /// 再生の種類
        /// </summary>
        public enum ControlTypes
        {
            /// <summary>ライブ</summary>
            Live,
            /// <summary>録画再生</summary>
            Play
        }

        /// <summary>カメラの論理ID</summary>
        public string CameraLogicalId { get; private set; }
        /// <summary>再生日時(ローカル); null for live</summary>
        public DateTime? PlayDateTime { get; private set; }
        /// <summary>再生の種類</summary>
        public ControlTypes ControlType { get; private set; }
        /// <summary>カメラの録画サーバ機器ID</summary>
        public string ServerEquipmentId { get; private set; }
        /// <summary>カメラのGUID</summary>
        public string CameraGuid { get; private set; }
        /// <summary>ホストのカメラ項目</summary>
        public object Item { get; private set; }

        public clsVideoControlEventArgs(string cameraLogicalId, DateTime? playDateTime, ControlTypes controlType,
                                        string serverEquipmentId, string cameraGuid, object item)
        {
            this.CameraLogicalId = cameraLogicalId;
            this.PlayDateTime = playDateTime;
            this.ControlType = controlType;
            this.ServerEquipmentId = serverEquipmentId;
            this.CameraGuid = cameraGuid;
            this.Item = item;
        }
    }
}
