namespace Lorvolin.Bus.Asx.Logic.DataModel.OperationDataModel
{
    using System;
    using System.Collections.ObjectModel;

    /// <summary>
    /// カメラグループマスタ情報モデル
    /// </summary>
    [Serializable]
    public class CameraGroupModel
    {
        #region Private Variable
        /// <summary>
        /// カメラグループ連番
        /// </summary>
        private int _groupSeq;

        /// <summary>
        /// カメラグループ名
        /// </summary>
        private string _groupName;

        /// <summary>
        /// 画面分割数
        /// </summary>
        private int _screenCount;

        /// <summary>
        /// カメラグループ　カメラ情報マスタ 情報コレクションクラス
        /// </summary>
        private Collection<CameraGroupDataModel> _cameraGroupData;

        /// <summary>
        /// カメラグループ詳細
        /// </summary>
        private string _groupDetail;
        #endregion

        #region プロパティ

        /// <summary>
        /// カメラグループ連番 プロパティ
        /// </summary>
        public int GroupSeq
        {
            // The class is [Serializable] without custom serialization, so the private field names
            // become part of the stored form. Renaming a field breaks reading data written
            // earlier.
            get { return this._groupSeq; }
            set { this._groupSeq = value; }
        }

        /// <summary>
        /// カメラグループ名 プロパティ
        /// </summary>
        public string GroupName
        {
            get { return this._groupName; }
            set { this._groupName = value; }
        }

        /// <summary>
        /// 画面分割数 プロパティ
        /// </summary>
        public int ScreenCount
        {
            // No range is checked, so any int is stored as given.
            get { return this._screenCount; }
            set { this._screenCount = value; }
        }

        /// <summary>
        /// カメラグループ情報 プロパティ
        /// </summary>
        public Collection<CameraGroupDataModel> CameraGroupData
        {
            // This has no initializer, so it stays null until a collection is assigned. Items can
            // be added only after that.
            get { return this._cameraGroupData; }
            set { this._cameraGroupData = value; }
        }

        /// <summary>
        /// カメラグループ詳細 プロパティ
        /// </summary>
        public string GroupDetail
        {
            get { return this._groupDetail; }
            set { this._groupDetail = value; }
        }

        #endregion
    }
}
