/*
 * Base view model shared by the person-list results list and the detail screen. It holds the
 * selected record, the server information, and the search, list-display and detail-display
 * settings. Each property is a plain backing field, and every setter except ServerInfo's raises
 * PropertyChanged with the property's name so that bindings refresh on assignment.
 * KnowWhoDetailsViewModel inherits from it, and the detail window reads SelectedItem to fetch the
 * full-size image.
 */
namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
    using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;

    /// <summary>
    /// 人物リストデータ一覧・詳細画面共通ViewModelクラス
    /// </summary>
    public partial class KnowWhoResultBase : NotifyPropertyChangedBase
    {
        /// <summary>
        /// 選択結果情報
        /// </summary>
        private KnowWhoData _objSelectedItem;
        /// <summary>
        /// サーバ情報
        /// </summary>
        private FMUnit _objServerInfo;
        public FMUnit ServerInfo
        {
            get { return _objServerInfo; }
            // Unlike the other setters, this one raises no PropertyChanged, so a view bound to
            // ServerInfo does not update when the value is replaced.
            set
            {
                _objServerInfo = value;
            }
        }
        public KnowWhoData SelectedItem
        {
            get
            {
                return _objSelectedItem;
            }
            // Assigning a new item does not refresh the detail window's OriginalSizeImage, because
            // that window reads SelectedItem only in its constructor.
            set
            {
                _objSelectedItem = value;
                this.RaisePropertyChanged("SelectedItem");
            }
        }
        /// <summary>
        /// 人物リスト検索設定
        /// </summary>
        private KnowWhoSearchSetting _objSearchSetting;
        /// <summary>
        /// 人物リスト検索設定
        /// </summary>
        public KnowWhoSearchSetting SearchSetting
        {
            get
            {
                return _objSearchSetting;
            }
            // Assigning here only stores the setting and notifies. Unlike
            // KnowWhoSearchInfoPanel.KnowWhoSearchSetting, it resets no checkbox defaults.
            set
            {
                _objSearchSetting = value;
                this.RaisePropertyChanged("SearchSetting");
            }
        }
        /// <summary>
        /// 人物リスト一覧表示設定
        /// </summary>
        private KnowWhoDataSetting _objDataSetting;
        /// <summary>
        /// 人物リスト一覧表示設定
        /// </summary>
        public KnowWhoDataSetting DataSetting
        {
            get
            {
                return _objDataSetting;
            }
            set
            {
                _objDataSetting = value;
                this.RaisePropertyChanged("DataSetting");
            }
        }
        /// <summary>
        /// 人物リスト詳細表示設定
        /// </summary>
        private KnowWhoDtlDataSetting _objDtlSetting;
        /// <summary>
        /// 人物リスト詳細表示設定
        /// </summary>
        public KnowWhoDtlDataSetting DtlSetting
        {
            get
            {
                return _objDtlSetting;
            }
            set
            {
                _objDtlSetting = value;
                this.RaisePropertyChanged("DtlSetting");
            }
        }
        /// <summary>
        /// 人物リスト検索用情報
        /// </summary>
        private KnowWhoSearchInfo _objSearchInfo;
        /// <summary>
        /// 人物リスト検索用情報
        /// </summary>
        public KnowWhoSearchInfo SearchInfo
        {
            get
            {
                return _objSearchInfo;
            }
            set
            {
                _objSearchInfo = value;
                this.RaisePropertyChanged("SearchInfo");
            }
        }
    }
}
