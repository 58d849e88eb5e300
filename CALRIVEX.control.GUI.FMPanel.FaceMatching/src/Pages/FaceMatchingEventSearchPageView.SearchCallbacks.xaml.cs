/*
 * Wires the event search page's search and cancel callbacks to the on-screen controls.
 * CompleteProcess and CompleteCancel set button enablement on the UI thread, passing true after a
 * search and false after a cancel. ExecCancel posts a cancel request to the selected FM unit, then
 * clears the timeline. EditCameraData turns tree entries into camera records sorted by order
 * number.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using System;
using System.Collections;
using System.Linq;
using System.Windows;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// 対象データの条件を指定し、検索を行い、結果を表示する
    /// </summary>
    public partial class FaceMatchingEventSearchPageView : ucDateTimeContain, ISearchProcess, ISearchCancel
    {
        #region Genetec SDK
        /// <summary>
        /// 画面に結果を反映する
        /// </summary>
        /// <param name="data">結果の中で返ってきたデータ</param>
        public void ResultDisp(object data)
        {
        }
        /// <summary>
        /// 検索が完了したら、ボタンのEnable操作を行う
        /// </summary>
        public void CompleteProcess()
        {
            // Buttons are re-enabled only when the alarm panel holds result data; otherwise they
            // stay as they are.
            if (this.uCRTAlarmPanel1.rtaData != null)
            {
                // Dispatcher.Invoke runs SetButtonEnable synchronously on the UI thread, so this
                // callback can be made from a worker thread.
                this.Dispatcher.Invoke(new SetButtonEnableDelegate(SetButtonEnable), true);
            }
        }
        #endregion

        #region 画面描画イベント・メソッド
        /// <summary>
        /// 対象の顔認証FMユニット名を表示する
        /// </summary>
        /// <param name="FMName">FMユニット名</param>
        private void SetMyFMUnitName(string FMName)
        {
            this.lblFMName.Text = FMName;
        }
        /// <summary>
        /// 検索条件のエラーチェックを行う
        /// </summary>
        /// <param name="sender">イベント発生オブジェクト</param>
        /// <param name="e">イベント情報</param>
        private void SearchCondErrChk(object sender, EventArgs e)
        {
        }
        #endregion

        #region Cancel処理
        /// <summary>
        /// キャンセルが完了したら、ボタンのEnable操作を行う
        /// </summary>
        public void CompleteCancel()
        {
            this.Dispatcher.Invoke(new SetButtonEnableDelegate(SetButtonEnable), false);
        }

        /// <summary>
        /// キャンセル処理メソッド
        /// </summary>
        /// <returns>成功の場合はtrue</returns>
        public bool ExecCancel()
        {
            try
            {
                //FMユニットの取得
                FMUnit fmUnit = uCCameraTreeView1.GetSelectedFMUnit();

                //スレッド間の変数を画面へ返却
                BetweenThreadVariable.CheckException();

                // キャンセルIF実行
                JsonUtil util = new JsonUtil();
                // The cancel URL is built from the selected unit's IP address and port; a null
                // unit throws here and is wrapped below.
                string url = CommonUtil.GetInterfaceUrl(ParameterInfo.KEY2_CANCEL, fmUnit.IPAddr, fmUnit.Port);
                // The request body is an empty string.
                util.PostJson(url, "", new InterfaceHeader(), false);

                // The timeline is cleared only after the post returns; if it throws, the panel
                // keeps its contents.
                this.uCTimelinePanel1.ClearPanel();


            }
            catch (Exception e)
            {
                // Every failure is rethrown wrapped, so the method returns true or throws, never
                // false.
                throw new FaceMatchingException(e);
            }
            return true;
        }
        #endregion

        private SimilarityCameraListObj[] EditCameraData(ArrayList cameraList)
        {
            //各グループのカメラリストを作成
            ArrayList DataList = new ArrayList();
            try
            {
                // Each element is cast to TreeInfo; any other type throws and is wrapped.
                foreach (TreeInfo tf in cameraList)
                {
                    SimilarityCameraListObj data = new SimilarityCameraListObj();
                    data.GUID = tf.guid;
                    data.CameraName = tf.dispName;
                    data.OrderNum = tf.sortNum;
                    data.AreaName = tf.areaName;
                    DataList.Add(data);
                }
            }
            catch (Exception e)
            {
                //FaceMatchingExceptionはFMPanel内で発生した例外なので、そのまま投げる
                throw new FaceMatchingException(e);
            }
            // OrderBy is stable, so sort numbers 3, 1, 3 come out as 1, 3, 3, with the two 3s in
            // input order. An empty list gives an empty array.
            return ((SimilarityCameraListObj[])DataList.ToArray(typeof(SimilarityCameraListObj))).OrderBy(data => data.OrderNum).ToArray();
        }
    }
}
