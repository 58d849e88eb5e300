using System;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Extensions;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Pages;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages.Configuration
{
    /// <summary>
    /// The configuration tool's page of the face-matching role: its face servers and categories.
    /// </summary>
    [Page(typeof(ConfigPageFaceMatchingDescriptor))]
    public class ConfigPageFaceMatching : Page
    {
        /// <summary>
        /// Called by ClientModule in the administrator application only. The module keeps no
        /// reference to this instance, so the page type is registered with the workspace here;
        /// the host opens its own instance of it like the other custom pages.
        /// </summary>
        public void Initialize(Workspace workspace)
        {
            CustomPageExtension extension = new CustomPageExtension(typeof(ConfigPageFaceMatching));
            extension.Initialize(workspace);
            workspace.RootExtension.Register(extension);
        }

        /// <summary>
        /// Initializes this page content.
        /// </summary>
        protected override void Initialize()
        {
            ConfigPageFaceMatchingView view = new ConfigPageFaceMatchingView();
            View = view;
            view.Initialize(Workspace);
        }
    }

    /// <summary>
    /// This class describes the configuration page.
    /// </summary>
    public class ConfigPageFaceMatchingDescriptor : PageDescriptor
    {
        /// <summary>
        /// The globally unique identifier of the page.
        /// </summary>
        private static readonly Guid PageId = new Guid("{6f0d3c2a-8b1e-4c57-9a64-2d7e5b90c1f3}");

        /// <summary>
        /// Gets the page name.
        /// </summary>
        public override string Name
        {
            get
            {
                return "Face Matching Configuration";
            }
        }

        /// <summary>
        /// Gets the datasource type of the page.
        /// </summary>
        public override Guid Type
        {
            get
            {
                return PageId;
            }
        }
    }
}
