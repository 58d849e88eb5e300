/*
 * Holds one camera's configuration: camera, channel and equipment IDs, catalog names and version,
 * login ID and passwords, IP address and ports, video and audio parameters, security flags and
 * key, and flags for auto-tracking, four-stream mode, PCMOR learning and allocation. Every
 * property is a plain get/set over its own field. Copies come from the copy constructor, which
 * Clone calls. Binary serialization goes through GetObjectData and the private SerializationInfo
 * constructor, which use matching string keys. The copy constructor takes every field. The
 * serialization pair leaves out _cameraNameGetInfo, _encCameraLogPass and _isSavedDB, so a
 * deserialized instance has null, null and false for them.
 */
namespace Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel
{
    using System;
    using System.Runtime.Serialization;
    using System.Security.Permissions;

    /// <summary>
    /// カメラ情報モデル.
    /// </summary>
    [Serializable]
    public sealed class CameraModel : ICloneable, ISerializable
    {
        private int _cameraId;

        private string _cameraName;

        /*ロギングサーバー対応*/
        /// <summary>
        /// カメラ名取得情報
        /// </summary>
        private string _cameraNameGetInfo;

        private int _channelId;

        private int _equipmentId;

        private string _catalogName;

        /*ロギングサーバー対応*/
        /// <summary>
        /// 表示用カタログ名称
        /// </summary>
        private string _dispCatalogName;

        /// <summary>
        /// IP映蔵チャンネルID
        /// </summary>
        private int _encChannelId;

        /// <summary>
        /// バージョン
        /// </summary>
        private string _versionNo;

        /// <summary>
        /// カメラログイン名
        /// </summary>
        private string _cameraLogId;

        /// <summary>
        /// カメラログインパスワード
        /// </summary>
        private string _cameraLogPass;

        #region Camera Infomatiom

        /// <summary>
        /// IPアドレス
        /// </summary>
        private string _ipAddress;

        /// <summary>
        /// Httpポート番号
        /// </summary>
        private int _httpPortNo;

        /// <summary>
        /// Ftpポート番号
        /// </summary>
        private int _ftpPortNo;

        /// <summary>
        /// 取得先
        /// </summary>
        private int _getTarget;

        /// <summary>
        /// パンチルト
        /// </summary>
        private int _panTiltType;

        /// <summary>
        /// タイムゾーン
        /// </summary>
        private int _timeZone;

        /// <summary>
        /// 解像度
        /// </summary>
        private int _resolutionType;

        /// <summary>
        /// フレームレート
        /// </summary>
        private float _frameRate;

        /// <summary>
        /// 機種別カメラ圧縮
        /// </summary>
        private int _compressType;

        /// <summary>
        /// カメラログインパスワード(暗号化)
        /// </summary>
        private string _encCameraLogPass;

        /// <summary>
        /// 音声ビットレート
        /// </summary>
        private int _audioBitrate;

        /// <summary>
        /// 音声インターバル
        /// </summary>
        private int _audioInterval;

        /// <summary>
        /// IP変換ストリームType
        /// </summary>
        private int _streamType;

        /// <summary>
        /// 携帯対応情報
        /// </summary>
        private int _internetModeType;
        #endregion

        // 拡張属性：SSL(HTTPS)設定状態
        private int _ssl;

        // 拡張属性：Cipher設定状態
        private int _cipher;

        // 暗号化キー
        private string _cipherKey = string.Empty;
       
        // ロギング-autotracking
        private int _autoTracking;

        // ロギング4ストリーム
        private int _fourStreamMode;

        // ロギング4ストリーム機器名
        private string _fourStreamChName;

        //ロギング
        private int _mikami;

        //PCMOR関係
        private bool _pcMOREnableFlag;
        /// <summary>
        /// The PCMOR values are plain ints with no range check. The units given in the property
        /// docs are not enforced anywhere here.
        /// </summary>
        private int _pcMorInitialLearn;
        private int _pcMorNormalLearn;

        /// <summary>
        /// Spil1割り当てID（1カメラに1Spil1のみ）
        /// </summary>
        public int _allocID;

        /// <summary>
        ///　DB保存確認
        /// </summary>
        private bool _isSavedDB = false;

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the CameraModel class.
        /// </summary>
        public CameraModel()
        {
        }

