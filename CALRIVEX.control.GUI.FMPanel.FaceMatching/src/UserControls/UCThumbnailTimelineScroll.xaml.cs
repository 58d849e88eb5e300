using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCThumbnailTimelineScroll.xaml の相互作用ロジック: the faces that the played camera
    /// detected around the play time, oldest first, as UCVideoTimeLineIcon tiles.
    /// </summary>
    public partial class UCThumbnailTimelineScroll : UserControl
    {
        /// <summary>Minutes of detections on each side of the play time (both ahead for fast forward, both behind for rewind)</summary>
        private const int THUMB_RANGE_MINUTES = 1;
        private const string DATE_FORMAT = "yyyy/MM/dd HH:mm:ss";

        /// <summary>Number of the newest request; an answer with an older number is dropped.</summary>
        private int m_intRequestNo = 0;
        /// <summary>A request is on its way (one at a time).</summary>
        private bool m_blnGetting = false;
        /// <summary>Camera and period (UTC) of the tiles shown.</summary>
        private string m_strGuid = null;
        private DateTime m_dtmFrom = DateTime.MinValue;
        private DateTime m_dtmTo = DateTime.MinValue;

        /// <summary>Context menu choices of a tile, passed on unchanged.</summary>
        public event UCVideoTimeLineIcon.ContextMenuSelection ThisFaceClickEvent;
        public event UCVideoTimeLineIcon.ContextMenuSelection ThisFaceTo1ClickEvent;
        public event UCVideoTimeLineIcon.ContextMenuSelection ThisFaceTo2ClickEvent;
        public event UCVideoTimeLineIcon.ContextMenuSelection ThisTimePlayClickEvent;

        public UCThumbnailTimelineScroll()
        {
            InitializeComponent();
        }

        /// <summary>
        /// サムネイル表示: asks the face server (broker node) in the background for the faces of the
        /// camera around playTime (local, "yyyy/MM/dd HH:mm:ss"); prevOrNext 1 looks ahead, -1
        /// behind, 0 both ways. Nothing is asked while a request is on its way or while playTime
        /// is still inside the period shown.
        /// </summary>
        public void DispThumbnail(string guid, string playTime, int prevOrNext)
        {
            DateTime play = DateTimeUtil.ConvLocalToUTCDateTime(playTime);
            if (m_blnGetting || (guid == m_strGuid && m_dtmFrom <= play && play <= m_dtmTo))
            {
                return;
            }
            DateTime from = play.AddMinutes(THUMB_RANGE_MINUTES * (prevOrNext - 1));
            DateTime to = play.AddMinutes(THUMB_RANGE_MINUTES * (prevOrNext + 1));
            int requestNo = ++m_intRequestNo;
            m_blnGetting = true;
            Thread thread = new Thread(() => GetThumbnail(requestNo, guid, from, to));
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// サムネイル取得停止: the answer of a request on its way is not shown.
        /// </summary>
        public void StopGetThumbnail()
        {
            m_intRequestNo++;
            m_strGuid = null;
        }

        /// <summary>
        /// Runs on its own thread; the tiles are made on the UI thread. A failed request shows no tiles.
        /// </summary>
        private void GetThumbnail(int requestNo, string guid, DateTime from, DateTime to)
        {
            List<object[]> faces = new List<object[]>();
            try
            {
                XmlConfig.ServerInfo si = XmlConfig.GetBrokerNode();
                JsonUtil ju = new JsonUtil();
                ArrayList cameras = new ArrayList();
                cameras.Add(guid);
                // Timeline order ("1"), no face or attribute conditions.
                string param = ju.CreateJsonForFaceSearch("1",
                    from.ToString(DATE_FORMAT, CultureInfo.InvariantCulture), to.ToString(DATE_FORMAT, CultureInfo.InvariantCulture),
                    null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
                    cameras, "1", null, null, false);
                InterfaceHeader header = new InterfaceHeader();
                string res = ju.PostJsonFaceSearch(CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_FACIAL_CROSS_SEARCH, si.IpAddr, si.Port),
                                                   param, header, null, false);
                if (FaceMatchingConst.RES_OK == header.XStatus[0])
                {
                    dynamic data = ju.JsonToDynamicData(res);
                    int count = (data.data_count is string) ? int.Parse(data.data_count) : (int)data.data_count;
                    if (count != 0)
                    {
                        foreach (dynamic row in data.sect_result)
                        {
                            ThumbnailObjectClass face = new ThumbnailObjectClass()
                            {
                                s_img_id = row.img_matching_id,
                                s_fm_node_addr = row.ip_address,
                                i_search_kind = 0,
                                s_thumbnail_img_binary = row.thumbnail_img_binary
                            };
                            DateTime shot = DateTimeUtil.ConvUTCToLocalDateTime(row.shot_date);
                            faces.Add(new object[] { (string)row.guid, shot.ToString(DATE_FORMAT, CultureInfo.InvariantCulture), face.ThumbnailImage });
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CommonUtil.Log("UCThumbnailTimelineScroll", CommonUtil.Level.Error, "GetThumbnail() " + ex.Message);
            }

            Dispatcher.Invoke((Action)(() =>
            {
                m_blnGetting = false;
                if (requestNo == m_intRequestNo)
                {
                    m_strGuid = guid;
                    m_dtmFrom = from;
                    m_dtmTo = to;
                    ShowThumbnail(faces);
                }
            }));
        }

        /// <summary>
        /// One tile per face: guid, shot time (local) and image.
        /// </summary>
        private void ShowThumbnail(List<object[]> faces)
        {
            List<UCVideoTimeLineIcon> icons = new List<UCVideoTimeLineIcon>();
            foreach (object[] face in faces)
            {
                UCVideoTimeLineIcon icon = new UCVideoTimeLineIcon();
                icon.guid = (string)face[0];
                icon.shotDate = (string)face[1];
                icon.TimeLabel.Text = (string)face[1];
                icon.ThumbnailImage.Source = (BitmapImage)face[2];
                icon.ThisFaceClickEvent += (s, e) => { if (ThisFaceClickEvent != null) ThisFaceClickEvent(s, e); };
                icon.ThisFaceTo1ClickEvent += (s, e) => { if (ThisFaceTo1ClickEvent != null) ThisFaceTo1ClickEvent(s, e); };
                icon.ThisFaceTo2ClickEvent += (s, e) => { if (ThisFaceTo2ClickEvent != null) ThisFaceTo2ClickEvent(s, e); };
                icon.ThisTimePlayClickEvent += (s, e) => { if (ThisTimePlayClickEvent != null) ThisTimePlayClickEvent(s, e); };
                icons.Add(icon);
            }
            pictureList.ItemsSource = icons;
        }
    }
}
