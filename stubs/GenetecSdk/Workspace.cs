// Stands in for the host's SDK (the host program is not part of this project): the client
// workspace, its modules, page extensions and pages. The host stand-in creates the Workspace,
// loads the modules and opens the registered pages through CustomPageExtension.CreatePage.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Extensions;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Pages;

namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace
{
    /// <summary>
    /// The client application's workspace, handed to modules and pages.
    /// </summary>
    public class Workspace
    {
        public Workspace(IEngine sdk, ApplicationType applicationType)
        {
            Sdk = sdk;
            ApplicationType = applicationType;
            RootExtension = new RootExtension();
        }

        /// <summary>The engine.</summary>
        public IEngine Sdk { get; private set; }

        /// <summary>The application the workspace runs in.</summary>
        public ApplicationType ApplicationType { get; private set; }

        /// <summary>The root of the page extensions.</summary>
        public RootExtension RootExtension { get; private set; }

        /// <summary>
        /// Hands a camera to the host's video tiles, live (no time) or played back from the time.
        /// The stand-in plays nothing: it only traces the request.
        /// </summary>
        public void ShowCamera(Guid camera, DateTime? playbackTime)
        {
            System.Diagnostics.Trace.WriteLine(string.Format("ShowCamera {0} {1}", camera, playbackTime.HasValue ? playbackTime.Value.ToString("s") : "live"));
        }
    }
}

namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Modules
{
    /// <summary>
    /// A client module: the host sets Workspace, then calls Load (and Unload when it closes).
    /// </summary>
    public abstract class Module
    {
        /// <summary>The workspace; set by the host before Load.</summary>
        public Workspace Workspace { get; set; }

        /// <summary>Registers the module's extensions.</summary>
        public abstract void Load();

        /// <summary>Unregisters the module's extensions.</summary>
        public abstract void Unload();
    }
}

namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Extensions
{
    /// <summary>
    /// An extension of the workspace's page tree.
    /// </summary>
    public interface IPageExtension
    {
    }

    /// <summary>
    /// The registered page extensions.
    /// </summary>
    public class RootExtension
    {
        private readonly List<IPageExtension> m_extensions = new List<IPageExtension>();

        /// <summary>The registered extensions, in registration order.</summary>
        public IReadOnlyList<IPageExtension> Extensions
        {
            get { return m_extensions.AsReadOnly(); }
        }

        /// <summary>Registers an extension (once).</summary>
        public void Register(IPageExtension extension)
        {
            if (!m_extensions.Contains(extension))
            {
                m_extensions.Add(extension);
            }
        }

        /// <summary>Unregisters an extension.</summary>
        public void Unregister(IPageExtension extension)
        {
            m_extensions.Remove(extension);
        }
    }

    /// <summary>
    /// A group (category) of pages.
    /// </summary>
    public class PageGroupExtension : IPageExtension
    {
        public PageGroupExtension(Guid id, Guid parentId, string name, BitmapImage icon, int priority)
        {
            Id = id;
            ParentId = parentId;
            Name = name;
            Icon = icon;
            Priority = priority;
        }

        public Guid Id { get; private set; }
        public Guid ParentId { get; private set; }
        public string Name { get; private set; }
        public BitmapImage Icon { get; private set; }
        public int Priority { get; private set; }

        /// <summary>The workspace given to Initialize.</summary>
        public Workspace Workspace { get; private set; }

        /// <summary>Binds the extension to a workspace.</summary>
        public void Initialize(Workspace workspace)
        {
            Workspace = workspace;
        }
    }

    /// <summary>
    /// A page type the user can open.
    /// </summary>
    public class CustomPageExtension : IPageExtension
    {
        public CustomPageExtension(Type pageType)
        {
            PageType = pageType;
        }

        /// <summary>The Page subclass, marked with [Page].</summary>
        public Type PageType { get; private set; }

        /// <summary>The workspace given to Initialize.</summary>
        public Workspace Workspace { get; private set; }

        /// <summary>Binds the extension to a workspace.</summary>
        public void Initialize(Workspace workspace)
        {
            Workspace = workspace;
        }

        /// <summary>
        /// Host hook: opens a new instance of the page as the host does when a user opens it
        /// (creates it, sets its Workspace, initializes it and restores empty saved content).
        /// </summary>
        public Page CreatePage()
        {
            Page page = (Page)Activator.CreateInstance(PageType);
            page.Open(Workspace);
            return page;
        }

        /// <summary>
        /// Host hook: creates the page's descriptor, named by the [Page] attribute of PageType.
        /// </summary>
        public PageDescriptor CreateDescriptor()
        {
            PageAttribute attribute = (PageAttribute)Attribute.GetCustomAttribute(PageType, typeof(PageAttribute));
            return (PageDescriptor)Activator.CreateInstance(attribute.DescriptorType);
        }
    }
}

namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Pages
{
    /// <summary>
    /// A page the user opens in the client; its content is the WPF element in View.
    /// </summary>
    public abstract class Page
    {
        /// <summary>The page's content.</summary>
        public UIElement View { get; protected set; }

        /// <summary>The workspace; set before Initialize runs.</summary>
        public Workspace Workspace { get; private set; }

        /// <summary>Builds the page's content.</summary>
        protected abstract void Initialize();

        /// <summary>Returns the page's content to save, or null.</summary>
        protected virtual byte[] Serialize()
        {
            return null;
        }

        /// <summary>Restores saved content (an empty array when there is none).</summary>
        protected virtual void Deserialize(byte[] data)
        {
        }

        internal void Open(Workspace workspace)
        {
            Workspace = workspace;
            Initialize();
            Deserialize(new byte[0]);
        }
    }

    /// <summary>
    /// Describes a page type.
    /// </summary>
    public abstract class PageDescriptor
    {
        /// <summary>The page's name.</summary>
        public abstract string Name { get; }

        /// <summary>The page type's unique id.</summary>
        public abstract Guid Type { get; }

        /// <summary>The id of the page group the page belongs to.</summary>
        public virtual Guid CategoryId
        {
            get { return Guid.Empty; }
        }

        /// <summary>The page's icon.</summary>
        public virtual ImageSource Icon
        {
            get { return null; }
        }

        /// <summary>The page's thumbnail.</summary>
        public virtual ImageSource Thumbnail
        {
            get { return null; }
        }
    }

    /// <summary>
    /// Names the descriptor of a page type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PageAttribute : Attribute
    {
        public PageAttribute(Type descriptorType)
        {
            DescriptorType = descriptorType;
        }

        /// <summary>The PageDescriptor subclass.</summary>
        public Type DescriptorType { get; private set; }
    }
}
