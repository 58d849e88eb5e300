// Stands in for the host's SDK (the host program is not part of this project): the server-side
// plug-in framework and its logger. The host stand-in creates the plug-in, calls Load and, when
// it stops, Unload.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Diagnostics.Logging;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.EventsArgs;

namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Plugin
{
    /// <summary>
    /// A plug-in run by the server in a role.
    /// </summary>
    public abstract class Plugin : IDisposable
    {
        protected Plugin()
        {
            Logger = new Logger();
        }

        /// <summary>The plug-in's logger; keeps what it is given.</summary>
        public Logger Logger { get; private set; }

        /// <summary>Host hook: the plug-in has been loaded (runs OnPluginLoaded).</summary>
        public void Load()
        {
            OnPluginLoaded();
        }

        /// <summary>Host hook: the plug-in is being unloaded (runs Dispose(true)).</summary>
        public void Unload()
        {
            Dispose(true);
        }

        /// <summary>Called once the plug-in is loaded.</summary>
        protected virtual void OnPluginLoaded()
        {
        }

        /// <summary>Called when a report query reaches the plug-in.</summary>
        protected virtual void OnQueryReceived(ReportQueryReceivedEventArgs args)
        {
        }

        /// <summary>Releases the plug-in's resources; called by Unload.</summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Releases the base's resources. It does not call Dispose(bool), because overrides of
        /// Dispose(bool) call this method.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// Describes a plug-in type.
    /// </summary>
    public abstract class PluginDescriptor
    {
        public abstract string Name { get; }
        public abstract string Description { get; }

        /// <summary>The plug-in's unique id (the SubType of its roles).</summary>
        public abstract Guid PluginGuid { get; }

        /// <summary>The configuration a new role starts with, or null.</summary>
        public virtual string SpecificDefaultConfig
        {
            get { return null; }
        }
    }

    /// <summary>
    /// Names the descriptor of a plug-in type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class PluginPropertyAttribute : Attribute
    {
        public PluginPropertyAttribute(Type descriptorType)
        {
            DescriptorType = descriptorType;
        }

        /// <summary>The PluginDescriptor subclass.</summary>
        public Type DescriptorType { get; private set; }
    }

    /// <summary>
    /// An entry of a plug-in's state (an error or warning shown for its role).
    /// </summary>
    public class PluginStateEntry
    {
        public PluginStateEntry(string context, string message)
        {
            Context = context;
            Message = message;
        }

        public string Context { get; private set; }
        public string Message { get; private set; }
        public bool IsWarning { get; set; }
        public Exception Exception { get; set; }
    }
}

namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.EventsArgs
{
    /// <summary>
    /// Data of a report query sent to a plug-in.
    /// </summary>
    public class ReportQueryReceivedEventArgs : EventArgs
    {
    }
}

namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Diagnostics.Logging
{
    /// <summary>
    /// A log entry.
    /// </summary>
    public class TraceEntry
    {
        public TraceEntry(string message, string details, Exception ex)
        {
            Message = message;
            Details = details;
            Exception = ex;
        }

        public string Message { get; private set; }
        public string Details { get; private set; }
        public Exception Exception { get; private set; }

        /// <summary>Error or Verbose (debug); set by the Logger.</summary>
        public TraceLevel Level { get; internal set; }
    }

    /// <summary>
    /// A plug-in's logger. It keeps every entry (read them through Entries).
    /// </summary>
    public class Logger
    {
        private readonly List<TraceEntry> m_entries = new List<TraceEntry>();

        /// <summary>A copy of the entries logged so far, oldest first.</summary>
        public IReadOnlyList<TraceEntry> Entries
        {
            get { lock (m_entries) { return m_entries.ToArray(); } }
        }

        public void TraceError(string message)
        {
            Add(new TraceEntry(message, null, null), TraceLevel.Error);
        }

        public void TraceError(TraceEntry entry)
        {
            Add(entry, TraceLevel.Error);
        }

        public void TraceDebug(string message)
        {
            Add(new TraceEntry(message, null, null), TraceLevel.Verbose);
        }

        private void Add(TraceEntry entry, TraceLevel level)
        {
            entry.Level = level;
            lock (m_entries)
            {
                m_entries.Add(entry);
            }
        }
    }
}
