/*
 * Handles sorting, date formatting and event forwarding for the registered-face list view. Clicks
 * on column headers pass through nameHeader_Click to Sort, which swaps the view's ItemsSource for
 * a reordered sequence and flips the shared IsSortAsc flag. SetDayFormat reformats each row's
 * registTime from its stored DateTime and rebinds the list. Selection, double-click and
 * context-menu actions are forwarded to subscribers only when there is something to act on, and
 * handler exceptions go to ExceptionAfterProc instead of escaping into WPF.
 */
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    public partial class UCRegistFaceSelectList : ucDateTimeContain
    {
        private void nameHeader_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.registerListview.Items == null ||
                    (this.registerListview.Items != null && this.registerListview.Items.Count == 0))
                {
                    return;
                }
                // The header's Tag names the column; a header whose Tag is not a string makes this
                // cast throw, which the catch below reports.
                var headName = (string)((GridViewColumnHeader)sender).Tag;
                if (!"TimeName".Equals(headName) &&
                    !"Age".Equals(headName) &&
                    !"Sex".Equals(headName) &&
                    !"Remarks".Equals(headName) &&
                    !"Category".Equals(headName))
                {
                    return;
                }
                // Sort wraps its failures in FaceMatchingException, so they end up in this catch
                // and are marked handled.
                this.Sort(headName);
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void Sort(string headName)
        {
            try
            {
                // Each sort reads back the previous sorted sequence; LINQ OrderBy is stable, so
                // rows with equal keys keep the order of the last sort.
                var items = (IEnumerable<RefferPersonData>)this.registerListview.ItemsSource;
                // IsSortAsc is one flag for all columns, so the direction alternates on every
                // header click even when switching to a different column.
                if (IsSortAsc)
                {
                    if ("TimeName".Equals(headName))
                    {
                        // The "TimeName" column sorts by person name, not by registration time.
                        this.registerListview.ItemsSource = items.OrderByDescending(p => p.name);
                    }
                    else if ("Age".Equals(headName))
                    {
                        // Age is a string, so ordering is textual: ascending "9", "10", "35" gives
                        // "10", "35", "9".
                        this.registerListview.ItemsSource = items.OrderByDescending(p => p.age);
                    }
                    else if ("Sex".Equals(headName))
                    {
                        this.registerListview.ItemsSource = items.OrderByDescending(p => p.gender);
                    }
                    else if ("Remarks".Equals(headName))
                    {
                        this.registerListview.ItemsSource = items.OrderByDescending(p => p.remarks);
                    }
                    else if ("Category".Equals(headName))
                    {
                        this.registerListview.ItemsSource = items.OrderByDescending(p => p.category);
                    }
                    else
                    {
                        this.registerListview.ItemsSource = items.OrderByDescending(p => p.name);
                    }
                    // Flipping the flag makes the next click sort the other way.
                    IsSortAsc = false;
                }
                else
                {
                    if ("TimeName".Equals(headName))
                    {
                        this.registerListview.ItemsSource = items.OrderBy(p => p.name);
                    }
                    else if ("Age".Equals(headName))
                    {
                        this.registerListview.ItemsSource = items.OrderBy(p => p.age);
                    }
                    else if ("Sex".Equals(headName))
                    {
                        this.registerListview.ItemsSource = items.OrderBy(p => p.gender);
                    }
                    else if ("Remarks".Equals(headName))
                    {
                        this.registerListview.ItemsSource = items.OrderBy(p => p.remarks);
                    }
                    else if ("Category".Equals(headName))
                    {
                        this.registerListview.ItemsSource = items.OrderBy(p => p.category);
                    }
                    else
                    {
                        this.registerListview.ItemsSource = items.OrderBy(p => p.name);
                    }
                    IsSortAsc = true;
                }
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        public override void SetDayFormat(int dayType, int timeType)
        {
            // The base format must be updated first, because GetFormatedDate inside
            // SetListDateTimeFormat formats with it.
            base.SetDayFormat(dayType, timeType);
            this.SetListDateTimeFormat();
        }

        private void SetListDateTimeFormat()
        {
            try
            {
                // Reads the rows from DataContext rather than ItemsSource, so the rebuilt list
                // follows the DataContext order and any header sort is lost.
                RefferPersonData[] source = (RefferPersonData[])this.registerListview.DataContext;
                if (source == null)
                {
                    return;
                }
                foreach (RefferPersonData item in source)
                {
                    // Overwrites the display string in place from registDateTime, which keeps the
                    // original value, so reformatting can be repeated without loss.
                    item.registTime = GetFormatedDate(item.registDateTime, 0);
                }
                // RefferPersonData raises no change notifications, so a new array is assigned to
                // make the ListView rebind and show the new strings.
                this.registerListview.ItemsSource = source.ToArray();
            }
            catch (Exception ex)
            {
                throw new FaceMatchingException(ex);
            }
        }

        private void registerListview_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // Copying the delegate to a local first means a subscriber removed between the
                // check and the call cannot cause a null invocation.
                var handler = this.SelectionChangeEvent;
                if(handler != null)
                {
                    handler(sender, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void registerListview_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Double-clicks on a column header, detected by the target's type text, must not
                // open a row.
                if (e.MouseDevice.Target.ToString().Contains("Header"))
                {
                    return;
                }
                // Forwards the double-click only when a row is selected and the list has items.
                if (this.registerListview.SelectedItem == null)
                {
                    return;
                }
                if (this.registerListview.Items == null ||
                    (this.registerListview.Items != null && this.registerListview.Items.Count == 0))
                {
                    return;
                }
                var handler = this.MouseDoubleClickOnListEvent;
                if(handler != null)
                {
                    handler(sender, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        private void ThisFaceToSearchTarget_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (this.registerListview.Items == null ||
                    (this.registerListview.Items != null && this.registerListview.Items.Count == 0))
                {
                    return;
                }
                // Raised only for a non-empty list; subscribers must read the selected row
                // themselves, since only the menu sender and args are passed.
                var handler = this.SelAsFilterMenuOnList;
                if(handler != null)
                {
                    handler(sender, e);
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }
    }
}
