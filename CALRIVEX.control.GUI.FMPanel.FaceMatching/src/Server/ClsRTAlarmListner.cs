using System;
using System.IO;
using System.Net;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Xml;
using System.Xml.Linq;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Server
{
    /// <summary>
    /// Receives the real-time alarms that the face-matching server pushes: an HTTP POST of one
    /// JSON object to any path of PortNum. An object with "matching_id" is an alarm delete
    /// (RTAlarmDel), one with "guid" is an alarm (RTAlarm); anything else is answered 400 and
    /// dropped.
    /// </summary>
    public class ClsRTAlarmListner
    {
        #region Types
        /// <summary>
        /// A real-time alarm: the camera, the alarm time ("yyyy/MM/dd HH:mm:ss"), the face server
        /// (unit) that raised it and the path of its matching face image on that server.
        /// </summary>
        public struct RTAlarm
        {
            public string guid;
            public string date;
            public string unit;
            public string fmPath;
        }

        /// <summary>
        /// An alarm delete: the server id and the matching id of the alarm to take off the list.
        /// </summary>
        public struct RTAlarmDel
        {
            public string svid;
            public string matching_id;
        }
        #endregion

        #region Variables
        private HttpListener _Listener;
        #endregion

        #region Properties
        /// <summary>Port the listener binds.</summary>
        public int PortNum { get; set; }

        /// <summary>Address the listener binds: every address ("+") unless set.</summary>
        public string HostName { get; set; } = "+";
        #endregion

        /// <summary>Raised on the listener thread for each alarm or alarm delete received.</summary>
        public event EventHandler<RTAlarmEventArgs> RTAlarmReceived;

        #region Methods
        /// <summary>
        /// Binds PortNum and starts receiving on a background thread; throws when the port cannot
        /// be bound (e.g. it is taken).
        /// </summary>
        public void Start()
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(string.Format("http://{0}:{1}/", HostName, PortNum));
            listener.Start();
            _Listener = listener;
            Thread thread = new Thread(() => Listen(listener));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>Closes the port; the receiving thread ends.</summary>
        public void Stop()
        {
            if (_Listener != null)
            {
                _Listener.Close();
                _Listener = null;
            }
        }

        private void Listen(HttpListener listener)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    // The listener was closed.
                    return;
                }
                try
                {
                    object alarm = Parse(context.Request.InputStream);
                    context.Response.StatusCode = (alarm == null) ? 400 : 200;
                    context.Response.Close();
                    if (alarm != null && RTAlarmReceived != null)
                    {
                        RTAlarmReceived(this, new RTAlarmEventArgs(alarm));
                    }
                }
                catch (Exception)
                {
                    // A broken connection or a failing handler loses this message only.
                }
            }
        }

        /// <summary>
        /// Reads one message: an RTAlarmDel, an RTAlarm, or null when it is neither.
        /// </summary>
        private static object Parse(Stream body)
        {
            XElement json;
            try
            {
                json = XElement.Load(JsonReaderWriterFactory.CreateJsonReader(body, XmlDictionaryReaderQuotas.Max));
            }
            catch (Exception)
            {
                return null;
            }
            if ((string)json.Attribute("type") != "object")
            {
                return null;
            }
            if (json.Element("matching_id") != null)
            {
                return new RTAlarmDel { svid = Field(json, "svid"), matching_id = Field(json, "matching_id") };
            }
            if (json.Element("guid") != null)
            {
                return new RTAlarm
                {
                    guid = Field(json, "guid"),
                    date = Field(json, "date"),
                    unit = Field(json, "unit"),
                    fmPath = Field(json, "fmPath")
                };
            }
            return null;
        }

        /// <summary>A field as text (numbers too), or null when it is missing or null.</summary>
        private static string Field(XElement json, string name)
        {
            XElement field = json.Element(name);
            return (field == null || (string)field.Attribute("type") == "null") ? null : field.Value;
        }
        #endregion
    }
}
