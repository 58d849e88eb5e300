using System;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Pages;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    #region FaceDetectionSearchPage

    /// <summary>
    /// Face search page (similarity list and place/time timeline).
    /// An instance is created for each page the user opens in the client.
    /// </summary>
    [Page(typeof(FaceDetectionSearchPageDescriptor))]
    public class FaceDetectionSearchPage : Page
    {
        FaceDetectionSearchPageView mainView = new FaceDetectionSearchPageView();

        protected override void Initialize()
        {
            try
            {
                // The view is assigned before Initialize, so the page has a view even if
                // initialization fails.
                this.View = mainView;
                mainView.VideoControl += MainView_VideoControl;
                mainView.Initialize(Workspace);
            }
            catch (Exception ex)
            {
                Utilitys.ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// Live or playback of a camera asked for by the view (camera tree double-click, "play this
        /// time" on a result).
        /// </summary>
        private void MainView_VideoControl(object sender, clsVideoControlEventArgs e)
        {
            // The host shows the video in its own tiles.
            Workspace.ShowCamera(new Guid(e.CameraGuid),
                e.ControlType == clsVideoControlEventArgs.ControlTypes.Play ? e.PlayDateTime : null);
        }

        protected override void Deserialize(byte[] data)
        {
        }

        protected override byte[] Serialize()
        {
            return null;
        }
    }
    #endregion FaceDetectionSearchPage
}
