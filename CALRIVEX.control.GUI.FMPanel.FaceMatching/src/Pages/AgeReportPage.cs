using System;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Pages;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// Age/gender statistics report page; registers with the workspace through its descriptor.
    /// </summary>
    [Page(typeof(AgeReportPageDescriptor))]
    public class AgeReportPage : Genetec.Sdk.Workspace.Pages.Page
    {
        AgeReportPageView mainView = new AgeReportPageView();

        protected override void Initialize()
        {
            // Errors are handed to ExceptionAfterProc instead of being thrown to the host.
            try
            {
                View = mainView;
                mainView.Initialize(Workspace);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        protected override void Deserialize(byte[] data)
        {
        }

        /// <summary>
        /// The page keeps no state to save.
        /// </summary>
        protected override byte[] Serialize()
        {
            return null;
        }
    }
}
