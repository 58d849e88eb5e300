/*
 * Decides whether a bound TreeView should virtualize by reading the Virtualizing_OtherTree
 * setting. The result is logged at information level.
 */
namespace CALRIVEX.control.GUI.FMPanel.AreaRegist.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Lorvolin.Bus.Asx.FW.APLogLib;
    using Lorvolin.Bus.Asx.FW.Common;

    [ValueConversion(typeof(object), typeof(bool))]
    public class VirtualConverter : IValueConverter
    {
        public object Convert(object value, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture)
        {            
            TreeView t = value as TreeView;
            // If the value is not a TreeView, t is null. The parent walk is then skipped and the
            // setting is returned directly.
            bool virtualizing = GetVirtualizable(t, t);

            APLog.PrintEx("CYRETIX300", APLog.LogLevel.Information, "IsVirtualizing=" + virtualizing);
           
            return virtualizing;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return null;
        }

        /// <summary>
        /// The result comes from the innermost call, where the element is null after passing the
        /// topmost parent. That call returns true when the setting is nonzero, and true by default
        /// when the key is absent.
        /// </summary>
        private bool GetVirtualizable(FrameworkElement fe, TreeView tree)
        {
            bool ret = true;

            if (ConstantManager.Instance.CheckKey("Virtualizing_OtherTree"))
                ret = ConstantManager.Instance.GetAsInt("Virtualizing_OtherTree") != 0;

            if (fe != null)
            {
                // Bindingの親がTreeViewItemでない可能性があるので、親要素を最後まで辿る
                ret = GetVirtualizable(fe.Parent as FrameworkElement, tree);
            }

            return ret;
        }
    }
}
