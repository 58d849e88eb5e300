/*
 * Serves as a TabItem base class that carries the list of setting kinds it covers and whether it
 * may become a window; both are fixed at construction. Subclasses hook into tab and parent-window
 * events by assigning the protected delegate fields. The public Exec methods are the entry points
 * a container calls: each logs the concrete type at debug level, then invokes the matching
 * delegate. A null delegate makes its Exec call do nothing, except that ExecTabClosing then
 * returns false. Subclasses must therefore assign their handlers before the container starts
 * calling in.
 */
using Lorvolin.Bus.Asx.FW.APLogLib;
using System.Collections.Generic;
using System.Windows.Controls;

namespace CALRIVEX.control.GUI.FMPanel.AreaRegist.TabItems
{
    #region enum

    /// <summary>名称管理タブの種類定義</summary>
    /// <remarks>
    /// タブの表示/非表示を切り替える際に使う
    /// </remarks>
    public enum SettingsType
    {
        /// <summary>システム設定タブ</summary>
        System,

        /// <summary>装置設定タブ</summary>
        Device,

        /// <summary>ユーザ設定タブ</summary>
        User,

        /// <summary>ユーザグループ設定タブ</summary>
        Group,

        /// <summary>画面フォルダタブ</summary>
        Folder,

        /// <summary>シーケンス一覧</summary>
        Sequence,

        /// <summary>監視開始画面設定タブ</summary>
        StartMonitor,

        /// <summary>マップ設定タブ</summary>
        Map,

        /// <summary>顔画像検索条件タブ</summary>
        FaceSearch,

        /// <summary>イベント通知タブ</summary>
        Event,

        /// <summary>通信状態タブ</summary>
        Communication,

        /// <summary>制御タブ</summary>
        Controller,

        /// <summary>保守タブ</summary>
        Maintenance,

        /// <summary>ライセンスタブ</summary>
        License,

        RebootChild,
        Pos,
        INI,
        TerminateChild,
        Decoder,

        /// <summary>システムアップデートチェック</summary>
        SystemUpdateCheck
    }
    #endregion

    /// <summary>
    /// 名称管理ウィンドウのタブの親クラス、各Classはコレクションに登録される
    /// </summary>
    public class CyretixTabItem : TabItem
    {
        #region property

        /// <summary>設定タブが持つ名称管理タブの種類リスト</summary>
        /// <remarks>
        /// 設定タブから設定内容が変更されたイベントを送信する際に使う
        /// </remarks>
        public List<SettingsType> SettingsTypeList
        {
            // Holds the list reference passed to the constructor. Only this class can replace it,
            // and nothing here checks it for null.
            get;
            private set;
        }

        /// <summary>
        /// Set once from the constructor's isWindowable argument and read-only to other classes.
        /// </summary>
        public bool IsWindowable
        {
            get;
            private set;
        }

        #endregion

        #region delegate

        /// <summary>
        /// Each delegate type matches the signature of one Exec method. The drag delegates receive
        /// the tab's IsSelected state at the moment of the call.
        /// </summary>
        protected delegate void DelegateDragStarted(bool isSelected);

        protected delegate void DelegateDragCompleted(bool isSelected);

        protected delegate void DelegateParentMoving();

        protected delegate void DelegateParentSizing();

        protected delegate void DelegateParentScaling(double scale);

        protected delegate void DelegateParentClosing();

        protected delegate bool DelegateTabClosing(bool bMessageCheck);

        protected delegate void DelegateSettingsChanged(SettingsType type);

        #endregion

        #region instance

        /// <summary>タブなどの状態変更通知用デリゲート</summary>
        protected DelegateDragStarted TabDragStarted = null;

        /// <summary>
        /// Every handler field starts as null, so a subclass that assigns none of them gets logging
        /// only.
        /// </summary>
        protected DelegateDragCompleted TabDragCompleted = null;

        protected DelegateParentMoving ParentMoving = null;

        protected DelegateParentSizing ParentSizing = null;

        protected DelegateParentScaling ParentScaling = null;

        protected DelegateParentClosing ParentClosing = null;

        protected DelegateTabClosing TabClosing = null;

        protected DelegateSettingsChanged SettingsChanged = null;

        #endregion

        /// <summary>コンストラクタ</summary>
        /// <param name="settingsTypeList">名称管理タブの種類リスト</param>
        /// <param name="isWindowable">ウィンドウ化可否</param>
        public CyretixTabItem(List<SettingsType> settingsTypeList, bool isWindowable)
        {
            SettingsTypeList = settingsTypeList;
            IsWindowable = isWindowable;
        }

        #region CyretixTabControlが呼び出す

        /// <summary>CyretixTabControlがこのクラスのメソッドを呼び出す</summary>
        /// <remarks>
        /// ドラッグ開始時に、子TabItemの処理を実行するフックポイントとして使う
        /// </remarks>
        public void ExecDragStarted()
        {
            // GetType reports the runtime subclass, so the log shows which concrete tab received
            // the call.
            APLog.PrintEx("CYRETIX300", APLog.LogLevel.Debug,
              this.GetType().ToString());

            // IsSelected is read when the drag event is dispatched, so the handler can react
            // differently for the active tab.
            TabDragStarted?.Invoke(IsSelected);
        }

        public void ExecDragCompleted()
        {
            APLog.PrintEx("CYRETIX300", APLog.LogLevel.Debug,
              this.GetType().ToString());

            TabDragCompleted?.Invoke(IsSelected);
        }

        public void ExecParentMoving()
        {
            APLog.PrintEx("CYRETIX300", APLog.LogLevel.Debug,
              this.GetType().ToString());

            ParentMoving?.Invoke();
        }

        public void ExecParentSizing()
        {
            APLog.PrintEx("CYRETIX300", APLog.LogLevel.Debug,
              this.GetType().ToString());

            ParentSizing?.Invoke();
        }

        public void ExecParentScaling(double scale)
        {
            APLog.PrintEx("CYRETIX300", APLog.LogLevel.Debug,
              this.GetType().ToString());

            ParentScaling?.Invoke(scale);
        }

        public void ExecParentClosing()
        {
            APLog.PrintEx("CYRETIX300", APLog.LogLevel.Debug,
              this.GetType().ToString());

            ParentClosing?.Invoke();
        }

        /// <summary>
        /// bMessageCheck defaults to false and is passed to the handler unchanged.
        /// </summary>
        public bool ExecTabClosing(bool bMessageCheck = false)
        {
            APLog.PrintEx("CYRETIX300", APLog.LogLevel.Debug,
              this.GetType().ToString());
            
            // Starting at false makes the method return false when there is no handler. With a
            // handler, the null-conditional call yields its bool, so reading Value does not throw.
            bool? result = false;
            if (TabClosing != null)
                result = TabClosing?.Invoke(bMessageCheck);

            return result.Value;
        }

        /// <summary>
        /// Passes the changed setting kind straight to the subclass handler.
        /// </summary>
        public void ExecSettingsChaged(SettingsType type)
        {
            APLog.PrintEx("CYRETIX300", APLog.LogLevel.Debug,
              this.GetType().ToString());

            SettingsChanged?.Invoke(type);
        }

        #endregion
    }
}
