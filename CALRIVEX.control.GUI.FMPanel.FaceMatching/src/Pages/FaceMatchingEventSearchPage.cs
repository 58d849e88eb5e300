using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Pages;
namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
	#region FaceMatchingCustomPage

	/// <summary>
	/// Custom page.
	/// An "Instance" of this class will be instanciated with each "New instance" of the same page creation in the client.
	/// </summary>
	[Page(typeof(FaceMatchingEventSearchPageDescriptor))]
	public class FaceMatchingEventSearchPage : Page
	{
		FaceMatchingEventSearchPageView mainView = new FaceMatchingEventSearchPageView();

		/// <summary>
		/// Nothing is restored, which matches Serialize returning null: each page instance starts
		/// from its default state.
		/// </summary>
		protected override void Deserialize(byte[] data)
		{
		}

		protected override void Initialize()
		{
            try
            {
                // The view is assigned before Initialize, so the page has a view even if
                // initialization fails. Any exception is handed to the shared handler, not to the
                // client.
                this.View = mainView;
                mainView.VideoControl += new VideoControlEventHandler(MainView_VideoControl);
                mainView.Initialize(Workspace);
            }
            catch (Exception ex)
            {
                Utilitys.ExceptionAfterProc.AfterProc(ex);
            }
        }

        /// <summary>
        /// Playback of a camera asked for by the view ("play this time" on an alarm row or a
        /// timeline icon).
        /// </summary>
        private void MainView_VideoControl(object sender, clsVideoControlEventArgs e)
        {
            // The host shows the video in its own tiles.
            Workspace.ShowCamera(new Guid(e.CameraGuid),
                e.ControlType == clsVideoControlEventArgs.ControlTypes.Play ? e.PlayDateTime : null);
        }

		protected override byte[] Serialize()
		{
            return null;
        }
    }
	#endregion FaceMatchingCustomPage

	#region FaceMatchingCustomPageDescriptor

	/// <summary>
	/// Custom page descriptor.
	/// There will be only 1 "instance" of this class define the page created in the client.
	/// </summary>
	public class FaceMatchingEventSearchPageDescriptor: PageDescriptor
	{
		/// <summary>
		/// Name of the custom page
		/// </summary>
		public override string Name { get { return Properties.Resources.STR_05_001; } }

		/// <summary>
		/// Unique ID's that differentiate this page type from other page types
        /// </summary>
        public override Guid Type
        {
            get
            {
                // Built anew on each get, from the shared string in CommonUtil; if that string is
                // not a valid GUID, the Guid constructor throws.
                return new Guid(Utilitys.CommonUtil.GetFaceMatchingEventSearchGuid());
            }
        }

        /// <summary>
        /// Icon Image associated with the custom page in the Client
        /// </summary>
        public override ImageSource Icon
		{
			get
			{
				// The relative form resolves against the application. The thumbnail below uses the
				// absolute pack form for the same resource, and each get makes a new BitmapImage.
				return new BitmapImage(new Uri("/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/hdr_vmd.png", UriKind.RelativeOrAbsolute));
			}
		}

		/// <summary>
		/// Thumbnail images associated with the custom page in the Client
		/// </summary>
		public override ImageSource Thumbnail
		{
			get
			{
				return new BitmapImage(new Uri("pack://application:,,,/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/hdr_vmd.png", UriKind.RelativeOrAbsolute));
			}
		}
	}
	#endregion FaceMatchingCustomPageDescriptor
}
