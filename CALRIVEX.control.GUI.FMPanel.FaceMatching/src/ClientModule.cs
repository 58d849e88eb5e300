/*
 * Loads the face-matching role configuration from the SDK, then builds a page group and five
 * custom pages. Each one is initialized with the workspace and kept in a list. Every listed
 * extension is then registered under the workspace root. Administrator workspaces also get a
 * configuration page, but it is not kept in the list, so Unload does not touch it. Unload
 * unregisters the listed extensions and empties the list.
 */
using System;
using System.Collections.Generic;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Extensions;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Modules;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages.Configuration;
using CALRIVEX.control.GUI.FMPanel.FaceMatching;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching
{
    /// <summary>
    /// Client module to handle the reporting page.
    /// </summary>
    public sealed class ClientModule : Module
    {
        /// <summary>
        /// Id given to the page group built in Load.
        /// </summary>
        public static readonly Guid CustomCategoryId = new Guid("{0888c9a2-9d4e-4e13-ae77-eb558a7c4f94}");
        /// <summary>
        /// Never assigned, so the page group is created with a null icon.
        /// </summary>
        private static readonly System.Windows.Media.Imaging.BitmapImage CustomCategoryIcon = null;
        /// <summary>
        /// Holds the exact instances registered in Load, so that Unload can unregister the same
        /// objects.
        /// </summary>
        private readonly List<IPageExtension> m_extensions = new List<IPageExtension>();
        public override void Load()
        {
            // The pages share the face servers and categories of the face-matching role.
            XmlConfig.LoadRoleConfiguration(Workspace.Sdk);

            // The group is added to the list first, so it is registered before any of the pages
            // that follow.
            PageGroupExtension group = new PageGroupExtension(CustomCategoryId, Guid.Empty,
                    "Face Matching System", CustomCategoryIcon, 1500);
            group.Initialize(Workspace);
            m_extensions.Add(group);


            // Each page extension is built from its page type and initialized with the workspace
            // before it is listed. Registration happens later, in the loop below.
            CustomPageExtension extensionFM = new CustomPageExtension(typeof(FaceMatchingPage));
            extensionFM.Initialize(Workspace);
            m_extensions.Add(extensionFM);


            CustomPageExtension extensionFD = new CustomPageExtension(typeof(FaceDetectionSearchPage));
            extensionFD.Initialize(Workspace);
            m_extensions.Add(extensionFD);

            CustomPageExtension extensionFaceMatchingEvtSearchPage = new CustomPageExtension(typeof(FaceMatchingEventSearchPage));
            extensionFaceMatchingEvtSearchPage.Initialize(Workspace);
            m_extensions.Add(extensionFaceMatchingEvtSearchPage);

            CustomPageExtension extensionAgeReport = new CustomPageExtension(typeof(AgeReportPage));
            extensionAgeReport.Initialize(Workspace);
            m_extensions.Add(extensionAgeReport);

            CustomPageExtension extensionWaitingTimeReport = new CustomPageExtension(typeof(WaitingTimeReportPage));
            extensionWaitingTimeReport.Initialize(Workspace);
            m_extensions.Add(extensionWaitingTimeReport);

            // Register the new extensions in the workspace hierarchy.
            foreach (IPageExtension pageExtension in m_extensions)
            {
                // Extensions are registered in list order: the group first, then the pages in the
                // order they were added.
                Workspace.RootExtension.Register(pageExtension);
            }

            // The configuration page is created only when the host is the Administrator
            // application.
            if(Workspace.ApplicationType == Genetec.Sdk.ApplicationType.Administrator)
            {
                ConfigPageFaceMatching ConfigFaceMatching  = new ConfigPageFaceMatching();
                ConfigFaceMatching.Initialize(Workspace);
            }
        }

        public override void Unload()
        {
            // Unregister all extensions from the workspace.
            foreach (IPageExtension pageExtension in m_extensions)
            {
                Workspace.RootExtension.Unregister(pageExtension);
            }

            // Emptying the list keeps a later Load from adding the extensions a second time.
            m_extensions.Clear();
        }
    }
}
