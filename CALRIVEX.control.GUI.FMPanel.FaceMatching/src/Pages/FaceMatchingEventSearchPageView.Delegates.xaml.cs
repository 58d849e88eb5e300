/*
 * Declares the private delegate types of the event search page, one for each method shape the page
 * needs as a delegate. They cover parameterless getters that return an ArrayList, a string list,
 * an object or a string, and void callbacks that take a bool enable state, a message string, data
 * with a camera list, or thumbnail and similarity-camera arrays with a flag. The page class
 * derives from ucDateTimeContain and implements ISearchProcess and ISearchCancel, which ties these
 * signatures to its search and cancel work.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Collections;
using System.Xml.Serialization;
using System.Windows.Forms;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;

using System.ServiceModel;
using System.Net.NetworkInformation;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Admin;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Queries;
using System.Windows.Threading;

using CALRIVEX.control.GUI.FMPanel.AreaRegist;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages
{
    /// <summary>
    /// FaceMatchingEventSearchPageView.xaml の相互作用ロジック
    /// </summary>
    public partial class FaceMatchingEventSearchPageView : ucDateTimeContain, ISearchProcess, ISearchCancel
    {
        /// <summary>
        /// カメラリストオブジェクトクラスデリゲート
        /// </summary>
        /// <returns>値なし</returns>
        private delegate System.Collections.ArrayList ArrayListDelegate();

        /// <summary>
        /// Parameterless delegate returning List&lt;string&gt;; unlike ArrayListDelegate its result
        /// is typed, so callers need no cast from object.
        /// </summary>
        private delegate List<string> ListDelegate();
        /// <summary>
        /// objectオブジェクトクラスデリゲート
        /// </summary>
        /// <returns>値なし</returns>
        private delegate System.Object ObjectDelegate();
        /// <summary>
        /// 設定の有効状態指定デリゲート
        /// </summary>
        /// <param name="enable">状態</param>
        private delegate void SetButtonEnableDelegate(bool enable);
        /// <summary>
        /// Stringオブジェクトクラスデリゲート
        /// </summary>
        /// <returns>値なし</returns>
        private delegate System.String StringDelegate();

        /// <summary>
        /// string型deligete 
        /// </summary>
        /// <param name="mstr">エラーメッセージ</param>
        private delegate void VoidDelegateParaStr(string mstr);
        /// <summary>
        /// 削除用dellagate 
        /// </summary>
        /// <param name="data"></param>
        /// <param name="cameraList">カメラリスト</param>
        private delegate void VoidDelegate(object data, ArrayList cameraList);

        #region MVC

        /// <summary>
        /// 検索結果取得用dellagate
        /// </summary>
        /// <param name="ItemDataList">サムネイルオブジェクトクラス</param>
        ///<param name="CameraList">すり合っている確率カメラリスト</param>
        /// <param name="flg">フラグ</param>
        private delegate void VoidDelegate2(ThumbnailObjectClass[] ItemDataList, SimilarityCameraListObj[] CameraList, bool flg);
        #endregion MVC
    }
}
