/*
 * Adds two attached behaviors for WPF controls. ScrollIntoViewBehavior, attached to a ListBox,
 * brings the container of each newly selected item into view. TextBoxBehaviors defines the
 * IsRestriction attached property: setting it to true hooks a key filter and a text filter so the
 * TextBox keeps only ASCII letters and digits, and setting it to false unhooks both. The key
 * filter marks disallowed keys as handled. The text filter strips disallowed characters that
 * arrive by any route and moves the caret back near the edit point.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Interactivity;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch
{
    /// <summary>
    /// リストボックスのスクロール位置設定クラス
    /// </summary>
    public sealed class ScrollIntoViewBehavior : Behavior<ListBox>
    {
        protected override void OnAttached()
        {
            base.OnAttached();
            // The handler is added on attach and removed on detach, so a detached ListBox no
            // longer calls it.
            AssociatedObject.SelectionChanged += ScrollIntoView;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.SelectionChanged -= ScrollIntoView;
            base.OnDetaching();
        }

        void ScrollIntoView(object o, SelectionChangedEventArgs e)
        {
            ListBox l = (ListBox)o;

            if (null == l)
                return;

            if (null == l.SelectedItem)
                return;

            // ContainerFromItem returns null when no container exists for the item, for example
            // when it is virtualized off screen, and then nothing is scrolled.
            ListBoxItem item = (l as ListBox).ItemContainerGenerator.ContainerFromItem((l as ListBox).SelectedItem) as ListBoxItem;
            if (null != item)
                item.BringIntoView();

        }

    }

    /// <summary>
    /// TextBoxの入力規制クラス
    /// </summary>
    public class TextBoxBehaviors
    {
        /// <summary>
        /// The property defaults to false, and IsRestrictionChanged runs on each change, so the
        /// filters are hooked only once the property is set to true.
        /// </summary>
        public static readonly DependencyProperty IsRestrictionProperty =
            DependencyProperty.RegisterAttached("IsRestriction"
                                                , typeof(bool)
                                                , typeof(TextBoxBehaviors)
                                                , new UIPropertyMetadata(false, IsRestrictionChanged));

        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static bool GetIsRestriction(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsRestrictionProperty);
        }

        [AttachedPropertyBrowsableForType(typeof(TextBox))]
        public static void SetIsRestriction(DependencyObject obj, bool value)
        {
            obj.SetValue(IsRestrictionProperty, value);
        }

        private static void IsRestrictionChanged(
         DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            TextBox textBoxText = sender as TextBox;
            if (textBoxText == null)
                return;

            // イベントハンドラを削除
            textBoxText.KeyDown -= OnKeyDown;
            // The handlers are removed before they are added, so setting true twice does not
            // subscribe them twice. Removing a handler that was never added does nothing.
            textBoxText.TextChanged -= OnTextChanged;

            // 値がTrueの時にイベントハンドラを追加
            if ((Boolean)e.NewValue)
            {
                textBoxText.KeyDown += OnKeyDown;
                textBoxText.TextChanged += OnTextChanged;
            }
        }

        private static void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (!(sender is TextBox))
                return;

            // The filter works on physical keys, not characters, so letter keys pass with or
            // without Shift. Delete, Backspace and Tab also pass, and any other key is marked
            // handled.
            if ((Key.D0 <= e.Key && e.Key <= Key.D9)
            || (Key.NumPad0 <= e.Key && e.Key <= Key.NumPad9)
            || (Key.A <= e.Key && e.Key <= Key.Z)
            || (Key.Delete == e.Key || Key.Back == e.Key || Key.Tab == e.Key))
            {
                e.Handled = false;
                return;
            }

            e.Handled = true;
        }

        private static void OnTextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (textBox == null)
                return;

            // Setting Text below raises TextChanged again. The second pass finds the text already
            // equal to its filtered form and changes nothing, so the handler does not loop.
            if (!String.IsNullOrEmpty(textBox.Text))
            {
                // charCheck returns null, not an empty string, when no character is allowed, which
                // sends the flow to the else branch.
                String input = charCheck(textBox.Text);
                if (!String.IsNullOrEmpty(input))
                {
                    // 入力されている文字と規制文字が異なる場合
                    if (!textBox.Text.Equals(input))
                    {
                        // Moves the caret back by the number of removed characters so it stays
                        // near the edit point; it is kept at zero or above if the removed characters
                        // came after the caret.
                        int caretIndex = textBox.CaretIndex;
                        // 入力されている文字列が規制文字列に無いとき
                        caretIndex -= textBox.Text.Length - input.Length;
                        // For example, "ab-c" with the caret at 3, just after the hyphen, filters
                        // to "abc". One character was removed, so the caret moves to 2, between b
                        // and c.
                        textBox.Text = input;
                        textBox.CaretIndex = Math.Max(0, caretIndex);
                    }
                }
                else
                {
                    // This branch is reached when no allowed character remains, as with "--", and
                    // the null result is assigned to Text.
                    textBox.Text = input;
                }
            }
        }

        private static String charCheck(String input)
        {
            // Each character is tested on its own, so the pattern accepts one ASCII digit or
            // letter, and full-width digits and other scripts fail. A new Regex is built on every
            // call.
            Regex regEx = new Regex("^[0-9a-zA-Z]+$"); // 入力規制
            List<char> inputChars = new List<char>();
            inputChars.AddRange(input.ToCharArray());

            // The output starts null and stays null if nothing matches. For example, "a-1あ" gives
            // "a1".
            String output = null;

            // 文字列の文字数分だけループする
            foreach (char c in inputChars)
            {
                // 正規表現にマッチした場合
                if (regEx.IsMatch(c.ToString()))
                {
                    if (String.IsNullOrEmpty(output))
                    {
                        output = c.ToString();
                    }
                    else
                    {
                        output += c.ToString();
                    }
                }
            }

            return output;
        }
    }


}
