/*
 * Exports a list of face search results, together with the search conditions, to an HTML report,
 * and runs the progress and result dialog for that export. OutputThread asks for a file name; the
 * FileOk handler turns the chosen path into a report folder, and OutputThread then starts
 * WriteHTML on a worker thread. The worker loads a template, checks its placeholders, saves face
 * images into an Image subfolder and fills the template through WriteLine, CreateResult and
 * WordChange. CallbackMethod then reports success, failure or cancellation on the UI thread,
 * removing partial output through FileCloseAndDelete. Cancellation is a flag shared with the
 * worker under _lockobj.
 */
using System;
using System.Windows;
using System.IO;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using System.Threading;
using System.Globalization;
using Projectlog = CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls.UCKnowWhoSearch;
using System.Drawing;
using Forms = System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.Text;
using System.Drawing.Imaging;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    /// <summary>
    /// KnowWhoListOutputDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class KnowWhoListOutputDialog : Window, IDisposable
    {
        /// <summary>
        /// Modes for AddMessage. Cancel mode shows the progress area with a Cancel button. Select
        /// mode shows a message with Yes and No. Close mode shows a message with a single Close
        /// button. FileOpen passes the literal 2, which is the close mode.
        /// </summary>
        private const int BTN_SET_CANCEL = 0;
        private const int BTN_SET_SELECT = 1;
        private const int BTN_SET_CLOSE = 2;

        /// <summary>
        /// The reader and writer are fields rather than locals so that the worker's finally block,
        /// FileCloseAndDelete and Dispose can each close whichever stream is still open. Every one
        /// of those paths sets the field back to null after closing, so a later check finds nothing
        /// to close twice.
        /// </summary>
        private StreamWriter _writeHTMLFile = null;
        private StreamReader _readHTMLFile = null;
        private Forms.SaveFileDialog _sfd = null;
        /// <summary>
        /// Set on the UI thread by the Cancel button and by closing the window. The worker reads it
        /// inside its per-item step under _lockobj, and CallbackMethod reads it again to choose
        /// between closing the window and reporting an error.
        /// </summary>
        private bool _outputCancelFlag = false;
        /// <summary>
        /// Travels with _errorMessage: any step that fails sets both. CallbackMethod uses the flag
        /// to take the error path, and the Yes button then shows the stored message text with a
        /// Close button.
        /// </summary>
        private bool _outputFailureFlag = false;
        private string _errorMessage = null;
        /// <summary>
        /// Overwritten in WriteHTML with the template path for the current mode. When no file
        /// exists at that path, the built-in constant template is used instead.
        /// </summary>
        private string _defaultHTMLFilePath = Forms.Application.StartupPath + @"\html\PeopleSearchResults.html";
        /// <summary>
        /// Set by _sfd_FileOk from the chosen file. For D:\Out\Report.html it becomes
        /// D:\Out\Report. Image links in the HTML are made relative by replacing this prefix with
        /// .\, and FileCloseAndDelete uses the same path to decide what it may remove.
        /// </summary>
        private string _mainFolderPath = "";
        private string _outputFilePath = "";
        /// <summary>
        /// The Image folder beside the report file, created before the worker starts. Every image
        /// saved for the report goes here and is recorded in _getImagePathList.
        /// </summary>
        private string _outputImageFolderPath = "";
        private KnowWhoResult _resultItem = null;
        private KnowWhoTitle _title = null;
        private KnowWhoSearch _search = null;
        private bool _getImageFlag = true;
        /// <summary>
        /// Makes the cancel check and the handling of one result item atomic against
        /// buttonCancel_Click. The files are therefore never deleted while a row image is half
        /// written.
        /// </summary>
        private object _lockobj = new Object();
        /// <summary>
        /// Each of the four packaged images is kept as a GDI+ bitmap together with its file name.
        /// SaveBitmap writes a fresh copy of it into every report's Image folder under that name.
        /// </summary>
        private Bitmap _bitmapFailse = null;
        private string _bitmapFailseFileName = null;
        private Bitmap _smallIcon = null;
        private string _smallFileName = null;
        private Bitmap _middleIcon = null;
        private string _middleFileName = null;
        private Bitmap _largeIcon = null;
        private string _largeFileName = null;
        /// <summary>
        /// True from the start of OutputThread until CallbackMethod runs, whichever way the export
        /// ends. It is exposed through OutputFlag.
        /// </summary>
        private bool _outputFlag = false;
        private Thread _outputThread = null;
        /// <summary>
        /// WriteHTML's finally block invokes this on the dispatcher, so it has to be assigned
        /// before the worker thread is started.
        /// </summary>
        private DelegateEndOutputEvent endOutputEvent = null;
        private string _strDayFormat = "yyyy/MM/dd HH:mm:ss";
        /// <summary>
        /// Absolute paths of every image this run wrote: result faces, search faces, icons and the
        /// failure image. FileCloseAndDelete compares the Image folder's contents against this
        /// list. Any file not listed means the folder holds something else, and the folder is then
        /// kept.
        /// </summary>
        private System.Collections.Generic.List<string> _getImagePathList = new System.Collections.Generic.List<string>();

        private CultureInfo _curCulture = null;
        private CultureInfo _curUICulture = null;
        /// <summary>
        /// Text buffer for the dialog message. AddMessage clears it on every call before writing,
        /// so it only ever holds the latest message.
        /// </summary>
        private StringBuilder _dialogMsg = new StringBuilder();
        #region HTMLラインの定数 #
        // KNOWWHO_REPORT_TITLE
        private const string HTML_DEFAULT =
                     "\r\n"
                     + "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\"\r\n"
                     + " \"http://www.w3.org/TR/html4/strict.dtd\">\r\n"
                     + "  <head>\r\n"
                     + "    <meta http-equiv=\"content-type\"\r\n"
                     + "        content=\"text/html; charset=UTF_8\" />\r\n"
                     + "    <title>KNOWWHO_REPORT_TITLE</title>\r\n"
                     + "    <script language=\"JavaScript\">\r\n"
                     + "    \r\n"
                     + "    function scale(size) {\r\n"
                     + "\r\n"
                     + "        width = size;\r\n"
                     + "        height = size;\r\n"
                     + "\r\n"
                     + "        var elements = document.getElementsByName(\"Image\");\r\n"
                     + "       \r\n"
                     + "        for(var i = 0; i<elements.length;i++){\r\n"
                     + "        \r\n"
                     + "            elements.item(i).width = width;\r\n"
                     + "            elements.item(i).height = height;            \r\n"
                     + "        }\r\n"
                     + "\r\n"
                     + "        elements = document.getElementsByName(\"imgTitle\");\r\n"
                     + "       \r\n"
                     + "        for(var i = 0; i<elements.length;i++){\r\n"
                     + "        \r\n"
                     + "            elements.item(i).width = width;            \r\n"
                     + "        }\r\n"
                     + "        elements = document.getElementsByName(\"baseinfo\");\r\n"
                     + "       \r\n"
                     + "        for(var i = 0; i<elements.length;i++){\r\n"
                     + "        \r\n"
                     + "            elements.item(i).height = height+4;            \r\n"
                     + "        }\r\n"
                     + "    }\r\n"
                     + "    </script>\r\n"
                     + "    <style type=\"text/css\">\r\n"
                     + "    table,\r\n"
                     + "    th,\r\n"
                     + "    td {\r\n"
                     + "      border-collapse: collapse;\r\n"
                     + "      border-spacing: 0;\r\n"
                     + "    }\r\n"
                     + "    .list th {\r\n"
                     + "      font-size:14px;\r\n"
                     + "      border: solid 3px black;\r\n"
                     + "      word-break: break-all;\r\n"
                     + "    }\r\n"
                     + "    .list td {\r\n"
                     + "      border: solid 3px black;\r\n"
                     + "    }\r\n"
                     + "    .clsBInfo {\r\n"
                     + "      width:100%;\r\n"
                     + "    }\r\n"
                     + "    .clsBInfo td {\r\n"
                     + "      font-size:13px;\r\n"
                     + "      padding-left:2px;\r\n"
                     + "      border: solid 1px black;\r\n"
                     + "      word-break: break-all;\r\n"
                     + "    }\r\n"
                     + "@media print {\r\n"
                     + "   thead {display: table-header-group;}\r\n"
                     + "   .list {width: 100%;}\r\n"
                     + "}\r\n"
                     + "    </style>\r\n"
                     + "  </head>\r\n"
                     + "\r\n"
                     + "  <body>\r\n"
                     + "\r\n"
                     + "    <p name=\"Title\">\r\n"
                     + "      <font size=\"4\"><b>\r\n"
                     + "        KNOWWHO_REPORT_TITLE<br>\r\n"
                     + "        OUTPUTDATE_TITLE H_OUTPUTDATE<br>\r\n"
                     + "      </b></font>\r\n"
                     + "    </p>\r\n"
                     + "\r\n"
                     + "    <p align=\"right\">IMAGE_SIZE_TITLE\r\n"
                     + "      <button onClick=\"scale(120)\"><img src=\"BTN_MIN\" width=\"30\" height=\"30\"></button>\r\n"
                     + "      <button onClick=\"scale(160)\"><img src=\"BTN_MIDDLE\" width=\"30\" height=\"30\"></button>\r\n"
                     + "      <button onClick=\"scale(200)\"><img src=\"BTN_MAX\" width=\"30\" height=\"30\"></button>\r\n"
                     + "    </p>\r\n"
                     + "\r\n"
                     + "    <p>\r\n"
                     + "      <font size=\"4\"><b>\r\n"
                     + "        KNOWWHO_LIST_TITLE<br>\r\n"
                     + "      </b></font>\r\n"
                     + "    </p>\r\n"
                     + "\r\n"
                     + "      <table class=\"list\" border=\"3\" width=\"800\">\r\n"
                     + "        <thead>\r\n"
                     + "          <tr>\r\n"
                     + "            <th align=\"left\" width=\"120\" name=\"imgTitle\">KNOWWHO_IMAGE_TITLE</th>\r\n"
                     + "            <th align=\"left\" width=\"280\">KNOWWHO_INFO_TITLE</th>\r\n"
                     + "            <th align=\"left\" width=\"120\" name=\"imgTitle\">KNOWWHO_IMAGE_TITLE</th>\r\n"
                     + "            <th align=\"left\" width=\"280\">KNOWWHO_INFO_TITLE</th>\r\n"
                     + "          </tr>\r\n"
                     + "        </thead>\r\n"
                     + "\r\n"
                     + "        <tbody>\r\n"
                     + "          <!--STARTLOOP-->\r\n"
                     + "          <tr>\r\n"
                     + "            <td>\r\n"
                     + "              <center><img src=\"H_RESULT_SEARCHFACEIMAGE1\" width=\"120\" height=\"120\" name=\"Image\"/></center>\r\n"
                     + "            </td>\r\n"
                     + "            <td name=\"baseinfo\" height=\"124\">\r\n"
                     + "              <table class=\"clsBInfo\" height=\"100%\">\r\n"
                     + "                <tr align=\"left\" H_RESULT_SIMILARITY_FLAG=\"TRUE\">\r\n"
                     + "                  <td width=\"30%\">RESULT_SIMILARITY_TITLE</td>\r\n"
                     + "                  <td width=\"70%\">H_RESULT_SIMILARITY1</td>\r\n"
                     + "                </tr>\r\n"
                     + "                <tr align=\"left\" H_RESULT_NAME_FLAG=\"TRUE\">\r\n"
                     + "                  <td width=\"30%\">RESULT_NAME_TITLE</td>\r\n"
                     + "                  <td width=\"70%\">H_RESULT_NAME1</td>\r\n"
                     + "                </tr>\r\n"
                     + "                <tr align=\"left\" H_RESULT_GENDER_FLAG=\"TRUE\">\r\n"
                     + "                  <td width=\"30%\">RESULT_GENDER_TITLE</td>\r\n"
                     + "                  <td width=\"70%\">H_RESULT_GENDER1</td>\r\n"
                     + "                </tr>\r\n"
                     + "                <tr align=\"left\" H_RESULT_GROUP_FLAG=\"TRUE\">\r\n"
                     + "                  <td width=\"30%\">RESULT_GROUP_TITLE</td>\r\n"
                     + "                  <td width=\"70%\">H_RESULT_GROUP1</td>\r\n"
                     + "                </tr>\r\n"
                     + "                <tr align=\"left\" H_RESULT_IDNO_FLAG=\"TRUE\">\r\n"
                     + "                  <td width=\"30%\">RESULT_IDNO_TITLE</td>\r\n"
                     + "                  <td width=\"70%\">H_RESULT_IDNO1</td>\r\n"
                     + "                </tr>\r\n"
                     + "              </table>\r\n"
                     + "            </td>\r\n"
                     + "            <td>\r\n"
                     + "              <center><img src=\"H_RESULT_SEARCHFACEIMAGE2\" width=\"120\" height=\"120\" name=\"Image\"/></center>\r\n"
                     + "            </td>\r\n"
                     + "            <td name=\"baseinfo\" height=\"124\">\r\n"
                     + "              <table class=\"clsBInfo\" height=\"100%\">\r\n"
                     + "                <tr align=\"left\" H_RESULT_SIMILARITY_FLAG=\"TRUE\">\r\n"
                     + "                  <td width=\"30%\">RESULT_SIMILARITY_TITLE</td>\r\n"
                     + "                  <td width=\"70%\">H_RESULT_SIMILARITY2</td>\r\n"
                     + "                </tr>\r\n"
                     + "                <tr align=\"left\" H_RESULT_NAME_FLAG=\"TRUE\">\r\n"
                     + "                  <td width=\"30%\">RESULT_NAME_TITLE</td>\r\n"
                     + "                  <td width=\"70%\">H_RESULT_NAME2</td>\r\n"
                     + "                </tr>\r\n"
                     + "                <tr align=\"left\" H_RESULT_GENDER_FLAG=\"TRUE\">\r\n"
                     + "                  <td width=\"30%\">RESULT_GENDER_TITLE</td>\r\n"
                     + "                  <td width=\"200\">H_RESULT_GENDER2</td>\r\n"
                     + "                </tr>\r\n"
                     + "                <tr align=\"left\" H_RESULT_GROUP_FLAG=\"TRUE\">\r\n"
                     + "                  <td width=\"30%\">RESULT_GROUP_TITLE</td>\r\n"
                     + "                  <td width=\"70%\">H_RESULT_GROUP2</td>\r\n"
                     + "                </tr>\r\n"
                     + "                <tr align=\"left\" H_RESULT_IDNO_FLAG=\"TRUE\">\r\n"
                     + "                  <td width=\"30%\">RESULT_IDNO_TITLE</td>\r\n"
                     + "                  <td width=\"70%\">H_RESULT_IDNO2</td>\r\n"
                     + "                </tr>\r\n"
                     + "              </table>\r\n"
                     + "            </td>\r\n"
                     + "          </tr>\r\n"
                     + "          <!--STOPLOOP-->\r\n"
                     + "        </tbody>\r\n"
                     + "      </table>\r\n"
                     + "  </body>\r\n"
                     + "</HTML>";

        // KNOWWHO_REPORT_TITLE
        private const string HTML_DEFAULT_SETTING =
                "\r\n"
                + "<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\"\r\n"
                + " \"http://www.w3.org/TR/html4/strict.dtd\">\r\n"
                + "  <head>\r\n"
                + "    <meta http-equiv=\"content-type\"\r\n"
                + "        content=\"text/html; charset=UTF_8\" />\r\n"
                + "    <title>KNOWWHO_REPORT_TITLE</title>\r\n"
                + "    <script language=\"JavaScript\">\r\n"
                + "    \r\n"
                + "    function scale(size) {\r\n"
                + "\r\n"
                + "        width = size;\r\n"
                + "        height = size;\r\n"
                + "\r\n"
                + "        var elements = document.getElementsByName(\"Image\");\r\n"
                + "       \r\n"
                + "        for(var i = 0; i<elements.length;i++){\r\n"
                + "        \r\n"
                + "            elements.item(i).width = width;\r\n"
                + "            elements.item(i).height = height;            \r\n"
                + "        }\r\n"
                + "\r\n"
                + "        elements = document.getElementsByName(\"imgTitle\");\r\n"
                + "       \r\n"
                + "        for(var i = 0; i<elements.length;i++){\r\n"
                + "        \r\n"
                + "            elements.item(i).width = width;            \r\n"
                + "        }\r\n"
                + "        elements = document.getElementsByName(\"baseinfo\");\r\n"
                + "       \r\n"
                + "        for(var i = 0; i<elements.length;i++){\r\n"
                + "        \r\n"
                + "            elements.item(i).height = height+4;            \r\n"
                + "        }\r\n"
                + "    }\r\n"
                + "    </script>\r\n"
                + "    <style type=\"text/css\">\r\n"
                + "    table,\r\n"
                + "    th,\r\n"
                + "    td {\r\n"
                + "      border-collapse: collapse;\r\n"
                + "      border-spacing: 0;\r\n"
                + "    }\r\n"
                + "    .list th {\r\n"
                + "      font-size:14px;\r\n"
                + "      border: solid 3px black;\r\n"
                + "      word-break: break-all;\r\n"
                + "    }\r\n"
                + "    .list td {\r\n"
                + "      border: solid 3px black;\r\n"
                + "    }\r\n"
                + "    .clsBInfo {\r\n"
                + "      width:100%;\r\n"
                + "    }\r\n"
                + "    .clsBInfo td {\r\n"
                + "      font-size:13px;\r\n"
                + "      padding-left:2px;\r\n"
                + "      border: solid 1px black;\r\n"
                + "      word-break: break-all;\r\n"
                + "    }\r\n"
                + "    .block {\r\n"
                + "       page-break-inside: avoid;\r\n"
                + "    }\r\n"
                + "@media print {\r\n"
                + "   thead {display: table-header-group;}\r\n"
                + "   .list {width: 100%;}\r\n"
                + "}\r\n"
                + "    </style>\r\n"
                + "  </head>\r\n"
                + "\r\n"
                + "  <body>\r\n"
                + "\r\n"
                + "    <p name=\"Title\">\r\n"
                + "      <font size=\"4\"><b>\r\n"
                + "        KNOWWHO_REPORT_TITLE<br>\r\n"
                + "        OUTPUTDATE_TITLE H_OUTPUTDATE<br>\r\n"
                + "        FACESERVER_TITLE H_FACESERVER<br>\r\n"
                + "      </b></font>\r\n"
                + "    </p>\r\n"
                + "\r\n"
                + "    <div style=\"padding-bottom:5px;\"><b>KNOWWHO_SEARCH_TITLE</b></div>\r\n"
                + "    <table border=\"3\" padding=\"10\" cellspacing=\"0\">\r\n"
                + "      <tr align=\"left\">\r\n"
                + "        <td width=\"150\">TARGETFACEIMAGE_TITLE</td>\r\n"
                + "        <td>\r\n"
                + "          <table width=\"260\" height=\"130\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n"
                + "            <tr align=\"center\" valign=\"middle\">\r\n"
                + "              <td width=\"130\"><img H_TARGETFACEIMAGE_FLAG_01=\"TRUE\" src=\"H_TARGETFACEIMAGE_01\" width=\"120\" height=\"120\" /></td>\r\n"
                + "              <td width=\"130\"><img H_TARGETFACEIMAGE_FLAG_02=\"TRUE\" src=\"H_TARGETFACEIMAGE_02\" width=\"120\" height=\"120\" /></td>\r\n"
                + "            </tr>\r\n"
                + "          </table>\r\n"
                + "        </td>\r\n"
                + "      </tr>\r\n"
                + "      <tr align=\"left\" H_KNOWWHOSERVER_FLAG=\"TRUE\">\r\n"
                + "        <td width=\"150\">KNOWWHOSERVER_TITLE</td>\r\n"
                + "        <td width=\"260\">H_KNOWWHOSERVER</td>\r\n"
                + "      </tr>\r\n"
                + "      <tr align=\"left\" H_IDNO_FLAG=\"TRUE\">\r\n"
                + "        <td width=\"150\">IDNO_TITLE</td>\r\n"
                + "        <td width=\"260\">H_IDNO</td>\r\n"
                + "      </tr>\r\n"
                + "      <tr align=\"left\" H_FIRSTNAME_FLAG=\"TRUE\">\r\n"
                + "        <td width=\"150\">FIRSTNAME_TITLE</td>\r\n"
                + "        <td width=\"260\">H_FIRSTNAME</td>\r\n"
                + "      </tr>\r\n"
                + "      <tr align=\"left\" H_MIDDLENAME_FLAG=\"TRUE\">\r\n"
                + "        <td width=\"150\">MIDDLENAME_TITLE</FONT></td>\r\n"
                + "        <td width=\"260\">H_MIDDLENAME</td>\r\n"
                + "      </tr>\r\n"
                + "      <tr align=\"left\" H_LASTNAME_FLAG=\"TRUE\">\r\n"
                + "        <td width=\"150\">LASTNAME_TITLE</td>\r\n"
                + "        <td width=\"260\">H_LASTNAME</td>\r\n"
                + "      </tr>\r\n"
                + "      <tr align=\"left\" H_GENDER_FLAG=\"TRUE\">\r\n"
                + "        <td width=\"150\">GENDER_TITLE</td>\r\n"
                + "        <td width=\"260\">H_GENDER</td>\r\n"
                + "      </tr>\r\n"
                + "      <tr align=\"left\">\r\n"
                + "        <td width=\"150\">GROUP_TITLE</td>\r\n"
                + "        <td>\r\n"
                + "          <table width=\"260\" border=\"0\" cellspacing=\"0\" cellpadding=\"0\">\r\n"
                + "            <tr align=\"left\" H_GROUP_FLAG_01=\"TRUE\">\r\n"
                + "              <td>H_GROUP_01</td>\r\n"
                + "            </tr>\r\n"
                + "            <tr align=\"left\" H_GROUP_FLAG_02=\"TRUE\">\r\n"
                + "              <td>H_GROUP_02</td>\r\n"
                + "            </tr>\r\n"
                + "            <tr align=\"left\" H_GROUP_FLAG_03=\"TRUE\">\r\n"
                + "              <td>H_GROUP_03</td>\r\n"
                + "            </tr>\r\n"
                + "            <tr align=\"left\" H_GROUP_FLAG_04=\"TRUE\">\r\n"
                + "              <td>H_GROUP_04</td>\r\n"
                + "            </tr>\r\n"
                + "            <tr align=\"left\" H_GROUP_FLAG_05=\"TRUE\">\r\n"
                + "              <td>H_GROUP_05</td>\r\n"
                + "            </tr>\r\n"
                + "            <tr align=\"left\" H_GROUP_FLAG_06=\"TRUE\">\r\n"
                + "              <td>H_GROUP_06</td>\r\n"
                + "            </tr>\r\n"
                + "            <tr align=\"left\" H_GROUP_FLAG_07=\"TRUE\">\r\n"
                + "              <td>H_GROUP_07</td>\r\n"
                + "            </tr>\r\n"
                + "            <tr align=\"left\" H_GROUP_FLAG_08=\"TRUE\">\r\n"
                + "              <td>H_GROUP_08</td>\r\n"
                + "            </tr>\r\n"
                + "            <tr align=\"left\" H_GROUP_FLAG_09=\"TRUE\">\r\n"
                + "              <td>H_GROUP_09</td>\r\n"
                + "            </tr>\r\n"
                + "            <tr align=\"left\" H_GROUP_FLAG_10=\"TRUE\">\r\n"
                + "              <td>H_GROUP_10</td>\r\n"
                + "            </tr>\r\n"
                + "          </table>\r\n"
                + "        </td>\r\n"
                + "    </table>\r\n"
                + "\r\n"
                + "\r\n"
                + "    <p align=\"right\">IMAGE_SIZE_TITLE\r\n"
                + "      <button onClick=\"scale(120)\"><img src=\"BTN_MIN\" width=\"30\" height=\"30\"></button>\r\n"
                + "      <button onClick=\"scale(160)\"><img src=\"BTN_MIDDLE\" width=\"30\" height=\"30\"></button>\r\n"
                + "      <button onClick=\"scale(200)\"><img src=\"BTN_MAX\" width=\"30\" height=\"30\"></button>\r\n"
                + "    </p>\r\n"
                + "\r\n"
                + "      <p>\r\n"
                + "        <font size=\"4\"><b>\r\n"
                + "          KNOWWHO_LIST_TITLE<br>\r\n"
                + "        </b></font>\r\n"
                + "      </p>\r\n"
                + "\r\n"
                + "      <table class=\"list\" border=\"3\" width=\"800\">\r\n"
                + "        <thead>\r\n"
                + "          <tr>\r\n"
                + "            <th align=\"left\" width=\"120\" name=\"imgTitle\">KNOWWHO_IMAGE_TITLE</th>\r\n"
                + "            <th align=\"left\" width=\"280\">KNOWWHO_INFO_TITLE</th>\r\n"
                + "            <th align=\"left\" width=\"120\" name=\"imgTitle\">KNOWWHO_IMAGE_TITLE</th>\r\n"
                + "            <th align=\"left\" width=\"280\">KNOWWHO_INFO_TITLE</th>\r\n"
                + "          </tr>\r\n"
                + "        </thead>\r\n"
                + "\r\n"
                + "        <tbody>\r\n"
                + "          <!--STARTLOOP-->\r\n"
                + "          <tr class=\"block\">\r\n"
                + "            <td>\r\n"
                + "              <center><img src=\"H_RESULT_SEARCHFACEIMAGE1\" width=\"120\" height=\"120\" name=\"Image\"/></center>\r\n"
                + "            </td>\r\n"
                + "            <td name=\"baseinfo\" height=\"124\">\r\n"
                + "              <table class=\"clsBInfo\" height=\"100%\">\r\n"
                + "                <tr align=\"left\" H_RESULT_SIMILARITY_FLAG=\"TRUE\">\r\n"
                + "                  <td width=\"30%\">RESULT_SIMILARITY_TITLE</td>\r\n"
                + "                  <td width=\"70%\">H_RESULT_SIMILARITY1</td>\r\n"
                + "                </tr>\r\n"
                + "                <tr align=\"left\" H_RESULT_NAME_FLAG=\"TRUE\">\r\n"
                + "                  <td width=\"30%\">RESULT_NAME_TITLE</td>\r\n"
                + "                  <td width=\"70%\">H_RESULT_NAME1</td>\r\n"
                + "                </tr>\r\n"
                + "                <tr align=\"left\" H_RESULT_GENDER_FLAG=\"TRUE\">\r\n"
                + "                  <td width=\"30%\">RESULT_GENDER_TITLE</td>\r\n"
                + "                  <td width=\"70%\">H_RESULT_GENDER1</td>\r\n"
                + "                </tr>\r\n"
                + "                <tr align=\"left\" H_RESULT_GROUP_FLAG=\"TRUE\">\r\n"
                + "                  <td width=\"30%\">RESULT_GROUP_TITLE</td>\r\n"
                + "                  <td width=\"70%\">H_RESULT_GROUP1</td>\r\n"
                + "                </tr>\r\n"
                + "                <tr align=\"left\" H_RESULT_IDNO_FLAG=\"TRUE\">\r\n"
                + "                  <td width=\"30%\">RESULT_IDNO_TITLE</td>\r\n"
                + "                  <td width=\"70%\">H_RESULT_IDNO1</td>\r\n"
                + "                </tr>\r\n"
                + "              </table>\r\n"
                + "            </td>\r\n"
                + "            <td>\r\n"
                + "              <center><img src=\"H_RESULT_SEARCHFACEIMAGE2\" width=\"120\" height=\"120\" name=\"Image\"/></center>\r\n"
                + "            </td>\r\n"
                + "            <td name=\"baseinfo\" height=\"124\">\r\n"
                + "              <table class=\"clsBInfo\" height=\"100%\">\r\n"
                + "                <tr align=\"left\" H_RESULT_SIMILARITY_FLAG=\"TRUE\">\r\n"
                + "                  <td width=\"30%\">RESULT_SIMILARITY_TITLE</td>\r\n"
                + "                  <td width=\"70%\">H_RESULT_SIMILARITY2</td>\r\n"
                + "                </tr>\r\n"
                + "                <tr align=\"left\" H_RESULT_NAME_FLAG=\"TRUE\">\r\n"
                + "                  <td width=\"30%\">RESULT_NAME_TITLE</td>\r\n"
                + "                  <td width=\"70%\">H_RESULT_NAME2</td>\r\n"
                + "                </tr>\r\n"
                + "                <tr align=\"left\" H_RESULT_GENDER_FLAG=\"TRUE\">\r\n"
                + "                  <td width=\"30%\">RESULT_GENDER_TITLE</td>\r\n"
                + "                  <td width=\"200\">H_RESULT_GENDER2</td>\r\n"
                + "                </tr>\r\n"
                + "                <tr align=\"left\" H_RESULT_GROUP_FLAG=\"TRUE\">\r\n"
                + "                  <td width=\"30%\">RESULT_GROUP_TITLE</td>\r\n"
                + "                  <td width=\"70%\">H_RESULT_GROUP2</td>\r\n"
                + "                </tr>\r\n"
                + "                <tr align=\"left\" H_RESULT_IDNO_FLAG=\"TRUE\">\r\n"
                + "                  <td width=\"30%\">RESULT_IDNO_TITLE</td>\r\n"
                + "                  <td width=\"70%\">H_RESULT_IDNO2</td>\r\n"
                + "                </tr>\r\n"
                + "              </table>\r\n"
                + "            </td>\r\n"
                + "          </tr>\r\n"
                + "          <!--STOPLOOP-->\r\n"
                + "        </tbody>\r\n"
                + "      </table>\r\n"
                + "  </body>\r\n"
                + "</HTML>";
        #endregion
        /// <summary>
        /// Lets the owner see whether an export is still in progress.
        /// </summary>
        public bool OutputFlag { get { return _outputFlag; } }

        /// <summary>
        /// Must hold at least three entries before an export starts. WriteLine reads index 0 as the
        /// culture, 1 as the date format and 2 as the time format for the report's output time.
        /// </summary>
        public int[] BaseSetting { get; set; }
        /// <summary>
        ///構築
        /// </summary>
        public KnowWhoListOutputDialog()
        {
            InitializeComponent();

            // The four packaged images are converted to GDI+ bitmaps here, once per dialog,
            // because the export later writes them with System.Drawing. Their file names are the
            // last segment of the pack URI, for example picSmall.png, and they keep those names in
            // the Image folder.
            string faseImage = @"pack://application:,,,/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/downloadFalse.png";
            string smallImage = @"pack://application:,,,/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/picSmall.png";
            string middleImage = @"pack://application:,,,/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/picMiddle.png";
            string largeImage = @"pack://application:,,,/CALRIVEX.control.GUI.FMPanel.FaceMatching;Component/Resources/picLarge.png";

            _bitmapFailse = ConvertBitmapImageToBitmap( new BitmapImage(new System.Uri(faseImage, UriKind.RelativeOrAbsolute)));
            _bitmapFailseFileName = GetFileName(faseImage);
            _smallIcon = ConvertBitmapImageToBitmap(new BitmapImage(new System.Uri(smallImage, UriKind.RelativeOrAbsolute)));
            _smallFileName = GetFileName(smallImage);
            _middleIcon = ConvertBitmapImageToBitmap(new BitmapImage(new System.Uri(middleImage, UriKind.RelativeOrAbsolute)));
            _middleFileName = GetFileName(middleImage);
            _largeIcon = ConvertBitmapImageToBitmap(new BitmapImage(new System.Uri(largeImage, UriKind.RelativeOrAbsolute)));
            _largeFileName = GetFileName(largeImage);

            // The cultures of the thread that builds the window are kept for WriteHTML. A newly
            // created Thread does not take them over from the UI thread, so resource strings and
            // formatted dates would otherwise follow the process default.
            _curCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            _curUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
        }

        /// <summary>
        /// Switches the dialog between its three layouts and shows msg. The buffer is cleared
        /// first, so each call replaces the previous text instead of adding a line. A
        /// checkBtnSelect value other than the three mode constants changes neither visibility nor
        /// text. errorFlag only matters in select mode, where it picks the alert icon over the
        /// browser icon. Close mode always shows the alert icon. Any exception is rethrown wrapped
        /// in KnowWhoException.
        /// </summary>
        public void AddMessage(string msg, int checkBtnSelect = 0, bool errorFlag = false)
        {
            try
            {
                _dialogMsg.Clear();
                if (string.Empty.Equals(_dialogMsg.ToString()))
                {
                    _dialogMsg.Append(msg);
                }
                else
                {
                    _dialogMsg.Append(Environment.NewLine);
                    _dialogMsg.Append(msg);
                }
                switch (checkBtnSelect)
                {
                    // Progress layout: the bar and Cancel are shown, the message area collapses,
                    // and the text goes into the progress message above the bar.
                    case BTN_SET_CANCEL:
                        buttonCancel.Visibility = Visibility.Visible;
                        progressGrid.Visibility = Visibility.Visible;
                        buttonYes.Visibility = Visibility.Hidden;
                        buttonNo.Visibility = Visibility.Hidden;
                        buttonClose.Visibility = Visibility.Hidden;
                        messageGrid.Visibility = Visibility.Collapsed;
                        progressmessage.Text = _dialogMsg.ToString();
                        break;
                    // Question layout used after an export: Yes and No, with the icon chosen by
                    // errorFlag. The Yes handler later branches on _outputFailureFlag, not on the
                    // icon.
                    case BTN_SET_SELECT:
                        buttonYes.Visibility = Visibility.Visible;
                        buttonNo.Visibility = Visibility.Visible;
                        messageGrid.Visibility = Visibility.Visible;
                        buttonCancel.Visibility = Visibility.Hidden;
                        buttonClose.Visibility = Visibility.Hidden;
                        progressGrid.Visibility = Visibility.Collapsed;
                        dialogmessage.Text = _dialogMsg.ToString();
                        if (errorFlag == true)
                        {
                            image.Source = new BitmapImage(new System.Uri(@"/CALRIVEX.control.GUI.FMPanel.FaceMatching;component/Resources/alert.png", System.UriKind.Relative));
                        }
                        else
                        {
                            image.Source = new BitmapImage(new System.Uri(@"/CALRIVEX.control.GUI.FMPanel.FaceMatching;component/Resources/browser.png", System.UriKind.Relative));
                        }
                        break;
                    // Final error layout, reached from the Yes button after a failure or when the
                    // report cannot be opened. Only Close remains visible.
                    case BTN_SET_CLOSE:
                        messageGrid.Visibility = Visibility.Visible;
                        buttonClose.Visibility = Visibility.Visible;
                        buttonYes.Visibility = Visibility.Hidden;
                        buttonNo.Visibility = Visibility.Hidden;
                        buttonCancel.Visibility = Visibility.Hidden;
                        progressGrid.Visibility = Visibility.Collapsed;
                        dialogmessage.Text = _dialogMsg.ToString();
                        image.Source = new BitmapImage(new System.Uri(@"/CALRIVEX.control.GUI.FMPanel.FaceMatching;component/Resources/alert.png", System.UriKind.Relative));
                        break;
                }
            }
            catch (Exception ex)
            {
                throw new KnowWhoException(ex);
            }
        }

        /// <summary>
        /// スレッドを構築→開始
        /// </summary>
        /// <param name="main">結果一覧</param>
        /// <param name="search">検索部情報</param>
        /// <param name="server">選択サーバ</param>
        /// <param name="mainSetting">タイトル部</param>
        /// <param name="searchSetting">検索部設定情報</param>
        public bool OutputThread(ObservableCollection<KnowWhoData> main, KnowWhoSearchInfo search,  CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities.FMUnit server, KnowWhoDataSetting mainSetting, KnowWhoSearchSetting searchSetting, string strDayFormat, ref bool sfdInitSetFlag)
        {
            // Resets the per-run state and wraps the inputs in the private holder classes. It then
            // asks for a target file and, when the drive has room, starts WriteHTML on a new
            // thread. Returns true only when the worker was started. A cancelled file dialog
            // returns false with no message. A space shortage or an exception sets the failure
            // state and calls CallbackMethod directly on this thread. sfdInitSetFlag belongs to
            // the caller: the Desktop is used as the initial folder only while it is still false.
            try
            {
                Projectlog.CommonUtil.Log("KnowWho", 
                                          Projectlog.CommonUtil.Level.Debug, "OutputThread() ： 出力スレッド構築");

                // The two paths are cleared here and refilled only by _sfd_FileOk, so everything
                // after the dialog depends on that handler having run for this export.
                _mainFolderPath = "";
                _outputFilePath = "";
                _outputCancelFlag = false;
                _outputFailureFlag = false;
                _getImageFlag = true;
                _outputFlag = true;
                // The bar starts at zero. The worker then posts the finished share of results for
                // each item, up to 1 for the last.
                progressBar.Value = 0;

                _strDayFormat = strDayFormat;

                // One timestamp is used for the suggested file name and is passed to the worker as
                // its thread argument.
                DateTime dt = DateTime.Now;

                // 表示結果一覧取得
                _resultItem = new KnowWhoResult();
                _resultItem.KnowWhoMainData = main;

                // 表示タイトル取得
                _title = new KnowWhoTitle();
                _title.KnowWhoMainTitle = mainSetting;
                _title.KnowWhoSearchTitle = searchSetting;

                // 検索部取得
                _search = new KnowWhoSearch();
                _search.KnowWhoSearchData = search;
                _search.Server = server;

                // A new dialog is created for every export and gets its own FileOk subscription,
                // so the handler always reads the dialog that is currently open.
                _sfd = new Forms.SaveFileDialog();
                if (sfdInitSetFlag == false)
                {
                    _sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                    sfdInitSetFlag = true;
                }

                // The suggested name carries a 14-digit local timestamp (year, month, day, hour,
                // minute, second), so repeated exports suggest different names.
                _sfd.FileName = "PeopleSearchResults_" + dt.ToString("yyyyMMddHHmmss") + ".html";
                _sfd.Filter = "(*.htm;*.html)|*.htm;*.html";
                // The dialog's own overwrite prompt is off because the file actually written is
                // not the one picked. It is a file of the same name inside a new folder, and
                // _sfd_FileOk asks about that file instead.
                _sfd.OverwritePrompt = false;

                // ファイルの上書き保存時処理
                _sfd.FileOk += new System.ComponentModel.CancelEventHandler(_sfd_FileOk);
                // ShowDialog returns OK only after _sfd_FileOk has run without cancelling, so
                // _mainFolderPath and _outputFilePath are set inside this branch.
                if (_sfd.ShowDialog() == Forms.DialogResult.OK)
                {
                    string fileName = System.IO.Path.GetFileName(_sfd.FileName);
                    DriveInfo driveInfo = _outputFilePath.StartsWith(@"\\") ? null : new DriveInfo(_outputFilePath);
                    // At least 50 MB must be free on the target drive's root. For example,
                    // 52,428,800 bytes is exactly 50 MB and is refused. A network path has no
                    // drive and is not checked.
                    if (driveInfo == null || (driveInfo.AvailableFreeSpace) / 1024F / 1024F > 50F)
                    {
                        // Replacing the file name in the output path gives the Image folder next
                        // to the report: D:\Out\Report\Report.html becomes D:\Out\Report\Image.
                        // CreateDirectory also creates the missing report folder above it and does
                        // nothing when both already exist.
                        _outputImageFolderPath = _outputFilePath.Replace(fileName, "Image");
                        Directory.CreateDirectory(_outputImageFolderPath);
                        // The search face paths are fixed here. WriteHTML saves the images to
                        // them, WriteLine links to them, and FileCloseAndDelete removes them on
                        // failure.
                        _search.Face1Path = _outputImageFolderPath + @"\FaceImage1.jpg";
                        _search.Face2Path = _outputImageFolderPath + @"\FaceImage2.jpg";
                        // スレッドを構築
                        _outputThread = new Thread(new ParameterizedThreadStart(WriteHTML));
                        // The worker takes its inputs from the fields set above rather than from
                        // arguments, so those fields must not change until CallbackMethod has run.
                        // The delegate is assigned before Start because the worker's finally block
                        // calls it.
                        endOutputEvent = new DelegateEndOutputEvent(CallbackMethod);

                        // スレッドを開始
                        _outputThread.Start(dt);
                    }
                    else
                    {
                        // Too little free space is reported like a write error. CallbackMethod
                        // runs here at once on the UI thread. It also shows the dialog modally
                        // when _outputThread is still null, that is, when no worker has been
                        // started on this instance.
                        _errorMessage = Properties.Resources.STR_FILE_WRITE_ERROR;
                        _outputFailureFlag = true;
                        CallbackMethod();
                        return false;
                    }
                }
                else
                {
                    // A cancelled save dialog has created no folder or file yet, so nothing is
                    // cleaned up or shown.
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any exception while preparing is shown as an other error. The code is KNOWWHO001
                // followed by GetErrorCode's code, for example (KNOWWHO00100008) for an
                // IOException from CreateDirectory.
                Projectlog.CommonUtil.Log("KnowWho",
                                          Projectlog.CommonUtil.Level.Debug, "KnowWhoException() : Message = " + ex.Message + ", StackTrace = " + ex.StackTrace);
                string exception = GetErrorCode(ex.GetType().ToString());
                _errorMessage = Properties.Resources.STR_OTHER_ERROR + "(KNOWWHO001" + exception + ")";
                _outputFailureFlag = true;
                CallbackMethod();
                return false;
            }
        }

        /// <summary>
        /// ラインを上書き
        /// </summary>
        /// <param name="line">改変対象のHTMLタグ</param>
        /// <returns>改変後のHTMLタグ</returns>
        private string WriteLine(string line)
        {
            // Turns the whole template into the finished report in a fixed order: fixed titles,
            // result titles, button icons, output time, visibility of the result fields, the
            // result rows, then the search section. The order matters because some placeholders
            // are substrings of others. FLAG attributes and RESULT_ titles are consumed before the
            // shorter names they contain, such as H_GENDER inside H_GENDER_FLAG or GENDER_TITLE
            // inside RESULT_GENDER_TITLE. Returns null when cancelled, and also, after setting the
            // failure state, when an icon cannot be saved.
            string result = line;

            // ライン整え
            // タイトル
            WordChange("KNOWWHO_REPORT_TITLE", Properties.Resources.STR_KNOWWHO_HTML_TITLE, ref result);
            // 検索リストタイトル
            WordChange("KNOWWHO_LIST_TITLE", Properties.Resources.STR_KNOWWHO_HTML_LIST_TITLE, ref result);
            // 画像欄タイトル
            WordChange("KNOWWHO_IMAGE_TITLE", Properties.Resources.STR_KNOWWHO_HTML_LIST_IMAGE_TITLE, ref result);
            // 情報欄タイトル
            WordChange("KNOWWHO_INFO_TITLE", Properties.Resources.STR_KNOWWHO_HTML_LIST_INFO_TITLE, ref result);
            // 出力時刻タイトル
            WordChange("OUTPUTDATE_TITLE", Properties.Resources.STR_KNOWWHO_HTML_TIMESTAMP_TITLE, ref result);

            // 表示設定
            if (_title.KnowWhoMainTitle != null)
            {
                // Result titles come from the caller's display settings and are inserted as given,
                // without HTML encoding.
                WordChange("RESULT_SIMILARITY_TITLE", _title.KnowWhoMainTitle.SimSetting.DispText, ref result);
                WordChange("RESULT_NAME_TITLE", _title.KnowWhoMainTitle.NameSetting.DispText, ref result);
                WordChange("RESULT_GENDER_TITLE", _title.KnowWhoMainTitle.GenderSetting.DispText, ref result);
                WordChange("RESULT_GROUP_TITLE", _title.KnowWhoMainTitle.GroupSetting.DispText, ref result);
                WordChange("RESULT_IDNO_TITLE", _title.KnowWhoMainTitle.IDSetting.DispText, ref result);
            }
            else
            {
                // Fallback titles used when no result settings were passed, so no placeholder text
                // is left in the header.
                WordChange("RESULT_SIMILARITY_TITLE", "Similarity", ref result);
                WordChange("RESULT_NAME_TITLE", "Name", ref result);
                WordChange("RESULT_GENDER_TITLE", "Gender", ref result);
                WordChange("RESULT_GROUP_TITLE", "Group", ref result);
                WordChange("RESULT_IDNO_TITLE", "ID No", ref result);
            }
            // 画像サイズタイトル
            WordChange("IMAGE_SIZE_TITLE", Properties.Resources.STR_IMAGE_SIZE, ref result);

            // ボタン画像を保存
            string fileNameReplace = SaveBitmap(_smallIcon, _smallFileName);
            // SaveBitmap returns null only when the Image folder no longer exists. Otherwise each
            // placeholder becomes a relative link, for example BTN_MIN becomes
            // .\Image\picSmall.png.
            if (fileNameReplace == null)
            {
                _errorMessage = Properties.Resources.STR_FILE_NOT_FOUND_ERROR;
                _outputFailureFlag = true;
                return null;
            }
            WordChange("BTN_MIN", fileNameReplace, ref result);
            fileNameReplace = SaveBitmap(_middleIcon, _middleFileName);
            if (fileNameReplace == null)
            {
                _errorMessage = Properties.Resources.STR_FILE_NOT_FOUND_ERROR;
                _outputFailureFlag = true;
                return null;
            }
            WordChange("BTN_MIDDLE", fileNameReplace, ref result);
            fileNameReplace = SaveBitmap(_largeIcon, _largeFileName);
            if (fileNameReplace == null)
            {
                _errorMessage = Properties.Resources.STR_FILE_NOT_FOUND_ERROR;
                _outputFailureFlag = true;
                return null;
            }
            WordChange("BTN_MAX", fileNameReplace, ref result);

            // 出力時刻
            DateTime now = DateTime.Now;
            // summerTime is passed as 1 when the current local time is in daylight saving time and
            // 0 otherwise. The culture index is turned into a culture name before the date is
            // formatted.
            int cultureIndex = BaseSetting[0];
            int dateFormat = BaseSetting[1];
            int summerTime = now.IsDaylightSavingTime() == true ? 1 : 0;
            int timeFormat = BaseSetting[2];
            // 各国の日付フォーマット
            WordChange("H_OUTPUTDATE", DateTimeUtil.GetFormatedDate(now, summerTime, dateFormat, timeFormat, DateTimeUtil.GetCultureNameStr(cultureIndex)), ref result);

            int addRows = 2; // 情報欄のベース行数（最終＋類似度）
            // Each FLAG call below removes the attribute when the field is visible, or turns it
            // into style="display:none" when it is not. It returns true only in the visible case,
            // and only then is addRows raised, so with all five fields visible addRows reaches 7.
            // The flags are resolved in the whole template before the row template is cut out, so
            // every copied row has the same visibility.
            bool singleFlag = false;
            // 行数内容より、その内容を出力与否
            if (WordChange("H_RESULT_SIMILARITY_FLAG", "", ref result, _title.KnowWhoMainTitle.SimSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE) ? false : true))
            {
                addRows = addRows + 1;
            }
            // The name field depends on four display states together: the result name setting and
            // the three search name settings. It is shown only when NameVisibilityConverter yields
            // Visible for that set.
            NameVisibilityConverter nvc = new NameVisibilityConverter();
            singleFlag = ((Visibility)nvc.Convert(
                                        new object[] { _title.KnowWhoMainTitle.NameSetting.DispState, 
                                                       _title.KnowWhoSearchTitle.Name1Setting.DispState, 
                                                       _title.KnowWhoSearchTitle.Name2Setting.DispState,
                                                       _title.KnowWhoSearchTitle.Name3Setting.DispState }, null, null, null))
                                == Visibility.Visible ? true : false;
            if (WordChange("H_RESULT_NAME_FLAG", "", ref result, singleFlag))
            {
                addRows = addRows + 1;
            }
            if (WordChange("H_RESULT_GENDER_FLAG", "", ref result, _title.KnowWhoMainTitle.GenderSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE) ? false : true))
            {
                addRows = addRows + 1;
            }
            if (WordChange("H_RESULT_GROUP_FLAG", "", ref result, _title.KnowWhoMainTitle.GroupSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE) ? false : true))
            {
                addRows = addRows + 1;
            }
            if (WordChange("H_RESULT_IDNO_FLAG", "", ref result, _title.KnowWhoMainTitle.IDSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE) ? false : true))
            {
                addRows = addRows + 1;
            }
            // Neither built-in template contains IMGSPAN, so this replacement only affects a
            // custom template file that uses it.
            WordChange("IMGSPAN", addRows.ToString(), ref result);

            // ラインを行列表示に分ける
            string[] lines = result.Split(new string[] { "<!--STARTLOOP-->" }, StringSplitOptions.None);
            // Together with the split above this gives the page head in lines[0], the single row
            // template in lines2[0] and the page tail in lines2[1]; the markers themselves are
            // dropped. A template missing either marker makes the indexing throw, and WriteHTML
            // reports that as an other error with code 00018.
            string[] lines2 = lines[1].Split(new string[] { "<!--STOPLOOP-->" }, StringSplitOptions.None);
            System.Text.StringBuilder readHTMLLines = new System.Text.StringBuilder();

            // 結果行を作成
            double count1 = 1;
            // Each table row holds two results, and count1 is the 1-based position of the current
            // item. It is a double so that the progress ratio below is not an integer division.
            string line1 = "";
            bool doubleData = false;

            foreach (var child in _resultItem.KnowWhoMainData)
            {
                // The same lock is taken by buttonCancel_Click. A cancel therefore waits until the
                // current item's image and row text are finished, and the worker sees the flag at
                // the next item.
                lock (_lockobj)
                {
                    // 出力キャンセルの対応
                    if (_outputCancelFlag == true)
                    {
                        // Returning null on cancel does not set the failure flag, so
                        // CallbackMethod takes the cancel path and closes the window.
                        return null;
                    }

                    // An odd position starts a fresh copy of the row template and fills its left
                    // half. An even position fills the right half of that copy and appends it.
                    // With three results, items 1 and 2 form the first table row and item 3 starts
                    // a second one, which is finished after the loop.
                    if ((count1 % 2) == 0)
                    {
                        line1 = CreateResult(child, line1, ((count1 % 2) == 0), (int)count1);
                        readHTMLLines.Append(line1);
                        doubleData = true;
                    }
                    else
                    {
                        // line1 is replaced by a new copy of the template. The previous copy was
                        // already appended at the even step, so nothing is lost.
                        line1 = CreateResult(child, lines2[0], ((count1 % 2) == 0), (int)count1);
                        doubleData = false;
                    }

                    // After this check the progress is posted with BeginInvoke, not Invoke. This
                    // thread still holds _lockobj, and the UI thread may be blocked on that lock
                    // in buttonCancel_Click, so a synchronous call could never return. The posted
                    // value is count1 over the result count, for example 0.25, 0.5, 0.75 and 1 for
                    // four results.
                    if (line1 == null)
                    {
                        return null;
                    }

                    // プログレスバー更新
                    progressBar.Dispatcher.BeginInvoke(new UpdateProgressBarDelegate(UpdateProgressBar), (double)(count1 / _resultItem.KnowWhoMainData.Count));
                }
                count1 = count1 + 1;
            }

            // 単列データ終
            if (doubleData == false)
            {
                // An odd number of results leaves a half-filled row. CreateResult with null data
                // and even set strips the right half's image and information table, so the last
                // row shows one result. With no results at all, line1 is still empty, CreateResult
                // finds nothing to change, and the report has a header but no rows.
                line1 = CreateResult(null, line1, true, (int)count1);
                readHTMLLines.Append(line1);
            }

            // HTML更新
            result = lines[0] + readHTMLLines.ToString() + lines2[1];

            // WithSearchCondition always returns true, so the search-condition section is always
            // filled. It is filled after the rows, when every RESULT_ title is already gone,
            // because GENDER_TITLE, GROUP_TITLE and IDNO_TITLE also occur inside those longer
            // names.
            if (WithSearchCondition())
            {
                // 検索条件
                WordChange("KNOWWHO_SEARCH_TITLE", Properties.Resources.STR_KNOWWHO_HTML_SEARCH_TITLE, ref result);
                WordChange("FACESERVER_TITLE", Properties.Resources.STR_KNOWWHO_HTML_SERVERNAME_TITLE, ref result);

                // 表示設定
                if (_title.KnowWhoSearchTitle != null)
                {
                    WordChange("TARGETFACEIMAGE_TITLE", _title.KnowWhoSearchTitle.FaceSetting.DispText, ref result);
                    WordChange("KNOWWHOSERVER_TITLE", Properties.Resources.STR_09_001, ref result);
                    WordChange("FIRSTNAME_TITLE", _title.KnowWhoSearchTitle.Name1Setting.DispText, ref result);
                    WordChange("MIDDLENAME_TITLE", _title.KnowWhoSearchTitle.Name2Setting.DispText, ref result);
                    WordChange("LASTNAME_TITLE", _title.KnowWhoSearchTitle.Name3Setting.DispText, ref result);
                    WordChange("GENDER_TITLE", _title.KnowWhoSearchTitle.GenderSetting.DispText, ref result);
                    WordChange("GROUP_TITLE", _title.KnowWhoSearchTitle.GroupSetting.DispText, ref result);
                    WordChange("IDNO_TITLE", _title.KnowWhoSearchTitle.IDSetting.DispText, ref result);
                }
                else
                {
                    // Without search settings the titles are blanked, so no placeholder text shows
                    // in the search table.
                    WordChange("TARGETFACEIMAGE_TITLE", "", ref result);
                    WordChange("KNOWWHOSERVER_TITLE", "", ref result);
                    WordChange("FIRSTNAME_TITLE", "", ref result);
                    WordChange("MIDDLENAME_TITLE", "", ref result);
                    WordChange("LASTNAME_TITLE", "", ref result);
                    WordChange("GENDER_TITLE", "", ref result);
                    WordChange("GROUP_TITLE", "", ref result);
                    WordChange("IDNO_TITLE", "", ref result);
                }


                // 文字を不可視にするもの
                WordChange("H_TARGETFACEIMAGE_FLAG_01", "", ref result);
                // Both face slots and the server row are always made visible here. The image slots
                // are dealt with later through their src placeholders, where an empty slot loses
                // its img tag.
                WordChange("H_TARGETFACEIMAGE_FLAG_02", "", ref result);
                WordChange("H_KNOWWHOSERVER_FLAG", "", ref result);
                // A field whose display state equals DISP_STATE_FALSE is hidden; any other state
                // shows it. Each call resolves the flag in the whole text at once.
                WordChange("H_IDNO_FLAG", "", ref result, _title.KnowWhoSearchTitle.IDSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE) ? false : true);
                WordChange("H_FIRSTNAME_FLAG", "", ref result, _title.KnowWhoSearchTitle.Name1Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE) ? false : true);
                WordChange("H_MIDDLENAME_FLAG", "", ref result, _title.KnowWhoSearchTitle.Name2Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE) ? false : true);
                WordChange("H_LASTNAME_FLAG", "", ref result, _title.KnowWhoSearchTitle.Name3Setting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE) ? false : true);
                WordChange("H_GENDER_FLAG", "", ref result, _title.KnowWhoSearchTitle.GenderSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE) ? false : true);
                // Group rows: all ten are hidden when groups are not displayed. Otherwise as many
                // rows are shown as there are checked groups, and at least the first one.
                if (_title.KnowWhoSearchTitle.GroupSetting.DispState.Equals(KnowWhoDispSetting.DISP_STATE_FALSE))
                {
                    WordChange("H_GROUP_FLAG_01", "", ref result, false);
                    WordChange("H_GROUP_FLAG_02", "", ref result, false);
                    WordChange("H_GROUP_FLAG_03", "", ref result, false);
                    WordChange("H_GROUP_FLAG_04", "", ref result, false);
                    WordChange("H_GROUP_FLAG_05", "", ref result, false);
                    WordChange("H_GROUP_FLAG_06", "", ref result, false);
                    WordChange("H_GROUP_FLAG_07", "", ref result, false);
                    WordChange("H_GROUP_FLAG_08", "", ref result, false);
                    WordChange("H_GROUP_FLAG_09", "", ref result, false);
                    WordChange("H_GROUP_FLAG_10", "", ref result, false);
                }
                else
                {
                    // The entries of CheckedGroup in the search info held by _search are blanked
                    // in place and keep their count. The value loop further down therefore
                    // converts empty strings for those positions, and only the first row is
                    // visible.
                    if (_search.KnowWhoSearchData.IsGroupAllChecked)
                    {
                        // 全件選択時は入力済みの選択しているGroupの情報はクリアして1行目に「All」を表示させる
                        WordChange("H_GROUP_FLAG_01", "", ref result);
                        WordChange("H_GROUP_FLAG_02", "", ref result, false);
                        WordChange("H_GROUP_FLAG_03", "", ref result, false);
                        WordChange("H_GROUP_FLAG_04", "", ref result, false);
                        WordChange("H_GROUP_FLAG_05", "", ref result, false);
                        WordChange("H_GROUP_FLAG_06", "", ref result, false);
                        WordChange("H_GROUP_FLAG_07", "", ref result, false);
                        WordChange("H_GROUP_FLAG_08", "", ref result, false);
                        WordChange("H_GROUP_FLAG_09", "", ref result, false);
                        WordChange("H_GROUP_FLAG_10", "", ref result, false);

                        // 全件選択時は入力済みの選択しているGroupの情報はクリアする
                        for (int ig = 0; ig < _search.KnowWhoSearchData.CheckedGroup.Count; ig++)
                        {
                            _search.KnowWhoSearchData.CheckedGroup[ig] = "";
                        }
                    }
                    else if (_search.KnowWhoSearchData.CheckedGroup.Count <= 0)
                    {
                        // Group選択すらしてない場合は行数が0だと文字列の取込失敗になるので不可視の行を追加しておく ※その場合はAllの文字列追加
                        WordChange("H_GROUP_FLAG_01", "", ref result);
                        WordChange("H_GROUP_FLAG_02", "", ref result, false);
                        WordChange("H_GROUP_FLAG_03", "", ref result, false);
                        WordChange("H_GROUP_FLAG_04", "", ref result, false);
                        WordChange("H_GROUP_FLAG_05", "", ref result, false);
                        WordChange("H_GROUP_FLAG_06", "", ref result, false);
                        WordChange("H_GROUP_FLAG_07", "", ref result, false);
                        WordChange("H_GROUP_FLAG_08", "", ref result, false);
                        WordChange("H_GROUP_FLAG_09", "", ref result, false);
                        WordChange("H_GROUP_FLAG_10", "", ref result, false);
                    }
                    else
                    {
                        // 選択してる分のタグをONにして、選択してない分はOFFにする
                        for (int ig = 1; ig <= 10; ig++)
                        {
                            // For three checked groups, rows 01 to 03 stay visible and 04 to 10
                            // are hidden. With more than ten checked groups only the ten template
                            // rows exist. ToString("D2") gives the two-digit suffix, so 1 becomes
                            // 01 and 10 stays 10.
                            if (ig <= _search.KnowWhoSearchData.CheckedGroup.Count)
                            {
                                WordChange("H_GROUP_FLAG_" + ig.ToString("D2"), "", ref result);
                            }
                            else
                            {
                                WordChange("H_GROUP_FLAG_" + ig.ToString("D2"), "", ref result, false);
                            }
                        }
                    }
                }

                if (_search.KnowWhoSearchData != null)
                {
                    // 値を上書きするもの
                    if (_search.KnowWhoSearchData.SendFace1 != null)
                    {
                        // Slot 1 shows the first face that was sent, falling back to the second.
                        // Slot 2 shows the second face only when both were sent, so a single face
                        // is never shown twice. Replacing _mainFolderPath with .\ makes the link
                        // relative to the report folder.
                        WordChange("H_TARGETFACEIMAGE_01", _search.Face1Path.Replace(_mainFolderPath, @".\"), ref result);
                    }
                    else if (_search.KnowWhoSearchData.SendFace2 != null)
                    {
                        WordChange("H_TARGETFACEIMAGE_01", _search.Face2Path.Replace(_mainFolderPath, @".\"), ref result);
                    }
                    else
                    {
                        // With replace null and fReplaceHyphen set, WordChange swaps the whole img
                        // tag for a hyphen, so the empty slot reads - instead of a broken image.
                        WordChange("H_TARGETFACEIMAGE_01", null, ref result, true, true);
                    }
                    if (_search.KnowWhoSearchData.SendFace2 != null)
                    {
                        if (_search.KnowWhoSearchData.SendFace1 != null)
                        {
                            WordChange("H_TARGETFACEIMAGE_02", _search.Face2Path.Replace(_mainFolderPath, @".\"), ref result);
                        }
                        else
                        {
                            // A null replacement without the hyphen option removes slot 2's img
                            // tag entirely.
                            WordChange("H_TARGETFACEIMAGE_02", null, ref result);
                        }
                    }
                    else
                    {
                        WordChange("H_TARGETFACEIMAGE_02", null, ref result);
                    }
                    // Values are HTML-encoded, and empty ones become a hyphen first. A name such
                    // as A&B is written as A&amp;B, and a missing middle name shows -.
                    WordChange("H_FACESERVER", System.Net.WebUtility.HtmlEncode(GetHyphenIfEmpty(((Entity)_search.Server).Name)), ref result);
                    WordChange("H_KNOWWHOSERVER", System.Net.WebUtility.HtmlEncode(GetHyphenIfEmpty(_search.Server.KnowWhoServerName)), ref result);
                    WordChange("H_FIRSTNAME", System.Net.WebUtility.HtmlEncode(GetHyphenIfEmpty(_search.KnowWhoSearchData.Name1)), ref result);
                    WordChange("H_MIDDLENAME", System.Net.WebUtility.HtmlEncode(GetHyphenIfEmpty(_search.KnowWhoSearchData.Name2)), ref result);
                    WordChange("H_LASTNAME", System.Net.WebUtility.HtmlEncode(GetHyphenIfEmpty(_search.KnowWhoSearchData.Name3)), ref result);
                    WordChange("H_GENDER", System.Net.WebUtility.HtmlEncode(GetHyphenIfEmpty(_search.KnowWhoSearchData.SelectedGender.DispText)), ref result);

                    // Checked group values go through DispValueConverter with the group display
                    // values from the search settings, as the result rows do. Positions past the
                    // checked count get a hyphen, and those rows are already hidden above.
                    DispValueConverter dvc = new DispValueConverter();
                    KnowWhoSearchSetting s = _title.KnowWhoSearchTitle;
                    for (int ig = 0; ig < 10; ig++)
                    {
                        if (ig < _search.KnowWhoSearchData.CheckedGroup.Count)
                        {
                            WordChange("H_GROUP_" + (ig + 1).ToString("D2"), System.Net.WebUtility.HtmlEncode((string)dvc.Convert(new object[] { _search.KnowWhoSearchData.CheckedGroup[ig], s.GroupDispValues }, null, null, null)), ref result);
                        }
                        else
                        {
                            WordChange("H_GROUP_" + (ig + 1).ToString("D2"), "-", ref result);
                        }
                    }
                    WordChange("H_IDNO", System.Net.WebUtility.HtmlEncode(GetHyphenIfEmpty(_search.KnowWhoSearchData.ID)), ref result);
                }
                else
                {
                    // Without search data every value shows a hyphen. The face server name is
                    // still read from the server and encoded, but without the hyphen fallback.
                    WordChange("H_TARGETFACEIMAGE_01", null, ref result, true, true);
                    WordChange("H_TARGETFACEIMAGE_02", null, ref result);
                    WordChange("H_FACESERVER", System.Net.WebUtility.HtmlEncode(((Entity)_search.Server).Name), ref result);
                    WordChange("H_KNOWWHOSERVER", "-", ref result);
                    WordChange("H_FIRSTNAME", "-", ref result);
                    WordChange("H_MIDDLENAME", "-", ref result);
                    WordChange("H_LASTNAME", "-", ref result);
                    WordChange("H_GENDER", "-", ref result);
                    WordChange("H_GROUP_01", "-", ref result);
                    WordChange("H_GROUP_02", "-", ref result);
                    WordChange("H_GROUP_03", "-", ref result);
                    WordChange("H_GROUP_04", "-", ref result);
                    WordChange("H_GROUP_05", "-", ref result);
                    WordChange("H_GROUP_06", "-", ref result);
                    WordChange("H_GROUP_07", "-", ref result);
                    WordChange("H_GROUP_08", "-", ref result);
                    WordChange("H_GROUP_09", "-", ref result);
                    WordChange("H_GROUP_10", "-", ref result);
                    WordChange("H_IDNO", "-", ref result);
                }
            }
            return result;
        }

        /// <summary>
        /// strsrcが空白だったらhypenに置き換えて返却する
        /// </summary>
        private string GetHyphenIfEmpty(string strsrc)
        {
            // Only null and the empty string become a hyphen; a value made of spaces is kept.
            // Nothing inside the try can throw, so the result is either strsrc or "-".
            string retString = strsrc;
            try
            {
                retString = string.IsNullOrEmpty(strsrc) ? "-" : strsrc;
            }
            catch
            {
            }
            return retString;
        }

        /// <summary>
        /// 結果欄のラインを作成
        /// </summary>
        /// <param name="data">データ</param>
        /// <param name="line">出力対称行</param>
        /// <param name="even">出力行</param>
        /// <param name="count">行数</param>
        /// <returns>出力文</returns>
        private string CreateResult(KnowWhoData data, string line, bool even, int count)
        {
            // Fills one half of a two-result table row. even selects the placeholders ending in 2
            // (right half) over those ending in 1 (left half). WriteLine passes a fresh template
            // copy for the left half and the half-filled row for the right. With null data, the
            // right half's image and information table are removed instead. count numbers the
            // saved image file.
            string result = line;
            string fileName = null;
            string searchImageKeyword = "H_RESULT_SEARCHFACEIMAGE";
            string similarityKeyword = "H_RESULT_SIMILARITY";
            string nameKeyword = "H_RESULT_NAME";
            string genderKeyword = "H_RESULT_GENDER";
            string groupKeyword = "H_RESULT_GROUP";
            string idKeyword = "H_RESULT_IDNO";
            if (even == true)
            {
                searchImageKeyword = searchImageKeyword + "2";
                similarityKeyword = similarityKeyword + "2";
                nameKeyword = nameKeyword + "2";
                genderKeyword = genderKeyword + "2";
                groupKeyword = groupKeyword + "2";
                idKeyword = idKeyword + "2";
            }
            else
            {
                searchImageKeyword = searchImageKeyword + "1";
                similarityKeyword = similarityKeyword + "1";
                nameKeyword = nameKeyword + "1";
                genderKeyword = genderKeyword + "1";
                groupKeyword = groupKeyword + "1";
                idKeyword = idKeyword + "1";
            }
            // The image file is named after the item's position, zero-padded to three digits:
            // count 7 gives ResultFaceImage007.jpg, and count 1234 gives ResultFaceImage1234.jpg
            // because PadLeft never shortens. A non-null return from SaveOriginalSizeImage is
            // treated as failure, and the packaged failure image is linked instead. SaveBitmap
            // records that image itself, so only successful saves are added here.
            if (data != null)
            {
                // 画像
                fileName = _outputImageFolderPath + @"\ResultFaceImage" + count.ToString().PadLeft(3, '0') + ".jpg";
                // ファイルを保存
                if (data.SaveOriginalSizeImage(fileName) != null)
                {
                    // 画像取得失敗時は失敗用画像に置き換え
                    fileName = SaveBitmap(_bitmapFailse, _bitmapFailseFileName);
                }
                else
                {
                    // 一時画像比較用
                    _getImagePathList.Add(fileName);
                }
                // Replacing _mainFolderPath with .\ makes an absolute result path relative to the
                // report folder. The failure image link from SaveBitmap is already relative and
                // passes through unchanged.
                WordChange(searchImageKeyword, fileName.Replace(_mainFolderPath, @".\"), ref result);
                
                // 類似度
                WordChange(similarityKeyword, System.Net.WebUtility.HtmlEncode(data.Similarity), ref result);
                // 名前
                NameTextConverter ntc = new NameTextConverter();
                // The three name parts and the four display states go to NameTextConverter
                // together. Its string is then encoded like every other value.
                string name = (string)ntc.Convert(
                                    new object[] { data.Name1, 
                                                   data.Name2,
                                                   data.Name3,
                                                   _title.KnowWhoMainTitle.NameSetting.DispState,
                                                   _title.KnowWhoSearchTitle.Name1Setting.DispState,
                                                   _title.KnowWhoSearchTitle.Name2Setting.DispState,
                                                   _title.KnowWhoSearchTitle.Name3Setting.DispState }, null, null, null);
                WordChange(nameKeyword, System.Net.WebUtility.HtmlEncode(name), ref result);
                // 性別
                DispValueConverter dvc = new DispValueConverter();
                // Gender and group go through DispValueConverter with the display value lists of
                // the search settings, the same conversion WriteLine uses for the checked groups.
                WordChange(genderKeyword, System.Net.WebUtility.HtmlEncode((string)dvc.Convert(
                                                      new object[] { data.Gender, 
                                                                     _title.KnowWhoSearchTitle.GenderDispValues }, null, null, null)), ref result);
                // グループ
                WordChange(groupKeyword, System.Net.WebUtility.HtmlEncode((string)dvc.Convert(
                                                     new object[] { data.Group, 
                                                                    _title.KnowWhoSearchTitle.GroupDispValues }, null, null, null)), ref result);
                // ID番号
                WordChange(idKeyword, System.Net.WebUtility.HtmlEncode(data.ID), ref result);
            }
            else
            {
                // The order matters: DeleteNextTable needs the image placeholder still in the text
                // to find the table after it, and only then is the img tag removed. With the
                // built-in templates this leaves the right half's two cells empty.
                DeleteNextTable(searchImageKeyword, ref result);
                WordChange(searchImageKeyword, null, ref result);
            }
            return result;
        }

        /// <summary>
        /// 夏時間時刻表示
        /// </summary>
        /// <param name="dateTime">日時</param>
        /// <returns>夏時間対応日時</returns>
        private string SummerTimeString(string dateTime)
        {
            // Puts an asterisk after the first space-separated part and joins the rest with single
            // spaces: "d t" becomes "d *t", and "d t z" becomes "d *t z". A value without spaces
            // just gets " *" added at its end.
            string[] timestr = dateTime.Split(new char[] { ' ' });
            string returnValue = "";
            for (int i = 0; i < timestr.Length; i++)
            {
                returnValue = returnValue + timestr[i];
                if (i == 0)
                {
                    returnValue = returnValue + " *";
                }
                else if (i != (timestr.Length - 1))
                {
                    returnValue = returnValue + " ";
                }
            }
            return returnValue;
        }

        /// <summary>
        /// 何も表示しない設定の場合は出力対象を描画しない
        /// </summary>
        /// <param name="searchKey">検索対象</param>
        /// <param name="orgText">置換対象</param>
        /// <returns>置換後</returns>
        private bool DeleteNextTable(string searchKey, ref string orgText)
        {
            // Removes the first table block after the first occurrence of searchKey, from the
            // opening <table through the first </table>, and leaves the key itself in place.
            // Because it stops at the first end tag, the block must not contain a nested table,
            // and a table must follow the key. When searchKey is absent nothing changes. The
            // return value is always true.
            bool result = true;
            if (orgText.Contains(searchKey) == true)
            {
                int begin = orgText.IndexOf(searchKey);
                begin = begin + searchKey.Length;
                string searchBegin = "<table";
                int beginIndex = orgText.IndexOf(searchBegin, begin);
                string seachEnd = @"</table>";
                int endIndex = orgText.IndexOf(seachEnd, beginIndex + searchBegin.Length);
                endIndex = endIndex + seachEnd.Length;
                orgText = orgText.Remove(beginIndex, endIndex - beginIndex);
            }
            return result;
        }

        /// <summary>
        /// ライン上の指定した文字を置換して、即時反映
        /// </summary>
        /// <param name="original">置換対象</param>
        /// <param name="replace">置き換える文字列</param>
        /// <param name="line">出力対称行</param>
        /// <param name="vis">visible指定(Display)より文字列を置換するか？その際置き換え指定した文字をnull可</param>
        /// <param name="fReplaceHyphen">置き換え文字列がnullだった場合、"-"に置き換えるか?(true:置き換える)</param>
        /// <returns>置換有無</returns>
        private bool WordChange(string original, string replace, ref string line, bool vis = true, bool fReplaceHyphen = false)
        {
            // Applies one placeholder in one of three ways. A name containing FLAG is an attribute
            // written NAME="TRUE". The method removes it when exactly that text is found and vis
            // is true; otherwise it writes style="display:none" and returns false. Any other name
            // is replaced by replace when that is not null. With replace null, the img tag whose
            // src holds the name is removed or turned into a hyphen, and bare text is deleted. A
            // missing placeholder leaves line unchanged and returns true.
            bool result = true;
            if (line.Contains(original) == true)
            {
                if (original.Contains("FLAG"))
                {
                    int originalIndex = line.IndexOf(original);
                    // The attribute is cut from its first occurrence through the closing quote of
                    // its value. The search for that quote starts two characters past the name,
                    // skipping =", so H_GENDER_FLAG="TRUE" is taken whole. A custom template that
                    // writes FALSE or any other value is hidden whatever vis says.
                    string allTrueString = original + "=\"TRUE\"";
                    // 文字原文取得
                    string getString = line.Substring(originalIndex, line.IndexOf('\"', originalIndex + original.Length + 2) - originalIndex + 1);
                    if ((getString != allTrueString) || (vis == false))
                    {
                        // 文字を削除する
                        line = line.Replace(getString, "style=\"display:none\"");
                        result = false;
                    }
                    else
                    {
                        // Replace changes every occurrence, so the same flag on both halves of the
                        // row template is resolved by one call.
                        line = line.Replace(getString, "");
                    }
                }
                else if (replace != null)
                {
                    line = line.Replace(original, replace);
                }
                else
                {
                    // This branch matches only an upper-case IMG followed by one space and src. It
                    // deletes from the last < before the placeholder to the first > after it, and
                    // never writes a hyphen. The rebuilt text keeps only cell[0] and cell[1], so
                    // the placeholder must occur once in line.
                    if (line.Contains("IMG src=\"" + original))
                    {
                        string[] cell = line.Split(new string[] { original }, StringSplitOptions.None);

                        int delStartIndex = cell[0].LastIndexOf('<');
                        int delEndIndex = cell[1].IndexOf('>');

                        line = cell[0].Remove(delStartIndex) + cell[1].Remove(0, delEndIndex + 1);
                    }
                    else if (line.Contains("src=\"" + original))
                    {
                        // The built-in templates land here because they write img in lower case.
                        // The tag name is read from the < to the next space. Only when it is img,
                        // in any letter case, is the tag replaced by a hyphen or by nothing, as
                        // fReplaceHyphen says. A src placeholder inside another tag is left as it
                        // was.
                        string[] cell = line.Split(new string[] { original }, StringSplitOptions.None);

                        int delStartIndex = cell[0].LastIndexOf('<');
                        int delEndIndex = cell[1].IndexOf('>');
                        int imgIndex = cell[0].IndexOf(' ', delStartIndex + 1);

                        string tagName = cell[0].Substring(delStartIndex + 1, imgIndex - (delStartIndex + 1));
                        if (tagName.ToUpperInvariant() == "IMG")
                        {
                            string replaceImg = fReplaceHyphen ? @"-" : "";
                            line = cell[0].Remove(delStartIndex) + replaceImg + cell[1].Remove(0, delEndIndex + 1);
                        }
                    }
                    else
                    {
                        // A placeholder that is neither a flag nor an image source is simply
                        // deleted when no replacement is given.
                        line = line.Replace(original, "");
                    }
                }
            }
            return result;
        }

        // 出力完了通知用デリゲート
        private delegate void DelegateEndOutputEvent();

        // ◆プログレスバーの更新用デリゲート
        private delegate void UpdateProgressBarDelegate(
            System.Double val);

        /// <summary>
        /// Runs on the UI thread through the dispatcher with the fraction computed in WriteLine.
        /// </summary>
        private void UpdateProgressBar(double val)
        {
            progressBar.Value = val;
        }

        private Bitmap ConvertBitmapImageToBitmap(BitmapImage bitmapImage)
        {
            // Converts a WPF image to a System.Drawing bitmap by encoding it as BMP in memory. A
            // frozen image can be read from any thread, so it is frozen when possible. A null
            // input gives null.
            Bitmap bitmap = null;

            if (bitmapImage != null)
            {
                // Warning防止処理
                if (bitmapImage.CanFreeze)
                {
                    Projectlog.CommonUtil.Log("KnowWho", Projectlog.CommonUtil.Level.Debug, "ConvertBitmapImageToBitmap() Frozen");
                    bitmapImage.Freeze();
                }

                MemoryStream memoryStream = null;

                // The WPF image is encoded to BMP in memory, and the GDI+ Bitmap is built from
                // that stream and copied, so the stream can be closed right after.
                BmpBitmapEncoder bmpEncoder = new BmpBitmapEncoder();
                bmpEncoder.Frames.Add(BitmapFrame.Create(bitmapImage));
                memoryStream = new MemoryStream();
                bmpEncoder.Save(memoryStream);
                using (System.Drawing.Bitmap streamBitmap = new System.Drawing.Bitmap(memoryStream))
                {
                    bitmap = new System.Drawing.Bitmap(streamBitmap);
                }
                memoryStream.Close();
                if (memoryStream != null)
                {
                    memoryStream.Close();
                    memoryStream.Dispose();
                    memoryStream = null;
                }
            }
            return bitmap;
        }

        // ファイルパスよりファイル名のみをStringで取得
        private string GetFileName(string filePath)
        {
            // Returns the text after the last '/', for example picLarge.png for the packaged URI.
            // A path without '/' comes back whole.
            string[] filename = filePath.Split('/');
            return filename[filename.Length - 1];
        }

        // htmlのフォーマットが正しいかチェック
        private bool HTMLFormatCheck(string checktxt)
        {

            // Accepts a template only when every placeholder that the filling code looks for is
            // present. The search-section names are required too whenever WithSearchCondition is
            // true, which is always. Each check is a plain substring test, so a short name such as
            // GENDER_TITLE is also satisfied by RESULT_GENDER_TITLE.
            bool result = false;
            result = checktxt.Contains("KNOWWHO_REPORT_TITLE");
            result = result && checktxt.Contains("KNOWWHO_IMAGE_TITLE");
            result = result && checktxt.Contains("KNOWWHO_INFO_TITLE");
            result = result && checktxt.Contains("OUTPUTDATE_TITLE");
            result = result && checktxt.Contains("RESULT_SIMILARITY_TITLE");
            result = result && checktxt.Contains("RESULT_NAME_TITLE");
            result = result && checktxt.Contains("RESULT_GENDER_TITLE");
            result = result && checktxt.Contains("RESULT_GROUP_TITLE");
            result = result && checktxt.Contains("RESULT_IDNO_TITLE");
            result = result && checktxt.Contains("H_OUTPUTDATE");
            result = result && checktxt.Contains("H_RESULT_SEARCHFACEIMAGE1");
            result = result && checktxt.Contains("H_RESULT_SIMILARITY1");
            result = result && checktxt.Contains("H_RESULT_NAME1");
            result = result && checktxt.Contains("H_RESULT_GENDER1");
            result = result && checktxt.Contains("H_RESULT_GROUP1");
            result = result && checktxt.Contains("H_RESULT_IDNO1");
            result = result && checktxt.Contains("H_RESULT_SEARCHFACEIMAGE2");
            result = result && checktxt.Contains("H_RESULT_SIMILARITY2");
            result = result && checktxt.Contains("H_RESULT_NAME2");
            result = result && checktxt.Contains("H_RESULT_GENDER2");
            result = result && checktxt.Contains("H_RESULT_GROUP2");
            result = result && checktxt.Contains("H_RESULT_IDNO2");
            result = result && checktxt.Contains("H_RESULT_SIMILARITY_FLAG");
            result = result && checktxt.Contains("H_RESULT_NAME_FLAG");
            result = result && checktxt.Contains("H_RESULT_GENDER_FLAG");
            result = result && checktxt.Contains("H_RESULT_GROUP_FLAG");
            result = result && checktxt.Contains("H_RESULT_IDNO_FLAG");
            if (WithSearchCondition())
            {
                result = result && checktxt.Contains("KNOWWHO_SEARCH_TITLE");
                result = result && checktxt.Contains("FACESERVER_TITLE");
                result = result && checktxt.Contains("TARGETFACEIMAGE_TITLE");
                result = result && checktxt.Contains("KNOWWHOSERVER_TITLE");
                result = result && checktxt.Contains("FIRSTNAME_TITLE");
                result = result && checktxt.Contains("MIDDLENAME_TITLE");
                result = result && checktxt.Contains("LASTNAME_TITLE");
                result = result && checktxt.Contains("GENDER_TITLE");
                result = result && checktxt.Contains("GROUP_TITLE");
                result = result && checktxt.Contains("IDNO_TITLE");
                result = result && checktxt.Contains("H_TARGETFACEIMAGE_01");
                result = result && checktxt.Contains("H_TARGETFACEIMAGE_02");
                result = result && checktxt.Contains("H_FACESERVER");
                result = result && checktxt.Contains("H_KNOWWHOSERVER");
                result = result && checktxt.Contains("H_FIRSTNAME");
                result = result && checktxt.Contains("H_MIDDLENAME");
                result = result && checktxt.Contains("H_LASTNAME");
                result = result && checktxt.Contains("H_GENDER");
                result = result && checktxt.Contains("H_GROUP_01");
                result = result && checktxt.Contains("H_GROUP_02");
                result = result && checktxt.Contains("H_GROUP_03");
                result = result && checktxt.Contains("H_GROUP_04");
                result = result && checktxt.Contains("H_GROUP_05");
                result = result && checktxt.Contains("H_GROUP_06");
                result = result && checktxt.Contains("H_GROUP_07");
                result = result && checktxt.Contains("H_GROUP_08");
                result = result && checktxt.Contains("H_GROUP_09");
                result = result && checktxt.Contains("H_GROUP_10");
                result = result && checktxt.Contains("H_IDNO");
                result = result && checktxt.Contains("H_TARGETFACEIMAGE_FLAG_01");
                result = result && checktxt.Contains("H_TARGETFACEIMAGE_FLAG_02");
                result = result && checktxt.Contains("H_KNOWWHOSERVER_FLAG");
                result = result && checktxt.Contains("H_FIRSTNAME_FLAG");
                result = result && checktxt.Contains("H_MIDDLENAME_FLAG");
                result = result && checktxt.Contains("H_LASTNAME_FLAG");
                result = result && checktxt.Contains("H_GENDER_FLAG");
                result = result && checktxt.Contains("H_GROUP_FLAG_01");
                result = result && checktxt.Contains("H_GROUP_FLAG_02");
                result = result && checktxt.Contains("H_GROUP_FLAG_03");
                result = result && checktxt.Contains("H_GROUP_FLAG_04");
                result = result && checktxt.Contains("H_GROUP_FLAG_05");
                result = result && checktxt.Contains("H_GROUP_FLAG_06");
                result = result && checktxt.Contains("H_GROUP_FLAG_07");
                result = result && checktxt.Contains("H_GROUP_FLAG_08");
                result = result && checktxt.Contains("H_GROUP_FLAG_09");
                result = result && checktxt.Contains("H_GROUP_FLAG_10");
                result = result && checktxt.Contains("H_IDNO_FLAG");
            }
            return result;
        }

        /// <summary>
        /// HTML出力用関数
        /// </summary>
        /// <param name="dtNow">出力時間をスレッド毎にもたせるためのもの</param>
        private void WriteHTML(object dtNow)
        {
            // Body of the worker thread. It picks the template, checks it, saves the search faces,
            // builds the text through WriteLine and writes it as UTF-8. Failures are recorded in
            // _outputFailureFlag and _errorMessage instead of being thrown. In every case, early
            // returns included, the finally block closes the streams and hands control to
            // CallbackMethod on the UI thread.
            Projectlog.CommonUtil.Log("KnowWho",
                                      Projectlog.CommonUtil.Level.Debug, "HTML出力開始");
            try
            {
                // スレッドカルチャ情報を設定する。
                if (this._curCulture != System.Threading.Thread.CurrentThread.CurrentCulture)
                {
                    // The UI thread's cultures are applied here, so resource strings and formatted
                    // dates in the report match the dialog's language.
                    System.Threading.Thread.CurrentThread.CurrentCulture = this._curCulture;
                    System.Threading.Thread.CurrentThread.CurrentUICulture = this._curUICulture;
                }

                DateTime dt = (DateTime)dtNow;
                string org;
                // Since WithSearchCondition always returns true, the template is
                // PeopleSearchResultsWithCondition.html in the html folder under the application's
                // startup path when that file exists, and HTML_DEFAULT_SETTING otherwise. The file
                // is read whole into memory.
                if (WithSearchCondition())
                {
                    _defaultHTMLFilePath = Forms.Application.StartupPath + @"\html\PeopleSearchResultsWithCondition.html";
                    // htmlファイルが存在しない場合はデフォルトのhtmlファイルを使用
                    if (File.Exists(_defaultHTMLFilePath) == false)
                    {
                        org = HTML_DEFAULT_SETTING;
                    }
                    else
                    {
                        // ファイル取り込み
                        _readHTMLFile = new StreamReader(_defaultHTMLFilePath);
                        org = _readHTMLFile.ReadToEnd();
                    }
                }
                else
                {
                    _defaultHTMLFilePath = Forms.Application.StartupPath + @"\html\PeopleSearchResults.html";
                    // htmlファイルが存在しない場合はデフォルトのhtmlファイルを使用
                    if (File.Exists(_defaultHTMLFilePath) == false)
                    {
                        org = HTML_DEFAULT;
                    }
                    else
                    {
                        // ファイル取り込み
                        _readHTMLFile = new StreamReader(_defaultHTMLFilePath);
                        org = _readHTMLFile.ReadToEnd();
                    }
                }
                // The reader is closed right after reading, so the template file is not held open
                // during the long part of the export. The finally block repeats this for exits
                // taken before this point.
                if (_readHTMLFile != null)
                {
                    _readHTMLFile.Close();
                    _readHTMLFile.Dispose();
                    _readHTMLFile = null;
                }

                // Returning here still runs the finally block, so CallbackMethod shows the error
                // question, and Yes then shows the format error text.
                if (HTMLFormatCheck(org) == false)
                {
                    _outputFailureFlag = true;
                    _errorMessage = Properties.Resources.STR_HTMLFILE_FORMAT_ERROR;
                    return;
                }

                if (WithSearchCondition())
                {
                    // The search faces are written as JPEG to the paths fixed in OutputThread
                    // before WriteLine links them. The test looks at SendFace1 and SendFace2 while
                    // the image comes from Face1 and Face2, matching the test WriteLine uses when
                    // it chooses the links.
                    if (_search.KnowWhoSearchData.SendFace1 != null)
                    {
                        Bitmap tmpimage1 = new Bitmap(ConvertBitmapImageToBitmap(_search.KnowWhoSearchData.Face1));
                        tmpimage1.Save(_search.Face1Path, System.Drawing.Imaging.ImageFormat.Jpeg);

                        // 一時画像比較用
                        _getImagePathList.Add(_search.Face1Path);
                    }
                    if (_search.KnowWhoSearchData.SendFace2 != null)
                    {
                        Bitmap tmpimage2 = new Bitmap(ConvertBitmapImageToBitmap(_search.KnowWhoSearchData.Face2));
                        tmpimage2.Save(_search.Face2Path, System.Drawing.Imaging.ImageFormat.Jpeg);

                        // 一時画像比較用
                        _getImagePathList.Add(_search.Face2Path);
                    }
                }

                // HTML出力
                string line1 = WriteLine(org);
                // Null means cancellation or an icon that could not be saved. Nothing is written,
                // and the flags set by WriteLine decide what CallbackMethod shows.
                if (line1 == null)
                {
                    return;
                }
                // An existing report of the same name is overwritten, which the user already
                // confirmed in _sfd_FileOk.
                _writeHTMLFile = new StreamWriter(_outputFilePath, false, Encoding.GetEncoding("UTF-8"));
                _writeHTMLFile.WriteLine(line1);
                _writeHTMLFile.Close();
                _writeHTMLFile.Dispose();
                _writeHTMLFile = null;

                Projectlog.CommonUtil.Log("KnowWho",
                                          Projectlog.CommonUtil.Level.Debug, "HTML出力終了");
            }
            catch (UnauthorizedAccessException ex)
            {
                // Access, security and missing-folder failures, whether while reading or writing,
                // all show the file write error. Anything else falls to the last handler with a
                // KNOWWHO002 code.
                Projectlog.CommonUtil.Log("KnowWho",
                                          Projectlog.CommonUtil.Level.Debug, "KnowWhoException() : Message = " + ex.Message + ", StackTrace = " + ex.StackTrace);
                _errorMessage = Properties.Resources.STR_FILE_WRITE_ERROR;
                _outputFailureFlag = true;
            }
            catch (System.Security.SecurityException ex)
            {
                Projectlog.CommonUtil.Log("KnowWho",
                                          Projectlog.CommonUtil.Level.Debug, "KnowWhoException() : Message = " + ex.Message + ", StackTrace = " + ex.StackTrace);
                _errorMessage = Properties.Resources.STR_FILE_WRITE_ERROR;
                _outputFailureFlag = true;
            }
            catch (DirectoryNotFoundException ex)
            {
                Projectlog.CommonUtil.Log("KnowWho",
                                          Projectlog.CommonUtil.Level.Debug, "KnowWhoException() : Message = " + ex.Message + ", StackTrace = " + ex.StackTrace);
                _errorMessage = Properties.Resources.STR_FILE_WRITE_ERROR;
                _outputFailureFlag = true;
            }
            catch (Exception ex)
            {
                Projectlog.CommonUtil.Log("KnowWho",
                                          Projectlog.CommonUtil.Level.Debug, "KnowWhoException() : Message = " + ex.Message + ", StackTrace = " + ex.StackTrace);
                // For example, an IndexOutOfRangeException from a template without loop markers is
                // not in GetErrorCode's list and gives (KNOWWHO00200018).
                string exception = GetErrorCode(ex.GetType().ToString());
                _errorMessage = Properties.Resources.STR_OTHER_ERROR + "(KNOWWHO002" + exception + ")";
                _outputFailureFlag = true;
            }
            finally
            {
                if (_writeHTMLFile != null)
                {
                    _writeHTMLFile.Close();
                    _writeHTMLFile.Dispose();
                    _writeHTMLFile = null;
                }
                if (_readHTMLFile != null)
                {
                    _readHTMLFile.Close();
                    _readHTMLFile.Dispose();
                    _readHTMLFile = null;
                }

                // リソースの開放
                GC.Collect();

                // Invoke blocks this thread until CallbackMethod has finished on the UI thread. It
                // runs after the streams are closed, so FileCloseAndDelete can delete the report
                // file.
                this.Dispatcher.Invoke(new DelegateEndOutputEvent(endOutputEvent));
            }
        }

        /// <summary>
        /// 出力作業完了
        /// </summary>
        private void CallbackMethod()
        {
            // Runs on the UI thread after the worker ends or, for early failures, directly from
            // OutputThread. Failure and cancellation both remove partial output first. A failure
            // then asks through Yes and No with the alert icon, cancellation closes the window,
            // and success asks through the same buttons whether to open the report.
            _outputFlag = false;
            if (_outputFailureFlag || _outputCancelFlag)
            {
                FileCloseAndDelete();
                if (_outputCancelFlag == false)
                {
                    // 出力できなかった際の処理
                    AddMessage(Properties.Resources.STR_OUTPUT_ERROR_TITLE, BTN_SET_SELECT, _outputFailureFlag);
                    if (_outputThread == null)
                    {
                        // Reached only when no worker has been started on this instance, so the
                        // window has not been shown yet and opens modally to carry the error.
                        ShowDialog();
                    }
                }
                else
                {
                    // Cancel時の処理
                    Close();
                }
            }
            else
            {
                // Success: Yes later opens the report and No closes the dialog.
                AddMessage(Properties.Resources.STR_HTML_RESULT_TITLE, BTN_SET_SELECT, _outputFailureFlag);
            }
        }

        /// <summary>
        /// 作成物の削除
        /// </summary>
        private void FileCloseAndDelete()
        {
            // Closes any open stream, then removes what this run created without touching other
            // content the user keeps in the folders, on the three levels decided below. Nothing is
            // deleted when the report folder does not exist.
            if (_writeHTMLFile != null)
            {
                _writeHTMLFile.Close();
                _writeHTMLFile.Dispose();
                _writeHTMLFile = null;
            }
            if (_readHTMLFile != null)
            {
                _readHTMLFile.Close();
                _readHTMLFile.Dispose();
                _readHTMLFile = null;
            }

            // result ends as 1, 2 or 3, never 0. 1: the Image folder holds a subfolder or a file
            // not in _getImagePathList, so only the listed files and the report are deleted. 2:
            // the report folder holds anything besides the report and the Image folder, so the
            // report and the whole Image folder go. 3: it holds only those two, so the whole
            // report folder goes.
            int result = 0;
            if (Directory.Exists(_mainFolderPath))
            {
                if (Directory.Exists(_outputImageFolderPath))
                {
                    if (Directory.GetDirectories(_outputImageFolderPath).Length > 0)
                    {
                        // 出力フォルダにフォルダあり、消せない
                        result = 1;
                    }
                    else
                    {
                        foreach (string files in Directory.GetFiles(_outputImageFolderPath))
                        {
                            // Paths are matched as exact strings. GetFiles returns paths built on
                            // _outputImageFolderPath, the same prefix used when the list entries
                            // were added, so files from this run compare equal.
                            if (_getImagePathList.Contains(files) == false)
                            {
                                // 出力データ以外のファイルあり、消せない
                                result = 1;
                                break;
                            }
                        }
                    }
                }
                if (result == 0)
                {
                    foreach (string dir in Directory.GetDirectories(_mainFolderPath))
                    {
                        // GetDirectories returns paths built on _mainFolderPath, and the Image
                        // folder path was derived from the same output path, so the Image folder
                        // itself compares equal and is not counted as foreign.
                        if (dir.Equals(_outputImageFolderPath) == false)
                        {
                            // 出力画像フォルダ以外のフォルダあり、出力画像フォルダ以外の中身保持
                            result = 2;
                            break;
                        }
                    }
                    // Any file other than the report, including an older report of a different
                    // name, keeps the report folder alive.
                    foreach (string files in Directory.GetFiles(_mainFolderPath))
                    {
                        if (files.Equals(_outputFilePath) == false)
                        {
                            // 出力ファイル以外のファイルあり、出力画像フォルダ以外の中身保持
                            result = 2;
                            break;
                        }
                    }
                    if (result == 0)
                    {
                        result = 3;
                    }
                }
                switch (result)
                {
                    // Only files this run is known to have written are removed, one by one, so
                    // foreign files in the Image folder survive.
                    case 1:
                        // 出力ファイル削除
                        if (File.Exists(_outputFilePath))
                        {
                            File.Delete(_outputFilePath);
                        }

                        // 検索の画像取得失敗時の画像ファイル削除
                        foreach (string path in _getImagePathList)
                        {
                            if (File.Exists(path))
                            {
                                File.Delete(path);
                            }
                        }
                        if (File.Exists(_search.Face1Path))
                        {
                            File.Delete(_search.Face1Path);
                        }
                        if (File.Exists(_search.Face2Path))
                        {
                            File.Delete(_search.Face2Path);
                        }
                        break;

                    // Recursive deletion of the Image folder is used here because the checks above
                    // found only files from this run in it.
                    case 2:
                        // 出力ファイル削除
                        if (File.Exists(_outputFilePath))
                        {
                            File.Delete(_outputFilePath);
                        }
                        // 出力画像フォルダ削除
                        if (Directory.Exists(_outputImageFolderPath))
                        {
                            Directory.Delete(_outputImageFolderPath, true);
                        }
                        break;

                    case 3:
                        try
                        {
                            // A failed recursive delete is tried once more. A second IOException
                            // is ignored.
                            Directory.Delete(_mainFolderPath, true);
                        }
                        catch (IOException)
                        {
                            try
                            {
                                Directory.Delete(_mainFolderPath, true);
                            }
                            catch (IOException)
                            {
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// ファイルの参照方法
        /// </summary>
        private void FileOpen()
        {
            try
            {
                // Process.Start with a file path opens the report in the program associated with
                // its extension. On success the dialog closes; on failure it switches to the close
                // layout with the open error.
                System.Diagnostics.Process.Start(_outputFilePath);

                Close();
            }
            catch (Exception ex)
            {
                Projectlog.CommonUtil.Log("KnowWho",
                                          Projectlog.CommonUtil.Level.Debug, "KnowWhoException() : Message = " + ex.Message + ", StackTrace = " + ex.StackTrace);
                AddMessage(Properties.Resources.STR_HTMLFILE_OPEN_ERROR, 2, false);
            }

            return;
        }

        // IDisposeは使用にあたりInterfaceとして定義
        public void Dispose()
        {
            // リソースの解放
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // IDisposeの中でインスタンス用のDisposeを呼ぶことでコード整理
        protected virtual void Dispose(bool disposing)
        {
            // ストリーム使用中に突然終了されることを考えてファイルクローズ
            if (_writeHTMLFile != null)
            {
                // Each resource is checked for null before release and reset afterwards, so a
                // second call finds nothing left to release. The disposing argument is not
                // consulted.
                _writeHTMLFile.Close();
                _writeHTMLFile.Dispose();
                _writeHTMLFile = null;
            }
            if (_readHTMLFile != null)
            {
                _readHTMLFile.Close();
                _readHTMLFile.Dispose();
                _readHTMLFile = null;
            }

            // リソース解放
            if (_sfd != null)
            {
                _sfd.Dispose();
                _sfd = null;
            }
            if (_bitmapFailse != null)
            {
                _bitmapFailse.Dispose();
                _bitmapFailse = null;
            }
            if (_smallIcon != null)
            {
                _smallIcon.Dispose();
                _smallIcon = null;
            }
            if (_middleIcon != null)
            {
                _middleIcon.Dispose();
                _middleIcon = null;
            }
            if (_largeIcon != null)
            {
                _largeIcon.Dispose();
                _largeIcon = null;
            }
            if (_resultItem != null)
            {
                _resultItem.KnowWhoMainData = null;
                _resultItem = null;
            }
            if (_search != null)
            {
                _search.KnowWhoSearchData = null;
                _search.Server = null;
                _search = null;
            }
            if (_title != null)
            {
                _title.KnowWhoMainTitle = null;
                _title.KnowWhoSearchTitle = null;
                _title = null;
            }
            if (_dialogMsg != null)
            {
                _dialogMsg.Clear();
                _dialogMsg = null;
            }
            if (_lockobj != null)
            {
                _lockobj = null;
            }

            //重ね掛けされる可能性があるので、おしつぶしを回避
            if (_outputThread != null)
            {
                // Setting this to null only drops the reference; a worker that is still running
                // keeps going.
                _outputThread = null;
            }
        }

        // エラーコードもどき
        private string GetErrorCode(string ex)
        {
            // Maps the exact type name to a five-digit code. A derived type is not matched through
            // its base, so System.IO.EndOfStreamException falls to 00018 even though it is an
            // IOException. The callers add KNOWWHO001 for failures in OutputThread and KNOWWHO002
            // for failures in WriteHTML.
            string result = "";
            switch (ex)
            {
                case "System.ArgumentException":
                    result = "00001";
                    break;
                case "System.PlatformNotSupportedException":
                    result = "00002";
                    break;
                case "System.FormatException":
                    result = "00003";
                    break;
                case "System.ComponentModel.InvalidEnumArgumentException":
                    result = "00004";
                    break;
                case "System.InvalidOperationException":
                    result = "00005";
                    break;
                case "System.ArgumentNullException":
                    result = "00006";
                    break;
                case "System.UnauthorizedAccessException":
                    result = "00007";
                    break;
                case "System.IO.IOException":
                    result = "00008";
                    break;
                case "System.IO.PathTooLongException":
                    result = "00009";
                    break;
                case "System.IO.DirectoryNotFoundException":
                    result = "00010";
                    break;
                case "System.NotSupportedException":
                    result = "00011";
                    break;
                case "System.Threading.ThreadStateException":
                    result = "00012";
                    break;
                case "System.OutOfMemoryException":
                    result = "00013";
                    break;
                case "System.IO.FileNotFoundException":
                    result = "00014";
                    break;
                case "System.ArgumentOutOfRangeException":
                    result = "00015";
                    break;
                case "System.Runtime.InteropServices.ExternalException":
                    result = "00016";
                    break;
                case "System.ObjectDisposedException":
                    result = "00017";
                    break;
                default:
                    result = "00018";
                    break;
            }
            return result;
        }

        void _sfd_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs while the save dialog is still open. The report is not written to the picked
            // path but into a new folder named after the file: D:\Out\Report.html gives the folder
            // D:\Out\Report and the file D:\Out\Report\Report.html.
            string fileName = System.IO.Path.GetFileName(_sfd.FileName);
            string dirPath = System.IO.Path.GetDirectoryName(_sfd.FileName);
            string directoryName = System.IO.Path.GetFileNameWithoutExtension(_sfd.FileName);
            _mainFolderPath = dirPath + @"\" + directoryName;
            _outputFilePath = _mainFolderPath + @"\" + fileName;

            // The user is asked only when that inner file already exists. Choosing Cancel sets
            // e.Cancel, which keeps the save dialog open for another choice.
            if (System.IO.File.Exists(_outputFilePath))
            {
                if (Forms.MessageBox.Show(
                             string.Format(Properties.Resources.STR_OVERWRITE_SAVE_STRING, fileName),
                             Properties.Resources.STR_OVERWRITE_SAVE_TITLE,
                             Forms.MessageBoxButtons.OKCancel, Forms.MessageBoxIcon.Exclamation,
                             Forms.MessageBoxDefaultButton.Button1) == Forms.DialogResult.Cancel)
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// キャンセルボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            // Taking _lockobj waits for the worker to finish its current item, so files are
            // deleted only between items. The worker sees the flag at its next item and returns
            // null. CallbackMethod then runs FileCloseAndDelete again and closes the window.
            lock (_lockobj)
            {
                _outputCancelFlag = true;
                FileCloseAndDelete();
            }
        }

        /// <summary>
        /// はいボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonYes_Click(object sender, RoutedEventArgs e)
        {
            // After a failed export, Yes shows the stored error text with a Close button; after
            // success it opens the report.
            if (_outputFailureFlag == false)
            {
                FileOpen();
            }
            else
            {
                AddMessage(_errorMessage, BTN_SET_CLOSE, _outputFailureFlag);
            }
        }

        /// <summary>
        /// いいえボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonNo_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// ウィンドウクローズ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Closing the window during an export stops the worker at its next item, as Cancel
            // does, but deletes nothing itself; CallbackMethod does that when the worker ends.
            _outputCancelFlag = true;
        }

        /// <summary>
        /// 条件ありかどうか
        /// </summary>
        private bool WithSearchCondition()
        {
            // Knowwhoでは条件ありで保存する
            return true;
        }

        /// <summary>
        /// リソースを保存して、ファイルパスを返却する
        /// </summary>
        /// <param name="bitmap">ビットマップリソース</param>
        /// <param name="fileName">保存ファイル名</param>
        /// <returns>ファイルパス</returns>
        private string SaveBitmap(Bitmap bitmap, string fileName)
        {
            // Writes a copy of bitmap into the Image folder in the format given by the extension:
            // .jpg, .bmp and .png are recognised, and JPEG is used otherwise. It records the
            // absolute path and returns the link .\Image\name for the HTML. Returns null when the
            // Image folder is missing. A null bitmap writes nothing but still returns the link.
            if (bitmap != null)
            {
                // Drawingで使用しているからディープコピー
                Bitmap tmpBitmap = new Bitmap(bitmap);
                if (Directory.Exists(_outputImageFolderPath) == true)
                {
                    ImageFormat imgFormat = ImageFormat.Jpeg;
                    if (fileName.EndsWith(".jpg"))
                    {
                        imgFormat = ImageFormat.Jpeg;
                    }
                    else if (fileName.EndsWith(".bmp"))
                    {
                        imgFormat = ImageFormat.Bmp;
                    }
                    else if (fileName.EndsWith(".png"))
                    {
                        imgFormat = ImageFormat.Png;
                    }
                    tmpBitmap.Save(_outputImageFolderPath + @"\" + fileName, imgFormat);
                    // 一時画像比較用
                    _getImagePathList.Add(_outputImageFolderPath + @"\" + fileName);
                }
                else
                {
                    return null;
                }
                // Only the copy is disposed; the original stays with the dialog and is reused by
                // later exports.
                tmpBitmap.Dispose();
            }
            return @".\Image\" + fileName;
        }

        /// <summary>
        /// 出力結果一覧
        /// </summary>
        private class KnowWhoResult
        {
            /// <summary>
            /// Holds the caller's collection as passed; WriteLine enumerates it on the worker
            /// thread.
            /// </summary>
            public ObservableCollection<KnowWhoData> KnowWhoMainData;
        }

        /// <summary>
        /// 検索部情報
        /// </summary>
        private class KnowWhoSearch
        {
            /// <summary>
            /// Face1Path and Face2Path stay empty until OutputThread places them in the Image
            /// folder. FileCloseAndDelete checks them with File.Exists, so an empty path simply
            /// deletes nothing.
            /// </summary>
            public KnowWhoSearchInfo KnowWhoSearchData;
            public CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities.FMUnit Server;
            public string Face1Path = "";
            public string Face2Path = "";
        }

        /// <summary>
        /// 表示タイトル
        /// </summary>
        private class KnowWhoTitle
        {
            public KnowWhoDataSetting KnowWhoMainTitle;
            public KnowWhoSearchSetting KnowWhoSearchTitle;
        }
    }
}