        /// <summary>
        /// Initializes a new instance of the CameraModel class.
        /// </summary>
        /// <param name="source">CameraModel</param>
        public CameraModel(CameraModel source)
        {
            // A null source reaches the else branch and throws ArgumentNullException. Otherwise
            // every field is copied one by one, so any new field must be added here or copies and
            // clones lose it.
            if (source != null)
            {
                this._cameraId = source.CameraId;
                // Strings are immutable, so sharing the source's string references gives the same
                // result as a deep copy for these fields.
                this._cameraName = source.CameraName;
                this._cameraNameGetInfo = source.CameraNameGetInfo;  /*ロギングサーバー対応*/
                this._channelId = source.ChannelId;
                this._equipmentId = source.EquipmentId;
                this._catalogName = source.CatalogName;
                this._dispCatalogName = source.DispCatalogName;
                this._encChannelId = source.EncChannelId;
                this._versionNo = source.VersionNo;

                // Reads the source's private field directly, which is allowed inside the same
                // class. The value equals source.CameraLogId because that getter is a plain read.
                this._cameraLogId = source._cameraLogId;
                this._cameraLogPass = source.CameraLogPass;
                this._ipAddress = source.IPAddress;
                this._httpPortNo = source.HttpPortNo;
                this._ftpPortNo = source.FtpPortNo;
                this._getTarget = source.GetTarget;
                this._panTiltType = source.PanTiltType;
                this._timeZone = source.TimeZone;
                this._resolutionType = source.ResolutionType;
                this._frameRate = source.FrameRate;
                this._compressType = source.CompressType;
                // The encrypted password is copied here, although the serialization pair does not
                // carry it.
                this._encCameraLogPass = source.EncCameraLogPass;
                this._audioBitrate = source.AudioBitrate;
                /*ロギングサーバー対応*/
                this._audioInterval = source.AudionInterval;
                this._streamType = source.StreamType;
                this._internetModeType = source.InternetModeType;
                this._ssl = source.Ssl;
                this._cipher = source.Cipher;
                this._cipherKey = source.CipherKey;                 // 暗号化キー
                // ロギング-autotracking
                this._autoTracking = source.AutoTracking;

                // ロギング4ストリーム
                this._fourStreamMode = source.FourStreamMode;

                // ロギング4ストリーム機器名
                this._fourStreamChName = source.FourStreamChName;

                this._mikami = source.Mikami; 
                 
                // PCMOR情報
                this._pcMOREnableFlag = source.PCMOREnableFlag;
                this._pcMorInitialLearn = source.PCMORInitialLearn;
                this._pcMorNormalLearn = source.PCMORNormalLearn;

                /*for spil1*/
                this._allocID = source.AllocID;

                // IsSavedDB is copied, so a clone keeps the saved state, while a deserialized
                // instance starts with false.
                this._isSavedDB = source.IsSavedDB;
            }
            else
            {
                throw new ArgumentNullException("source");
            }
        }
        #endregion

        #region object型公開用プロパティ
        /// <summary>
        /// Camera ID
        /// </summary>
        public int CameraId
        {
            get { return this._cameraId; }
            set { this._cameraId = value; }
        }

        /// <summary>
        /// カメラ名
        /// </summary>
        public string CameraName
        {
            get { return this._cameraName; }
            set { this._cameraName = value; }
        }

        /// <summary>
        /// カメラ名
        /// </summary>
        public string CameraNameGetInfo
        {
            // This value is not part of serialization. Only copies made by the copy constructor or
            // Clone keep it.
            get { return this._cameraNameGetInfo; }
            set { this._cameraNameGetInfo = value; }
        }

        /// <summary>
        /// チャンネルID
        /// </summary>
        public int ChannelId
        {
            get { return this._channelId; }
            set { this._channelId = value; }
        }

        /// <summary>
        /// 機器ID
        /// </summary>
        public int EquipmentId
        {
            get { return this._equipmentId; }
            set { this._equipmentId = value; }
        }

        /// <summary>
        /// カメラ種類コード
        /// </summary>
        public string CatalogName
        {
            get { return this._catalogName; }
            set { this._catalogName = value; }
        }

        /// <summary>
        /// カタログ名：表示用
        /// </summary>
        public string DispCatalogName
        {
            get { return this._dispCatalogName; }
            set { this._dispCatalogName = value; }
        }

        /// <summary>
        /// IP変換チャンネルID
        /// </summary>
        public int EncChannelId
        {
            get { return this._encChannelId; }
            set { this._encChannelId = value; }
        }

        /// <summary>
        /// カメラバージョン
        /// </summary>
        public string VersionNo
        {
            get { return this._versionNo; }
            set { this._versionNo = value; }
        }

