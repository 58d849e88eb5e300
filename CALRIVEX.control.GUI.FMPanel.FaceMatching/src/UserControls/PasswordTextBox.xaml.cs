/*
 * Provides a password entry control that keeps the real value in a hidden back text box while a
 * password box in front takes the input, copying each front change into the back box and raising
 * PWTextChanged. Assigning a non-empty Password puts a fixed placeholder in the front box and sets
 * initvalue, so the first edit clears that placeholder instead of appending to it. Pressing the
 * border shows the back text box as plain text until the button is released. Typed text that is
 * not printable ASCII is rejected before it reaches the front box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Text.RegularExpressions;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
	/// <summary>
	/// Interaction logic for PasswordTextBox.xaml
	/// </summary>
	public partial class PasswordTextBox : UserControl
	{
		#region 内部データ
		/// <summary>
		/// 初回データ格納時のフラグ
		/// </summary>
		private bool initvalue;
		#endregion

		#region メソッドを定義します
		/// <summary>
		/// パスワード入力欄が変更になった時に発生するイベントです
		/// </summary>
		public event EventHandler PWTextChanged;

		/// <summary>
		/// コンストラクタです
		/// </summary>
		public PasswordTextBox()
		{
			InitializeComponent();
		}

		/// <summary>
		/// 英数判定します
		/// </summary>
		/// <param name="target"></param>
		/// <returns>true:英数　false:記号等含む</returns>
		public static bool IsAlphanumeric(string target)
		{
			try
			{
				// Matches one or more ASCII digits or letters, so an empty string returns false; a
				// null target makes IsMatch throw, which the catch turns into false.
				Regex reg = new Regex(@"^[0-9a-zA-Z]+$");
				return reg.IsMatch(target);
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// 半角文字判定します
		/// </summary>
		/// <param name="target"></param>
		/// <returns>true:半角文字　false:半角文字以外</returns>
		public static bool IsASCII(string target)
		{
			try
			{
				// The class runs from space to tilde, the printable ASCII range; "a1!" matches,
				// while a tab, a full-width character or an empty string does not.
				Regex reg = new Regex(@"^[ -~]+$");
				return reg.IsMatch(target);
			}
			catch (Exception)
			{
				return false;
			}
		}
		#endregion

		#region プロパティを定義します
		/// <summary>
		/// 平文表示/隠した状態（＊＊＊＊＊）の切替を行います
		/// </summary>
		/// <param name="show"></param>
		public void ShowPlainText(bool show)
		{
			if (show)
			{
				passwordboxFront.Visibility = System.Windows.Visibility.Collapsed;
				textboxBack.Visibility = System.Windows.Visibility.Visible;
				textboxBack.Focus();
				// Puts the caret after the last character so further typing appends to the shown
				// text.
				textboxBack.SelectionStart = textboxBack.Text.Length;
			}
			else
			{
				passwordboxFront.Visibility = System.Windows.Visibility.Visible;
				textboxBack.Visibility = System.Windows.Visibility.Collapsed;
				// マウスフォーカスを外したので、本コントロールの背景色変更を解除します
				borderShowPlainText.Background = null;
				passwordboxFront.Focus();
			}
		}

		/// <summary>
		/// パスワードです
		/// </summary>
		public string Password
		{
			get
			{
				// The back text box holds the real value; the front box may hold only the
				// placeholder.
				return textboxBack.Text;
			}
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					// Null or empty clears both boxes directly and leaves initvalue unchanged.
					passwordboxFront.Password = value;
					textboxBack.Text = value;
				}
				else
				{
					// initvalue stays false while the placeholder is written, so the change
					// handler does not discard it; anything it copies into the back box is
					// overwritten by the next line.
					this.initvalue = false;
					passwordboxFront.Password = "0123456789";
					textboxBack.Text = value;
					// From here the first editing key or change in the front box clears the
					// placeholder; until then Password still returns value.
					this.initvalue = true;
				}
			}
		}

		/// <summary>
		/// テキストです
		/// </summary>
		public string Text
		{
			get
			{
				return this.Password;
			}
			set
			{
				this.Password = value;
			}
		}

		/// <summary>
		/// 最大文字数です
		/// </summary>
		public int MaxLength
		{
			get
			{
				return passwordboxFront.MaxLength;
			}
			set
			{
				// Only the front box is limited; a longer value assigned through Password is
				// stored unchanged in the back box.
				passwordboxFront.MaxLength = value;
			}
		}
		#endregion

		#region イベントを定義します
		/// <summary>
		/// テキストボックス入力時
		/// 半角文字以外が入力された場合は動作を終了します
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void passwordboxFront_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
		{
			PasswordBox pbox = sender as PasswordBox;

			if (pbox != null)
			{
				if (!IsASCII(e.Text))
				{
					// Marking the input handled drops the whole composition, so one non-ASCII
					// character blocks all of that text.
					e.Handled = true;
					return;
				}
			}
		}

		/// <summary>
		/// おもて(passwordbox)がパスワード変更時、背面(textbox)に反映します
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void passwordboxFront_PasswordChanged(object sender, RoutedEventArgs e)
		{
			PasswordBox pbox = sender as PasswordBox;

			if (pbox != null)
			{
				// A change while the placeholder is still marked, with no editing key seen first,
				// discards the placeholder instead of copying it into the back box as the
				// password.
				if (this.initvalue)
				{
					// パスワード初期値の場合、passwordboxの内容を空にして処理をスキップします
					this.initvalue = false;
					pbox.Password = string.Empty;
					e.Handled = true;
				}
				else
				{
					textboxBack.Text = pbox.Password;
					// Raised with null arguments, so PWTextChanged handlers receive null for e.
					this.OnPasswordChanged(null);
				}
			}
		}

		/// <summary>
		/// パスワード欄が変更になった時に発生するイベントです
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnPasswordChanged(EventArgs e)
		{
			if (this.PWTextChanged != null)
			{
				this.PWTextChanged(this, e);
			}
		}

		/// <summary>
		/// KeyDown時に入力された値がパスワード初期値の場合はpasswordboxの内容を空にします。
		/// 値はtextboxでテキスト値を管理しているので問題ありません。
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void passwordboxFront_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
		{
			PasswordBox pbox = sender as PasswordBox;

			if (pbox != null)
			{
				// Navigation and modifier keys leave the placeholder in place, so tabbing through
				// the control does not erase a stored password.
				if (this.initvalue && !IsNonEditingKey(e))
				{
					// パスワード初期値の場合、passwordboxの内容を空にします
					this.initvalue = false;
					// Cleared before the key's text arrives, so the first character typed replaces
					// the whole stored password; initvalue is reset first so the change handler
					// treats this clearing as a normal edit.
					pbox.Password = string.Empty;
				}
			}
		}

		/// <summary>
		/// 入力内容を変更しないキー（Tab・矢印・修飾キー）かを判定します
		/// </summary>
		/// <param name="e"></param>
		/// <returns>true:入力内容を変更しないキー</returns>
		private static bool IsNonEditingKey(System.Windows.Input.KeyEventArgs e)
		{
			// With Alt held WPF reports Key.System and puts the actual key in SystemKey, so Alt
			// combinations are judged by their real key.
			Key key = (e.Key == Key.System) ? e.SystemKey : e.Key;
			switch (key)
			{
				case Key.Tab:
				case Key.Left:
				case Key.Right:
				case Key.Up:
				case Key.Down:
				case Key.LeftShift:
				case Key.RightShift:
				case Key.LeftCtrl:
				case Key.RightCtrl:
				case Key.LeftAlt:
				case Key.RightAlt:
				case Key.LWin:
				case Key.RWin:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Borderを押下している間、パスワードを平文表示にします
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void borderShowPlainText_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// The mouse is captured below so the button release is still delivered to this border
			// when the pointer has left it, which hides the text again.
			Border border = sender as Border;

			if (border != null)
			{
				// 押下している間だけ平文表示にする
				this.ShowPlainText(true);

				// 前景要素にマウスをキャプチャします
				Mouse.Capture(border);
			}
		}

		/// <summary>
		/// Border上でマウスを離したタイミングで再度隠した状態にします
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void borderShowPlainText_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			Border border = sender as Border;

			if (border != null)
			{
				// 平文表示にしているパスワードを見えなくする
				this.ShowPlainText(false);

				// borderからマウスのキャプチャを解除します
				if (Mouse.Captured == border)
				{
					// Released only when the border still owns the capture, leaving another
					// element's capture alone.
					Mouse.Capture(null);
				}
			}
		}

		#endregion
	}
}
