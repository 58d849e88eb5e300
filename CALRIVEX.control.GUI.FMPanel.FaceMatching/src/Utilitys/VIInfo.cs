using System;
using System.Collections.Generic;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// VI (video integration) servers that also record a face camera, looked up by the camera's
    /// address. The host this panel plugs into keeps no such servers, so every lookup finds none
    /// and playback goes through the camera's own entity.
    /// </summary>
    public static class VIInfo
    {
        /// <summary>VIサーバ</summary>
        public class VIServer
        {
            public int ID { get; set; }
            public string Name { get; set; }
        }

        /// <summary>VIサーバ上のカメラ</summary>
        public class VICamera
        {
            public int ID { get; set; }
            public int ServerID { get; set; }
        }

        /// <summary>顔カメラのアドレス (null: the camera is known to no VI server)</summary>
        public static string GetFaceCameraIPAddrFromGuid(Guid guid)
        {
            return null;
        }

        /// <summary>アドレスのカメラを持つVIサーバのカメラ</summary>
        public static List<VICamera> GetCamerasFromCameraAddr(string cameraAddr)
        {
            return new List<VICamera>();
        }

        /// <summary>アドレスのカメラを持つVIサーバ</summary>
        public static List<VIServer> GetServersFromCameraAddr(string cameraAddr)
        {
            return new List<VIServer>();
        }
    }
}
