using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCCameraTreeView.xaml の相互作用ロジック:
    /// the FM unit to search (combo) and its cameras, grouped by area where areas are in use, with
    /// check boxes for the cameras to search.
    /// </summary>
    public partial class UCCameraTreeView : UserControl
    {
        /// <summary>顔検索画面</summary>
        public const int MODE_FACE_SEARCH = 0;
        /// <summary>照合イベント検索画面</summary>
        public const int MODE_EVENT_SEARCH = 1;
        /// <summary>待ち時間統計画面</summary>
        public const int MODE_WAIT_TIME = 2;
        /// <summary>年齢性別統計画面</summary>
        public const int MODE_AGE_GENDER = 3;

        /// <summary>
        /// 統計画面で選択できるカメラ数 (UCStatisticalReportPanel has a tab for each of up to 8
        /// cameras besides the total)
        /// </summary>
        private const int MAX_REPORT_CAMERA = 8;

        private IEngine m_sdk;
        private int m_mode;
        private List<CameraTreeNode> m_nodes = new List<CameraTreeNode>();

        public UCCameraTreeView()
        {
            InitializeComponent();
        }

        /// <summary>カメラ（ツリー上のカメラノード）をダブルクリックした時のイベント</summary>
        public event MouseEventHandler CameraDoubleClickEvent;

        /// <summary>FMユニットの選択を変更した時のイベント (after the tree is rebuilt)</summary>
        public event SelectionChangedEventHandler FMUnitSelectionChanged;

        /// <summary>検索条件エラー状態が変わった時のイベント</summary>
        public event EventHandler SearchCondErrChkEvent;

        /// <summary>
        /// 検索条件エラー: no camera checked, or in a statistics mode more than the report shows.
        /// </summary>
        public bool SearchCndErrFlg { get; private set; }

        /// <summary>
        /// 初期化: lists the host's FM units and shows the first one's cameras.
        /// </summary>
        /// <param name="sdk">SDK</param>
        /// <param name="mode">MODE_*</param>
        public void Initialize(IEngine sdk, int mode)
        {
            try
            {
                m_sdk = sdk;
                m_mode = mode;
                Cmb_FaceUnit.ItemsSource = sdk.GetEntity(EntityType.FMUnit).OfType<FMUnit>().ToList();
                if (Cmb_FaceUnit.Items.Count > 0)
                {
                    Cmb_FaceUnit.SelectedIndex = 0;
                }
                else
                {
                    SetTree(null);
                }
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>選択中のFMユニット (null before Initialize or without units)</summary>
        public FMUnit GetSelectedFMUnit()
        {
            return Cmb_FaceUnit.SelectedItem as FMUnit;
        }

        /// <summary>選択カメラ情報 (ArrayList of TreeInfo, in tree order)</summary>
        public ArrayList GetSelectedCameraData()
        {
            return CameraTreeNode.GetSelectedCameraData(m_nodes);
        }

        /// <summary>選択カメラのエリア名</summary>
        public string GetAreaTreeName()
        {
            return CameraTreeNode.GetAreaTreeName(m_nodes);
        }

        private void SetTree(FMUnit unit)
        {
            bool useArea = m_sdk != null && CommonUtil.IsEnableArea(m_sdk);
            m_nodes = unit == null ? new List<CameraTreeNode>() : CameraTreeNode.Build(m_sdk, unit, useArea);
            Subscribe(m_nodes);
            _tree.ItemsSource = m_nodes;
            CheckSearchCondition();
        }

        private void Subscribe(List<CameraTreeNode> nodes)
        {
            foreach (CameraTreeNode node in nodes)
            {
                node.PropertyChanged += Node_PropertyChanged;
                Subscribe(node.Children);
            }
        }

        private void Node_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                CheckSearchCondition();
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
        }

        private void CheckSearchCondition()
        {
            int count = CameraTreeNode.GetCheckedCameras(m_nodes).Count;
            bool err = count == 0
                || ((m_mode == MODE_WAIT_TIME || m_mode == MODE_AGE_GENDER) && count > MAX_REPORT_CAMERA);
            if (err != SearchCndErrFlg)
            {
                SearchCndErrFlg = err;
                if (SearchCondErrChkEvent != null)
                {
                    SearchCondErrChkEvent(this, EventArgs.Empty);
                }
            }
        }

        private void Cmb_FaceUnit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                SetTree(GetSelectedFMUnit());
                if (FMUnitSelectionChanged != null)
                {
                    FMUnitSelectionChanged(this, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
            }
            // The combo's own event stops here, so a page handling FMUnitSelectionChanged does not
            // see it twice by bubbling.
            e.Handled = true;
        }

        private void _tree_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (_tree.SelectedItem != Guid.Empty && CameraDoubleClickEvent != null)
                {
                    CameraDoubleClickEvent(this, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
    }

    /// <summary>
    /// UCCameraTreeView's tree: SelectedItem gives the GUID of the selected camera
    /// (Guid.Empty when none, or an area, is selected).
    /// </summary>
    public class CameraTreeView : TreeView
    {
        public new Guid SelectedItem
        {
            get
            {
                CameraTreeNode node = base.SelectedItem as CameraTreeNode;
                return node != null && node.IsCamera ? node.Guid : Guid.Empty;
            }
        }
    }
}
