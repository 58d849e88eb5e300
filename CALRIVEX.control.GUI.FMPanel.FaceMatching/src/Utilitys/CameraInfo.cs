/*
 * Posts an auth-only JSON request to the server's camera-info endpoint and maps each returned
 * camera GUID to its server id. It also reports the interface version taken from the response
 * header.
 */
using System;
using System.Collections.Generic;
using CALRIVEX.control.GUI.FMPanel.FaceMatching;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
  public static partial class CameraInfo
  {
    /// <summary>
    /// Returns true only when the header status is OK and the body is non-empty. Any exception is
    /// rethrown wrapped in FaceMatchingException.
    /// </summary>
    public static bool GetCameraInfo(string svIp, string port, out Dictionary<Guid, int> cameraInfo, out int ifVer)
    {
      var ret = false;

      try
      {
        cameraInfo = new Dictionary<Guid, int>();
        ifVer = 0;

        var jsonutil = new JsonUtil();

        // create post header
        InterfaceHeader header = new InterfaceHeader();

        // secure token of Center Server
        string contents = jsonutil.CreateJsonOnlyAuth();

        // create post header,contents and send PS
        var res = jsonutil.PostJson(GetServerAddress(svIp, port) + XmlConfig.GetXmlConfigInfo(XmlConfig.IFURL_CAMERAINFO), contents, header, false);

        // Falls back to GetFMVer2_00 when no version header came back. This runs before the status
        // check, so a failed call still reports a version.
        ifVer = header.XIFVersion != null ? CommonUtil.GetFMVerFromVerString(header.XIFVersion[0]) : CommonUtil.GetFMVer2_00();

        if (FaceMatchingConst.RES_OK != header.XStatus[0])
        {
          // The status check failed, so the dictionary stays empty.
          return false;
        }

        if (!string.IsNullOrEmpty(res))
        {
          dynamic resObject = Codeplex.Data.DynamicJson.Parse(res);

          foreach (var record in resObject.sect_result)
          {
            // For duplicate GUIDs, the first svr_id seen is kept.
            if (!cameraInfo.ContainsKey(new Guid(record.guid.ToString())))
            {
              cameraInfo.Add(new Guid(record.guid.ToString()), int.Parse(record.svr_id));
            }
          }

          ret = true;
        }
      }
      catch (Exception exp)
      {
        throw new FaceMatchingException(exp);
      }

      return ret;
    }
  }
}
