/*
 * Shows face-matching alarm rows inside RTAlarmDock, laid out by Initialize in one of two modes:
 * real-time alarm mode hides the controller grid and fixes the similarity slider, and list mode
 * hides the slider and may show the HTML output control. Initialize must run before the other
 * methods, since it stores the workspace and the mode flag that SimilarityVisibleSetting reads
 * later. FaceAlarmDelete takes one alarm off the rows and puts in ReleaseAlarm the alarms whose
 * person no longer appears. Mail alarms go through alarmQue under alarmLock, and a separate thread
 * drains it until EndFlag turns true. Date format and similarity display changes are passed down
 * to each child row.
 */
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// UCRTAlarmPanel.xaml の相互作用ロジック
    /// </summary>
    public partial class UCRTAlarmPanel : ucDateTimeContain
    {
        #region field

        //共通処理部
        private Workspace workspace { get; set; }

        /// <summary>
        /// Set only by Initialize; SimilarityVisibleSetting touches the slider only when this is
        /// false.
        /// </summary>
        private bool m_blnRTAlarmMode;

        /// <summary>
        /// Read from configuration in real-time mode and held between 1 and MAXALMQUENUM, with 12
        /// as the fallback.
        /// </summary>
        private int uCRTAlarmPartsFontSize { get; set; }


        /// <summary>顔検索フラグ</summary>
        public bool searchedFlg { get; set; }


        private const int MAXALMQUENUM = 100;
        /// <summary>
        /// Queue is not thread-safe, so any code that adds to alarmQue must lock this same object
        /// that the mail thread uses.
        /// </summary>
        private readonly object alarmLock = new object();
        private Queue alarmQue = new Queue();

        public delegate void CautionFaceSearchDelegate();
        
        public CautionFaceSearchDelegate CautionFaceSearch;

        public event PageChangeClick PageChangeClickEvent;

        #endregion

        #region property

        /// <summary>True:顔登録装置、False:NVR</summary>
        public bool IsFaceReg { get; set; }
        
        /// <summary>True:顔検索:定期検索モード、False:被疑者出現アラーム</summary>
        public bool IsFaceSearch { get; set; }

        /// <summary>顔検索結果</summary>
        public RTAlarmDataList[] rtaData { get; set; }

        /// <summary>被疑者出現メール通知用検索結果</summary>
        public RTAlarmDataList[] ReleaseAlarm { get; private set; }

        /// <summary>自動メール送信スレッド終了フラグ</summary>
        public bool EndFlag { get; set; }
        #endregion

        #region constructor
        /// <summary>
        /// The constructor only builds the XAML controls, and Initialize has to be called before
        /// the panel is used.
        /// </summary>
        public UCRTAlarmPanel()
        {
            InitializeComponent();
            this.searchedFlg = false;
        }
        #endregion

        #region event

        #endregion end event

        #region method
        /// <summary>
        /// Both branches subscribe the page-change handler, so calling this twice attaches it
        /// twice.
        /// </summary>
        public void Initialize(Workspace workspace, bool rtAlarmMode)
        {
            try
            {
                m_blnRTAlarmMode = rtAlarmMode;
                this.workspace = workspace;

                if (m_blnRTAlarmMode)
                {
                    this.grd_Controller.Height = 0;
                    this.grd_Controller.Visibility = System.Windows.Visibility.Hidden;
                    this.uCPageControler1.CurrentPageValueChanged += new System.EventHandler<System.EventArgs>(uCPageControler1_CurrentPageValueChanged);

                    // In real-time mode the slider runs from 0 to 2 and starts at 0.00.
                    this.uCSliderbar1.SimilaritySlider.Maximum = 2;

                    this.uCSliderbar1.SliderMaxValue = 2;
                    this.uCSliderbar1.SliderSimilarity = "0.00";
                    this.uCSliderbar1.SimilaritySlider.Value = 0;

                    try
                    {
                        uCRTAlarmPartsFontSize = CommonUtil.GetAsInt("RTAlarmPartsFontSize");
                        // A configured value of 0 or 150 both fall outside the range and become
                        // 12.
                        if (1 > uCRTAlarmPartsFontSize || uCRTAlarmPartsFontSize > MAXALMQUENUM)
                        {
                            uCRTAlarmPartsFontSize = 12;
                        }
                    }
                    catch
                    {
                        uCRTAlarmPartsFontSize = 12;
                    }
                    // Lets the alarm dock take over the two rows, including the controller grid
                    // that was collapsed above.
                    this.RTAlarmDock.SetValue(Grid.RowSpanProperty, 2);

                    this.SetAlarmParts();

                }
                else
                {
                    this.uCPageControler1.CurrentPageValueChanged += new System.EventHandler<System.EventArgs>(uCPageControler1_CurrentPageValueChanged);
                    {
                        this.uCSliderbar1.Visibility = System.Windows.Visibility.Hidden;
                    }
                    if (CommonUtil.IsFaceAlarmFileOutput)
                    {
                        this.uCHTMLCreate1.Visibility = System.Windows.Visibility.Visible;
                    }
                    this.uCSliderbar1.SliderSimilarity = "0.00";
                    this.uCSliderbar1.SimilaritySlider.Value = 0;
                }
            }
            catch (Exception ex)
            {
                // Every failure inside Initialize reaches the caller wrapped in
                // FaceMatchingException.
                throw new FaceMatchingException(ex);
            }
        }

        /// <summary>自動メール(被疑者出現)送信スレッド開始</summary>
        public void startSendAlarmMailThread()
        {
            if (CommonUtil.IsFaceAlarmSendMail && CommonUtil.IsAutoSendMail)
            {
                // EndFlag is cleared before the thread starts, so a stop request from an earlier
                // run does not end the new one at once.
                EndFlag = false;
                Thread uThread = new Thread(new ThreadStart(autoSendMailThread));
                uThread.Start();
            }
        }

        /// <summary>
        /// 自動メール(被疑者出現)送信スレッド: sends each alarm that DispPanel queues, one mail per
        /// alarm by SMTP (AlarmMailSender), until EndFlag is set.
        /// </summary>
        private void autoSendMailThread()
        {
            // A lambda is passed instead of the current value so that the loop sees EndFlag when
            // it is set later.
            AlarmMailSender.SendQueuedAlarms(alarmQue, alarmLock, () => EndFlag);
        }

        /// <summary>
        /// 顔照合アラーム削除: takes the alarm with this server id and matching id off the list.
        /// ReleaseAlarm then holds it when no row left shows the same person.
        /// </summary>
        /// <returns>true when the alarm was on the list</returns>
        public bool FaceAlarmDelete(string svid, string matching_id)
        {
            // Cleared first, so that ReleaseAlarm stays null when no row holds the alarm.
            ReleaseAlarm = null;
            foreach (UCRTAlarmParts parts in RTAlarmDock.Children)
            {
                // A part with a null list counts as empty. Only the first part with a match is
                // changed.
                RTAlarmDataList[] hit = (parts.allDataList ?? new RTAlarmDataList[0])
                    .Where(d => d.server_id == svid && d.img_matching_id == matching_id).ToArray();
                if (hit.Length == 0)
                {
                    continue;
                }
                // Except removes duplicates as well, so rest holds each remaining entry only once.
                RTAlarmDataList[] rest = parts.allDataList.Except(hit).ToArray();
                // With A and B for user 1 and C for user 2, deleting A leaves B, and ReleaseAlarm
                // comes out empty. Deleting C then makes ReleaseAlarm hold C.
                ReleaseAlarm = hit.Where(d => !rest.Any(r => r.userId == d.userId)).ToArray();
                parts.allDataList = rest;
                parts.SetDataContext(rest);
                return true;
            }
            return false;
        }

        /// <summary>子エレメントをクリアする</summary>
        public void ClearPanel()
        {
            this.RTAlarmDock.Children.Clear();
            // Output is disabled because there are no rows left to export.
            this.uCHTMLCreate1.btnHTMLOutput.IsEnabled = false;

            //ページコントロールの削除追加
            this.uCPageControler1.ClearPanel();
        }

        #region Comboboxから選択された表示形式の変更
        public void SetDayFormat(int dayType, int timeType)
        {
            // The base format is updated first, so that SetListDateTimeFormat reads the new
            // selection from GetFormatedDateStr and GetCultureNameStr.
            base.SetDayFormat(dayType, timeType);
            this.uCHTMLCreate1.SetDayFormat(dayType, timeType);  // 被疑者出現アラームリストの画像の出力ファイル名に付加する日付
            SetListDateTimeFormat();
        }
        private void SetListDateTimeFormat()
        {
            try
            {
                // Any exception, including a child that is not a UCRTAlarmParts, is swallowed, and
                // rows after the failing one are left with the old format.
                foreach (UIElement ele in RTAlarmDock.Children)
                {
                    ((UCRTAlarmParts)ele).UpdateDateTime(GetFormatedDateStr(0), GetCultureNameStr());
                }
            }
            catch (Exception)
            {
                //Contorolが見つからずにエラーが発生
                //落ちるのを回避
            }
        }
        #endregion
        #region 外観の表示設定
        public void SimilarityVisibleSetting()
        {
            //表示  タイトルの↑バーの表示情報は必要ないため削除
            foreach (UIElement ele in this.RTAlarmDock.Children)
            {
                ((UCRTAlarmParts)ele).SimilarityVisibleSetting();
            }
            if (!m_blnRTAlarmMode)
            {
                // The stored setting is compared to the text "False". Both branches end the same
                // way, with the slider hidden and reset to 0.00.
                if (XmlConfig.GetXmlConfigInfo(XmlConfig.SETTING_SIMILARITYVISIBLE) == false.ToString())
                {
                    //類似度表示　OFFの場合、「0.00」で、非表示（すでに選択した部分は色を戻す）
                    this.uCSliderbar1.Visibility = System.Windows.Visibility.Hidden;
                    this.uCSliderbar1.SliderSimilarity = "0.00";
                    this.uCSliderbar1.SimilaritySlider.Value = 0;
                }
                else
                {
                    this.uCSliderbar1.Visibility = System.Windows.Visibility.Hidden;
                    this.uCSliderbar1.SliderSimilarity = "0.00";
                    this.uCSliderbar1.SimilaritySlider.Value = 0;
                }
            }
        }
        #endregion 外観の表示設定
        #endregion


    }
}
