/*
 * Holds one device's row in a WPF device editor: connection data (IP address, HTTP and FTP ports,
 * user name, password), identity (model, serial number, MAC address, version, camera name),
 * display state (check, bold, icons, visibilities, error colour) and flags. Most properties store
 * into a private field and then call OnPropertyChanged with their own name, so bound views
 * refresh. IsRegistered, SecureModelName, EquipmentInfo, NoUserRegist, DefaultIPFlg, RecorderInfo,
 * MaxCh, AvTiming, RegistExcess and the auto-properties only store the value. Two setters do more:
 * EquipmentType drives the visibility of the time-sync checkbox and button, and ModelName also
 * overwrites SecureModelName. The Version getter hides its value while the offline flag is set.
 */
namespace Lorvolin.Bus.Asx.Logic.DataModel.DeviceEditorDataModel
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Media;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// 機器情報クラス.
    /// </summary>
    public class EquipmentSettingDataModel : INotifyPropertyChanged
    {
        #region public delegate定義

        /// <summary>
        /// 認証情報変更デリゲート
        /// </summary>
        /// <param name="sender"></param>
        public delegate void DelegateAuthentication_ValueChanged(EquipmentSettingDataModel sender);
        #endregion

        #region メンバ変数
        /// <summary>
        /// Public delegate field that stays null until something assigns it. Invoking it while it
        /// is null throws NullReferenceException, so any caller must check it first. A plain
        /// assignment replaces any earlier handler, while += chains handlers.
        /// </summary>
        public DelegateAuthentication_ValueChanged Authentication_ValueChanged = null;

        // マスター機かどうか
        public bool _IsMaster = false;

        // 登録済みかどうか
        public bool _IsRegistered = false;

        private bool _isChecked = false;

        private bool _isBold = false;

        private Brush _icon = null;

        private Brush _failoverIcon = null;

        // デバイスのタイプ
        private EquipmentSettingType _equipmentType;

        /// <summary>
        /// The string fields start as empty strings rather than null, so their getters return ""
        /// before the first set.
        /// </summary>
        private string _ipAddress = "";

        /// <summary>
        /// No initializer, so HttpPort reads 0 until assigned, the same as _ftpPort's explicit 0.
        /// </summary>
        private int _httpPort;

        private string _modelName = "";

        private string _secureModelName = "";

        private string _result = "";

        private bool _timeSync = false;

        /// <summary>
        /// Both visibilities start Collapsed. Besides direct assignment, the EquipmentType setter
        /// changes them when the type changes.
        /// </summary>
        private Visibility _chkSyncTime = Visibility.Collapsed;

        private Visibility _btnsyncSetting = Visibility.Collapsed;

        private string _cameraName = "";

        private string _macAddress = "";

        private string _version = "";

        private string _serialNo = "";

        private string _userName = "";

        private int _ftpPort = 0;

        private string _password = "";

        /// <summary>
        /// Typed as object, so any reference can be stored here and a reader must cast it.
        /// </summary>
        private object _passBox = null;

        private string _viewpassword = "";

        private string _no = "";

        // 機器情報
        private EquipmentModel _equipmentInfo;

        // デバイスのプロキシ設定の情報
        private bool _proxyFlag = false;

        // デバイスの携帯接続設定の情報
        private bool _interNetMode = false;

        // 拡張属性：HTTPSサポート情報(GetEquipmentInfo)
        private bool _sslFlag = false;

        // 拡張属性：SSL(HTTPS)設定状態
        private bool _ssl = false;

        // 拡張属性：Cipher設定状態
        private bool _cipher = false;

        /// <summary>
        /// While this is true, the Version getter returns an empty string. _version is kept and
        /// shows again once the flag is false.
        /// </summary>
        private bool _offLineFlag = false;

        //　オフラインの機器のID
        private int _offlineEquipmentId = 0;

        //　オンラインの機器のID
        private int _onlineEquipmentId = 0;

        // ユーザー登録設定無効の設定の情報
        private bool _noUserRegist = false;

        // デフォルトIP通信の設定の情報
        private bool _defaultIPFlg = false;

        // エラー画面の時、機器名の色を変える
        private bool _errorColor = false;

        // レコーダーの情報
        private EquipmentModel _recorderInfo = null;

        // 検索情報を配列で格納
        private SortedList<int, Dictionary<string, string>> _setDataList = new SortedList<int, Dictionary<string, string>>();

        /// <summary>
        /// カメラ、レコーダ、IPSWITCHER の機器情報を判定し、検索結果を表示する.
        /// </summary>
        private Visibility _visibility = Visibility.Visible;

        // IPアドレス変更
        public bool _isChangedIPAddress = false;

        /// <summary>
        /// A new instance starts in DeviceStatus.ErrorUnknown until something assigns a different
        /// status.
        /// </summary>
        private DeviceStatus _deviceStatus = DeviceStatus.ErrorUnknown;


        // カメラ最大接続台数
        private int _maxCh = -1;

        // 音声双方向通信で最適化を行う
        private bool _avTiming = true;

        // 登録数超過、未登録時　機器登録数以上のため登録できていない機器
        private bool _registExcess = false;

        // ユーザー認証リストの情報
        private DataTable _authenticationItem;
        #endregion

        #region object型公開用プロパティ

        /// <summary>
        /// Wraps the public field _IsMaster. Only writes made through this property raise
        /// PropertyChanged.
        /// </summary>
        public bool IsMaster
        {
            get { return this._IsMaster; }
            set
            {
                this._IsMaster = value;
                this.OnPropertyChanged("IsMaster");
            }
        }

        public bool IsRegistered
        {
            get { return this._IsRegistered; }
            // Unlike IsMaster, this setter raises no PropertyChanged, and its backing field
            // _IsRegistered is also public. A binding on IsRegistered therefore does not refresh
            // when the value changes.
            set
            {
                this._IsRegistered = value;
            }
        }

        /// <summary>
        /// Visibility を取得または設定します.
        /// カメラ、レコーダ、IPSWITCHER の機器情報を判定し、検索結果を表示する.
        /// </summary>
        public Visibility Visibility
        {
            get { return this._visibility; }
            set
            {
                this._visibility = value;
                this.OnPropertyChanged("Visibility");
            }
        }

        /// <summary>
        /// IsChecked を取得または設定します.
        /// </summary>
        public bool IsChecked
        {
            get { return this._isChecked; }
            set
            {
                this._isChecked = value;
                this.OnPropertyChanged("IsChecked");
            }
        }

        /// <summary>
        /// IsBold を取得または設定します.
        /// </summary>
        public bool IsBold
        {
            get { return this._isBold; }
            set
            {
                this._isBold = value;
                this.OnPropertyChanged("IsBold");
            }
        }
        /// <summary>
        /// データのタイプ
        /// </summary>
        public Brush Icon
        {
            get { return this._icon; }
            set
            {
                this._icon = value;
                this.OnPropertyChanged("Icon");
            }
        }

        /// <summary>
        /// データのタイプ
        /// </summary>
        public Brush FailoverIcon
        {
            get { return this._failoverIcon; }
            set
            {
                this._failoverIcon = value;
                this.OnPropertyChanged("FailoverIcon");
            }
        }

        //カメラ一覧画面からの追加でデバイスが複数の場合チェックボックスを表示しない
        public bool IsChangeEquipment
        {
            // Auto-property with no change notification. It defaults to false.
            get;
            set;
        }

        /// <summary>
        /// デバイスのタイプ.
        /// </summary>
        public EquipmentSettingType EquipmentType
        {
            get { return this._equipmentType; }
            set
            {
                // 時刻修正のチェックボックスとボタンはカメラ以外は表示しない
                if (this._equipmentType != value)
                {
                    // Both sides are compared after a cast to byte. For example, changing the type
                    // from another value to Camera makes ChkSyncTime and BtnSyncSetting Visible,
                    // and changing it away from Camera collapses both. Each assignment goes
                    // through its property, so those two notifications fire before EquipmentType's
                    // own.
                    this.ChkSyncTime = ((byte)value == (byte)EquipmentSettingType.Camera) ? Visibility.Visible : Visibility.Collapsed;
                    this.BtnSyncSetting = ((byte)value == (byte)EquipmentSettingType.Camera) ? Visibility.Visible : Visibility.Collapsed;
                }

                // The field is written and notified even when the value is unchanged. Because the
                // visibility block runs only on a real change, setting the same type again keeps
                // any ChkSyncTime or BtnSyncSetting value set by hand. A first assignment equal to
                // the enum's default value also leaves both Collapsed.
                this._equipmentType = value;
                this.OnPropertyChanged("EquipmentType");
            }
        }

        /// <summary>
        /// IPアドレス.
        /// </summary>
        public string IpAddress
        {
            get { return this._ipAddress; }
            set
            {
                this._ipAddress = value;
                this.OnPropertyChanged("IpAddress");
            }
        }

        /// <summary>
        /// Httpポート番号.
        /// </summary>
        public int HttpPort
        {
            get { return this._httpPort; }
            set
            {
                this._httpPort = value;
                this.OnPropertyChanged("HttpPort");
            }
        }

        /// <summary>
        /// 機器のモデル名.
        /// </summary>
        public string ModelName
        {
            get { return this._modelName; }
            set
            {
                // SecureModelName is overwritten here too. To hold a different value,
                // SecureModelName must be set after ModelName. Only "ModelName" is notified.
                this._secureModelName = value;
                this._modelName = value;
                this.OnPropertyChanged("ModelName");
            }
        }

        /// <summary>
        /// 機器のモデル名(暗号化).
        /// </summary>
        public string SecureModelName
        {
            get { return this._secureModelName; }
            set
            {
                // Stores without notification and without touching _modelName. The two names can
                // differ only when this is set after ModelName.
                this._secureModelName = value;
            }
        }

        /// <summary>
        /// 結果.
        /// </summary>
        public string Result
        {
            get { return this._result; }
            set
            {
                this._result = value;
                this.OnPropertyChanged("Result");
            }
        }

        /// <summary>
        /// 時刻修正を行うか
        /// カメラにのみ有効.
        /// </summary>
        public bool TimeSync
        {
            get { return this._timeSync; }
            set
            {
                this._timeSync = value;
                this.OnPropertyChanged("TimeSync");
            }
        }

        /// <summary>
        /// 時刻修正有効チェックボックスの表示設定
        /// </summary>
        public Visibility ChkSyncTime
        {
            get { return this._chkSyncTime; }
            set
            {
                this._chkSyncTime = value;
                this.OnPropertyChanged("ChkSyncTime");
            }
        }

        /// <summary>
        /// 「時刻修正の設定ボタン」の表示設定
        /// </summary>
        public Visibility BtnSyncSetting
        {
            get { return this._btnsyncSetting; }
            set
            {
                this._btnsyncSetting = value;
                this.OnPropertyChanged("BtnSyncSetting");
            }
        }

        /// <summary>
        /// カメラ名.
        /// </summary>
        public string CameraName
        {
            get { return this._cameraName; }
            set
            {
                this._cameraName = value;
                this.OnPropertyChanged("CameraName");
            }
        }

        /// <summary>
        /// Macアドレス.
        /// </summary>
        public string MacAddress
        {
            get { return this._macAddress; }
            set
            {
                this._macAddress = value;
                this.OnPropertyChanged("MacAddress");
            }
        }

        /// <summary>
        /// バージョン.
        /// </summary>
        public string Version
        {
            get
            {
                //オフラインに追加された機器は表示しない
                if (this._offLineFlag == true)
                {
                    // Devices added offline show no version. The getter returns string.Empty while
                    // _offLineFlag is true, whatever _version holds.
                    return string.Empty;
                }
                else
                {
                    return this._version;
                }
            }
            set
            {
                // The setter stores and notifies even while the offline flag is true. A binding
                // that re-reads the property then gets the empty string.
                this._version = value;
                this.OnPropertyChanged("Version");
            }
        }

        /// <summary>
        /// シリアル番号.
        /// </summary>
        public string SerialNo
        {
            get { return this._serialNo; }
            set
            {
                this._serialNo = value;
                this.OnPropertyChanged("SerialNo");
            }
        }

        /// <summary>
        /// ユーザ名.
        /// </summary>
        public string UserName
        {
            get { return this._userName; }
            set
            {
                this._userName = value;
                this.OnPropertyChanged("UserName");
            }
        }

        /// <summary>
        /// ユーザ名が空の場合にTrue.
        /// </summary>
        private bool _isUserNameEmpty = false;
        /// <summary>
        /// This flag is set separately from UserName, and nothing here recalculates it when
        /// UserName changes. Whoever sets UserName must keep the two in step.
        /// </summary>
        public bool IsUserNameEmpty
        {
            get { return this._isUserNameEmpty; }
            set
            {
                this._isUserNameEmpty = value;
                this.OnPropertyChanged("IsUserNameEmpty");
            }
        }

        /// <summary>
        /// Ftpポート番号.
        /// </summary>
        public int FtpPort
        {
            get { return this._ftpPort; }
            set
            {
                this._ftpPort = value;
                this.OnPropertyChanged("FtpPort");
            }
        }

        /// <summary>
        /// パスワード.
        /// </summary>
        public string Password
        {
            get { return this._password; }
            set
            {
                // Password, ViewPassword and PassBox are stored separately. No setter updates the
                // others.
                this._password = value;
                this.OnPropertyChanged("Password");
            }
        }

        /// <summary>
        /// パスワードボックス.
        /// </summary>
        public object PassBox
        {
            get { return this._passBox; }
            set
            {
                this._passBox = value;
                this.OnPropertyChanged("PassBox");
            }
        }

        /// <summary>
        /// 表示用パスワード.
        /// </summary>
        public string ViewPassword
        {
            get { return this._viewpassword; }
            set
            {
                this._viewpassword = value;
                this.OnPropertyChanged("ViewPassword");
            }
        }

        /// <summary>
        /// パスワードが空の場合にTrue.
        /// </summary>
        private bool _isPasswordEmpty = false;
        /// <summary>
        /// Like IsUserNameEmpty, this flag is not derived from Password and must be kept in step by
        /// the caller.
        /// </summary>
        public bool IsPasswordEmpty
        {
            get { return this._isPasswordEmpty; }
            set
            {
                this._isPasswordEmpty = value;
                this.OnPropertyChanged("IsPasswordEmpty");
            }
        }

        /// <summary>
        /// No.
        /// </summary>
        public string No
        {
            get { return this._no; }
            set
            {
                this._no = value;
                this.OnPropertyChanged("No");
            }
        }

        /// <summary>
        /// レコーダーの機器情報.
        /// </summary>
        public EquipmentModel EquipmentInfo
        {
            get { return this._equipmentInfo; }
            // A plain reference set with no notification. RecorderInfo uses the same
            // EquipmentModel type but has its own field, which starts null.
            set { this._equipmentInfo = value; }
        }

        /// <summary>
        /// プロキシの設定情報
        /// </summary>
        public bool ProxyFlag
        {
            get { return this._proxyFlag; }
            set
            {
                this._proxyFlag = value;
                this.OnPropertyChanged("ProxyFlag");
            }
        }

        /// <summary>
        /// 携帯接続の設定情報
        /// </summary>
        public bool InterNetMode
        {
            get { return this._interNetMode; }
            set
            {
                this._interNetMode = value;
                this.OnPropertyChanged("InterNetMode");
            }
        }

        /// <summary>
        /// コピー元の情報
        /// </summary>
        public EquipmentSettingDataModel Source
        {
            // Auto-property that holds a reference to another instance. This class copies none of
            // its values, and a null Source is allowed.
            get;
            set;
        }

        /// <summary>
        /// ユーザー登録設定無効の設定
        /// </summary>
        public bool NoUserRegist
        {
            get { return this._noUserRegist; }
            // Stores without PropertyChanged, as does DefaultIPFlg below.
            set { this._noUserRegist = value; }
        }

        /// <summary>
        /// デフォルトIP通信の設定
        /// </summary>
        public bool DefaultIPFlg
        {
            get { return this._defaultIPFlg; }
            set { this._defaultIPFlg = value; }
        }

        /// <summary>
        /// エラー画面の時、機器名の色を変える
        /// </summary>
        public bool ErrorColor
        {
            get { return this._errorColor; }
            set
            {
                this._errorColor = value;
                this.OnPropertyChanged("ErrorColor");
            }
        }


        /// <summary>
        /// カメラの接続台数追加
        /// </summary>
        public EquipmentModel RecorderInfo
        {
            get { return this._recorderInfo; }
            set { this._recorderInfo = value; }
        }

        /// <summary>
        /// 現在、このカメラに接続されているカメラの台数
        /// </summary>
        public int MaxCh
        {
            // Reads -1 until assigned. The setter raises no notification.
            get { return this._maxCh; }
            set
            {
                this._maxCh = value;
            }
        }

        //音声双方向最適化タイミング
        public bool AvTiming
        {
            // Defaults to true, unlike the other flags. The setter raises no notification.
            get { return this._avTiming; }
            set
            {
                this._avTiming = value;
            }
        }

        //登録数超過
        public bool RegistExcess
        {
            // Starts false. The setter raises no notification.
            get { return this._registExcess; }
            set
            {
                this._registExcess = value;
            }
        }


        /// <summary>
        /// ダイアログ情報
        /// </summary>
        public MessageBoxImage Dialogimage { get; set; }
        /// <summary>
        /// An auto-property pair with Dialogimage and no change notification. Dialogimage defaults
        /// to MessageBoxImage.None, and DialogMessage defaults to null.
        /// </summary>
        public string DialogMessage { get; set; }

        #endregion

        #region Notification Code
        /// <summary>
        /// Event to receive update notification about model data related to view.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Method for firing PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Property name of corresponding property</param>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName fills propertyName only when the argument is omitted. Every setter
            // here passes an explicit string, which must match the property name exactly or
            // bindings will not refresh. The ?. operator reads the handler once, so when there are
            // no subscribers nothing happens and no null invoke can occur.
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
