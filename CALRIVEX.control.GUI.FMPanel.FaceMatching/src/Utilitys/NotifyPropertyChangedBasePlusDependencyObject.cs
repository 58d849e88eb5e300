/*
 * Gives the same notification, dispatcher holder and string cut as NotifyPropertyChangedBase, but
 * derives from DependencyObject so subclasses can also declare dependency properties. The two
 * copies share no code, so a change to one does not reach the other. UIDispatcher is a field
 * separate from DependencyObject's own Dispatcher, and it is null until set.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Threading;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    public class NotifyPropertyChangedBasePlusDependencyObject : DependencyObject, INotifyPropertyChanged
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
        /// The event is raised on the calling thread; nothing here marshals to UIDispatcher.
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
        /// A 25-character text with the default len of 20 keeps its first 20 characters. A negative
        /// len makes Substring throw, and the catch then returns an empty string.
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
