/*
 * Exports graph rows to a CSV file the user picks. ReportCsvExport shows a save dialog with a
 * suggested name, and StreamWrite writes a header line followed by one comma-joined line per row.
 * Failures are rethrown as FaceMatchingException.
 */
namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.UserControls
{
    using CALRIVEX.control.GUI.FMPanel.FaceMatching.Properties;
    using CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    public class CsvExport
    {
        public void ReportCsvExport(object[] graphData, string cameraName, string startDate, string endDate)
        {
            try
            {
                // An empty array shows no dialog and writes nothing.
                if (graphData.Length != 0)
                {
                    SaveFileDialog saveFileDialog = null;
                    StreamWriter streamWriter = null;
                    try
                    {
                        saveFileDialog = new SaveFileDialog();
                        saveFileDialog.Filter = "csv files (*.csv)|*.csv";
                        saveFileDialog.Title = Resources.STR_07_027;
                        // The suggested name keeps at most seven characters of the camera name, so
                        // "LobbyCamera" becomes "LobbyCa", and it appends 000000 to each date.
                        if (cameraName.Length < 7)
                        {
                            saveFileDialog.FileName = $"{cameraName}_{startDate}000000_{endDate}000000_00_00";
                        }
                        else
                        {
                            saveFileDialog.FileName = $"{cameraName.Substring(0, 7)}_{startDate}000000_{endDate}000000_00_00";
                        }
                        if (saveFileDialog.ShowDialog() == DialogResult.OK)
                        {
                            // This overwrites any existing file, and Encoding.UTF8 makes the
                            // writer emit a byte-order mark first.
                            streamWriter = new StreamWriter(saveFileDialog.FileName, false, System.Text.Encoding.UTF8);
                            this.StreamWrite(streamWriter, graphData);
                        }
                    }
                    finally
                    {
                        // Closing in finally flushes and releases the file even when writing
                        // fails; a cancelled dialog leaves the writer null.
                        if (streamWriter != null)
                        {
                            streamWriter.Close();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                throw new FaceMatchingException(exception);
            }
        }

        internal void StreamWrite(StreamWriter streamWriter, object[] graphData)
        {
            try
            {
                string str = Resources.STR_07_040;
                streamWriter.WriteLine(str);
                IEnumerable<dynamic> enumerable = graphData.Cast<dynamic>().Select(c => c);
                foreach (dynamic row in enumerable)
                {
                    // The members are bound at run time, so each row must expose these six as
                    // strings; a missing member or a non-string value throws and is wrapped.
                    string[] values = new string[] {
                        row.guid, row.aggregation_date, row.sex_code, row.age_code, row.HHMM, row.headcount
                    };
                    string strVal = string.Join(",", values);
                    if (!string.IsNullOrEmpty(strVal))
                    {
                        streamWriter.WriteLine(strVal);
                    }
                }
            }
            catch (Exception exception)
            {
                throw new FaceMatchingException(exception);
            }
        }
    }
}