        #region Camera Infomation
        /// <summary>
        /// カメラログインid
        /// </summary>
        public string CameraLogId
        {
            get { return this._cameraLogId; }
            set { this._cameraLogId = value; }
        }

        /// <summary>
        /// カメラログインpassword
        /// </summary>
        public string CameraLogPass
        {
            get { return this._cameraLogPass; }
            set { this._cameraLogPass = value; }
        }

        /// <summary>
        /// IPアドレス
        /// </summary>
        public string IPAddress
        {
            get { return this._ipAddress; }
            set { this._ipAddress = value; }
        }

        /// <summary>
        /// httpポート番号
        /// </summary>
        public int HttpPortNo
        {
            get { return this._httpPortNo; }
            set { this._httpPortNo = value; }
        }

        /// <summary>
        /// ftpポート番号
        /// </summary>
        public int FtpPortNo
        {
            get { return this._ftpPortNo; }
            set { this._ftpPortNo = value; }
        }

        /// <summary>
        ///　取得先
        /// </summary>
        public int GetTarget
        {
            get { return this._getTarget; }
            set { this._getTarget = value; }
        }

        /// <summary>
        /// パンチルト
        /// </summary>
        public int PanTiltType
        {
            get { return this._panTiltType; }
            set { this._panTiltType = value; }
        }

        /// <summary>
        /// タイムゾーン
        /// </summary>
        public int TimeZone
        {
            get { return this._timeZone; }
            set { this._timeZone = value; }
        }

        /// <summary>
        /// 解像度
        /// </summary>
        public int ResolutionType
        {
            get { return this._resolutionType; }
            set { this._resolutionType = value; }
        }

        /// <summary>
        /// フレームレート
        /// </summary>
        public float FrameRate
        {
            get { return this._frameRate; }
            set { this._frameRate = value; }
        }

        /// <summary>
        /// 機種別圧縮
        /// </summary>
        public int CompressType
        {
            get { return this._compressType; }
            set { this._compressType = value; }
        }

        /// <summary>
        /// カメラログインパスワード(暗号化)
        /// </summary>
        public string EncCameraLogPass
        {
            // Like CameraNameGetInfo, this survives cloning but not a serialization round trip.
            get { return this._encCameraLogPass; }
            set { this._encCameraLogPass = value; }
        }

        /// <summary>
        /// 音声ビットレート
        /// </summary>
        public int AudioBitrate
        {
            get { return this._audioBitrate; }
            set { this._audioBitrate = value; }
        }

        /// <summary>
        /// 音声インターバル
        /// </summary>
        public int AudionInterval
        {
            // Backs _audioInterval, which is serialized under the key "audioInterval".
            get { return this._audioInterval; }
            set { this._audioInterval = value; }
        }

        /// <summary>
        /// ストリームタイプ
        /// </summary>
        public int StreamType
        {
            get { return this._streamType; }
            set { this._streamType = value; }
        }

        /// <summary>
        /// 携帯対応情報
        /// </summary>
        public int InternetModeType
        {
            get { return this._internetModeType; }
            set { this._internetModeType = value; }
        }
        #endregion
        #region  偽装防止対応（暗号化通信対応）

        /// <summary>
        /// SSLか
        /// </summary>
        public int Ssl
        {
            get { return this._ssl; }
            set { this._ssl = value; }
        }

        /// <summary>
        /// Cipherか
        /// </summary>
        public int Cipher
        {
            get { return this._cipher; }
            set { this._cipher = value; }
        }

        /// <summary>
        /// 暗号化キー
        /// </summary>
        public string CipherKey
        {
            // A new instance starts with string.Empty rather than null. The copy constructor and
            // deserialization replace it with whatever the source holds, including null.
            get { return this._cipherKey; }
            set { this._cipherKey = value; }
        }
        #endregion

        #region ロギング対応

        /// <summary>
        /// オートトラッキング有効フラグ
        /// </summary>
        public int AutoTracking
        {
            get { return this._autoTracking; }
            set { this._autoTracking = value; }
        }

        /// <summary>
        /// ４ストリーム対象フラグ
        /// </summary>
        public int FourStreamMode
        {
            get { return this._fourStreamMode; }
            set { this._fourStreamMode = value; }
        }

        /// <summary>
        /// ４ストリーム対象機器名
        /// </summary>
        public string FourStreamChName
        {
            get { return this._fourStreamChName; }
            set { this._fourStreamChName = value; }
        }

