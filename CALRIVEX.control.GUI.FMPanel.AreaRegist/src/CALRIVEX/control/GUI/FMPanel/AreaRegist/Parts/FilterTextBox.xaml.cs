/*
 * A WPF text box that debounces typing and reports a filter string. Each text change stops and
 * restarts one shared DispatcherTimer for DetectInterval milliseconds. Only when that timer ticks
 * without a further change does the box raise the bubbling Filter routed event, carrying its
 * current text in a FilterButtonClickEventArgs. A left mouse press clears the text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

namespace CALRIVEX.control.GUI.FMPanel.AreaRegist.Parts
{
    public delegate void FilterButtonClickEventHandler(object sender, FilterButtonClickEventArgs e);

    /// <summary>
    /// FilterTextBox.xaml 的交互逻辑
    /// </summary>
    public partial class FilterTextBox : System.Windows.Controls.TextBox
    {
        #region Fields
        /// <summary>
        /// Bubble routing lets an ancestor element handle Filter for any FilterTextBox below it.
        /// </summary>
        public static readonly RoutedEvent FilterEvent = EventManager.RegisterRoutedEvent(
            name: "Filter",
            routingStrategy: RoutingStrategy.Bubble,
            handlerType: typeof(FilterButtonClickEventHandler),
            ownerType: typeof(FilterTextBox)
        );
		#endregion

		#region Public
		/// <summary>
		/// Subscriptions go through AddHandler/RemoveHandler, so the routed event can be used with
		/// ordinary += and -= syntax.
		/// </summary>
		public event FilterButtonClickEventHandler Filter
        {
            add { this.AddHandler(FilterEvent, value); }
            remove { this.RemoveHandler(FilterEvent, value); }
        }

        public string WaterMark
        {
            get { return (string)GetValue(WaterMarkProperty); }
            set { SetValue(WaterMarkProperty, value); }
        }

        public int DetectInterval
        {
            get { return (int)GetValue(DetectIntervalProperty); }
            set { SetValue(DetectIntervalProperty, value); }
        }

        private DispatcherTimer _onSearchTextInputTimer = null;

        public FilterTextBox()
        {
            InitializeComponent();
            // Replaces the registered default of 0. The interval is read again on each text
            // change, so a later value takes effect on the next keystroke.
            DetectInterval = 500;
            // A single timer is reused for the control's lifetime, and its Tick runs on the UI
            // dispatcher thread.
            _onSearchTextInputTimer = new DispatcherTimer();
            _onSearchTextInputTimer.Tick += new EventHandler(OnTextInputTimer_Tick);
        }

        protected virtual void OnFilterTextInput(string text)
        {
            FilterButtonClickEventArgs args = new FilterButtonClickEventArgs(FilterEvent, this, text);
            RaiseEvent(args);
        }
        #endregion Public

        #region Methods
        private void FilterTextBox_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Emptying the box changes its text, so the change handler below restarts the debounce
            // timer just as typing does.
            Clear();
        }

        private void FilterTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            var box = sender as TextBox;
            Text = box.Text;
            // Restarting the timer on every change means that keys typed 100 ms apart with a 500
            // ms interval produce one Tick, 500 ms after the last key.
            _onSearchTextInputTimer.Stop();
            // The TimeSpan arguments are days, hours, minutes, seconds and milliseconds, so
            // DetectInterval is in milliseconds.
            _onSearchTextInputTimer.Interval = new TimeSpan(0, 0, 0, 0, DetectInterval);
            _onSearchTextInputTimer.Start();
        }

        private void OnTextInputTimer_Tick(object sender, EventArgs e)
        {
            // Stopping here makes the timer fire once per pause in typing instead of repeating
            // every interval.
            _onSearchTextInputTimer.Stop();
            // The raise is queued rather than run inside Tick, and Text is read when the queued
            // delegate runs.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                OnFilterTextInput(Text);
            }));
        }
        #endregion

        #region Depedency property

        #region DependencyProperty
        public static readonly DependencyProperty WaterMarkProperty = DependencyProperty.Register(
            name: "WaterMark",
            propertyType: typeof(string),
            ownerType: typeof(FilterTextBox),
            typeMetadata: new PropertyMetadata(null)
            );

        public static readonly DependencyProperty DetectIntervalProperty = DependencyProperty.Register(
            name: "DetectInterval",
            propertyType: typeof(int),
            ownerType: typeof(FilterTextBox),
            typeMetadata: new PropertyMetadata(0)
            );
        #endregion
        #endregion
    }

    public class FilterButtonClickEventArgs : RoutedEventArgs
    {
        /// <summary>
        /// Holds the text passed in when the event was raised.
        /// </summary>
        public string InputString
        {
            get
            {
                return _inputString;
            }
        }

        private string _inputString = string.Empty;

        public FilterButtonClickEventArgs(RoutedEvent e, object sender, string inputString)
            : base(e, sender)
        {
            _inputString = inputString;
        }
    }
}
