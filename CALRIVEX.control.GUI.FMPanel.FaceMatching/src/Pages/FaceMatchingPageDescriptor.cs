using System;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Pages;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// This class describes the 'FaceMatching' page.
    /// </summary>
    public class FaceMatchingPageDescriptor : PageDescriptor
    {
        /// <summary>
        /// The globally unique identifier of the page.
        /// </summary>
        private static readonly Guid PageId = new Guid("{736872b0-3a8f-4aa5-b34e-86894dc7c46e}");
        /// <summary>
        /// Gets the page category id.
        /// </summary>
        public override Guid CategoryId
        {
            get
            {
                // The page is grouped under the client module's custom category, so it appears
                // alongside that module's other pages.
                return ClientModule.CustomCategoryId;
            }
        }

        /// <summary>
        /// Gets the page name.
        /// </summary>
        public override string Name
        {
            get
            {
                return "Face Matching";
            }
        }

        /// <summary>
        /// Gets the datasource type of the page.
        /// </summary>
        public override Guid Type
        {
            get
            {
                // The page type is its fixed PageId, and this is the identity the Page attribute
                // on FaceMatchingPage ties to. If this value changes, the page becomes a different
                // page type.
                return PageId;
            }
        }
    }
}
