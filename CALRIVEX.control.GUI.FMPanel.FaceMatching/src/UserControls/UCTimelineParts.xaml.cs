/*
 * Keeps three list boxes of a timeline moving together: the header follows the main list
 * horizontally and the title follows it vertically. Each list's scroll viewer is found by a
 * depth-first walk of its visual tree and cached in a field, first when the list loads and again
 * in the scroll handler whenever a cache is empty or looks stale. Clicked rows in the title and
 * the main list are deselected at once. Errors in the handlers go to ExceptionAfterProc, and the
 * event is marked handled.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// UCTimelineParts.xaml の相互作用ロジック
    /// </summary>
    public partial class UCTimelineParts : UserControl
    {
        /// <summary>
        /// Cached scroll viewers for HeaderList, Title and List. They stay null until that list
        /// loads or the scroll handler finds them.
        /// </summary>
        ScrollViewer headScroll = null;
        ScrollViewer titleScroll = null;
        ScrollViewer listScroll = null;
        /// <summary>
        /// Last offsets read from listScroll. They start at -1 so that no real offset can match
        /// them before the first scroll is recorded.
        /// </summary>
        private double _vOffset = -1.0;
        private double _hOffset = -1.0;
        private bool IsSetScroll = false;

        public UCTimelineParts()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Titleの選択行を触らせないようにする対応
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Title_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var list = (ListBox)sender;
            // Setting -1 raises SelectionChanged again, but with nothing selected, so the second
            // call changes nothing and the handler does not loop.
            list.SelectedIndex = -1;
        }

        /// <summary>
        /// Listの選択行を触らせないようにする対応
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void List_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var list = (ListBox)sender;
            list.SelectedIndex = -1;
        }

        public void SetScrollEvent()
        {
        }


        /// <summary>
        /// UIのスクロールビューを検索して返す
        /// </summary>
        /// <param name="uiParent"></param>
        /// <returns></returns>
        private ScrollViewer GetScrollViewer(UIElement uiParent)
        {
            try
            {
                int childCount = VisualTreeHelper.GetChildrenCount(uiParent);

                for (int i = 0; i < childCount; i++)
                {
                    UIElement child = VisualTreeHelper.GetChild(uiParent, i) as UIElement;

                    // スクロールビューが見つかったので返却する
                    if (child.GetType() == typeof(ScrollViewer))
                    {
                        return (ScrollViewer)(object)child;
                    }

                    // 再帰実行
                    ScrollViewer sv = GetScrollViewer(child);
                    if (sv != null)
                    {
                        return sv;
                    }
                }
            }
            catch(Exception ex)
            {
                throw new FaceMatchingException(ex);
            }

            return null;
        }

        private void List_ScrollChangedEventHandler(object sender, ScrollChangedEventArgs e)
        {
            try
            {
                // ListViewが再作成されている場合に、スクロールビューが
                // それ以前の物を同期してしまうので
                // 前回のスクロール値などを記録して、それと違っていたら
                // スクロールビューを再検索する対応
                if (this.listScroll != null
                    && this.listScroll.VerticalOffset == this._vOffset
                    && this.listScroll.HorizontalOffset == this._hOffset)
                {
                    CommonUtil.Log("List_ScrollChangedEventHandler", CommonUtil.Level.Warning, "Same offset value. Refresh objects.");

                    this.headScroll = null;
                    this.titleScroll = null;
                    this.listScroll = null;

                }

                if (this.headScroll == null)
                {
                    this.headScroll = GetScrollViewer(this.HeaderList);
                }
                if (this.titleScroll == null)
                {
                    this.titleScroll = GetScrollViewer(this.Title);
                }
                if (this.listScroll == null)
                {
                    this.listScroll = GetScrollViewer(this.List);
                }

                // Record the offsets now, so the stale check on the next event compares against
                // this scroll.
                if (this.listScroll != null)
                {
                    this._vOffset = this.listScroll.VerticalOffset;
                    this._hOffset = this.listScroll.HorizontalOffset;
                }

                // The title copies only the vertical offset and the header only the horizontal
                // one. Rows then line up with the title, and columns line up with the header.
                if (this.titleScroll != null)
                {
                    this.titleScroll.ScrollToVerticalOffset(this.listScroll.VerticalOffset);
                }
                if (this.headScroll != null)
                {
                    this.headScroll.ScrollToHorizontalOffset(this.listScroll.HorizontalOffset);
                }

            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// The visual tree, and so the inner ScrollViewer, exists only once the control has loaded.
        /// This is the first point where the cache can be filled.
        /// </summary>
        private void HeaderList_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.headScroll = GetScrollViewer(this.HeaderList);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Fills the title's cache at load time, so its first scroll sync needs no search.
        /// </summary>
        private void Title_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.titleScroll = GetScrollViewer(this.Title);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Gives the stale check in the scroll handler a viewer to compare against from the first
        /// event on.
        /// </summary>
        private void List_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                this.listScroll = GetScrollViewer(this.List);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
    }
}
