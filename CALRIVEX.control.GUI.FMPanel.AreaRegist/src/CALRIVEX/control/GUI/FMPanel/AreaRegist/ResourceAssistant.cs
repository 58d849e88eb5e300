/*
 * Reads brushes from the application-wide resources, picking a folder icon by state number, and
 * returns fixed font sizes.
 */
#pragma warning disable CS1591

namespace CALRIVEX.control.GUI.FMPanel.AreaRegist
{
    using System.Windows.Media;

    public static class ResourceAssistant
    {
        public static object GetResources(string name)
        {
            object retValue = null;
            // When the key is not in Application.Current.Resources, the method returns null.
            if (System.Windows.Application.Current.Resources.Contains(name))
            {
                retValue = System.Windows.Application.Current.Resources[name];
            }

            return retValue;
        }

        public static Brush GetFolderIcon(int type)
        {
            Brush ret = null;
            // 0 is folder, 1 selected, 2 open, 3 open and selected; any other number, a missing
            // key or a resource that is not a Brush gives null.
            switch (type)
            {
                case 0:
                    ret = GetResources("ICON_TYPE_FOLDER") as Brush;
                    break;
                case 1:
                    ret = GetResources("ICON_TYPE_FOLDER_SELECTED") as Brush;
                    break;
                case 2:
                    ret = GetResources("ICON_TYPE_FOLDER_OPEN") as Brush;
                    break;
                case 3:
                    ret = GetResources("ICON_TYPE_FOLDER_OPEN_SELECTED") as Brush;
                    break;
            }

            return ret;
        }

        public static double GetLargeFontSize()
        {
            return 16.0;
        }

        public static double GetMiddleFontSize()
        {
            return 14.666;
        }

        public static double GetSmallFontSize()
        {
            return 12.0;
        }
    }
}
