/*
 * Defines a fixed set of named search states (init, show, success, close, error) as static
 * instances with a private constructor, so no other values can be created outside the class.
 * Equality compares the stored names rather than references.
 */
using System;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    public class SearchDialogState
    {
        /// <summary>
        /// init
        /// </summary>
        internal static readonly SearchDialogState INIT = new SearchDialogState("init");

        /// <summary>
        /// success
        /// </summary>
        internal static readonly SearchDialogState SUCCESS = new SearchDialogState("success");
        
        /// <summary>
        /// show
        /// </summary>
        internal static readonly SearchDialogState SHOW = new SearchDialogState("show");
        /// <summary>
        /// cancel
        /// </summary>
        internal static readonly SearchDialogState CLOSE = new SearchDialogState("close");
        /// <summary>
        /// error
        /// </summary>
        internal static readonly SearchDialogState ERROR = new SearchDialogState("error");

        private string state ;
        /// <summary>
        /// constract
        /// </summary>
        /// <param name="state"></param>
        private SearchDialogState(string state)
        {
            this.state = state;
        }


        /// <summary>
        /// Declared without override, so this ToString and the Equals below hide object's members;
        /// calls through an object-typed reference use the base versions, and GetHashCode is
        /// unchanged.
        /// </summary>
        public string ToString()
        {
            return this.state;
        }


        /// <summary>
        /// Returns false for null or for a non-state argument; otherwise it compares names, e.g.
        /// CLOSE.Equals(CLOSE) is true and CLOSE.Equals(ERROR) is false.
        /// </summary>
        public bool Equals( object obj)  
        {
            SearchDialogState state = obj as SearchDialogState;
            if (state == null)
            {
                return false;
            }
            return this.state.Equals(state.ToString());
        }

    }
}
