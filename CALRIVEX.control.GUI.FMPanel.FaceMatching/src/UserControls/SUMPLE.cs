/*
 * Shows how a caller drives the searching dialog: build a SearchDialogManager, register this
 * object as cancel and search handler, show the dialog, then read the final state and result. The
 * handler methods are minimal; the cancel always reports success, and the search returns a new
 * non-null object, which the manager records as SUCCESS. DialogTest shows a plain message dialog
 * with a renamed single button and two message lines.
 */
using System;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    public class SUMPLE : ISearchCancel, ISearchProcess
    {
        ///** サンプルコード */
        public void TEST()
        {
            //1.検索用ダイアログの生成
            SearchDialogManager manager = new SearchDialogManager();

            //２ - 1中止処理の登録（任意）
            manager.SetCancel(this);

            //２ - 2検索処理の登録（必須
            manager.SetProcess(this);

            //3.ダイアログ表示、
            manager.ShowDialog();

            //4.ログ表示
            SearchDialogState state = manager.GetState();
            // ShowDialog returns only after the dialog has closed, and both the search thread and
            // the cancel path set the state before closing it.
            if (SearchDialogState.CLOSE.Equals(state))
            {
               //cancel is done
            }
            else if (SearchDialogState.ERROR.Equals(state))
            {
                //occured error
            }
            manager.GetData();

        }


        //  ** サンプルコード */
        public bool ExecCancel()
        {
            // Returning true makes the manager record CLOSE after a confirmed cancel; returning
            // false would record ERROR.
            return true;
        }


        public void CompleteCancel()
        { 
 
        }


        //  ** サンプルコード */
        public object ExecProcess()
        {
            //検索処理       
            return new Object();
            
        }


        public void CompleteProcess()
        {
            
        }


        public void ResultDisp(object data)
        {
            //画面表示

        }



        public void DialogTest()
        {
            UCDialog dialog = new UCDialog();
            dialog.SetBtnName("ボタンのなまえ");
            dialog.AddMessage("1行目");
            dialog.AddMessage("2行目");
            // The single-button form is shown because neither AddMessage call passes IsOkCancel.
            dialog.ShowDialog();
        }

    }
}
