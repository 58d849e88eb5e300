using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Pages;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// This class represents the FaceMatching page already initialized so it can be created and initialized
    /// when an instance of the page is about to shown. Use it to create the page in the code before it is shown.
    /// </summary>
    [Page(typeof(FaceMatchingPageDescriptor))]
    public class FaceMatchingPage : Page
    {
        /// <summary>
        /// The view responsible for showing this page.
        /// </summary>
        private FaceMatchingPageView m_view = new FaceMatchingPageView();

        /// <summary>
        /// Deserializes the custom page content from the specified byte array.
        /// </summary>
        /// <param name="data">The serialized data (empty array if not specified).</param>
        protected override void Deserialize(byte[] data)
        {
        }

        /// <summary>
        /// Initializes this page content.
        /// </summary>
        protected override void Initialize()
        {
            // View must be assigned before the view is initialized, so the page shows the same
            // instance that receives the workspace.
            View = m_view;
            m_view.Initialize(Workspace);
        }

        /// <summary>
        /// Serializes the custom page content.
        /// </summary>
        /// <returns>The values to serialize.</returns>
        protected override byte[] Serialize()
        {
            // Null here means the page saves no custom content. Deserialize, for its part, ignores
            // whatever data it receives.
            return null;
        }
    }
}
