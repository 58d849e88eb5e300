using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// 登録顔一覧の選択変更を通知する (the list's own SelectionChanged, passed on)
    /// </summary>
    public delegate void MySelectionChange(object sender, SelectionChangedEventArgs e);

    /// <summary>
    /// 登録顔一覧の行ダブルクリックを通知する
    /// </summary>
    public delegate void MyMouseDoubleClickOnList(object sender, MouseButtonEventArgs e);

    /// <summary>
    /// 登録顔一覧の右クリックメニュー「検索対象に設定」を通知する
    /// </summary>
    public delegate void MySelAsFilterMenuOnList(object sender, RoutedEventArgs e);
}
