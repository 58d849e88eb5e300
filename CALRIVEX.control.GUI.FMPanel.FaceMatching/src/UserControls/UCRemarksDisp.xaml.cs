using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCRemarksDisp.xaml の相互作用ロジック: one alarm in the face popup (time, camera, the
    /// registered face and the matching face with their captions)
    /// </summary>
    public partial class UCRemarksDisp : ucDateTimeContain
    {
        /// <summary>表示中のアラーム日時 (local)</summary>
        private DateTime m_dtmAlarm = DateTime.MinValue;

        public UCRemarksDisp()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 表示内容設定: the faces are loaded from their URIs (the registered face in its small
        /// size); a face that cannot be loaded is left empty.
        /// </summary>
        public void InitByUri(DateTime alarmTime, string cameraName, string registeredFaceUri, string matchingFaceUri,
                              string registeredCaption, string matchingCaption)
        {
            m_dtmAlarm = alarmTime;
            DispTime();
            txt_Camera.Text = cameraName;
            JsonUtil ju = new JsonUtil();
            img_Registered.Source = ju.ConvUriToImage(ju.GetSmallImageUri(registeredFaceUri));
            img_Matching.Source = ju.ConvUriToImage(matchingFaceUri);
            txt_Registered.Text = registeredCaption;
            txt_Matching.Text = matchingCaption;
        }

        /// <summary>
        /// 文字列が表示領域(caption width)に収まるか: true when it fits on one line.
        /// </summary>
        public bool CheckMessegeOverflow(string message)
        {
            FormattedText text = new FormattedText(message, CultureInfo.CurrentUICulture, txt_Registered.FlowDirection,
                new Typeface(txt_Registered.FontFamily, txt_Registered.FontStyle, txt_Registered.FontWeight, txt_Registered.FontStretch),
                txt_Registered.FontSize, txt_Registered.Foreground, VisualTreeHelper.GetDpi(this).PixelsPerDip);
            return text.Width <= txt_Registered.Width;
        }

        /// <summary>
        /// 言語設定change (the time is shown again in the new language)
        /// </summary>
        public new void SetCulture(int langType)
        {
            base.SetCulture(langType);
            DispTime();
        }

        /// <summary>
        /// 年月日・時分秒設定change (the time is shown again in the new format)
        /// </summary>
        public override void SetDayFormat(int dayType, int timeType)
        {
            base.SetDayFormat(dayType, timeType);
            DispTime();
        }

        private void DispTime()
        {
            txt_Time.Text = (m_dtmAlarm == DateTime.MinValue) ? string.Empty : GetFormatedDate(m_dtmAlarm, 0);
        }
    }
}
