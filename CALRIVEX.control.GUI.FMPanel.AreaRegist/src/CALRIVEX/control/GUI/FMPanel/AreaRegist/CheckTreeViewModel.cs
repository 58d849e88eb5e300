#pragma warning disable CS1591

namespace CALRIVEX.control.GUI.FMPanel.AreaRegist
{
    /// <summary>
    /// A tree item with a check mark; a click on its row toggles IsChecked (ResouceDictionary).
    /// </summary>
    public class CheckTreeViewModel : CyretixTreeViewModel
    {
        private bool _isChecked = false;

        public bool IsChecked
        {
            get { return this._isChecked; }
            set
            {
                this._isChecked = value;
                this.OnPropertyChanged();
            }
        }
    }
}
