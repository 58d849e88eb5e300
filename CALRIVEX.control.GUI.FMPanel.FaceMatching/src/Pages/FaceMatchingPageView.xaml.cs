/*
 * Diagnostic view that Initialize binds to a workspace, storing its SDK engine and hooking that
 * engine's log-on, log-off and entity-invalidated events to empty handlers. Its button handlers
 * run synchronous configuration queries through Sdk and append the results to m_textBox: camera
 * and unit details, or the face server address and port read from the XML configuration of an
 * online role of this plugin. A third button opens a Window1. The handlers use Sdk, so Initialize
 * must run before they are clicked, and Dispose detaches the events again.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Queries;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// Interaction logic for FaceMatchingPageView.xaml
    /// </summary>
    public partial class FaceMatchingPageView : UserControl
    {
        /// <summary>
        /// Holds only the latest Window1; each click replaces the reference.
        /// </summary>
        private Window1 newWindow;
        private IEngine Sdk { get; set; }
        private Workspace Workspace { get; set; }
        /// <summary>
        /// Set by OnButtonGetConfigClick for every server entry, so after its loop this and
        /// ServerPort hold the last entry's values.
        /// </summary>
        private String ServerIPAddress { get; set; }
        private int ServerPort { get; set; }
        /// <summary>
        /// Each call adds one more subscription to each event; nothing is hooked while Sdk is null.
        /// </summary>
        private void SubscribeSdk()
        {
            if (Sdk != null)
            {
                Sdk.LoggedOn += OnLoggedOn;
                Sdk.LoggedOff += OnLoggedOff;
                Sdk.EntityInvalidated += OnEntityInvalidated;
            }
        }
        /// <summary>
        /// Removes the same method groups that SubscribeSdk added, which delegate equality matches;
        /// one call removes one subscription.
        /// </summary>
        private void UnsubscribeSdk()
        {
            if (Sdk != null)
            {
                Sdk.LoggedOn -= OnLoggedOn;
                Sdk.LoggedOff -= OnLoggedOff;
                Sdk.EntityInvalidated -= OnEntityInvalidated;
            }
        }

        /// <summary>
        /// Empty handlers; they receive the SDK events but change no state.
        /// </summary>
        private void OnLoggedOn(object sender, LoggedOnEventArgs e)
        {
        }

        private void OnLoggedOff(object sender, LoggedOffEventArgs e)
        {
        }

        private void OnEntityInvalidated(object sender, EntityInvalidatedEventArgs e)
        {
        }

        /// <summary>
        /// Sdk must be assigned before SubscribeSdk, since that method skips everything when Sdk is
        /// null.
        /// </summary>
        public void Initialize(Workspace workspace)
        {
            if (workspace == null)
            {
                throw new ArgumentNullException("workspace");
            }

            Workspace = workspace;
            Sdk = workspace.Sdk;
            SubscribeSdk();
        }

        /// <summary>
        /// InitializeComponent loads the XAML, which creates m_textBox used by all button handlers.
        /// </summary>
        public FaceMatchingPageView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs two configuration queries one after the other, cameras first, then units. Each
        /// result row's first column is an entity Guid that GetEntity resolves. For 3 cameras the
        /// text gets "Found 3 entities" followed by three dash-separated blocks.
        /// </summary>
        private void OnButtonQueryClick(Object sender, RoutedEventArgs e)
        {
            //カメラ検索
            EntityConfigurationQuery q = Sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery;
            q.EntityTypes.Add(EntityType.Camera);

            // Query() returns only after completion, so the UI thread waits for the server.
            QueryCompletedEventArgs qe = q.Query();
            Camera unit;
            Genetec.Sdk.Entities.CustomFields.CustomFieldValueCollection item;

            if (qe.Success)
            {
                this.m_textBox.Text += String.Format("Found {0} entities\r\n", qe.Data.Rows.Count);
                foreach (System.Data.DataRow r in qe.Data.Rows)
                {
                    unit = Sdk.GetEntity((Guid)r[0]) as Camera;
                    this.m_textBox.Text += "\t-----\r\n";
                    this.m_textBox.Text += String.Format("\t EntityType: {0}\r\n", unit.EntityType.ToString());
                    this.m_textBox.Text += String.Format("\t Name: {0}\r\n", unit.Name);
                    this.m_textBox.Text += String.Format("\t Description: {0}\r\n", unit.Description);
                    this.m_textBox.Text += String.Format("\t GUID: {0}\r\n", unit.Guid);
                    this.m_textBox.Text += String.Format("\t GUID: {0}\r\n", unit.Guid);
                    item = unit.CustomFields;
                    this.m_textBox.Text += String.Format("\t CustomFiled: {0}\r\n", item.Count); 
                }
            }
            else
            {
                // No line break follows this message, so the next "Found" text continues on the
                // same line.
                this.m_textBox.Text += "The query has failed";
            }

            //ユニット検索
            EntityConfigurationQuery qs = Sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery;
            qs.EntityTypes.Add(EntityType.Unit);

            // Reuses qe, so the camera result is no longer reachable after this point.
            qe = qs.Query();
            if (qe.Success)
            {
                this.m_textBox.Text += String.Format("Found {0} entities\r\n", qe.Data.Rows.Count);
                foreach (System.Data.DataRow r in qe.Data.Rows)
                {
                    Unit unitEntity = Sdk.GetEntity((Guid)r[0]) as Unit;
                    this.m_textBox.Text += "\t-----\r\n";
                    this.m_textBox.Text += String.Format("\t EntityType: {0}\r\n", unitEntity.EntityType.ToString());
                    this.m_textBox.Text += String.Format("\t Name: {0}\r\n", unitEntity.Name);
                    this.m_textBox.Text += String.Format("\t IPAddress: {0}\r\n", unitEntity.IPAddress);
                    this.m_textBox.Text += String.Format("\t SerialNumber: {0}\r\n", unitEntity.SerialNumber);
                    this.m_textBox.Text += String.Format("\t Description: {0}\r\n", unitEntity.Description);
                    Genetec.Sdk.Entities.CustomFields.CustomFieldValueCollection unitFields = unitEntity.CustomFields;
                    this.m_textBox.Text += String.Format("\t CustomFiled: {0}\r\n", unitFields.Count); 
                }
            }
            else
            {
                this.m_textBox.Text += "The query has failed";
            }
        }

        /// <summary>
        /// Disposes of all disposable members.
        /// </summary>
        public void Dispose()
        {
            // Detaches the SDK handlers; this is all the cleanup done here.
            UnsubscribeSdk();
        }

        /// <summary>
        /// Every click creates and shows another modeless window; earlier ones stay open.
        /// </summary>
        private void OnButtonNewWindowClick(Object sender, RoutedEventArgs e)
        {
            //現在の設定状態表示用のウィンドウを表示
            this.newWindow = new Window1();
            this.newWindow.Show();
        }

        private void OnButtonGetConfigClick(Object sender, RoutedEventArgs e)
        {
            Role role = null;




            EntityConfigurationQuery eQuery = Sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery;
            eQuery.EntityTypes.Add(EntityType.Role);

            QueryCompletedEventArgs eArgs = eQuery.Query();

            if (eArgs.Success)
            {
                foreach (System.Data.DataRow r in eArgs.Data.Rows)
                {
                    Role temp = Sdk.GetEntity((Guid)r[0]) as Role;
                    // The first role whose SubType equals the plugin identifier and whose
                    // RunningState is Online wins; later matches are ignored because of the break.
                    if (temp != null && temp.SubType == FaceMatchingPluginDescriptor.PluginIdentifier
                        && temp.RunningState == Genetec.Sdk.Entities.State.Online)
                    {
                        role = temp;
                        break;
                    }

                }
            }
            else
            {
                role = null;
            }

            if (role != null)
            {
                try
                {
                    //当該Roleの特殊IF項目欄に保存されいてる仕様XMLファイルを逆シリアル化
                    XmlSerializer s = new XmlSerializer(typeof(FaceMatchingConfigV4Xml));

                    // SpecificConfiguration holds the role's configuration as an XML string, read
                    // here as text for the serializer.
                    using (TextReader r = new StringReader(role.SpecificConfiguration))
                    {
                        FaceMatchingConfigV4Xml config = (FaceMatchingConfigV4Xml)s.Deserialize(r);
                        // Every server entry overwrites ServerIPAddress and ServerPort and appends
                        // its own two lines, so all entries appear in the text box.
                        foreach (FaceMatchingConfigDetailV4 server in config.FaceMatchingConfigXmls)
                        {
                            ServerIPAddress = server.ServerIPAddress;
                            ServerPort = Utilitys.CommonUtil.GetInt(server.ServerPort);

                            //UIに取得した値を設定
                            this.m_textBox.Text += String.Format("ServerIPAddress \t: {0}\r\n", ServerIPAddress);
                            this.m_textBox.Text += String.Format("ServerPort \t: {0}\r\n", ServerPort);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception in deserializing or reading entries, such as malformed XML,
                    // appears only as its message, with no line break.
                    this.m_textBox.Text += ex.Message.ToString();
                }
            }
            else
            {
                // Reached when the query failed or no online role of this plugin was found.
                this.m_textBox.Text += "Roleの取得に失敗\r\n";
            }
        }
    }

}
