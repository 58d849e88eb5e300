/*
 * A WPF user control that shows registered person entries in a grid list view, built on
 * ucDateTimeContain. The constructor loads the XAML and, outside design mode, calls LoadPerson
 * with null and 0. Initialize must then be given the engine, which decides whether the Area header
 * and column stay visible. Page size depends on an FM version check, and exceptions raised during
 * construction or initialization are handed to ExceptionAfterProc instead of propagating.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Query;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    public partial class UCRegistFaceSelectList : ucDateTimeContain
    {
        /// <summary>
        /// 获取总count数
        /// </summary>
        
        private int _TotalItemCount;

        /// <summary>
        /// itemTable的内容大小
        /// </summary>
        public IEnumerable<RefferPersonData> ListItems
        {
            get
            {
                // Returns null when the list view holds no items, even if ItemsSource is an empty
                // collection; otherwise the cast also yields null if the source is not an
                // IEnumerable<RefferPersonData>.
                if (registerListview.Items == null || (registerListview.Items != null && registerListview.Items.Count == 0)) return null;
                return registerListview.ItemsSource as IEnumerable<RefferPersonData>;
            }
            set { registerListview.ItemsSource = value; }
        }

        /// <summary>
        /// 获取总count数
        /// </summary>
        public int TotalItemCount
        {
            get
            {
                return _TotalItemCount;
            }
            set { _TotalItemCount = value; }
        }

        /// <summary>
        /// 一页显示最大值
        /// </summary>
        public int ItemCountPerPage
        {
            get
            {
                // With the version check passing, the page size is the field below (100 unless
                // changed); otherwise it is fixed at 1000.
                if (CommonUtil.IsOverFMVer5_00())
                {
                    return _ItemCountPerPage;
                }
                else
                {
                    // FM未达到对应版本，默认1000
                    return 1000;
                }
            }
        }

        private int _ItemCountPerPage = 100;

        /// <summary>
        /// 当前排序对象. 初期は[更新日]昇順
        /// </summary>
        private bool IsSortAsc = true;

        /// <summary>
        /// Null until Initialize is called.
        /// </summary>
        private IEngine _sdk;

        #region 事件处理
        public event MySelectionChange SelectionChangeEvent;
        public event MyMouseDoubleClickOnList MouseDoubleClickOnListEvent;
        public event MySelAsFilterMenuOnList SelAsFilterMenuOnList;
        private List<Entity> _allarea;
        #endregion

        public UCRegistFaceSelectList()
        {
            try
            {
                InitializeComponent();

                // In the designer, construction stops after InitializeComponent and no persons are
                // loaded.
                if (DesignerProperties.GetIsInDesignMode(this)) return;

                //listview表示の初期化
                LoadPerson(null, 0);
            }
            catch (Exception exp)
            {
                ExceptionAfterProc.AfterProc(exp);
            }
        }

        public void Initialize(IEngine sdk)
        {
            // Assigned before the try block, so the engine is kept even if the area check throws.
            _sdk = sdk;
            try
            {
                if (!CommonUtil.IsEnableArea(_sdk))
                {
                    head_Area.Visibility = Visibility.Collapsed;
                    foreach (var item in (registerListview.View as GridView).Columns)
                    {
                        var header = item.Header as GridViewColumnHeader;
                        if(header !=null ) {
                            if(header.Tag.ToString() == "Area"){
                              // The column is hidden by setting its width to 0 rather than
                              // removing it, so the other columns keep their positions.
                              item.Width = 0;
                            }
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // エラー処理
                ExceptionAfterProc.AfterProc(exp);
            }
        }
    }
}
