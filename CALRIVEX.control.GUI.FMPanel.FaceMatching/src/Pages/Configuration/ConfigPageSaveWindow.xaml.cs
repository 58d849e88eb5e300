/*
 * Shows a dialog that adds or edits one face-matching server entry in a sorted list shared with
 * the caller. It then writes the whole list, with the categories, as XML into the role's
 * SpecificConfiguration. The constructor fills the inputs from the entry at the given index, or
 * leaves them empty when the index is -1. Check validates the inputs and asks the server for its
 * interface version, model, version string, operation mode, people-link support and key scheme,
 * then runs CheckCanRegister against the other stored servers. Check is the only method here that
 * enables the save button, and any user edit disables it again, so Save stores the Disp values
 * from the last successful Check. Check also writes shared CommonUtil state (the interface version
 * and hash type).
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Workspace;


namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages.Configuration
{
    /// <summary>
    /// ConfigPageSaveWindow.xaml の相互作用ロジック
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1001", Justification = "Task end before object destruction.")]
    public partial class ConfigPageSaveWindow : Window
    {
        // サーバーモデル名称
        private const string MODELTYPE_ASF900 = "ASF900";
        /// <summary>
        /// CheckCanRegister compares these strings with the ServerModel stored on other entries,
        /// and Save stores the same strings, so entries written in one session are recognised in
        /// the next.
        /// </summary>
        private const string MODELTYPE_ASF950 = "ASF950";

        /// <summary>
        /// When this is null, Save writes nothing and only closes the window.
        /// </summary>
        private Role m_roleEntity;
        /// <summary>
        /// Used only for the SDK transaction that wraps the write to the role's configuration.
        /// </summary>
        private Workspace m_workspace;

        /// <summary>
        /// 顔照合サーバーの設定一覧
        /// </summary>
        private SortedList<int, FaceMatchingConfigDetailV4> m_sortList = new SortedList<int, FaceMatchingConfigDetailV4>();

        /// <summary>
        /// カテゴリ一覧
        /// </summary>
        private SortedList<int, FaceCategoryDetail> m_sortCateList = new SortedList<int, FaceCategoryDetail>();

        /// <summary>
        /// コンボボックスで選択したIndex
        /// </summary>
        private int selectedIndex;

        /// <summary>
        /// 機種表示用
        /// </summary>
        private string DispServerModel = string.Empty;

        /// <summary>
        /// 版数表示用
        /// </summary>
        private string DispServerVersion = string.Empty;

        /// <summary>
        /// 運用モード表示用
        /// </summary>
        private string DispOperationMode = string.Empty;

        /// <summary>
        /// プログラムからの文字書き換へかどうかの変数
        /// </summary>
        private bool changeByCode = false;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="roleEntity">ロールのエンティティ</param>
        /// <param name="workspace">画面の表示オブジェクト遷移状態などのワークスペース</param>
        /// <param name="sortList">顔照合サーバーの一覧</param>
        /// <param name="index">一覧から選択したIndex、-1の場合なし</param>
        /// <param name="sortCateList">カテゴリの一覧</param>
        public ConfigPageSaveWindow(Role roleEntity, Workspace workspace, SortedList<int, FaceMatchingConfigDetailV4> sortList, int index, SortedList<int, FaceCategoryDetail> sortCateList)
        {
            // Must run first because the following lines use named XAML controls, which do not
            // exist until the component is initialised.
            this.InitializeComponent();

            m_roleEntity = roleEntity;
            m_workspace = workspace;

            // 認証画面からnameを入るの
            CommonUtil.OperationUserName = "";
            // The lists are kept by reference, not copied. Save writes the new entry into the
            // caller's list after commit, and CheckCanRegister may write refreshed model data onto
            // its entries. Keys are server IDs in ascending order, and selectedIndex is a position
            // in Keys/Values, with -1 meaning a new entry.
            this.m_sortList = sortList;
            this.selectedIndex = index;
            this.m_sortCateList = sortCateList;

            // 暗号化キー入力欄不表示
            KnowWhoServerNameLabel.Visibility = Visibility.Collapsed;
            // The people-link and key fields start hidden. For an edit they reappear below only
            // when the stored entry has a value, and Check shows or hides them again from what the
            // server reports.
            KnowWhoServerName.Visibility = Visibility.Collapsed;
            EncryptionKeyTextBoxLabel.Visibility = Visibility.Collapsed;
            EncryptionKeyTextBox.Visibility = Visibility.Collapsed;

            // 編集画面
            if (this.selectedIndex != -1 && this.m_sortList.Count > 0)
            {
                // Edit mode reads by position, not by key. For example, index 2 takes the third
                // entry in ascending key order.
                this.ServerIPAddress1.Text = m_sortList.Values[this.selectedIndex].ServerIPAddress;
                this.ServerPort1.Text = m_sortList.Values[this.selectedIndex].ServerPort;
                this.ServerName1.Text = m_sortList.Values[this.selectedIndex].ServerName;

                this.KnowWhoServerName.Text = m_sortList.Values[this.selectedIndex].KnowWhoServerName;
                if (!string.IsNullOrEmpty(KnowWhoServerName.Text))
                {
                    KnowWhoServerNameLabel.Visibility = Visibility.Visible;
                    KnowWhoServerName.Visibility = Visibility.Visible;
                }

                // 暗号化キーの復号化
                string encKey = m_sortList.Values[this.selectedIndex].ServerEncryptionKey;
                if (!string.IsNullOrEmpty(encKey))
                {
                    string privateKeyAes = string.Empty;
                    // The string returned through the ref argument is the AES key both here and in
                    // Save, so decryption here relies on the same value being produced there.
                    A9EKM_SME_XT02.AE9K.selpc(1, ref privateKeyAes);
                    encKey = CryptgraphyAES.Decrypt(encKey, privateKeyAes);
                }
                // Password is set before the visibility is decided because the check below reads
                // it back. An empty stored key stays empty and keeps the key box hidden.
                this.EncryptionKeyTextBox.Password = encKey;
                // 顔認証サーバーからの暗号化キー有無によって決まります）
                if (string.IsNullOrEmpty(EncryptionKeyTextBox.Password))
                {
                    EncryptionKeyTextBoxLabel.Visibility = Visibility.Collapsed;
                    EncryptionKeyTextBox.Visibility = Visibility.Collapsed;
                }
                else
                {
                    EncryptionKeyTextBoxLabel.Visibility = Visibility.Visible;
                    EncryptionKeyTextBox.Visibility = Visibility.Visible;
                }
            }
        }

        // 環境情報 : Save ボタン押下で、設定内容を保存し画面を閉じる
        private void ExportClicked(object sender, RoutedEventArgs e)
        {
            // On success Save closes the window itself. On an exception it shows the message and
            // leaves the window open so the user can retry.
            this.Save();
        }

        // 環境情報 : Cancel ボタン押下で、設定変更を破棄し画面を閉じる
        private void CancleClicked(object sender, RoutedEventArgs e)
        {
            // Save is not called, so the role configuration is not written and no entry is added
            // to the caller's list.
            this.Close();
        }

        /// <summary>
        /// 設定情報詳細画面　バージョンチェック及び運用モードの表示
        /// </summary>
        /// <param name="sender">イベント発行</param>
        /// <param name="e">引数</param>
        private void btnCheck_Click(object sender, RoutedEventArgs e)
        {
            // 環境情報 : 接続確認
            this.Check();
        }

        /// <summary>
        /// 設定情報が変更したら、保存可不可を判断
        /// </summary>
        /// <param name="sender">イベント発行</param>
        /// <param name="e">引数</param>
        private void ServerInput_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A user edit makes the last Check stale, so saving needs another Check. Check sets
            // changeByCode around its own text writes so they are not treated as edits.
            if (!changeByCode)
            {
                exportButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// 設定情報が変更したら、保存可不可を判断
        /// </summary>
        /// <param name="sender">イベント発行</param>
        /// <param name="e">引数</param>
        private void EncryptionKeyTextBox_PWTextChanged(object sender, EventArgs e)
        {
            // This handler follows the same rule for the key box.
            if (!changeByCode)
            {
                exportButton.IsEnabled = false;
            }
        }

        /// <summary>
        /// 環境設定入力画面の「接続確認」ボタンイベント
        /// </summary>
        /// <returns>接続確認の成否・バージョン情報</returns>
        private bool Check()
        {
            // Saving is disabled first, so every early return below leaves it off. Only the
            // success paths further down turn it back on.
            this.exportButton.IsEnabled = false;

            // 顔照合サーバーIP かつ ポート確認
            this.labelStatus.Text = string.Empty;

            // 入力チェック
            if (!this.checkInputInfo(this.ServerIPAddress1.Text, this.ServerPort1.Text, this.ServerName1.Text))
            {
                // checkInputInfo has already shown its dialog and focused the field that failed.
                return false;
            }

            // 顔照合サーバーの認証通信・IFバージョン取得
            int serverIfVer = 0;
            try
            {
                // An exception here leaves serverIfVer at 0, which is handled below as a plain
                // failure: status text only, no dialog.
                serverIfVer = CommonUtil.CheckServerAuthAndGetVer(this.ServerIPAddress1.Text, this.ServerPort1.Text);
            }
            catch
            {
                // Nothing to do
            }

            bool isUnreg;
            bool supportPeople;

            // バージョン取得失敗
            if (serverIfVer <= 0)
            {
                // 認証エラー
                if (serverIfVer == -1)
                {
                    // -1 is the one failure value that also gets a dialog. 0 and other values at
                    // or below zero only set the status text.
                    this.labelStatus.Text = Properties.Resources.STR_09_037;
                    string disp = Properties.Resources.STR_09_041;
                    string btnName = Properties.Resources.STR_01_045;
                    UCDialog ucDlg = new UCDialog();
                    ucDlg.AddMessage(disp, false);
                    ucDlg.SetBtnName(btnName);
                    ucDlg.ExcIconVisibility(Visibility.Visible);
                    ucDlg.ShowDialog();
                    return false;
                }

                this.labelStatus.Text = Properties.Resources.STR_09_037;
                return false;
            }

            // IFバージョングローバル変数退避
            CommonUtil.SettingNotifyItem.FMUnitVersion = serverIfVer;
            // The interface version is kept in shared CommonUtil settings. CheckCanRegister swaps
            // this same value and restores it around its own server calls.
            this.labelStatus.Text = Properties.Resources.STR_09_036;

            // 機種・版数・運用モード表示(顔照合サーバー(Ver.4.05以降)への接続が成功した場合)
            // 機器情報初期化
            this.DispServerModel = string.Empty;
            // The display values are reset so they never carry over from an earlier Check. Below
            // FMVER_INT_VER5_00 the version string stays empty and isUnreg stays false.
            this.DispOperationMode = string.Empty;
            this.DispServerVersion = string.Empty;
            isUnreg = false;

            // Ver.4.05以降
            if (serverIfVer >= CommonUtil.FMVER_INT_VER5_00)
            {
                // 版数
                this.DispServerVersion = CommonUtil.GetASFServerVersion(this.ServerIPAddress1.Text, this.ServerPort1.Text);

                // 運用モード
                isUnreg = CommonUtil.GetServerUnRegistered(this.ServerIPAddress1.Text, this.ServerPort1.Text);
            }

            // 機種
            this.DispServerModel = this.GetASFModelByIFVer(serverIfVer);

            // 運用モード
            this.DispOperationMode = this.GetASFOperationMode(serverIfVer, isUnreg);

            // 画面の運用モード機種表示
            this.DisplayModelVersionMode();

            // Mode "1" can only come from interface version 600 or higher with the server
            // reporting unregistered. That mode, together with a version string that
            // _versionStringToInt maps to 2 or more, sets the shared hash type to SHA-256. Every
            // other combination gives MD5.
            if (CommonUtil._versionStringToInt(this.DispServerVersion) >= 2 && this.DispOperationMode == "1")
            {
                CommonUtil.EncryptHashType = CommonUtil.EHASHTYPE.E_SHA256;
            }
            else
            {
                CommonUtil.EncryptHashType = CommonUtil.EHASHTYPE.E_MD5;
            }

            // 顔照合サーバーのピープル連携対応判定(Ver.3.00以降)
            supportPeople = false;
            // People-link support is asked only of interface version 300 or higher. Below that the
            // KnowWho field is hidden and cleared, as for a server that reports no support.
            if (serverIfVer >= 300)
            {
                supportPeople = CommonUtil.GetPeopleServerSupport(this.ServerIPAddress1.Text, this.ServerPort1.Text);
            }

            if (supportPeople)
            {
                this.KnowWhoServerNameLabel.Visibility = Visibility.Visible;
                this.KnowWhoServerName.Visibility = Visibility.Visible;

                // 未入力の場合デフォルト値をセット
                if (string.IsNullOrEmpty(this.KnowWhoServerName.Text))
                {
                    // The default name is written under changeByCode so that filling it in does
                    // not count as a user edit.
                    this.changeByCode = true;
                    this.KnowWhoServerName.Text = Properties.Resources.STR_09_109;
                    this.changeByCode = false;
                }

                // 入力文字数確認
                int maxlength = 32;
                // The 32-character limit is checked on the text as entered, while Save stores it
                // trimmed.
                if (this.KnowWhoServerName.Text.Length > maxlength)
                {
                    string disp = string.Format(Properties.Resources.STR_09_040, maxlength);   //文字数が最大文字数を超えています。（最大{0}桁まで入力できます。）
                    string btnName = Properties.Resources.STR_01_045;  // 閉じる
                    UCDialog ucDlg = new UCDialog();
                    ucDlg.AddMessage(disp, false);
                    ucDlg.SetBtnName(btnName);
                    ucDlg.ExcIconVisibility(Visibility.Visible);
                    ucDlg.ShowDialog();
                    this.KnowWhoServerName.Focus();
                    return false;
                }
            }
            else
            {
                this.KnowWhoServerNameLabel.Visibility = Visibility.Collapsed;
                this.KnowWhoServerName.Visibility = Visibility.Collapsed;

                // Cleared under changeByCode so a server without people-link support never saves a
                // leftover KnowWho name.
                this.changeByCode = true;
                this.KnowWhoServerName.Text = string.Empty;
                this.changeByCode = false;
            }

            // 登録可能なサーバーか判定
            if (this.CheckCanRegister() == false)
            {
                // CheckCanRegister reads DispServerModel and DispOperationMode, so it must run
                // after they are set above. It shows its own dialog when it refuses.
                return false;
            }

            // 暗号化方式値取得(Ver.5.00以降)
            if (serverIfVer < CommonUtil.FMVER_INT_VER5_00)
            {
                // 暗号化キー非対応
                // Key初期化
                this.changeByCode = true;
                // Below FMVER_INT_VER5_00 no key is used, so any typed key is dropped and saving
                // is allowed without a key check.
                this.EncryptionKeyTextBox.Password = string.Empty;
                this.changeByCode = false;
                this.EncryptionKeyTextBox.Visibility = Visibility.Collapsed;
                this.EncryptionKeyTextBoxLabel.Visibility = Visibility.Collapsed;
                this.exportButton.IsEnabled = true;

                return true;
            }

            // 暗号化方式無の場合、『暗号化キー』を非表示とする
            bool result = CommonUtil.GetServerEncryptionValue(this.ServerIPAddress1.Text, this.ServerPort1.Text);
            // The same result applies when the server reports no encryption scheme.
            if (result == false)
            {
                // 暗号化キー非対応
                // Key初期化
                this.changeByCode = true;
                this.EncryptionKeyTextBox.Password = string.Empty;
                this.changeByCode = false;
                this.EncryptionKeyTextBox.Visibility = Visibility.Collapsed;
                this.EncryptionKeyTextBoxLabel.Visibility = Visibility.Collapsed;
                this.exportButton.IsEnabled = true;

                return true;
            }

            // 暗号化方式有の場合、『暗号化キー』を表示する
            this.EncryptionKeyTextBox.Visibility = Visibility.Visible;
            this.EncryptionKeyTextBoxLabel.Visibility = Visibility.Visible;

            // 暗号化キー入力チェック
            if (this.CheckInputEncryptionKey(this.EncryptionKeyTextBox.Password) == false)
            {
                // The local format check runs before the server is contacted, so a key with the
                // wrong length or too few character classes never reaches CheckEncryptionKey.
                string disp = Properties.Resources.STR_09_039;
                string btnName = Properties.Resources.STR_01_045;
                UCDialog ucDlg = new UCDialog();
                ucDlg.AddMessage(disp, false);
                ucDlg.SetBtnName(btnName);
                ucDlg.ExcIconVisibility(Visibility.Visible);
                ucDlg.ShowDialog();

                return false;
            }

            // Only a key the server accepts enables saving. A rejected key still returns true,
            // because the connection succeeded, but leaves saving off.
            if (CommonUtil.CheckEncryptionKey(this.ServerIPAddress1.Text, this.ServerPort1.Text, this.EncryptionKeyTextBox.Password))
            {
                this.labelStatus.Text = Properties.Resources.STR_09_033;

                // 確認成功したらExportをEnableにする
                this.exportButton.IsEnabled = true;
            }
            else
            {
                this.labelStatus.Text = Properties.Resources.STR_09_034;

                // 確認不成功場合
                this.exportButton.IsEnabled = false;
            }

            // btnCheck_Click ignores this return value. The save button state is what carries the
            // result.
            return true;
        }

        /// <summary>
        /// There are only two outcomes: ASF950 for interface version 600 or higher or at least
        /// FMVER_INT_VER5_00, and ASF900 otherwise, including 0 or negative values. For example,
        /// 650 gives ASF950, and 300 gives ASF900 when it is below FMVER_INT_VER5_00.
        /// </summary>
        private string GetASFModelByIFVer(int ifVer)
        {
            string dispModel = string.Empty;

            if (ifVer >= 600)
            {
                dispModel = MODELTYPE_ASF950;
            }
            else if (ifVer >= CommonUtil.FMVER_INT_VER5_00)
            {
                dispModel = MODELTYPE_ASF950;
            }
            else if (ifVer >= 400)
            {
                dispModel = MODELTYPE_ASF900;
            }
            else if (ifVer >= 300)
            {
                dispModel = MODELTYPE_ASF900;
            }
            else if (ifVer >= 202)
            {
                dispModel = MODELTYPE_ASF900;
            }
            else if (ifVer >= 200)
            {
                dispModel = MODELTYPE_ASF900;
            }
            else
            {
                dispModel = MODELTYPE_ASF900;
            }

            return dispModel;
        }

        /// <summary>
        /// The mode is "1" (unregistered) or "0" only for interface version 600 or higher. For
        /// example, 650 with unreg true gives "1", while 500 gives an empty string whatever unreg
        /// is.
        /// </summary>
        private string GetASFOperationMode(int ifVer, bool unreg)
        {
            string dispMode = string.Empty;

            if (ifVer >= 600)
            {
                dispMode = (unreg) ? "1" : "0";
            }

            return dispMode;
        }

        /// <summary>
        /// 顔照合サーバーチェック処理
        /// </summary>
        /// <returns>比較結果</returns>
        private bool CheckCanRegister()
        {
            try
            {
                bool isAdd = false;

                // 追加か編集
                if (this.selectedIndex == -1)
                {
                    // 追加
                    isAdd = true;
                }

                // Collects the entries the new settings must coexist with: every stored server
                // when adding, and every server except the edited one when editing.
                List<FaceMatchingConfigDetailV4> eachModelCheckList = new List<FaceMatchingConfigDetailV4>();

                foreach (KeyValuePair<int, FaceMatchingConfigDetailV4> keyValuePairItem in this.m_sortList)
                {
                    FaceMatchingConfigDetailV4 savedServerItem = keyValuePairItem.Value;
                    // This applies only to the entry being edited, and only when it has no stored
                    // model. The server is queried again, and the results are written onto that
                    // stored entry object, so the caller's list keeps them.
                    if (string.IsNullOrEmpty(savedServerItem.ServerModel) && (!isAdd) && keyValuePairItem.Key == this.m_sortList.Keys[this.selectedIndex])
                    {
                        // V4.06,4.62 到達不可EDIT後メモリに保存されていない状態を考慮すべく、ここで再取得
                        string dispVersion = string.Empty;
                        string dispModel = string.Empty;
                        string dispOpeMode = string.Empty;

                        try
                        {
                            bool isUnreg = false;

                            string svrIPAddress = savedServerItem.ServerIPAddress;
                            string svrPort = savedServerItem.ServerPort;

                            // サーバーIF取得（テスト接続が実施済みであること）
                            int serverIfVerNow = CommonUtil.CheckServerAuthAndGetVer(svrIPAddress, svrPort);
                            if (serverIfVerNow >= CommonUtil.FMVER_INT_VER5_00)
                            {
                                // 顔照合サーバーの認証の必要性チェック用に、保存している値を一時退避する。

                                int retainIfVer = CommonUtil.SettingNotifyItem.FMUnitVersion;
                                // The shared interface version is set to this server's value for
                                // the two calls below and then put back, so the value Check stored
                                // stays in place.
                                CommonUtil.SettingNotifyItem.FMUnitVersion = serverIfVerNow;

                                dispVersion = CommonUtil.GetASFServerVersion(this.ServerIPAddress1.Text, this.ServerPort1.Text);

                                // 運用モード機種取得
                                isUnreg = CommonUtil.GetServerUnRegistered(this.ServerIPAddress1.Text, this.ServerPort1.Text);

                                CommonUtil.SettingNotifyItem.FMUnitVersion = retainIfVer;

                                dispModel = this.GetASFModelByIFVer(serverIfVerNow);
                                dispOpeMode = this.GetASFOperationMode(serverIfVerNow, isUnreg);
                            }
                        }
                        catch
                        {
                            // Nothing to do. 次項目（dispModel == string.Empty）処理で判定する。
                        }

                        // スタックした場合
                        if (string.IsNullOrEmpty(dispModel))
                        {
                            // An empty model here means the query threw or the version was below
                            // FMVER_INT_VER5_00, and the edit is refused with a dialog.
                            this.labelStatus.Text = Properties.Resources.STR_09_037;
                            UCDialog ucDlg = new UCDialog();
                            ucDlg.AddMessage(Properties.Resources.STR_01_084, false);
                            ucDlg.SetBtnName(Properties.Resources.STR_01_045);
                            ucDlg.ExcIconVisibility(Visibility.Visible);
                            ucDlg.ShowDialog();
                            return false;
                        }
                        else
                        {
                            savedServerItem.ServerModel = dispModel;
                            savedServerItem.ServerVersion = dispVersion;
                            savedServerItem.OperationMode = dispOpeMode;
                        }
                    }

                    // When adding, every entry is compared. When editing, the entry whose key
                    // equals the selected entry's ServerID, parsed by CommonUtil.GetInt, is left
                    // out.
                    if (isAdd)
                    {
                        // 追加
                        eachModelCheckList.Add(savedServerItem);
                    }
                    else
                    {
                        // 編集
                        if (keyValuePairItem.Key != CommonUtil.GetInt(this.m_sortList.Values[this.selectedIndex].ServerID, 0))
                        {
                            // 選択したサーバー以外
                            eachModelCheckList.Add(savedServerItem);
                        }
                    }
                }

                // ASF900新規登録可の場合
                if (this.DispServerModel == MODELTYPE_ASF900)
                {
                    // A new ASF900 is refused if any other entry is ASF950, whatever that entry's
                    // mode.
                    FaceMatchingConfigDetailV4 tmpServer = eachModelCheckList.Where(x => x.ServerModel == MODELTYPE_ASF950).FirstOrDefault();

                    // ASF950が1件でも存在したら、ASF900は登録不可。
                    if (tmpServer != null)
                    {
                        this.labelStatus.Text = Properties.Resources.STR_09_037;
                        UCDialog ucDlg = new UCDialog();
                        ucDlg.AddMessage(Properties.Resources.COM_MSG_TEXT_FACESERVER_COLLISION, false);
                        ucDlg.SetBtnName(Properties.Resources.STR_01_045);
                        ucDlg.ExcIconVisibility(Visibility.Visible);
                        ucDlg.ShowDialog();
                        return false;
                    }
                }

                // ASF950新規登録可の場合 要件・試験仕様（大）8_2_画面_1_13_ASF950登録可表示確認_10720
                if (this.DispServerModel == MODELTYPE_ASF950)
                {
                    // ASF900同士は1件まで登録可。２件目以降登録が必要な場合に限りオファイン・ブレンド選択とする。

                    FaceMatchingConfigDetailV4 tmpServer = eachModelCheckList.Where(x => x.ServerModel == MODELTYPE_ASF900).FirstOrDefault();
                    // For a new ASF950 when some ASF900 exists, only mode "1" is refused. For
                    // example, others [ASF900] with new mode "1" is refused, and with new mode "0"
                    // it is accepted.
                    if (tmpServer != null)
                    {
                        // ASF900が1件でも登録されていた場合
                        // 選択したモードをオフライン以外選択したら、ASF900と同時登録できない
                        if (this.DispOperationMode == "1")
                        {
                            this.labelStatus.Text = Properties.Resources.STR_09_037;
                            UCDialog ucDlg = new UCDialog();
                            ucDlg.AddMessage(Properties.Resources.COM_MSG_TEXT_FACESERVER_COLLISION_BMODE, false);
                            ucDlg.SetBtnName(Properties.Resources.STR_01_045);
                            ucDlg.ExcIconVisibility(Visibility.Visible);
                            ucDlg.ShowDialog();
                            return false;
                        }
                    }
                    else
                    {
                        // With no ASF900 present, if some ASF950 already runs in mode "1", the new
                        // one must also be mode "1". For example, others [ASF950 mode "1"] with
                        // new mode "0" is refused, and with new mode "1" it is accepted.
                        tmpServer = eachModelCheckList.Where(x => x.ServerModel == MODELTYPE_ASF950 && x.OperationMode == "1").FirstOrDefault();
                        if (tmpServer != null)
                        {
                            // ASF50が1件でも登録されていた場合
                            // 選択したモードをオフライン以外選択したら、登録済のASF950と同時登録できない
                            if (this.DispOperationMode != "1")
                            {
                                this.labelStatus.Text = Properties.Resources.STR_09_037;
                                UCDialog ucDlg = new UCDialog();
                                ucDlg.AddMessage(Properties.Resources.COM_MSG_TEXT_FACESERVER_COLLISION_AMODE, false);
                                ucDlg.SetBtnName(Properties.Resources.STR_01_045);
                                ucDlg.ExcIconVisibility(Visibility.Visible);
                                ucDlg.ShowDialog();
                                return false;
                            }
                        }
                        else
                        {
                            // 有り得ないが念の為
                            if (eachModelCheckList.Count > 0)
                            {
                                // 上記以外　かつ　BMode選択時はActiveダイレクトは１件のみ登録可
                                if (this.DispOperationMode == "1")
                                {
                                    // Otherwise mode "1" is refused whenever any other entry
                                    // exists. For example, others [ASF950 mode "0"] with new mode
                                    // "1" is refused, the same with mode "0" passes, and an empty
                                    // list always passes.
                                    this.labelStatus.Text = Properties.Resources.STR_09_037;
                                    UCDialog ucDlg = new UCDialog();
                                    ucDlg.AddMessage(Properties.Resources.COM_MSG_TEXT_FACESERVER_COLLISION_BMODE, false);
                                    ucDlg.SetBtnName(Properties.Resources.STR_01_045);
                                    ucDlg.ExcIconVisibility(Visibility.Visible);
                                    ucDlg.ShowDialog();
                                    return false;
                                }
                            }
                        }
                    }
                }

                // メモリ消化
                eachModelCheckList.Clear();
            }
            catch
            {
                // Nothing to do
            }

            // Reaching here means none of the rules above refused the new settings.
            return true;
        }

        /// <summary>
        /// 環境設定変更後の機種・版数・運用モード画面表示
        /// </summary>
        private void DisplayModelVersionMode()
        {
            try
            {
                string disp = this.DispServerModel;

                // ver500以降は版数表示
                if (!(string.IsNullOrEmpty(this.DispServerVersion)))
                {
                    // Model ASF950 with a non-empty version v shows "ASF950 / v". An older server
                    // with an empty version shows only the model name.
                    disp += " / " + this.DispServerVersion;
                }

                string opeMode = CommonUtil.GetOpeModeString(this.DispOperationMode);
                if (!string.IsNullOrEmpty(opeMode))
                {
                    // The mode text comes from CommonUtil.GetOpeModeString and goes on its own
                    // line only when it is non-empty.
                    disp += Environment.NewLine + opeMode;
                }

                this.labelInformation.Text = disp;
            }
            catch
            {
            }
        }

        private bool CheckInputEncryptionKey(string encryptionKey)
        {
            // 入力チェック
            int encryptionLength = encryptionKey.Length;
            // Length must be 8 to 32 inclusive: 7 characters fails and 32 passes.
            if (encryptionLength < 8 || encryptionLength > 32)
            {
                return false;
            }

            // The first pattern requires every character to be a digit, a letter, a space or one
            // of the listed symbols. The four class patterns then each test for at least one
            // digit, lowercase letter, uppercase letter or symbol (space counts as a symbol).
            string styleTx = @"^[0-9a-zA-Z~!@#\$%\^&\*\(\)_\+\|\}\{\]\[<>\.,\/\? `]+$";
            string[] categoryList = new string[] { @"[0-9]+", @"[a-z]+", @"[A-Z]+", @"[~!@#\$%\^&\*\(\)_\+\|\}\{\]\[<>\.,\/\? `]+" };

            // 文字使用チェック
            if (Regex.IsMatch(encryptionKey, styleTx))
            {
                // 種別以上判定
                int count = 0;
                foreach (string cell in categoryList)
                {
                    // 含むかどうか
                    if (Regex.IsMatch(encryptionKey, cell))
                    {
                        count++;
                    }
                }

                // 3種類以上
                if (count >= 3)
                {
                    // "abcDEF12" hits lowercase, uppercase and digit for a count of 3 and passes.
                    // "abcdefgh" hits one class and fails, and so does "abcdef12" with only two.
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// 環境設定 : 情報保存（顔照合サーバー情報一覧を更新）
        /// </summary>
        private void Save()
        {
            // Values come from the controls and from the Disp fields Check filled. Address, port
            // and name are stored as typed, while the KnowWho name and key are trimmed.
            string ipaddress = this.ServerIPAddress1.Text;
            string port = this.ServerPort1.Text;
            string servername = this.ServerName1.Text;
            string knowwho = this.KnowWhoServerName.Text.Trim();
            string encKey = this.EncryptionKeyTextBox.Password.Trim();
            string dispModel = this.DispServerModel;
            string dispVersion = this.DispServerVersion;
            string dispOpeMode = this.DispOperationMode;
            // With no role there is nothing to write to, so the window just closes.
            if (this.m_roleEntity != null)
            {
                try
                {

                    XmlSerializer xmlSerForV4 = new XmlSerializer(typeof(FaceMatchingConfigV4Xml));

                    using (StringWriter stringWriterForV4 = new StringWriter())
                    {
                        // 再接続可対応 顔照合サーバーIDは、UI上で削除された隙間　他の顔照合サーバーに使われてない、最小番号を採番する

                        // FINDを元に文字列⇒数値へ変換に為、ずれがあります。修正ご参考：C191ロールエンティティ（ダウン側）保存・削除
                        int serverID = 1; // 一覧が空の場合初回ID設定
                        // An empty list gives ID 1. A new entry gets the largest key plus one,
                        // since SortedList keys ascend; for example, keys {1, 2, 5} give 6. An
                        // edit keeps the selected entry's key, so the indexer below replaces that
                        // entry.
                        if (this.m_sortList.Count > 0)
                        {
                            if (this.selectedIndex == -1)
                            {
                                //新規→sortList最大値
                                serverID = this.m_sortList.Keys[this.m_sortList.Count - 1] + 1;
                            }
                            else
                            {
                                //変更　→一覧の場所
                                serverID = this.m_sortList.Keys[this.selectedIndex];
                            }
                        }

                        // 暗号化
                        string privateKeyAes = string.Empty;
                        // The same ref-filled value the constructor decrypts with serves as the
                        // AES key here. An empty key is stored as an empty string without
                        // encrypting.
                        A9EKM_SME_XT02.AE9K.selpc(1, ref privateKeyAes);

                        // 指定IDのFaceMatchingConfig更新
                        FaceMatchingConfigDetailV4 tmpServer = new FaceMatchingConfigDetailV4
                        {
                            ServerID = serverID.ToString(),
                            ServerIPAddress = ipaddress,
                            ServerPort = port,
                            ServerName = servername,
                            KnowWhoServerName = knowwho,
                            ServerEncryptionKey = !string.IsNullOrEmpty(encKey) ? CryptgraphyAES.Encrypt(encKey, privateKeyAes) : string.Empty,
                            ServerModel = dispModel,
                            ServerVersion = dispVersion,
                            OperationMode = dispOpeMode,
                        };

                        // The indexer replaces the entry at that key, or adds a new one, in a copy
                        // of the caller's list; the caller's list is only changed once the commit
                        // below succeeds.
                        SortedList<int, FaceMatchingConfigDetailV4> newSortList = new SortedList<int, FaceMatchingConfigDetailV4>(this.m_sortList);
                        newSortList[serverID] = tmpServer;

                        FaceMatchingConfigV4Xml serializeDataForV4 = new FaceMatchingConfigV4Xml();

                        // ソートしたリストは一覧に表示される
                        foreach (FaceMatchingConfigDetailV4 server in newSortList.Values)
                        {
                            // The XML lists servers in ascending ID order because SortedList
                            // enumerates by key.
                            serializeDataForV4.FaceMatchingConfigXmls.Add(server);
                        }

                        // カテゴリ設定取得
                        foreach (FaceCategoryDetail cate in m_sortCateList.Values)
                        {
                            // Categories are written back unchanged because the configuration
                            // string holds both lists and replaces the whole previous content.
                            serializeDataForV4.FaceCategoryXmls.Add(cate);
                        }

                        // Serialization happens before the transaction starts, so a serializer
                        // exception leaves the role untouched and is shown by the catch below.
                        xmlSerForV4.Serialize(stringWriterForV4, serializeDataForV4);

                        // The configuration is assigned inside a transaction that is created
                        // before and committed after. An exception is shown and the window stays
                        // open.
                        this.m_workspace.Sdk.TransactionManager.CreateTransaction();
                        this.m_roleEntity.SpecificConfiguration = stringWriterForV4.ToString();
                        this.m_workspace.Sdk.TransactionManager.CommitTransaction();
                        this.m_sortList[serverID] = tmpServer;
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    return;
                }
            }

            this.Close();
        }

        /// <summary>
        /// 設定情報詳細画面入力チェックを実施
        /// </summary>
        /// <returns>入力チェック合格可符号</returns>
        private bool checkInputInfo(string svrIPAddress, string svrPort, string svrName)
        {
            string sIp = svrIPAddress.Trim();
            string sName = svrName.Trim();
            string sPort = svrPort.Trim();

            // The checks run in order: name, then address, then port. The first failure shows one
            // dialog, focuses that field and stops; for example, a 17-character name is reported
            // even when the port is also bad.
            if (sName.Length > 16)
            {
                string disp = string.Format(Properties.Resources.STR_09_040, 16);    // 名称は最大16桁で入力してください。
                string btnName = Properties.Resources.STR_01_045;

                // メッセージ出力
                UCDialog ucDlg = new UCDialog();
                ucDlg.AddMessage(disp, false);
                ucDlg.SetBtnName(btnName);
                ucDlg.ExcIconVisibility(Visibility.Visible);
                ucDlg.ShowDialog();
                this.ServerName1.Focus();
                return false;
            }

            // The address only has to be non-empty after trimming. Its format is not checked here.
            if (string.IsNullOrEmpty(sIp))
            {
                string disp = Properties.Resources.COM_MSG_CAPTION_INPUTERR;   // 入力エラー
                string btnName = Properties.Resources.STR_01_045;

                // メッセージ出力
                UCDialog ucDlg = new UCDialog();
                ucDlg.AddMessage(disp, false);
                ucDlg.SetBtnName(btnName);
                ucDlg.ExcIconVisibility(Visibility.Visible);
                ucDlg.ShowDialog();

                this.ServerIPAddress1.Focus();
                return false;
            }

            // チェックを実施する
            int port = this.GetInt(sPort);

            // ポート番号が不正な場合
            if (string.IsNullOrEmpty(sPort) || port <= 0 || port > 65535)
            {
                // 入力エラー
                string disp = Properties.Resources.COM_MSG_CAPTION_INPUTERR;
                // A port passes only as an integer from 1 to 65535. "8080" passes, while "0",
                // "70000" and "abc" (parsed to 0) fail.
                string btnName = Properties.Resources.STR_01_045;

                // メッセージ出力
                UCDialog ucDlg = new UCDialog();
                ucDlg.AddMessage(disp, false);
                ucDlg.SetBtnName(btnName);
                ucDlg.ExcIconVisibility(Visibility.Visible);
                ucDlg.ShowDialog();

                this.ServerPort1.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// 数値文字列を受け取ったときに数値に変換して返す。
        /// </summary>
        /// <param name="numstr">数値文字列</param>
        /// <returns>変換した数値、変換失敗時は 0</returns>
        private int GetInt(string numstr)
        {
            int num = -1;
            // int.TryParse always assigns its out argument and sets 0 on failure, so the starting
            // value -1 is never returned.
            int.TryParse(numstr, out num);
            return num;
        }
    }
}
