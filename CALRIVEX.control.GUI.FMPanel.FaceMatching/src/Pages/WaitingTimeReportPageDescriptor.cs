/*
 * Describes the waiting-time report page to the workspace: a display name from a resource string,
 * a type GUID from CommonUtil, and a chart image from this assembly's resources.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Pages;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using System.Windows.Controls;
using System.ServiceModel;
using System.Windows.Resources;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    public class WaitingTimeReportPageDescriptor : PageDescriptor
    {
        public override String Name
        {
            get
            {
                return Properties.Resources.STR_07_038;
            }
        }

        public override Guid Type
        {
            get
            {
                // A new Guid is parsed from the string on every read, so the string must be in a
                // format the Guid constructor accepts, or it throws a FormatException.
                return new Guid(CommonUtil.GetWaitingTimeStatisticalReportGuid());
            }
        }

        public override ImageSource Icon
        {
            get
            {
                // Icon uses a component-relative URI and Thumbnail a full pack URI to the same
                // image, and each read builds a new BitmapImage.
                return new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/StackedColumn.png", UriKind.RelativeOrAbsolute));
            }
        }

        public override ImageSource Thumbnail
        {
            get
            {
                return new BitmapImage(new Uri("pack://application:,,,/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/StackedColumn.png", UriKind.RelativeOrAbsolute));
            }
        }
    }
}
