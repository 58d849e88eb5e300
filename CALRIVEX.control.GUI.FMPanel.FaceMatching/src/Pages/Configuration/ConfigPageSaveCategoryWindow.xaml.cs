/*
 * Lets the user add a new face category or edit an existing one by choosing a name and a color,
 * then writes the result back to the role's configuration. The caller hands in the category list
 * keyed by ID, the server detail list, the selected row (or -1 for a new category) and the highest
 * ID, and the constructor fills the form from the selected row. Save checks the name, picks an ID,
 * serializes servers and categories into one XML document and stores it inside a transaction. Only
 * after the commit does it update the caller's shared category list and close.
 */
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using System;
using System.Collections.Generic;

using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Xml.Serialization;
using System.Windows.Media;
using System.Drawing;
using Image = System.Windows.Controls.Image;
using System.ServiceModel;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages.Configuration
{
    /// <summary>
    /// ConfigPageSaveCategoryWindow.xaml
    /// </summary>
    public partial class ConfigPageSaveCategoryWindow : Window
    {
        private Role m_roleEntity;
        private Workspace m_workspace;
        /// <summary>
        /// Shared with the caller: Save writes the saved category into this same list after the
        /// commit, so the caller sees the change.
        /// </summary>
        private SortedList<int, FaceCategoryDetail> m_sortList = new SortedList<int, FaceCategoryDetail>();
        /// <summary>
        /// Server entries are written unchanged into the XML ahead of the categories, so saving a
        /// category keeps them in the stored configuration.
        /// </summary>
        private SortedList<int, FaceMatchingConfigDetailV4> m_sortSrvList = new SortedList<int, FaceMatchingConfigDetailV4>();
        /// <summary>
        /// Position in m_sortList.Values, not a category ID; -1 means a new category.
        /// </summary>
        private int selectedIndex = 0;
        /// <summary>
        /// Upper bound of the free-ID search in Save.
        /// </summary>
        private int maxCategoryID = 0;
		
        public ConfigPageSaveCategoryWindow()
        {
            this.InitializeComponent();
        }
        public ConfigPageSaveCategoryWindow(Role roleEntity, Workspace workspace, SortedList<int, FaceCategoryDetail> sortList, int index, int maxID, SortedList<int, FaceMatchingConfigDetailV4> sortSrvList)
        {
            this.InitializeComponent();
            this.m_roleEntity = roleEntity;
            this.m_workspace = workspace;
            this.m_sortList = sortList;
            this.selectedIndex = index;
            this.maxCategoryID = maxID;
            this.m_sortSrvList = sortSrvList;
			
            // The form is prefilled only when editing; a new category starts with the XAML
            // defaults.
            if (this.selectedIndex != -1 && this.m_sortList.Count > 0)
            {
                this.CategoryName1.Text = this.m_sortList.Values[selectedIndex].CateName;
                int intCateColor = 0;

                // Colors are stored as the decimal text of a packed ARGB int; if parsing fails the
                // value stays 0, which gives fully transparent black.
                int.TryParse(this.m_sortList.Values[selectedIndex].CateColor, out intCateColor);
                // 0xff000000 is a uint, so the int is widened to long with sign extension, and the
                // mask and shift still yield the top byte; for -65536 this gives A=255, R=255,
                // G=0, B=0.
                byte cA = (byte)((intCateColor & 0xff000000) >> 24 & 0xff);
                byte cR = (byte)((intCateColor & 0xff0000) >> 16 & 0xff);
                byte cG = (byte)((intCateColor & 0xff00) >> 8 & 0xff);
                byte cB = (byte)(intCateColor & 0xff);

                this.colorCircle.Background = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(cA, cR, cG, cB));
            }
        }
		
        private void exportButton_Click(object sender, RoutedEventArgs e)
        {
            Save();
        }
		
        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
		
        private void colorSelectButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                System.Windows.Forms.ColorDialog colorDialog = new System.Windows.Forms.ColorDialog();

                colorDialog.AllowFullOpen = true;
                // Seeds the dialog with the current circle color when the circle has a solid
                // brush.
                if (this.colorCircle.Background is System.Windows.Media.SolidColorBrush)
                {

                    System.Windows.Media.SolidColorBrush cbBgColor = (System.Windows.Media.SolidColorBrush)this.colorCircle.Background;
                    colorDialog.Color = System.Drawing.Color.FromArgb(cbBgColor.Color.A, cbBgColor.Color.R, cbBgColor.Color.G, cbBgColor.Color.B);
                    colorDialog.SolidColorOnly = false;
                }

                // Only OK changes the color, so cancelling keeps the previous brush; exceptions
                // from the dialog are caught and ignored.
                if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    System.Windows.Media.SolidColorBrush tempBrush = new System.Windows.Media.SolidColorBrush();


                    tempBrush.Color = System.Windows.Media.Color.FromArgb(colorDialog.Color.A, colorDialog.Color.R, colorDialog.Color.G, colorDialog.Color.B);
                    this.colorCircle.Background = tempBrush;

                }
            }
            catch
            { }
        }
		
        /// <summary>
        /// Returns with the window still open on an empty name or a failed save; otherwise it
        /// closes, including when there is no role entity and nothing is written.
        /// </summary>
        private void Save()
        {
            string strCateogoryName = this.CategoryName1.Text;
            // Stays empty when the circle has no solid brush.
            string strCategoryColor = string.Empty;
			
            if (this.colorCircle.Background is System.Windows.Media.SolidColorBrush)
            {
                System.Windows.Media.SolidColorBrush cbBgColor = (System.Windows.Media.SolidColorBrush)this.colorCircle.Background;

                // A<<24 reaches the sign bit when alpha is 128 or more, so opaque colors are
                // stored as negative numbers; for example A=255, R=255, G=0, B=0 sums to -16777216
                // + 16711680 = -65536, which the constructor's masking turns back into the same
                // bytes.
                int cA = cbBgColor.Color.A << 24;
                int cR = cbBgColor.Color.R << 16;
                int cG = cbBgColor.Color.G << 8;
                int cB = cbBgColor.Color.B;
                strCategoryColor = (cA + cR + cG + cB).ToString();
            }

            if (string.IsNullOrEmpty(strCateogoryName))
            {
                string strTitle = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.COM_MSG_CAPTION_INPUTERR;
                string strBtnName = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources.STR_01_045;
                CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCDialog configMessage = new CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCDialog();
                configMessage.AddMessage(strTitle, false);
                configMessage.SetBtnName(strBtnName);
                configMessage.ExcIconVisibility(Visibility.Visible);
                configMessage.ShowDialog();

                return;
            }
            if (this.m_roleEntity != null)
            {
                try
                {
                    XmlSerializer ser = new XmlSerializer(typeof(FaceMatchingConfigV4Xml));
                    using (StringWriter writer = new StringWriter())
                    {
                        // Default ID, kept when the list is empty or when maxCategoryID is zero or
                        // less.
                        int id = 1;
						
                        if (this.m_sortList.Count > 0)
                        {
                            if (this.selectedIndex == -1)
                            {
                                // Takes the lowest free ID from 1 up to maxCategoryID; for keys
                                // {1,2,4} and maxCategoryID 4 the loop stops at 3.
                                for (int i = 0; i < this.maxCategoryID; i++)
                                {
                                    id = i + 1;
									
                                    if (!this.m_sortList.ContainsKey(id))
                                    {
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                // Editing keeps the existing ID, so the indexer below replaces
                                // that entry.
                                id = this.m_sortList.Keys[this.selectedIndex];
                            }
                        }
                        FaceCategoryDetail detail = new FaceCategoryDetail();
						
                        detail.CateID = id.ToString();
                        detail.CateName = strCateogoryName;
                        detail.CateColor = strCategoryColor;
						
						
                        // The indexer adds or replaces the entry. The caller passed this list in
                        // by reference, so it is only changed once the commit below succeeds.
                        SortedList<int, FaceCategoryDetail> newSortList = new SortedList<int, FaceCategoryDetail>(this.m_sortList);
                        newSortList[id] = detail;
                        FaceMatchingConfigV4Xml v4list = new FaceMatchingConfigV4Xml();
						
                        foreach (FaceMatchingConfigDetailV4 server in this.m_sortSrvList.Values)
                        {
                            v4list.FaceMatchingConfigXmls.Add(server);
                        }
						
                        // SortedList yields its values in key order, so categories are written by
                        // ascending ID.
                        foreach (FaceCategoryDetail category in newSortList.Values)
                        {

                            v4list.FaceCategoryXmls.Add(category);
                        }
						
                        ser.Serialize(writer, v4list);
						
                        // The configuration string is assigned between create and commit so that
                        // the change is saved as one transaction.
                        this.m_workspace.Sdk.TransactionManager.CreateTransaction();
                        this.m_roleEntity.SpecificConfiguration = writer.ToString();
                        this.m_workspace.Sdk.TransactionManager.CommitTransaction();
                        // Reached only after a successful commit; an exception skips this line and
                        // leaves the caller's list unchanged.
                        this.m_sortList[id] = detail;
                    }
                }
                catch (Exception ex)
                {
                    // The window stays open so the user can try again or cancel.
                    MessageBox.Show(ex.Message);
                    return;
                }
            }
            Close();
        }
    }
}
