#pragma warning disable CS1591

namespace CALRIVEX.control.GUI.FMPanel.AreaRegist
{
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Input;

    /// <summary>
    /// One area or device of the tree. The item template of ResouceDictionary.xaml binds to it and
    /// raises its handlers; TreeViewItemAssistant filters, hit-tests and finds the selection by it.
    /// </summary>
    public class CyretixTreeViewModel : INotifyPropertyChanged
    {
        #region Fields
        private bool _isSelected = false;

        private bool _isExpanded = false;

        private string _title = string.Empty;

        private bool _editMode = false;

        private Visibility _visibility = Visibility.Visible;
        #endregion

        #region Properties
        /// <summary>Child items.</summary>
        public ObservableCollection<CyretixTreeViewModel> Items { get; set; } = new ObservableCollection<CyretixTreeViewModel>();

        /// <summary>Parent item; null for a top-level item.</summary>
        public CyretixTreeViewModel Parent { get; set; }

        /// <summary>True for an area, false for a device.</summary>
        public bool IsArea { get; set; }

        public bool IsSelected
        {
            get { return this._isSelected; }
            set
            {
                this._isSelected = value;
                this.OnPropertyChanged();
            }
        }

        public bool IsExpanded
        {
            get { return this._isExpanded; }
            set
            {
                this._isExpanded = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>Display name (area or device name).</summary>
        public string Title
        {
            get { return this._title; }
            set
            {
                this._title = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>True while the title is being edited.</summary>
        public bool EditMode
        {
            get { return this._editMode; }
            set
            {
                this._editMode = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>Collapsed when a search filters the item out.</summary>
        public Visibility Visibility
        {
            get { return this._visibility; }
            set
            {
                this._visibility = value;
                this.OnPropertyChanged();
            }
        }

        /// <summary>Size of the expander or content border last hit (see TreeViewItemAssistant).</summary>
        public Size ItemSize { get; set; }

        /// <summary>Hit point relative to that expander or border.</summary>
        public Point MousePoint { get; set; }
        #endregion

        #region Handlers
        /// <summary>Called with the item when an edited title is committed; may set Cancel.</summary>
        public TitleEditEventHandler TitleEditEvent { get; set; }

        /// <summary>Called with the item on a key press in the title box.</summary>
        public KeyEventHandler KeyDownEvent { get; set; }

        public MouseButtonEventHandler ItemMouseLeftButtonDownEvent { get; set; }

        public MouseButtonEventHandler ItemMouseLeftButtonUpEvent { get; set; }
        #endregion

        #region Notification Code
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
