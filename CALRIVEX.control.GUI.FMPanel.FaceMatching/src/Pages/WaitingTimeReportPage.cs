/*
 * Provides a workspace page, described by WaitingTimeReportPageDescriptor, whose content is a
 * single WaitingTimeReportPageView created together with the page.
 */
using System;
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
    [Page(typeof(WaitingTimeReportPageDescriptor))]
    public class WaitingTimeReportPage : Genetec.Sdk.Workspace.Pages.Page
    {
        WaitingTimeReportPageView mainView = new WaitingTimeReportPageView();

        /*--------------------------------------------------------------------
         * Method
         *-------------------------------------------------------------------*/
        protected override void Initialize()
        {
            try
            {
                // The view is attached before it is initialized with the workspace, and an
                // exception from either step goes to ExceptionAfterProc.AfterProc instead of
                // leaving Initialize.
                View = mainView;
                mainView.Initialize(Workspace);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }
        /// <summary>
        /// The page keeps no state between sessions: Deserialize ignores its data and Serialize
        /// returns null.
        /// </summary>
        protected override void Deserialize(byte[] data)
        {
        }

        protected override byte[] Serialize()
        {
            return null;
        }
    }
}
