/*
 * Writes the alarm list of the last search, with its search condition, as an HTML page plus face
 * images. The click handler takes the alarms from GetSearchResult and asks for a file name. It
 * copies each row's text and face URIs into plain strings on the UI thread, then hands itself to
 * OutputDialogManager as both the process and the cancel handler. ExecProcess writes the images
 * and the page into a folder named after the chosen file, and ExecCancel deletes that folder.
 * SetSearch must run before the click, and the paths and rows are set before the dialog is shown
 * because the worker reads them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Pages;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using Res = CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties.Resources;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// 検索結果(アラーム一覧)を取得するデリゲート
    /// </summary>
    public delegate RTAlarmDataList[] DelegateGetRTAlarmSearchResultEvent();

    /// <summary>
    /// アラーム一覧のHTML出力: the alarm list of the last search, with its search condition, as
    /// &lt;name&gt;\&lt;name&gt;.htm and the face images in &lt;name&gt;\Image\ (chosen with a save dialog),
    /// written under OutputDialogManager's progress dialog.
    /// </summary>
    public partial class UCHTMLCreate : ucDateTimeContain, IOutputProcess, IOutputCancel
    {
        /// <summary>検索結果(アラーム一覧)の取得先</summary>
        public DelegateGetRTAlarmSearchResultEvent GetSearchResult;

        /// <summary>
        /// Condition printed in the page header, set by SetSearch; while it is null the click
        /// handler returns at once.
        /// </summary>
        private SearchConditionRT _search;
        /// <summary>
        /// Face server URI of the search face; null or empty prints "-" instead of an image.
        /// </summary>
        private string _imageUrl;
        /// <summary>
        /// Dialog of the current output; ExecProcess reports its row progress through it.
        /// </summary>
        private OutputDialogManager _odm;
        private string _mainFolderPath;
        private string _outputFilePath;
        // The rows as read on the UI thread: time, camera, area, name, remarks, similarity,
        // deleted mark, matching face URI, registered face URI.
        private List<string[]> _rows;

        public UCHTMLCreate()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 出力する検索条件 (the local dates) and the URI of the search face (empty for none).
        /// sdk is not needed: the rows already carry camera and area names.
        /// </summary>
        public void SetSearch(SearchConditionRT search, string imageUrl, IEngine sdk)
        {
            _search = search;
            _imageUrl = imageUrl;
        }

        private void btnHTMLOutput_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                RTAlarmDataList[] alarms = GetSearchResult != null ? GetSearchResult() : null;
                if (alarms == null || _search == null)
                {
                    return;
                }
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.FileName = "alarm_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".htm";
                sfd.Filter = "(*.htm;*.html)|*.htm;*.html";
                if (sfd.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                // Choosing D:\out\list.htm gives the folder D:\out\list and the page
                // D:\out\list\list.htm, so one folder holds a whole output and deleting it removes
                // that output.
                _mainFolderPath = Path.Combine(Path.GetDirectoryName(sfd.FileName), Path.GetFileNameWithoutExtension(sfd.FileName));
                _outputFilePath = Path.Combine(_mainFolderPath, Path.GetFileName(sfd.FileName));
                // The order of these nine strings must match the nine header titles in CreateHtml,
                // and indexes 7 and 8 in ExecProcess must be the two face URIs.
                _rows = alarms.Select(a => new string[] { a.timestamp, a.place, a.area, a.name, a.remarks, a.similarity,
                    a.DeletedAlarmVisibility == Visibility.Visible ? Res.STR_DELETED_TITLE : "",
                    a.matchingFaceUri, a.registeredFaceUri }).ToList();

                // The dialog calls back into this control for the work and for cancel; ShowDialog
                // is modal, so the checks below run after it closes.
                _odm = new OutputDialogManager();
                _odm.SetProcess(this);
                _odm.SetCancel(this);
                _odm.DispProgressBar(true);
                _odm.ShowDialog();
                BetweenThreadVariable.CheckException();
                // An error is shown only when there is no data and the state is not CLOSE;
                // ExecProcess returns null when writing failed.
                if (_odm.GetData() == null && _odm.GetState() != OutputDialogState.CLOSE)
                {
                    UCDialog dialog = new UCDialog();
                    dialog.AddMessage(Res.STR_OUTPUT_ERROR_TITLE, false);
                    dialog.AddMessage(Res.STR_FILE_WRITE_ERROR, false);
                    dialog.SetBtnName(Res.STR_01_045);
                    dialog.Owner = Window.GetWindow(this);
                    dialog.ShowDialog();
                }
            }
            catch (Exception ex)
            {
                ExceptionAfterProc.AfterProc(ex);
                e.Handled = true;
            }
        }

        #region IOutputProcess
        /// <summary>
        /// HTML出力 (worker thread): the images first, each row moving the progress bar, then the
        /// page. Returns the file written; null when writing failed.
        /// </summary>
        public object ExecProcess()
        {
            try
            {
                // CreateDirectory also creates the main folder, and it does nothing for folders
                // that already exist.
                string imageFolder = Path.Combine(_mainFolderPath, "Image");
                Directory.CreateDirectory(imageFolder);
                StringBuilder rows = new StringBuilder();
                for (int i = 0; i < _rows.Count; i++)
                {
                    string[] r = _rows[i];
                    rows.Append("<tr>");
                    // The seven text columns are HTML-encoded, so a name or remark holding < or &
                    // cannot break the table; null gives an empty cell.
                    foreach (string text in r.Take(7))
                    {
                        rows.Append("<td>").Append(WebUtility.HtmlEncode(text ?? "")).Append("</td>");
                    }
                    // Images are named by row index, so row 3 gives 3_m.jpg and 3_r.jpg and no row
                    // overwrites another.
                    rows.Append("<td>").Append(ImageTag(r[7], imageFolder, i + "_m.jpg")).Append("</td>");
                    rows.Append("<td>").Append(ImageTag(r[8], imageFolder, i + "_r.jpg")).Append("</td>");
                    rows.Append("</tr>\r\n");
                    // Progress counts finished rows, so after the fifth of 20 rows it is 5 of 20.
                    _odm.SetProgValue(i + 1, _rows.Count, 0);
                }
                // The page is written last so that its img tags point at files already saved; the
                // search face is saved as target.jpg.
                File.WriteAllText(_outputFilePath, CreateHtml(ImageTag(_imageUrl, imageFolder, "target.jpg"), rows.ToString()), Encoding.UTF8);
                return _outputFilePath;
            }
            catch (Exception ex)
            {
                // Any failure, including a folder or page write, returns null; images already
                // saved are left in place.
                CommonUtil.Log("UCHTMLCreate", CommonUtil.Level.Error, "HTML output failed: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Empty: after the output ends, the click handler does any error reporting itself.
        /// </summary>
        public void ResultDisp(object data)
        {
        }

        public void CompleteProcess()
        {
        }
        #endregion

        #region IOutputCancel
        /// <summary>
        /// キャンセル: the output is given up; what was written so far is removed.
        /// </summary>
        public bool ExecCancel()
        {
            try
            {
                // Deletes the page, the images and the folder itself; a folder that was never
                // created counts as removed.
                if (Directory.Exists(_mainFolderPath))
                {
                    Directory.Delete(_mainFolderPath, true);
                }
                return true;
            }
            catch (Exception ex)
            {
                CommonUtil.Log("UCHTMLCreate", CommonUtil.Level.Error, "HTML output not removed: " + ex.Message);
                // Returns false when the folder could not be deleted, for example while a file in
                // it is still open.
                return false;
            }
        }

        public void CompleteCancel()
        {
        }
        #endregion

        /// <summary>
        /// The image of a face server URI saved under Image\ and its img tag; "-" when there is no
        /// image or it cannot be had.
        /// </summary>
        private string ImageTag(string uri, string imageFolder, string fileName)
        {
            // A row without a face URI gets "-" in its cell.
            if (string.IsNullOrEmpty(uri))
            {
                return "-";
            }
            try
            {
                // JsonUtil gives the image as Base64; the decoded bytes are saved under the name
                // passed in.
                File.WriteAllBytes(Path.Combine(imageFolder, fileName), Convert.FromBase64String(new JsonUtil().ConvUriToBase64(uri)));
                // The src is relative to the page, which sits next to the Image folder; the size
                // is fixed at 120 by 120.
                return "<img src=\"Image/" + fileName + "\" width=\"120\" height=\"120\">";
            }
            catch (Exception ex)
            {
                // An image that cannot be fetched or decoded gives "-" instead of failing the
                // whole output, and it is logged at debug level.
                CommonUtil.Log("UCHTMLCreate", CommonUtil.Level.Debug, "image not read: " + uri + " " + ex.Message);
                return "-";
            }
        }

        private string CreateHtml(string targetImage, string rows)
        {
            // enc turns null into an empty string before encoding; cond takes a value that is
            // already encoded, so the img tag of targetImage passes through as markup.
            Func<string, string> enc = t => WebUtility.HtmlEncode(t ?? "");
            Func<string, string, string> cond = (title, value) => "<tr><td>" + enc(title) + "</td><td>" + value + "</td></tr>\r\n";
            // When no camera was chosen the page shows "all cameras"; otherwise it shows their
            // display names joined by commas.
            string cameras = _search.guidList != null && _search.guidList.Count != 0
                ? string.Join(", ", _search.guidList.Cast<TreeInfo>().Select(t => t.dispName))
                : Res.STR_CAMERA_ALL_SELECT;
            StringBuilder sb = new StringBuilder();
            sb.Append("<!DOCTYPE html>\r\n<html>\r\n<head><meta charset=\"UTF-8\"><title>").Append(enc(Res.STR_HTML_TITLE)).Append("</title></head>\r\n<body>\r\n");
            // The output time is the local time now, in the control's current date format.
            sb.Append("<p>").Append(enc(Res.STR_HTML_TITLE)).Append("<br>").Append(enc(Res.STR_OUTPUTDATE_TITLE)).Append(" ")
              .Append(enc(GetFormatedDate(DateTime.Now, 0))).Append("</p>\r\n");
            sb.Append("<p>").Append(enc(Res.STR_SEARCHCONDITION_TITLE)).Append("</p>\r\n<table border=\"1\">\r\n");
            // An unset face server gives an empty cell.
            sb.Append(cond(Res.STR_FACESERVERNAME_TITLE, enc(_search.FMUnit != null ? _search.FMUnit.Name : "")));
            // Start and end are printed as they are stored in the condition.
            sb.Append(cond(Res.STR_SEARCHSTARTDATE_TITLE, enc(_search.startDate)));
            sb.Append(cond(Res.STR_SEARCHENDDATE_TITLE, enc(_search.endDate)));
            // The area row appears only when the search had an area.
            if (!string.IsNullOrEmpty(_search.area))
            {
                sb.Append(cond(Res.STR_TARGETAREANAME_TITLE, enc(_search.area)));
            }
            sb.Append(cond(Res.STR_TARGETCAMERANAME_TITLE, enc(cameras)));
            sb.Append(cond(Res.STR_TARGETFACEIMAGE_TITLE, targetImage));
            // detectStatus "1": registered faces only, "0": unregistered faces only, else both.
            sb.Append(cond(Res.STR_INCLUDE_BLACKLIST_ALARM_TITLE, enc(_search.detectStatus != "0" ? Res.H_INCLUDE_BLACKLIST_ALARM_TRUE : Res.H_INCLUDE_BLACKLIST_ALARM_FALSE)));
            // Worked through: "0" marks the registered-face line as excluded, "1" marks the
            // unregistered-face line as excluded, and any other value includes both.
            sb.Append(cond(Res.STR_INCLUDE_UNREGIST_ALARM_TITLE, enc(_search.detectStatus != "1" ? Res.H_INCLUDE_UNREGIST_ALARM_TRUE : Res.H_INCLUDE_UNREGIST_ALARM_FALSE)));
            sb.Append(cond(Res.STR_DELETEDALARM_TITLE, enc(_search.IsDelAlmContain ? Res.H_DELETEDALARM_TRUE : Res.H_DELETEDALARM_FALSE)));
            sb.Append("</table>\r\n<p>").Append(enc(Res.STR_SEARCHRESULT_TITLE)).Append("</p>\r\n<table border=\"1\">\r\n<tr>");
            // These nine titles follow the column order of each entry in _rows.
            foreach (string title in new string[] { Res.STR_SEARCHRESULTTIME_TITLE, Res.STR_SEARCHRESULTCAMERANAME_TITLE, Res.STR_SEARCHRESULTAREANAME_TITLE,
                Res.STR_SEARCHRESULTNAME_TITLE, Res.STR_SEARCHRESULTREMARKS_TITLE, Res.STR_01_016, Res.STR_DELETED_TITLE,
                Res.STR_FACE_SEARCHFACEIMAGE_TITLE, Res.STR_MAIL_REGISTEREDFACE })
            {
                sb.Append("<td>").Append(enc(title)).Append("</td>");
            }
            sb.Append("</tr>\r\n").Append(rows).Append("</table>\r\n</body>\r\n</html>\r\n");
            return sb.ToString();
        }
    }
}
