using System.Windows;
using System.Windows.Controls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys {
    /// <summary>
    /// グラフ共通処理
    /// </summary>
    internal partial class GraphUtil {
    }
}
