/*
 * Reads the optional data_count and page_num members of a dynamically typed response as strings,
 * giving an empty string when a member can't be read.
 */
#region namespace
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
//連線功能
using System.ServiceModel;
using System.Net.NetworkInformation;
using System.Runtime;
using System.ServiceModel.Channels;
using CALRIVEX.control.GUI.FMPanel.Genetec;

#endregion
namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCRTAlarmPanel.xaml 的互動邏輯
    /// </summary>
    public partial class UCRTAlarmPanel : ucDateTimeContain
    {
        private string IsDataCountExist(dynamic data)
        {
            string strTemp = "";
            try
            {
                // A missing member or a value not convertible to string throws at run time, and
                // the catch maps either case to an empty result.
                strTemp = data.data_count;
            }
            catch (Exception e)
            {
                strTemp = "";
            }

            return strTemp;
        }

        private string IsPageNumExist(dynamic data)
        {
            string strTemp = "";
            try
            {
                // Callers can't tell an absent page_num from an empty one.
                strTemp = data.page_num;
            }
            catch (Exception e)
            {
                strTemp = "";
            }

            return strTemp;
        }
    }
}