        /// <summary>
        /// 有効フラグ
        /// </summary>
        public int Mikami
        {
            get { return this._mikami; }
            set { this._mikami = value; }
        }
        #endregion

        #region PCMOR対応

        /// <summary>
        /// PCMOR対応フラグ(0:有効　1：無効)
        /// </summary>
        public bool PCMOREnableFlag
        {
            get { return this._pcMOREnableFlag; }
            set { this._pcMOREnableFlag = value; }
        }

        /// <summary>
        /// PCMOR学習開始Delay(%単位)
        /// </summary>
        public int PCMORInitialLearn
        {
            get { return this._pcMorInitialLearn; }
            set { this._pcMorInitialLearn = value; }
        }

        /// <summary>
        /// PCMOR通常学習間隔(Delay時間単位)
        /// </summary>
        public int PCMORNormalLearn
        {
            get { return this._pcMorNormalLearn; }
            set { this._pcMorNormalLearn = value; }
        }
        #endregion

        /// <summary>
        /// Spil1割り当てID
        /// </summary>
        public int AllocID
        {
            // Reads and writes the same storage as the public field _allocID.
            get { return this._allocID; }
            set { this._allocID = value; }
        }

        /// <summary>
        /// DB保存確認
        /// </summary>
        public bool IsSavedDB
        {
            // Starts false because of the field initializer. Deserialization does not change it,
            // so only this setter and the copy constructor do.
            get { return this._isSavedDB; }
            set { this._isSavedDB = value; }
        }
        #endregion

        /// <summary>
        /// Returns the camera name for display, or "--" when the name is null or empty. For
        /// example, "Gate1" returns "Gate1" and "" returns "--". A name of one space has length 1
        /// and is returned as it is.
        /// </summary>
        public override string ToString()
        {
            if (this._cameraName == null)
            {
                return "--";
            }
            return this._cameraName.Length > 0 ? this._cameraName : "--";
        }

        /// <summary>
        /// Clone
        /// </summary>
        /// <returns>new CameraModel</returns>
        public object Clone()
        {
            // Calls the copy constructor, so Clone copies exactly the fields that constructor
            // copies. Callers must cast the returned object back to CameraModel.
            return new CameraModel(this);
        }

        #region セキュリティ対応によるコンストラクタ

        /// <summary>
        /// Initializes a new instance of the CameraModel class.
        /// </summary>
        /// <param name="info">info</param>
        /// <param name="context">context</param>
        private CameraModel(SerializationInfo info, StreamingContext context)
        {
            // The formatter calls this constructor through ISerializable. It can be private
            // because the class is sealed. Each GetValue throws SerializationException when its
            // key is missing, so every key read here must be written by GetObjectData. The casts
            // unbox to the types named in each call.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // IDエンコード対応
            this._cameraId = (int)info.GetValue("cameraId", typeof(int));
            this._cameraName = (string)info.GetValue("cameraName", typeof(string));

            // IDエンコード対応
            this._channelId = (int)info.GetValue("channelId", typeof(int));

            // IDエンコード対応
            this._equipmentId = (int)info.GetValue("equipmentId", typeof(int));

            this._catalogName = (string)info.GetValue("catalogName", typeof(string));
            this._dispCatalogName = (string)info.GetValue("dispCatalogName", typeof(string));
            this._encChannelId = (int)info.GetValue("encChannelId", typeof(int));
            this._versionNo = (string)info.GetValue("versionNo", typeof(string));
            // カメラログ名
            this._cameraLogId = (string)info.GetValue("cameraLogId", typeof(string));
            //// カメラログパス
            this._cameraLogPass = (string)info.GetValue("cameraLogPass", typeof(string));
            this._ipAddress = (string)info.GetValue("ipAddress", typeof(string));
            this._httpPortNo = (int)info.GetValue("httpPortNo", typeof(int));
            this._ftpPortNo = (int)info.GetValue("ftpPortNo", typeof(int));
            this._getTarget = (int)info.GetValue("getTarget", typeof(int));
            this._panTiltType = (int)info.GetValue("panTiltType", typeof(int));
            this._timeZone = (int)info.GetValue("timeZone", typeof(int));
            this._resolutionType = (int)info.GetValue("resolutionType", typeof(int));
            // Read as float, which matches the float overload of AddValue used when writing.
            this._frameRate = (float)info.GetValue("frameRate", typeof(float));
            this._compressType = (int)info.GetValue("compressType", typeof(int));
            this._audioBitrate = (int)info.GetValue("audioBitrate", typeof(int));
            /*ロギングサーバー対応*/
            this._audioInterval = (int)info.GetValue("audioInterval", typeof(int));
            this._streamType = (int)info.GetValue("streamType", typeof(int));
            this._internetModeType = (int)info.GetValue("internetModeType", typeof(int));
            this._ssl = (int)info.GetValue("ssl", typeof(int));
            this._cipher = (int)info.GetValue("cipher", typeof(int));
            // Replaces the string.Empty initializer, so a cipher key written as null comes back as
            // null.
            this._cipherKey = (string)info.GetValue("cipherKey", typeof(string));
            // ロギング-autotracking
            this._autoTracking = (int)info.GetValue("autoTracking", typeof(int));

            // ロギング4ストリーム
            this._fourStreamMode = (int)info.GetValue("fourStreamMode", typeof(int));

            // ロギング4ストリーム機器名
            this._fourStreamChName = (string)info.GetValue("fourStreamChName", typeof(string));

            // ロギング
            this._mikami = (int)info.GetValue("mikami", typeof(int));

            // PCMOR対応情報
            this._pcMOREnableFlag = (bool)info.GetValue("pcMOREnableFlag", typeof(bool));
            // The two PCMOR ints are read under keys that differ in case from the flag's key
            // "pcMOREnableFlag". Each key must match its writer exactly.
            this._pcMorInitialLearn = (int)info.GetValue("pcMorInitialLearn", typeof(int));
            this._pcMorNormalLearn = (int)info.GetValue("pcMorNormalLearn", typeof(int));
            // spil1 割り当てID
            this._allocID = (int)info.GetValue("allocID", typeof(int));
        }

