/*
 * Describes the age/gender report page to the workspace: its name from the resources, a fixed type
 * GUID, and an icon and thumbnail from the same PNG in this assembly. Each getter builds a new
 * Guid or BitmapImage on every read, and no value is cached.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Pages;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    public class AgeReportPageDescriptor : PageDescriptor
    {
        /// <summary>
        /// Page type of the age/gender report page.
        /// </summary>
        private const string AGE_STATISTICAL_REPORT_GUID = "{c66a3b89-8c35-4de4-93d3-e984b15d0027}";

        public override String Name
        {
            get
            {
                return Properties.Resources.STR_07_001;
            }
        }

        public override Guid Type
        {
            get
            {
                return new Guid(AGE_STATISTICAL_REPORT_GUID);
            }
        }

        public override ImageSource Icon
        {
            get
            {
                return new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/StackedColumn.png", UriKind.RelativeOrAbsolute));
            }
        }

        public override ImageSource Thumbnail
        {
            get
            {
                // The icon uses an assembly-relative URI, while the thumbnail uses the full pack
                // URI. Both resolve to the same StackedColumn.png resource.
                return new BitmapImage(new Uri("pack://application:,,,/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/StackedColumn.png", UriKind.RelativeOrAbsolute));
            }
        }
    }
}
