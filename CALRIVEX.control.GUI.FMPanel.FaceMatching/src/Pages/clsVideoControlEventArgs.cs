using System;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;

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

        /// <summary>
        /// 「この時刻を再生」: playback of the clicked face's camera from its time
        /// </summary>
        public static clsVideoControlEventArgs ForThisTime(IEngine sdk, TimelineIconContextMenuEventArgs e)
        {
            // The GUID string is left-padded with '0' to 32 characters so a shorter id still
            // parses as a bare 32-digit Guid; a string longer than 32 or with non-hex
            // characters throws and is reported by the caller.
            Guid uuid = new Guid(e.PlayGuid.PadLeft(32, '0'));
            Camera camera = (Camera)sdk.GetEntity(uuid);
            string cameraLogicalID = ((Entity)camera).LogicalId.ToString();
            // A non-zero VIServerID means playback goes through a VI server, so the
            // logical id is swapped for the matching VI camera's id; if no camera on that
            // server matches, the entity's own logical id is kept.
            if (e.VIServerID != 0)
            {
                foreach (VIInfo.VICamera viCamera in VIInfo.GetCamerasFromCameraAddr(VIInfo.GetFaceCameraIPAddrFromGuid(uuid)))
                {
                    if (viCamera.ServerID == e.VIServerID)
                    {
                        cameraLogicalID = viCamera.ID.ToString();
                        break;
                    }
                }
            }
            return new clsVideoControlEventArgs(cameraLogicalID, e.PlayDateTime, ControlTypes.Play, camera.ServerEquipmentId, uuid.ToString(), camera.Item);
        }
    }
}
