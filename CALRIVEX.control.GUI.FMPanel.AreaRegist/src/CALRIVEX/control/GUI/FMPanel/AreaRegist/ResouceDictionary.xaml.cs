/*
 * Code-behind for the templates in this resource dictionary. Each handler takes the view model
 * from the sender's DataContext and passes mouse or key events on to that model's event delegates.
 * It does nothing when the DataContext is not the expected type. Title editing depends on call
 * order: IsVisibleChanged saves the pre-edit text in _oldText when the edit box appears, and
 * LostFocus later passes both texts to TitleEditEvent.
 */
#pragma warning disable CS1591

namespace CALRIVEX.control.GUI.FMPanel.AreaRegist
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;

    public partial class ResouceDictionary : ResourceDictionary
    {
        /// <summary>
        /// Every title box that uses this dictionary instance shares this field, so it holds the
        /// text of whichever box became visible last.
        /// </summary>
        private string _oldText = string.Empty;

        private void DeviceContentGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var fe = sender as FrameworkElement;
            var vm = fe?.DataContext as CyretixTreeViewModel;
            if (vm != null)
            {
                // Selection is set before the model's handler runs, so that handler already sees
                // the clicked item as selected.
                vm.IsSelected = true;
            }

            if (vm == null)
            {
                return;
            }

            vm.ItemMouseLeftButtonDownEvent?.Invoke(vm, e);
        }

        private void DeviceContentGrid_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var fe = sender as FrameworkElement;
            var vm = fe?.DataContext as CyretixTreeViewModel;
            if (vm == null)
            {
                return;
            }

            vm.ItemMouseLeftButtonUpEvent?.Invoke(vm, e);
        }

        private void TitleTextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var txt = sender as TextBox;
            if (txt.IsVisible)
            {
                this._oldText = txt.Text;
                // Focus is queued on the dispatcher at Render priority rather than called here, so
                // it runs after the visibility change has been handled.
                txt.Dispatcher.BeginInvoke(
                    new Action(() =>
                    {
                        txt.Focus();
                    }),
                    System.Windows.Threading.DispatcherPriority.Render,
                    new object[] { });
            }
        }

        private void TitleTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            var dt = sender as TextBox;
            var vm = dt?.DataContext as CyretixTreeViewModel;
            if (vm == null) return;

            vm.EditMode = false;

            var afterTitle = dt.Text;

            // The argument carries the new text, and the old text saved when the box appeared; its
            // Cancel flag is read back after the event returns.
            var titlEvtArg = new TitleEditEventArgs(e.RoutedEvent, this, afterTitle, this._oldText);

            vm.TitleEditEvent?.Invoke(vm, titlEvtArg);

            // キャンセルの場合は元に戻す
            if (titlEvtArg.Cancel)
            {
                vm.Title = this._oldText;
            }

            return;
        }

        private void TitleTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var fe = sender as FrameworkElement;
            var vm = fe?.DataContext as CyretixTreeViewModel;
            if (vm == null)
            {
                return;
            }

            vm.KeyDownEvent?.Invoke(vm, e);
        }

        private void CheckContentGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var fe = sender as FrameworkElement;
            var vm = fe?.DataContext as CheckTreeViewModel;
            if (vm != null)
            {
                vm.IsSelected = true;
                // Each click flips the check state, so a second click restores it; the sender
                // passed on is this dictionary, not the model.
                vm.IsChecked = !vm.IsChecked;
                vm.ItemMouseLeftButtonDownEvent?.Invoke(this, e);
            }
        }
    }
}
