namespace Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel
{
    using System;

    /// <summary>
    /// カメラグループ　カメラ情報マスタモデル
    /// </summary>
    [Serializable]
    public class CameraGroupDataModel
    {
        #region Private Variable

        /// <summary>
        /// カメラ名称
        /// </summary>
        private string _cameraName;

        /// <summary>
        /// チャンネルID
        /// </summary>
        private int _channelId;

        /// <summary>
        /// 機器ID
        /// </summary>
        private int _equipmentId;

        /// <summary>
        /// カタログ情報取得向き情報
        /// </summary>
        private string _catalogName;

        /// <summary>
        /// バージョン情報
        /// </summary>
        private string _versionNo;

        /// <summary>
        /// 取得先指定情報
        /// </summary>
        private int _getTarget;

        /// <summary>
        /// パン・チルト情報
        /// </summary>
        private int _panTiltType;

        /// <summary>
        /// カメラ 機種別圧縮情報
        /// </summary>
        private int _compressType;

        /// <summary>
        /// カメラグループ情報連番
        /// </summary>
        private int _groupInfoSeq;

        /// <summary>
        /// カメラグループ連番
        /// </summary>
        private int _groupSeq;

        /// <summary>
        /// カメラID
        /// </summary>
        private int _cameraId;

        /// <summary>
        /// 画面位置
        /// </summary>
        private int _areaNo;

        #endregion

        #region プロパティ

        /// <summary>
        /// カメラ名称 プロパティ
        /// </summary>
        public string CameraName
        {
            // Serialized field by field, as in CameraGroupModel, so the private field names are
            // part of the stored form. Renaming one breaks reading data written earlier.
            get { return this._cameraName; }
            set { this._cameraName = value; }
        }

        /// <summary>
        /// チャンネルID プロパティ
        /// </summary>
        public int ChannelId
        {
            get { return this._channelId; }
            set { this._channelId = value; }
        }

        /// <summary>
        /// 機器ID プロパティ
        /// </summary>
        public int EquipmentId
        {
            get { return this._equipmentId; }
            set { this._equipmentId = value; }
        }

        /// <summary>
        /// カタログ情報 プロパティ
        /// </summary>
        public string CatalogName
        {
            // CameraName, CatalogName and VersionNo have no initializer and stay null until
            // assigned. The int members start at 0.
            get { return this._catalogName; }
            set { this._catalogName = value; }
        }

        /// <summary>
        /// バージョン情報 プロパティ
        /// </summary>
        public string VersionNo
        {
            get { return this._versionNo; }
            set { this._versionNo = value; }
        }

        /// <summary>
        /// 取得先指定情報 プロパティ
        /// </summary>
        public int GetTarget
        {
            get { return this._getTarget; }
            set { this._getTarget = value; }
        }

        /// <summary>
        /// パン・チルト情報 プロパティ
        /// </summary>
        public int PanTiltType
        {
            get { return this._panTiltType; }
            set { this._panTiltType = value; }
        }

        /// <summary>
        /// カメラ 機種別圧縮情報 プロパティ
        /// </summary>
        public int CompressType
        {
            get { return this._compressType; }
            set { this._compressType = value; }
        }

        /// <summary>
        /// カメラグループ情報連番 プロパティ
        /// </summary>
        public int GroupInfoSeq
        {
            get { return this._groupInfoSeq; }
            set { this._groupInfoSeq = value; }
        }

        /// <summary>
        /// カメラグループ連番 プロパティ
        /// </summary>
        public int GroupSeq
        {
            // This class keeps no link to any CameraGroupModel. The number is stored as given and
            // is never checked against a group.
            get { return this._groupSeq; }
            set { this._groupSeq = value; }
        }

        /// <summary>
        /// カメラID プロパティ
        /// </summary>
        public int CameraId
        {
            get { return this._cameraId; }
            set { this._cameraId = value; }
        }

        /// <summary>
        /// 画面位置 プロパティ
        /// </summary>
        public int AreaNo
        {
            // Stored as given, with no range check against the group's ScreenCount.
            get { return this._areaNo; }
            set { this._areaNo = value; }
        }

        #endregion
    }
}
