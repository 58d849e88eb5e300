namespace CALRIVEX.control.GUI.FMPanel.AreaRegist
{
    using System.Windows;

    /// <summary>
    /// Arguments of a title edit. Set Cancel to restore the title held before the edit.
    /// </summary>
    public class TitleEditEventArgs : RoutedEventArgs
    {
        /// <param name="routedEvent">The event that ended the edit</param>
        /// <param name="source">Sender</param>
        /// <param name="afterTitle">Title after the edit</param>
        /// <param name="beforeTitle">Title before the edit</param>
        public TitleEditEventArgs(RoutedEvent routedEvent, object source, string afterTitle, string beforeTitle)
            : base(routedEvent, source)
        {
            this.AfterTitle = afterTitle;
            this.BeforeTitle = beforeTitle;
        }

        /// <summary>Title after the edit</summary>
        public string AfterTitle { get; private set; }

        /// <summary>Title before the edit</summary>
        public string BeforeTitle { get; private set; }

        /// <summary>True to undo the edit.</summary>
        public bool Cancel { get; set; }
    }
}
