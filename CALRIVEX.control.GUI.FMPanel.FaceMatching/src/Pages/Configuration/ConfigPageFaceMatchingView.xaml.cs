using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Queries;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages.Configuration
{
    /// <summary>
    /// ConfigPageFaceMatchingView.xaml の相互作用ロジック
    /// Lists the face servers and categories of the face-matching role's configuration
    /// (FaceMatchingConfigV4Xml in Role.SpecificConfiguration) and opens their edit windows.
    /// </summary>
    public partial class ConfigPageFaceMatchingView : UserControl
    {
        /// <summary>
        /// カテゴリIDの上限: categories get IDs 1 to this, and the synchronisation deletes every
        /// unused ID of the range on the face servers.
        /// </summary>
        private const int MAX_CATEGORY_ID = 16;

        private Workspace m_workspace;
        private Role m_roleEntity;

        /// <summary>
        /// 顔照合サーバーの設定一覧 (key: ServerID). The edit windows change it in place.
        /// </summary>
        private SortedList<int, FaceMatchingConfigDetailV4> m_sortList = new SortedList<int, FaceMatchingConfigDetailV4>();

        /// <summary>
        /// カテゴリ一覧 (key: CateID). The edit windows change it in place.
        /// </summary>
        private SortedList<int, FaceCategoryDetail> m_sortCateList = new SortedList<int, FaceCategoryDetail>();

        public ConfigPageFaceMatchingView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Reads the role's configuration into the lists.
        /// </summary>
        public void Initialize(Workspace workspace)
        {
            m_workspace = workspace;
            this.LoadConfiguration();
        }

        /// <summary>
        /// The role of the face-matching plug-in, or null when the host has none.
        /// </summary>
        private Role FindRole()
        {
            EntityConfigurationQuery eQuery = m_workspace.Sdk.ReportManager.CreateReportQuery(ReportType.Configuration) as EntityConfigurationQuery;
            eQuery.EntityTypes.Add(EntityType.Role);

            QueryCompletedEventArgs eArgs = eQuery.Query();
            if (eArgs.Success)
            {
                foreach (DataRow r in eArgs.Data.Rows)
                {
                    Role role = m_workspace.Sdk.GetEntity((Guid)r[0]) as Role;
                    if (role != null && role.SubType == FaceMatchingPluginDescriptor.PluginIdentifier)
                    {
                        return role;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 設定読込: fills both lists from the role's configuration and shows them.
        /// </summary>
        private void LoadConfiguration()
        {
            m_roleEntity = this.FindRole();
            m_sortList.Clear();
            m_sortCateList.Clear();

            if (m_roleEntity != null && !string.IsNullOrEmpty(m_roleEntity.SpecificConfiguration))
            {
                try
                {
                    XmlSerializer s = new XmlSerializer(typeof(FaceMatchingConfigV4Xml));
                    using (TextReader r = new StringReader(m_roleEntity.SpecificConfiguration))
                    {
                        FaceMatchingConfigV4Xml config = (FaceMatchingConfigV4Xml)s.Deserialize(r);
                        foreach (FaceMatchingConfigDetailV4 server in config.FaceMatchingConfigXmls)
                        {
                            m_sortList[CommonUtil.GetInt(server.ServerID)] = server;
                        }
                        foreach (FaceCategoryDetail category in config.FaceCategoryXmls)
                        {
                            m_sortCateList[CommonUtil.GetInt(category.CateID)] = category;
                        }
                    }
                }
                catch (Exception ex)
                {
                    CommonUtil.Log("ConfigPageFaceMatching", CommonUtil.Level.Error, "LoadConfiguration() " + ex.Message);
                }
            }

            // The rows follow the sorted lists, so a selected row's index is the index the edit
            // windows take.
            serverListView.ItemsSource = m_sortList.Values.ToList();
            categoryListView.ItemsSource = m_sortCateList.Values.ToList();
            addCategoryButton.IsEnabled = m_sortCateList.Count < MAX_CATEGORY_ID;
        }

        /// <summary>
        /// 設定保存: writes both lists to the role inside a transaction.
        /// </summary>
        private void SaveConfiguration()
        {
            if (m_roleEntity == null)
            {
                return;
            }
            try
            {
                FaceMatchingConfigV4Xml config = new FaceMatchingConfigV4Xml();
                config.FaceMatchingConfigXmls.AddRange(m_sortList.Values);
                config.FaceCategoryXmls.AddRange(m_sortCateList.Values);

                XmlSerializer ser = new XmlSerializer(typeof(FaceMatchingConfigV4Xml));
                using (StringWriter writer = new StringWriter())
                {
                    ser.Serialize(writer, config);
                    m_workspace.Sdk.TransactionManager.CreateTransaction();
                    m_roleEntity.SpecificConfiguration = writer.ToString();
                    m_workspace.Sdk.TransactionManager.CommitTransaction();
                }
            }
            catch (Exception ex)
            {
                CommonUtil.Log("ConfigPageFaceMatching", CommonUtil.Level.Error, "SaveConfiguration() " + ex.Message);
            }
        }

        /// <summary>
        /// Shows an edit window; when it has saved the role's configuration, the lists are read
        /// again and the categories are synchronised with every face server.
        /// </summary>
        private void ShowEditWindow(Window window)
        {
            string before = m_roleEntity != null ? m_roleEntity.SpecificConfiguration : null;
            window.Owner = Window.GetWindow(this);
            window.ShowDialog();

            this.LoadConfiguration();
            if (m_roleEntity != null && m_roleEntity.SpecificConfiguration != before)
            {
                CommonUtil.ExecSyncCategory(m_sortList, m_sortCateList, MAX_CATEGORY_ID);
            }
        }

        private void AddServer_Click(object sender, RoutedEventArgs e)
        {
            this.ShowEditWindow(new ConfigPageSaveWindow(m_roleEntity, m_workspace, m_sortList, -1, m_sortCateList));
        }

        private void EditServer_Click(object sender, RoutedEventArgs e)
        {
            if (serverListView.SelectedIndex >= 0)
            {
                this.ShowEditWindow(new ConfigPageSaveWindow(m_roleEntity, m_workspace, m_sortList, serverListView.SelectedIndex, m_sortCateList));
            }
        }

        private void DeleteServer_Click(object sender, RoutedEventArgs e)
        {
            if (serverListView.SelectedIndex >= 0)
            {
                m_sortList.RemoveAt(serverListView.SelectedIndex);
                this.SaveConfiguration();
                this.LoadConfiguration();
            }
        }

        private void AddCategory_Click(object sender, RoutedEventArgs e)
        {
            this.ShowEditWindow(new ConfigPageSaveCategoryWindow(m_roleEntity, m_workspace, m_sortCateList, -1, MAX_CATEGORY_ID, m_sortList));
        }

        private void EditCategory_Click(object sender, RoutedEventArgs e)
        {
            if (categoryListView.SelectedIndex >= 0)
            {
                this.ShowEditWindow(new ConfigPageSaveCategoryWindow(m_roleEntity, m_workspace, m_sortCateList, categoryListView.SelectedIndex, MAX_CATEGORY_ID, m_sortList));
            }
        }

        private void DeleteCategory_Click(object sender, RoutedEventArgs e)
        {
            if (categoryListView.SelectedIndex >= 0)
            {
                m_sortCateList.RemoveAt(categoryListView.SelectedIndex);
                this.SaveConfiguration();
                this.LoadConfiguration();
                // The deleted ID is now unused, so the synchronisation deletes it on the servers.
                CommonUtil.ExecSyncCategory(m_sortList, m_sortCateList, MAX_CATEGORY_ID);
            }
        }
    }
}
