/*
 * Adapts delegates to WPF's ICommand: Execute calls ExecuteHandler and CanExecute calls
 * CanExecuteHandler, each with the command parameter. Bound controls re-query CanExecute only
 * after RaiseCanExecuteChanged fires the event.
 */
using System;
using System.Windows.Input;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// 処理をデリゲートで受け取るコマンド
    /// </summary>
    public class DelegateCommand : ICommand
    {
        /// <summary>実行処理</summary>
        public Action<object> ExecuteHandler { get; set; }

        /// <summary>実行可否判定 (none: always executable)</summary>
        public Func<object, bool> CanExecuteHandler { get; set; }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // Without a handler the command counts as always enabled; the || skips the call when
            // it is null.
            return CanExecuteHandler == null || CanExecuteHandler(parameter);
        }

        public void Execute(object parameter)
        {
            if (ExecuteHandler != null)
            {
                ExecuteHandler(parameter);
            }
        }

        /// <summary>
        /// 実行可否の再判定を通知する
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            // With no subscriber yet, raising does nothing.
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, EventArgs.Empty);
            }
        }
    }
}
