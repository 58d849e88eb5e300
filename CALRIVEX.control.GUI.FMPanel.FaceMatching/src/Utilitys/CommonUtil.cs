/*
 * Fetches the area list from a server by posting a JSON body holding a check key to the area-info
 * interface at the given address and port. When the first response status equals the OK constant,
 * it builds one Area per entry in sect_result_area, then attaches each camera GUID in
 * sect_result_linked_camera to the area whose LogicalId matches its linked area id. Any exception
 * empties the list, so callers get an empty list rather than a partial one.
 */
using System;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;

using System.Collections.Generic;
using Codeplex.Data;
using System.Linq;


namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    public static partial class CommonUtil
    {
        ///<summary>
        /// Get area list.
        ///</summary>
        public static List<Entity> GetAreaList(string ipAddr, string port)
        {
            List<Entity> areaInfo = new List<Entity>();
            try {
                // Get area information from FaceMatching sever.
                JsonUtil jsonUtil = new JsonUtil();
                InterfaceHeader header = new InterfaceHeader();

                ParameterInfo.FixInitialize();

                dynamic json = new DynamicJson();
                json.check_key = JsonUtil.GetCheckKey();
                string jsonString = json.ToString();

                string res = jsonUtil.PostJson(GetInterfaceUrl(ParameterInfo.KEY2_GET_AREA_INFO, ipAddr, port), jsonString, header, false);

                if (FaceMatchingConst.RES_OK == header.XStatus[0])
                {
                    dynamic drs = jsonUtil.JsonToDynamicData(res);
                    foreach (var sri in drs.sect_result_area)
                    {
                        Area item = new Area();

                        item.Name = sri.area_name.ToString();
                        // Ids may arrive as either a JSON string or a number, so strings are
                        // parsed and numbers cast; a non-numeric string throws and empties the
                        // whole result.
                        item.LogicalId = (int)(sri.area_id is string ? int.Parse(sri.area_id) : sri.area_id);
                        var val = sri.detect_status is string ? int.Parse(sri.detect_status) : (int)sri.detect_status;
                        // A detect_status of 0 sets only UnregFlag, 1 sets only RegFlag, and 2
                        // sets both; any other value leaves both false.
                        item.UnregFlag = (val == 0 || val == 2);
                        item.RegFlag = (val == 1 || val == 2);
                        areaInfo.Add(item);
                    }
                    foreach (var slc in drs.sect_result_linked_camera)
                    {
                        // The camera is added as a child of the area whose LogicalId equals slc's linked_area_id.
                        var linked_area_id = slc.linked_area_id is string ? int.Parse(slc.linked_area_id) : (int)slc.linked_area_id;
                        Guid guid = new Guid(slc.guid);
                        // Find returns the first area with that id, so with duplicate area ids
                        // only the first one receives the camera.
                        Entity temp = areaInfo.Find(a => (a.LogicalId == linked_area_id));
                        if (null != temp)
                        {
                            temp.HierarchicalChildren.Add(guid);
                        }
                        else
                        {
                            // A camera whose linked area id matches no area is logged and skipped,
                            // and the loop continues.
                            Log("CommonUtil", Level.Error, "GetAreaInfo() no match AreaID[" + linked_area_id + "]");
                        }
                    }
                }
                else
                {
                    // On a non-OK status no areas are added, and the list is returned empty.
                    Log("CommonUtil", Level.Error, "GetAreaInfo() no response [" + header.XStatus[0].ToString() + "]");
                }
            }
            catch (Exception e)
            {
                Log("CommonUtil", Level.Error, e.ToString());
                // Clearing discards any areas added before the failure.
                areaInfo.Clear();
            }

            return areaInfo;
        }
     
    }
}
