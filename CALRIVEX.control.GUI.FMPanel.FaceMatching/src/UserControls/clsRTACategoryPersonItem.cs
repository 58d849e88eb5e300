using System.ComponentModel;
using System.Windows.Media.Imaging;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// One registered person of a clsRTACategoryPartsItem; IsAlarm marks a person of a current
    /// alarm and notifies its change.
    /// </summary>
    public class clsRTACategoryPersonItem : INotifyPropertyChanged
    {
        private bool _isAlarm;

        /// <summary>人物ID (rt_alarm_matching_info_id; the userId of the alarm rows)</summary>
        public string PersonID { get; set; }

        /// <summary>表示名</summary>
        public string PersonName { get; set; }

        /// <summary>ツールチップ (name, and the remarks on a second line)</summary>
        public string ToolTipText { get; set; }

        /// <summary>カテゴリーID</summary>
        public int CategoryID { get; set; }

        /// <summary>登録顔画像 (null when it could not be loaded)</summary>
        public BitmapImage RegistedImage { get; set; }

        /// <summary>アラーム表示</summary>
        public bool IsAlarm
        {
            get
            {
                return _isAlarm;
            }
            set
            {
                if (_isAlarm != value)
                {
                    _isAlarm = value;
                    RaisePropertyChanged("IsAlarm");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// プロパティ更新通知
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
