namespace CALRIVEX.control.GUI.FMPanel.AreaRegist
{
    using System.Windows;
    using System.Windows.Media;

    public static class FrameworkElementExtensions
    {
        /// <summary>
        /// The nearest element of type T up the visual tree, starting with the element itself;
        /// null when there is none.
        /// </summary>
        public static T FindFromAncestor<T>(this FrameworkElement element) where T : FrameworkElement
        {
            DependencyObject current = element;
            while (current != null)
            {
                if (current is T found)
                {
                    return found;
                }

                current = VisualTreeHelper.GetParent(current);
            }

            return null;
        }
    }
}
