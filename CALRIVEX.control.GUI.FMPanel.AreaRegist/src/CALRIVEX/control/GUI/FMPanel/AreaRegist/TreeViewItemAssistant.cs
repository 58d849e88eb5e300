/*
 * Helpers for tree items of type CyretixTreeViewModel: a recursive title filter that sets
 * Visibility and IsExpanded, hit tests that map a point in a TreeView or ListBox to the item under
 * it, a depth-first search for the selected item, and edge scrolling for a TreeView. The hit tests
 * also write ItemSize and MousePoint onto the item they find, and set a ref flag when a TextBlock,
 * Grid or Ellipse was hit. Titles and search text pass through Conv, so matching ignores letter
 * case and full- or half-width forms.
 */
#pragma warning disable CS1591

namespace CALRIVEX.control.GUI.FMPanel.AreaRegist
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Media;
    using System.Windows.Shapes;
    using Lorvolin.Bus.Asx.FW.APLogLib;
    using Lorvolin.Bus.Asx.FW.Common;

    public static class TreeViewItemAssistant
    {
        /// <summary>
        /// Filters one level: searchStr is matched against these items' titles, and searchStrChild
        /// is passed down as the search text for their children, with an empty child string below
        /// that. In that deeper call every title contains "", so grandchildren become visible.
        /// Returns true if any item at this level was left visible.
        /// </summary>
        public static bool SearchTreeViewModel(string searchStr, string searchStrChild, IEnumerable<CyretixTreeViewModel> bindingSouceList)
        {
            bool ret = false;
            if (bindingSouceList != null)
            {
                foreach (CyretixTreeViewModel item in bindingSouceList)
                {
                    // The children are searched before this item's own visibility is decided, and
                    // for every item, even one that ends up hidden.
                    bool visibleChildSearch = SearchTreeViewModel(searchStrChild, string.Empty, item.Items);

                    // Example: a title "ａｂｃ" becomes "ＡＢＣ" and then "ABC", and a search for "abc"
                    // also becomes "ABC", so Contains matches.
                    var itemTitle = Conv(item.Title);
                    var searchTitle = Conv(searchStr);

                    bool visibleItem = itemTitle.Contains(searchTitle);

                    // A root item with no search of its own but a child search shows only if at
                    // least one child matched.
                    if ((item.Parent == null) && (searchStr == string.Empty) && (searchStrChild != string.Empty))
                    {
                        visibleItem = visibleChildSearch;
                    }

                    // The first entry of the list, compared by reference, stays visible when it is
                    // an area, whatever the search text. Note that First() runs again on each pass
                    // of the loop.
                    if ((object)item == (object)bindingSouceList.First() && (item.IsArea))
                    {
                        visibleItem = true;
                    }

                    if (visibleItem)
                    {
                        item.Visibility = System.Windows.Visibility.Visible;
                        // A child search expands visible items so their matching children show,
                        // while a search on this level alone collapses them; with both strings
                        // empty, expansion is left untouched.
                        if (searchStrChild != string.Empty)
                        {
                            item.IsExpanded = true;
                        }
                        else if (searchStr != string.Empty)
                        {
                            item.IsExpanded = false;
                        }

                        ret = true;
                    }
                    else
                    {
                        item.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }

            return ret;
        }

        public static CyretixTreeViewModel GetTreeViewItemFromPoint(TreeView targetTree, Point pos)
        {
            bool deviceNameClick = false;
            // Wrapper that drops the name-click flag.
            return TreeViewItemAssistant.GetTreeViewItemFromPointIncudingClickPoint(targetTree, pos, ref deviceNameClick);
        }

        /// <summary>
        /// 座標からツリーアイテムを取得する
        /// </summary>
        /// <param name="targetTree">ターゲットツリー</param>
        /// <param name="pos">座標</param>
        /// <returns>ツリーアイテム</returns>
        public static CyretixTreeViewModel GetTreeViewItemFromPointIncudingClickPoint(TreeView targetTree, Point pos, ref bool deviceNameClick)
        {
            CyretixTreeViewModel ret = null;
            // VisualTreeHelper.HitTest returns the topmost visual at pos, or null if nothing is
            // hit there.
            HitTestResult hitResult = VisualTreeHelper.HitTest(targetTree, pos);
            if (hitResult != null)
            {
                var hitFE = hitResult.VisualHit as FrameworkElement;
                var point = hitResult as PointHitTestResult;
                APLog.Print(nameof(TreeViewItemAssistant), APLog.LogLevel.Debug, "pos:(" + pos.X.ToString() + "," + pos.Y.ToString() + ") hitFE:" + hitFE.IsVisible.ToString() + " hitFE.Type():" + hitFE.GetType().ToString());

                // An element that is not visible yields null.
                if (hitFE.IsVisible)
                {
                    // An exact type check, so a subclass of CyretixTreeViewModel falls through to the
                    // template-parent walk.
                    if (hitFE.DataContext.GetType() == typeof(CyretixTreeViewModel))
                    {
                        ret = hitFE.DataContext as CyretixTreeViewModel;

                        // 展開ボタンのターゲットを探査
                        var expander = hitFE.FindFromAncestor<ToggleButton>();
                        // Size and point are taken relative to the ToggleButton named "Expander"
                        // when the hit lies under it. The hit point is carried from hitFE's
                        // coordinates into the expander's through TranslatePoint.
                        if (expander != null && expander.Name == "Expander")
                        {
                            ret.ItemSize = new Size(expander.ActualWidth, expander.ActualHeight);
                            ret.MousePoint = hitFE.TranslatePoint(new Point(point.PointHit.X, point.PointHit.Y), expander);
                        }
                        else
                        {
                            // タイトルテキストブロックのターゲットを探査
                            var grid = hitFE.FindFromAncestor<Border>();
                            // If neither the expander nor a Border named "ContentGrid" is found,
                            // ItemSize and MousePoint keep whatever values they had before.
                            if (grid != null && grid.Name == "ContentGrid")
                            {
                                ret.ItemSize = new Size(grid.ActualWidth, grid.ActualHeight);
                                ret.MousePoint = hitFE.TranslatePoint(new Point(point.PointHit.X, point.PointHit.Y), grid);
                            }
                        }
                    }
                    else
                    {
                        ret = TreeViewItemAssistant.GetTemplateParentTreeViewItem(hitResult.VisualHit as FrameworkElement);
                    }

                    // デバイス/エリア名を押された場合、isSelected判定をしない
                    if (hitFE.GetType() == typeof(TextBlock) || hitFE.GetType() == typeof(Grid) || hitFE.GetType() == typeof(Ellipse))
                    {
                        // The flag is only ever set to true here, so the caller has to start it at
                        // false, as both wrappers do.
                        deviceNameClick = true;
                    }
                }
            }
            else
            {
                Lorvolin.Bus.Asx.FW.APLogLib.APLog.Print(nameof(TreeViewItemAssistant), APLog.LogLevel.Debug, "ret:null");
            }

            return ret;
        }

        /// <summary>
        /// XAMLソース的に上にさかのぼることで TreeViewItem (TreeView, OrUserGroup)を取得する。
        /// Styleを必要とするように作られていないので、Style変更時は正常に動く
        /// </summary>
        private static CyretixTreeViewModel GetTemplateParentTreeViewItem(FrameworkElement fe)
        {
            // Climbs the TemplatedParent chain until an element whose DataContext is exactly
            // CyretixTreeViewModel; null once the chain ends.
            if (fe != null && fe.TemplatedParent != null)
            {
                // Each step moves one TemplatedParent up and tests that parent's DataContext for
                // the exact type.
                var vmParent = fe.TemplatedParent as FrameworkElement;

                if (vmParent.DataContext.GetType() == typeof(CyretixTreeViewModel))
                {
                    return vmParent.DataContext as CyretixTreeViewModel;
                }
                else
                {
                    // The recursion passes in the same parent just tested, so the next call looks
                    // one level higher.
                    return TreeViewItemAssistant.GetTemplateParentTreeViewItem(fe.TemplatedParent as FrameworkElement);
                }
            }
            else
            {
                // TemplateParentが無くなった
                return null;
            }
        }

        /// <summary>
        /// 座標からツリーアイテムを取得する
        /// </summary>
        /// <param name="targetList">ターゲットリスト</param>
        /// <param name="pos">座標</param>
        /// <returns>ツリーアイテム</returns>
        public static CyretixTreeViewModel GetTreeViewItemFromPoint(ListBox targetList, Point pos)
        {
            bool deviceNameClick = false;
            // Resolves to the ListBox overload, because targetList is a ListBox.
            return TreeViewItemAssistant.GetTreeViewItemFromPointIncudingClickPoint(targetList, pos, ref deviceNameClick);
        }

        /// <summary>
        /// 座標からツリーアイテムを取得する
        /// </summary>
        /// <param name="targetList">ターゲットリスト</param>
        /// <param name="pos">座標</param>
        /// <returns>ツリーアイテム</returns>
        public static CyretixTreeViewModel GetTreeViewItemFromPointIncudingClickPoint(ListBox targetList, Point pos, ref bool deviceNameClick)
        {
            // Uses the same steps as the TreeView overload, with the hit test run against the
            // ListBox, so a change to one should be matched in the other.
            CyretixTreeViewModel ret = null;
            HitTestResult hitResult = VisualTreeHelper.HitTest(targetList, pos);
            if (hitResult != null)
            {
                var hitFE = hitResult.VisualHit as FrameworkElement;
                var point = hitResult as PointHitTestResult;
                APLog.Print(nameof(TreeViewItemAssistant), APLog.LogLevel.Debug, "pos:(" + pos.X.ToString() + "," + pos.Y.ToString() + ") hitFE:" + hitFE.IsVisible.ToString() + " hitFE.Type():" + hitFE.GetType().ToString());

                if (hitFE.IsVisible)
                {
                    if (hitFE.DataContext.GetType() == typeof(CyretixTreeViewModel))
                    {
                        ret = hitFE.DataContext as CyretixTreeViewModel;

                        // 展開ボタンのターゲットを探査
                        var expander = hitFE.FindFromAncestor<ToggleButton>();
                        if (expander != null && expander.Name == "Expander")
                        {
                            ret.ItemSize = new Size(expander.ActualWidth, expander.ActualHeight);
                            ret.MousePoint = hitFE.TranslatePoint(new Point(point.PointHit.X, point.PointHit.Y), expander);
                        }
                        else
                        {
                            // タイトルテキストブロックのターゲットを探査
                            var grid = hitFE.FindFromAncestor<Border>();
                            if (grid != null && grid.Name == "ContentGrid")
                            {
                                ret.ItemSize = new Size(grid.ActualWidth, grid.ActualHeight);
                                ret.MousePoint = hitFE.TranslatePoint(new Point(point.PointHit.X, point.PointHit.Y), grid);
                            }
                        }
                    }
                    else
                    {
                        ret = TreeViewItemAssistant.GetTemplateParentTreeViewItem(hitResult.VisualHit as FrameworkElement);
                    }

                    // デバイス/エリア名を押された場合、isSelected判定をしない
                    if (hitFE.GetType() == typeof(TextBlock) || hitFE.GetType() == typeof(Grid) || hitFE.GetType() == typeof(Ellipse))
                    {
                        deviceNameClick = true;
                    }
                }
            }
            else
            {
                Lorvolin.Bus.Asx.FW.APLogLib.APLog.Print(nameof(TreeViewItemAssistant), APLog.LogLevel.Debug, "ret:null");
            }

            return ret;
        }

        /// <summary>
        /// Depth-first and pre-order: each item is checked before its children, and the first
        /// selected item found is returned. For example, with root A holding B (selected) and C
        /// (selected), the result is B. The children of a selected item are not searched.
        /// </summary>
        public static CyretixTreeViewModel GetSelectedItem(ObservableCollection<CyretixTreeViewModel> source)
        {
            CyretixTreeViewModel ret = null;
            if (source != null)
            {
                foreach (var child in source)
                {
                    if (child.IsSelected)
                    {
                        ret = child;
                        break;
                    }
                    else
                    {
                        ret = GetSelectedItem(child.Items);
                        if (ret != null)
                        {
                            break;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 座標値を用いてスクロールオフセットを設定する処理です
        /// </summary>
        /// <param name="pt">座標値</param>
        /// <param name="treeView">ツリービュー</param>
        public static void SetScrollOffset(Point pt, TreeView treeView)
        {
            // Scrolls 8 units toward any edge whose outer fifth holds pt. For example, with
            // ActualWidth 500, an X below 100 scrolls left and an X above 400 scrolls right. Both
            // axes are checked on their own, so a corner point scrolls in both directions.
            try
            {
                // The template must contain a ScrollViewer named "_tv_scrollviewer_"; if there is
                // none, nothing scrolls.
                ScrollViewer scrl = treeView.Template.FindName("_tv_scrollviewer_", treeView) as ScrollViewer;
                if (scrl != null)
                {
                    if (treeView.ActualWidth * 1.0 / 5.0 > pt.X)
                    {
                        scrl.ScrollToHorizontalOffset(scrl.ContentHorizontalOffset - 8.0);
                    }

                    if (treeView.ActualWidth * 4.0 / 5.0 < pt.X)
                    {
                        scrl.ScrollToHorizontalOffset(scrl.ContentHorizontalOffset + 8.0);
                    }

                    if (treeView.ActualHeight * 1.0 / 5.0 > pt.Y)
                    {
                        scrl.ScrollToVerticalOffset(scrl.ContentVerticalOffset - 8.0);
                    }

                    if (treeView.ActualHeight * 4.0 / 5.0 < pt.Y)
                    {
                        scrl.ScrollToVerticalOffset(scrl.ContentVerticalOffset + 8.0);
                    }
                }
            }
            catch (Exception e)
            {
                // Any error is logged at Debug level and not thrown on.
                APLog.PrintEx("CYRETIX300", Lorvolin.Bus.Asx.FW.APLogLib.APLog.LogLevel.Debug, "Error:" + e);
            }
        }

        private static string Conv(string text)
        {
            try
            {
                // The text is upper-cased and then converted to narrow form, so full-width letters
                // and digits compare equal to their half-width forms.
                return Microsoft.VisualBasic.Strings.StrConv(text.ToUpper(), Microsoft.VisualBasic.VbStrConv.Narrow, 0);
            }
            catch (ArgumentException)
            {
                // If StrConv rejects the conversion with an ArgumentException, only the
                // upper-cased text is used.
                return text.ToUpper();
            }
        }
    }
}
