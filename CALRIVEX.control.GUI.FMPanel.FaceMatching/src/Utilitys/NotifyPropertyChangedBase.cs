/*
 * Base for bindable classes: it raises PropertyChanged for a given name and carries a Dispatcher
 * that derived classes, such as the result panel and the search view model, use to reach the UI
 * thread. UIDispatcher is a plain holder and stays null until a caller sets it.
 */
using System.ComponentModel;
using System.Windows.Threading;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    public class NotifyPropertyChangedBase : INotifyPropertyChanged
    {
       
        #region Field Area (Private Fields)

        private Dispatcher _Dispatcher = null;


        #endregion Field Area

        #region Event Area (Public Events)

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Event Area



        #region Property Area (Public Properties)

        public Dispatcher UIDispatcher
        {
            get { return this._Dispatcher; }
            set { this._Dispatcher = value; }
        }
        #endregion Property Area

        #region Method Area (Protected Methods)

        /// <summary>
        /// Copying the handler to a local before the null check means an unsubscribe on another
        /// thread cannot turn it null between the check and the call.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName)
        {

            PropertyChangedEventHandler handler = this.PropertyChanged;

            if (handler != null)
            {

                handler(this, new PropertyChangedEventArgs(propertyName));

            }

        }


        #endregion Method Area


        #region Method Area (Protected Static Methods)

        /// <summary>
        /// Null becomes an empty string, and longer text is cut to its first len characters, e.g.
        /// "abcdef" with len 3 gives "abc".
        /// </summary>
        protected static string StringRestriction(string target, int len = 20)
        {
            string rslt = target;
            try
            {
                if (rslt == null)
                {
                    rslt = "";
                }
                if (rslt != null && rslt.Length > len)
                {
                    rslt = rslt.Substring(0, len);
                }
            }
            catch
            {
                rslt = "";
            }
            return rslt;
        }
        #endregion Method Area
    }
}
