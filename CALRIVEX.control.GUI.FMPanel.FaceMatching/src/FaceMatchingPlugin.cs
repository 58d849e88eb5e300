/*
 * Plugin that starts a real-time alarm listener on port 9090 once it is loaded, and stops that
 * listener when it is disposed. If building or starting the listener throws, SendException turns
 * the failure into a warning plugin-state entry and an error log. Error logging writes to both the
 * .NET Trace and the SDK Logger. Info logging writes to Trace only when the trace switch is
 * verbose. The nested descriptor supplies the name, description and identifier the plugin
 * attribute refers to.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Diagnostics.Logging;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.EventsArgs;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Plugin;
using Date = CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Tools.Date;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Server;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace.Concrete;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching
{
    /// <summary>
    /// Face matching plugin that listens for real-time alarms.
    /// </summary>
    [PluginProperty(typeof(FaceMatchingPluginDescriptor))]
    public class FaceMatchingPlugin : Plugin
    {
        /// <summary>
        /// Configuration is read using the plugin's runtime type, before any other member runs.
        /// </summary>
        public FaceMatchingPlugin()
        {
            ConfigUtil.GetConfig(this.GetType());
        }

        #region Constants
        /// <summary>
        /// The level of this switch is taken from the application's diagnostics configuration under
        /// the name "FaceMatchingPluginSwitch". It gates only the Trace output in LogInfo.
        /// </summary>
        private readonly TraceSwitch m_FaceMatchingPluginSwitch = new TraceSwitch("FaceMatchingPluginSwitch", "Used to activate additional traces in the FaceMatching Plugin");
        #endregion
        #region Variables
        readonly List<int> m_customEventIds = new List<int>();
        /// <summary>
        /// Stays null until Start runs, which is why Dispose checks it before calling Stop.
        /// </summary>
        private CALRIVEX.control.GUI.FMPanel.FaceMatching.Server.ClsRTAlarmListner _Listener;

        #endregion

        #region Overrides
        protected override void Dispose(bool disposing)
        {
            // The parameterless base Dispose is called whatever the value of disposing; the
            // listener is stopped so the port is free when the role is loaded again.
            if (_Listener != null)
            {
                _Listener.Stop();
            }
            base.Dispose();
        }

        /// <summary>
        /// Loading the plugin is what starts listening; nothing else in this class calls Start.
        /// </summary>
        protected override void OnPluginLoaded()
        {
            Start();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Start the listener that receives real-time alarms.
        /// </summary>
        public void Start()
        {
            try
            {

                this._Listener = new ClsRTAlarmListner();
                // The port is fixed and is set before the listener is started.
                _Listener.PortNum = 9090;
                // The handler is attached before Start, so alarms that arrive as soon as listening
                // begins are still routed to it.
                _Listener.RTAlarmReceived += new EventHandler<RTAlarmEventArgs>(OnRecieveRTAlarm);
                // If this throws, _Listener is already assigned, so Dispose will still call Stop
                // on it.
                _Listener.Start();
            }
            catch (Exception e)
            {
                //The connection failed, raise an event.
                SendException("CustomEvents", Resources.IDS_STATUS_EVENTS_ERROR_CREATE_CUSTOM, e);
            }
        }
        protected override void OnQueryReceived(ReportQueryReceivedEventArgs args)
        {
        }
        private void OnRecieveRTAlarm(object sender, RTAlarmEventArgs e)
        {

        }
        private void LogError(string message)
        {
            // Timestamps use the sortable "s" pattern in UTC.
            Trace.TraceError(string.Format("{0} - FaceMatching Plugin - {1}",
                                             DateTime.UtcNow.ToString("s"), message));
            Logger.TraceError(message);
        }

        private void LogError(string message, string details, Exception ex)
        {
            // The exception is formatted into the Trace line through its string form. The Logger
            // receives the exception object inside a TraceEntry.
            Trace.TraceError(string.Format("{0} - FaceMatching Plugin - {1} - {2} - {3}",
                                      DateTime.UtcNow.ToString("s"), message, details, ex));
            Logger.TraceError(new TraceEntry(message, details, ex));
        }
        private void LogInfo(string message)
        {
            // Trace output appears only at Verbose level, but Logger.TraceDebug runs on every
            // call.
            Trace.WriteLineIf(m_FaceMatchingPluginSwitch.TraceVerbose, string.Format("{0} - FaceMatching Plugin - {1}",
                       DateTime.UtcNow.ToString("s"), message));
            Logger.TraceDebug(message);
        }
        private void SendException(string context, string message, Exception ex)
        {
            // The failure is flagged as a warning rather than an error, with the exception
            // attached.
            PluginStateEntry entry = new PluginStateEntry(context, message)
            {
                IsWarning = true,
                Exception = ex
            };

            ModifyPluginState(entry);
            // The context is passed as the log message and the user-facing message as its details.
            LogError(context, message, ex);
        }
        private void ModifyPluginState(PluginStateEntry pluginStateEntry2)
        {

        }

        #endregion
    }

    /// <summary>
    /// Referenced by the PluginProperty attribute on FaceMatchingPlugin.
    /// </summary>
    public class FaceMatchingPluginDescriptor : PluginDescriptor
    {
        public static readonly Guid PluginIdentifier = new Guid("{050C3EB5-D075-4BD3-8172-66D8BB82680B}");

        public override string Name
        {
            get { return "Lorvolin Face Matching Plugin"; }
        }

        public override string Description
        {
            get { return "Plugin to test Plugin architecture framework"; }
        }

        public override Guid PluginGuid
        {
            get
            {
                // Returns the same static identifier that other code can read directly.
                return PluginIdentifier;
            }
        }

        public override string SpecificDefaultConfig
        {
            get
            {
                // The plugin supplies no default configuration.
                return null;
            }
        }
    }
}
