using System.Windows.Controls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// 登録顔一覧の選択変更を通知する (the list's own SelectionChanged, passed on)
    /// </summary>
    public delegate void MySelectionChange(object sender, SelectionChangedEventArgs e);
}
