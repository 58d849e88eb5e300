/*
 * Loads the registered-face list from the broker once, while the control is being built, and shows
 * it in a list view sorted by name. The constructor posts a JSON request and may decrypt each
 * record's personal fields. It then maps the sex code to display text and builds one PersonData
 * per record. An unsorted copy goes to befList and a name-sorted array goes to the list's
 * DataContext. Column-header clicks re-sort the shown items and toggle the direction per column;
 * date-format changes rewrite each item's shown registration time in place, and selection changes
 * are passed on through SelectionChangeEvent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Security.Cryptography;
using System.Resources;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCListRegisteredFace.xaml の相互作用ロジック
    /// </summary>
    public partial class UCListRegisteredFace : ucDateTimeContain
    {

        /// <summary>
        /// Raised from registerListview_SelectionChanged with the list view's own sender and
        /// arguments; nothing is raised when no handler is attached.
        /// </summary>
        public event MySelectionChange SelectionChangeEvent;
        /// <summary>
        /// Holds the direction of the last sort applied by Sort: true after an ascending sort,
        /// false after a descending one. Sort resets it to false when the column changes, so the
        /// first click on any column sorts ascending.
        /// </summary>
        private bool IsSortAsc = true;                          //asc=ture  desc=false   一度asc or descとなっても、別の列でソートされたときは一旦falseに戻す
        /// <summary>
        /// Starts empty, so the first header click always counts as a column change.
        /// </summary>
        private String lastSortTag = "";                        //最後にソートした列タグ

        // 登録者データ策
        public int regFaces = 0;                                // 登録顔数
        /// <summary>
        /// Server order as loaded, before name sorting. It is a separate array holding the same
        /// PersonData objects as the shown list, so in-place edits such as the registTime rewrite
        /// also appear here.
        /// </summary>
        public PersonData[] befList { get; set; }

        /// <summary>
        /// 照会結果用データ配列
        /// </summary>
        public IEnumerable<PersonData> ListItems
        {
            get
            {
                // An empty list yields null rather than an empty sequence, so callers must check
                // for null.
                if (registerListview.Items == null || (registerListview.Items != null && registerListview.Items.Count == 0))
                {
                    return null;
                }
                // The cast throws if ItemsSource holds anything other than a PersonData sequence.
                return (IEnumerable<PersonData>)this.registerListview.ItemsSource;
            }
            set
            {
                this.registerListview.ItemsSource = value;
            }
        }
		// ***** ListItems　には、差分条件を意識して データをセットすること↑↑↑ ******

        /// <summary>
        /// uc初期化
        /// </summary>
        public UCListRegisteredFace()
        {
            // Any failure in loading, parsing or building items is logged and handed to
            // ExceptionAfterProc, and the list is left without data.
            try
            {
				// デザインモード時は、ログ出力しない。
				if (!DesignerProperties.GetIsInDesignMode(this))
                {
                    CommonUtil.Log("MainAp", CommonUtil.Level.Debug, "UCFaceRegist.UCListRegisteredFace START");
				}

                // Runs before the design-mode return, so the designer still gets the XAML layout
                // without any server call.
                InitializeComponent();

				// コントロール単体の実施時には実データへのアクセスしない１
				if (DesignerProperties.GetIsInDesignMode(this))
                {
					return;
				}

                System.Collections.ArrayList arrResult = new System.Collections.ArrayList();
                JsonUtil ju = new JsonUtil();

                CommonUtil.Log("MainAp", CommonUtil.Level.Debug, "UCFaceRegist.UCListRegisteredFace CreateJsonParam Start");

                //jsonデータ作成
                string param = ju.CreateJsonForRegistFaceList("1", 0);  //0は数を示す
                InterfaceHeader header = new InterfaceHeader();

                CommonUtil.Log("MainAp", CommonUtil.Level.Debug, "UCFaceRegist.UCListRegisteredFace PostJson");

                ////get先urlやポート情報取得
                XmlConfig.ServerInfo si = XmlConfig.GetBrokerNode();

                // The call returns the response text directly, so construction waits until the
                // broker answers or the call fails.
                string result = ju.PostJson(CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_GET_REGISTERED_IMG2, si.IpAddr, si.Port), param, header, false);
                //エラーポップアップ表示
                bool isResultErrorflg = false;
                // Only the first XStatus entry of the header is checked, and any value other than
                // RES_NG counts as success.
                if (FaceMatchingConst.RES_NG == header.XStatus[0])
                {
                    isResultErrorflg = true;
                }

                CommonUtil.Log("MainAp", CommonUtil.Level.Debug, "UCFaceRegist.UCListRegisteredFace PostJson Result = " + isResultErrorflg.ToString());

                // Records are built only on success; on error the list below is set from an empty
                // array.
                if (!isResultErrorflg)
                {
					//dynamicDataを作るコストがかかる
                    dynamic data = ju.JsonToDynamicData(result);
                    // data_count may arrive as a JSON string or as a number. For example, "12" is
                    // parsed to 12, while a non-numeric string makes Int32.Parse throw into the
                    // catch below.
                    if (data.data_count is string)
                    {
                        regFaces = Int32.Parse(data.data_count);
                    }
                    else
                    {
                        regFaces = data.data_count;
                    }

					//登録数が0でない時だけ読み込む
					if (data != null && regFaces != 0)
                    {
                        // When the derived key is null or empty, every field is used as received,
                        // with no decryption.
                        string encryptKey = ju.createEncryptKey(si.EncryptionKey);
                        foreach (var d in data.sect_result)
                        {
                            if (!String.IsNullOrEmpty(encryptKey))
                            {
                                //復号化
                                if (d.IsDefined("last_name") && d.last_name != null)
                                {
                                    d.last_name = Utilitys.CryptgraphyAES.Decrypt(d.last_name, encryptKey);
                                }
                                if (d.IsDefined("first_name") && d.first_name != null)
                                {
                                    d.first_name = Utilitys.CryptgraphyAES.Decrypt(d.first_name, encryptKey);
                                }
                                if (d.IsDefined("age") && d.age != null)
                                {
                                    d.age = Utilitys.CryptgraphyAES.Decrypt(d.age, encryptKey);
                                }
                                if (d.IsDefined("sex") && d.sex != null)
                                {
                                    d.sex = Utilitys.CryptgraphyAES.Decrypt(d.sex, encryptKey);
                                }
                                if (d.IsDefined("remarks") && d.remarks != null)
                                {
                                    d.remarks = Utilitys.CryptgraphyAES.Decrypt(d.remarks, encryptKey);
                                }
                            }

                            //性別コード変換
                            string sex = "";
                            // The code is compared after decryption. Any value other than MAN,
                            // WOMAN or UNKNOWN, null included, leaves the display text empty.
                            if (FaceMatchingConst.MAN.Equals(d.sex))
                            {
                                sex = Properties.Resources.STR_03_013;
						    }
                            else if (FaceMatchingConst.WOMAN.Equals(d.sex))
                            {
                                sex = Properties.Resources.STR_03_014;
                            }
                            else if (FaceMatchingConst.UNKNOWN.Equals(d.sex))
                            {
                                sex = Properties.Resources.STR_03_015;
                            }

                            string tnUrl = "";

                            // The thumbnail URL is built from the broker address, the matching
                            // image id and the check key; tnUrl is passed in empty.
                            tnUrl = CommonUtil.MakeFaceUrl(si.IpAddr, si.Port, "2", d.img_matching_id, JsonUtil.GetCheckKey(), tnUrl);

                            // Status mapping example: matching_status "0" gives the flag pair
                            // (true, false), and any other value, null included, gives (false,
                            // true). The registration date is converted to local time and passed
                            // both as text formatted with type 0 and as a DateTime, so the text
                            // can be rebuilt later.
                            PersonData obj = new PersonData(
                                d.rt_alarm_matching_info_id,
                                ju.ConvUriToImage(d.registered_img_binary),
                                ju.GetSmallImageUri(tnUrl),
                                GetFormatedDate(DateTimeUtil.ConvUTCToLocalDateTime(d.registration_date), 0),
                                DateTimeUtil.ConvUTCToLocalDateTime(d.registration_date),
                                (d.first_name + " ") + d.last_name, //まぁ順番逆なんだけどね
                                d.category,
                                d.display_status,
                                d.matching_status == "0" ? true : false,
                                d.matching_status == "0" ? false : true,
                                d.threshold)
                            {
                                // sex holds the mapped display text, while age and remarks keep
                                // the decrypted or received values.
                                sex = sex,
                                age = d.age,
                                remarks = d.remarks
                            };

                            arrResult.Add(obj);
                        }
                    }
                }

                //リストに追加
                PersonData[] resultPD = (PersonData[])arrResult.ToArray(typeof(PersonData));
                //一旦デフォルト見たいなのを保持
                befList = new PersonData[resultPD.Length];
                resultPD.CopyTo(befList, 0);
                // OrderBy is stable, so people with equal names keep their server order.
                IEnumerable<PersonData> results = resultPD.Clone() as PersonData[];
                //order by ヨシ!
                results = from p in results orderby p.name ascending select p;
                //ordered
                this.registerListview.DataContext = results.ToArray<PersonData>();

                // The list is filled, and left empty on error, before the modal dialog opens, so
                // the dialog appears over an empty list.
                if(isResultErrorflg)
                {
                    //DBエラー  ESN2DB002
                    UCDialog dialog = new UCDialog();
                    dialog.AddMessage(Properties.Resources.STR_01_056, false);                                      //MSG_ESN2DB_002
                    dialog.AddMessage(Properties.Resources.STR_01_057, false);                                        //MSG_ESN1DB_003
                    dialog.SetBtnName(Properties.Resources.STR_01_045);
                    // ShowDialog holds the constructor until the user closes the dialog.
                    dialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                //DBエラー  ESN2DB002
                CommonUtil.Log("MainAp", CommonUtil.Level.Debug, "UCFaceRegist.UCListRegisteredFace Exception : Message = " + ex.Message + ", StackTrace = " + ex.StackTrace);
                ExceptionAfterProc.AfterProc(ex);
            }

        }

        /// <summary>
        /// 表示書式切替
        /// </summary>
        /// <param name="dayType">年月日表示タイプ</param>
        /// <param name="timeType">時分秒表示タイプ</param>
        public new void SetDayFormat(int dayType, int timeType)
        {
            // Because this method uses new to hide the base one, the list is reformatted only when
            // the call goes through an UCListRegisteredFace reference; a call through the base
            // type skips it.
            base.SetDayFormat(dayType, timeType);
            SetListDateTimeFormat();
        }

        /// <summary>
        /// 照会一覧の日時書式設定
        /// </summary>
        private void SetListDateTimeFormat()
        {
            try
            {
                // Reads the currently shown ItemsSource, falling back to DataContext, so the current
                // order is kept. registTime is updated in place on those shared PersonData objects.
                IEnumerable<PersonData> currentItems = (IEnumerable<PersonData>)registerListview.ItemsSource ?? (IEnumerable<PersonData>)registerListview.DataContext;
                PersonData[] arrInfo = currentItems == null ? null : currentItems.ToArray<PersonData>();
                if (arrInfo == null)
                {
                    return;
                }
                foreach (PersonData info in arrInfo)
                {
                    // Rebuilt from the kept local DateTime with format type 0, so repeated format
                    // changes never depend on earlier text.
                    info.registTime = this.GetFormatedDate(info.registDateTime, 0);
                    
                }
                // A fresh array is assigned so the view rebinds and shows the new text, with the
                // order unchanged.
                this.registerListview.ItemsSource = arrInfo.ToArray<PersonData>();
            }
            catch (Exception ex)
            {
                // Failures are wrapped and rethrown, so SetDayFormat callers receive a
                // FaceMatchingException.
                throw new FaceMatchingException(ex);
            }
        }


        /// <summary>
        /// ソートイベント発生時
        /// タイムスタンプ時だと名前順のソートが見た目相違ないから
        /// イベント発生時にソートタグのふり方をかえる
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void nameHeader_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                //リスト未取得時はソートしない
                if (registerListview.Items == null || (registerListview.Items != null && registerListview.Items.Count == 0))
                {
                    return;
                }

                // The Tag is cast to string, and headers whose tag is not one of the five names
                // below are ignored.
                string headerName = (string)((GridViewColumnHeader)sender).Tag;
                if (headerName == "TimeName" || headerName == "Age" || headerName == "Sex" || headerName == "Remarks" || headerName == "Category")
                {
                    // Sort wraps its failures in FaceMatchingException, and those land in the
                    // catch below.
                    this.Sort(headerName);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                // Marks the click handled after ExceptionAfterProc has dealt with the failure.
                e.Handled = true;
            }

        }

        private void Sort(String headName)
        {
            try
            {
                //判定基準から外れた場合には、必ずデフォルトでただしく
                if (lastSortTag != headName)
                {
                    // Example: after two clicks on Age (ascending, then descending), a click on
                    // Sex resets the flag, so Sex sorts ascending. A later click back on Age also
                    // starts ascending again.
                    IsSortAsc = false;
                    lastSortTag = headName;
                }

                // Reads the shown order, so each sort starts from the previous result. A null
                // ItemsSource makes the LINQ query throw, and the catch below wraps that error.
                IEnumerable<PersonData> lPersonDataResults = (IEnumerable<PersonData>)this.registerListview.ItemsSource;
                // A true flag means the last sort on this column was ascending, so this branch
                // sorts descending.
                if (IsSortAsc)
                {
                    if (headName == "TimeName")
                    {
                        // The TimeName header sorts by name, the same as the fallback branch.
                        lPersonDataResults = from p in lPersonDataResults orderby p.name descending select p;
                    }
                    else if (headName == "Age")
                    {
                        // Age sorts by iage rather than by the age text.
                        lPersonDataResults = from p in lPersonDataResults orderby p.iage descending select p;
                    }
                    else if (headName == "Sex")
                    {
                        lPersonDataResults = from p in lPersonDataResults orderby p.sex descending select p;
                    }
                    else if (headName == "Remarks")
                    {
                        lPersonDataResults = from p in lPersonDataResults orderby p.remarks descending select p;
                    }
                    else if (headName == "Category")
                    {
                        lPersonDataResults = from p in lPersonDataResults orderby p.category descending select p;
                    }
                    else
                    {
                        lPersonDataResults = from p in lPersonDataResults orderby p.name descending select p;
                    }

                    // Records the direction just applied, so the next click on this column
                    // reverses it.
                    IsSortAsc = false;
                }
                else
                {
                    if (headName == "TimeName")
                    {
                        lPersonDataResults = from p in lPersonDataResults orderby p.name ascending select p;
                    }
                    else if (headName == "Age")
                    {
                        lPersonDataResults = from p in lPersonDataResults orderby p.iage ascending select p;
                    }
                    else if (headName == "Sex")
                    {
                        lPersonDataResults = from p in lPersonDataResults orderby p.sex ascending select p;
                    }
                    else if (headName == "Remarks")
                    {
                        lPersonDataResults = from p in lPersonDataResults orderby p.remarks ascending select p;
                    }
                    else if (headName == "Category")
                    {
                        lPersonDataResults = from p in lPersonDataResults orderby p.category ascending select p;
                    }
                    else
                    {
                        lPersonDataResults = from p in lPersonDataResults orderby p.name ascending select p;
                    }
                    IsSortAsc = true;
                }

                // ToArray runs the deferred query now, so the view gets a fixed snapshot rather
                // than a query over the previous source.
                this.registerListview.ItemsSource = lPersonDataResults.ToArray<PersonData>();
                this.registerListview.Items.Refresh();
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        private void registerListview_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // The null check skips the call when no handler is subscribed.
                if (SelectionChangeEvent != null)
                {
                    SelectionChangeEvent(sender, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                // Marks the selection event handled after ExceptionAfterProc has dealt with a
                // failure in a subscriber.
                e.Handled = true;
            }
        }

    }
}
