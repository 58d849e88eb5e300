using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Pages;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// Describes the face search page; there is one instance for the page type.
    /// </summary>
    public class FaceDetectionSearchPageDescriptor : PageDescriptor
    {
        /// <summary>
        /// The globally unique identifier of the page.
        /// </summary>
        private static readonly Guid PageId = new Guid("{5d0c5b8e-2f6a-4c1e-9b7d-3e8a1f4c6b21}");

        public override string Name
        {
            get { return Properties.Resources.STR_01_001; }
        }

        public override Guid Type
        {
            get { return PageId; }
        }

        /// <summary>
        /// The page is listed under the client module's page group.
        /// </summary>
        public override Guid CategoryId
        {
            get { return ClientModule.CustomCategoryId; }
        }

        public override ImageSource Icon
        {
            get
            {
                return new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/hdr_search.png", UriKind.RelativeOrAbsolute));
            }
        }

        public override ImageSource Thumbnail
        {
            get
            {
                return new BitmapImage(new Uri("pack://application:,,,/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/hdr_search.png", UriKind.RelativeOrAbsolute));
            }
        }
    }
}