        /// <summary>
        /// 取得した情報をシリアライズ化に保存する.
        /// </summary>
        /// <param name="info">info</param>
        /// <param name="context">context</param>
        [SecurityPermissionAttribute(SecurityAction.Demand, SerializationFormatter = true)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes every field that the serialization constructor reads, under the same keys.
            // The SecurityPermission attribute demands serialization-formatter permission from
            // callers under code access security.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // The key strings here and in the constructor must stay identical. Renaming one side
            // makes deserialization throw.
            info.AddValue("cameraId", this._cameraId);
            info.AddValue("cameraName", this._cameraName);
            info.AddValue("channelId", this._channelId);
            info.AddValue("equipmentId", this._equipmentId);
            info.AddValue("catalogName", this._catalogName);
            info.AddValue("dispCatalogName", this._dispCatalogName);
            info.AddValue("encChannelId", this._encChannelId);
            info.AddValue("versionNo", this._versionNo);
            info.AddValue("cameraLogId", this._cameraLogId);
            info.AddValue("cameraLogPass", this._cameraLogPass);
            info.AddValue("ipAddress", this._ipAddress);
            info.AddValue("httpPortNo", this._httpPortNo);
            info.AddValue("ftpPortNo", this._ftpPortNo);
            info.AddValue("getTarget", this._getTarget);
            info.AddValue("panTiltType", this._panTiltType);
            info.AddValue("timeZone", this._timeZone);
            info.AddValue("resolutionType", this._resolutionType);
            // Uses the float overload, which pairs with the (float) read in the constructor.
            info.AddValue("frameRate", this._frameRate);
            info.AddValue("compressType", this._compressType);
            info.AddValue("audioBitrate", this._audioBitrate);
            /*ロギングサーバー対応*/
            info.AddValue("audioInterval", this._audioInterval);
            info.AddValue("streamType", this._streamType);
            info.AddValue("internetModeType", this._internetModeType);
            info.AddValue("ssl", this._ssl);
            info.AddValue("cipher", this._cipher);
            info.AddValue("cipherKey", this._cipherKey);
            info.AddValue("autoTracking", this._autoTracking);
            info.AddValue("fourStreamMode", this._fourStreamMode);
            info.AddValue("fourStreamChName", this._fourStreamChName);
            info.AddValue("mikami", this._mikami);

            // Stored as bool and read back with typeof(bool), so the flag keeps its true or false
            // value through a round trip.
            info.AddValue("pcMOREnableFlag", this._pcMOREnableFlag);
            info.AddValue("pcMorInitialLearn", this._pcMorInitialLearn);
            info.AddValue("pcMorNormalLearn", this._pcMorNormalLearn);

            // Spil1 割り当てID
            info.AddValue("allocID", this._allocID);
        }
        #endregion
    }
}
