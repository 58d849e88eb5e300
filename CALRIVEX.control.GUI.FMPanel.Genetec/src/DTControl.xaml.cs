/*
 * Defines a checkbox that also carries one camera's connection details, device type, unit and
 * camera numbers, and a time range. Each value sits in a private field behind a plain get/set
 * property, with no checks or conversion.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk.Entities;
using CALRIVEX.control.GUI.FMPanel.Genetec.Sdk;
using System.Windows.Controls.Primitives;

namespace CALRIVEX.control.GUI.FMPanel.Genetec.Sdk
{
    /// <summary>
    /// Camera List Item class
    /// </summary>
    public class CamListItem : CheckBox
    {
        /// <summary>
        /// The connection values are kept as strings, so no format check runs when they are set;
        /// Port is text rather than a number.
        /// </summary>
        private string _IPA;
        private string _Port;
        private string _Username;
        private string _Password;
        private string _Chnl;
        /// <summary>
        /// These integers read 0 until assigned, so 0 cannot be told apart from never set.
        /// </summary>
        private int _DeviceType;
        private int _UnitID;
        private int _CameraNo;
        /// <summary>
        /// Both times read DateTime.MinValue until assigned, and nothing here requires startTime to
        /// come before endTime.
        /// </summary>
        private DateTime _startTime;
        private DateTime _endTime;
        public string IPA
        {
            get { return _IPA; }
            set { _IPA = value; }
        }
        public string Port
        {
            get { return _Port; }
            set { _Port = value; }
        }
        public string Username
        {
            get { return _Username; }
            set { _Username = value; }
        }
        public string Password
        {
            get { return _Password; }
            set { _Password = value; }
        }
        public string Chnl
        {
            get { return _Chnl; }
            set { _Chnl = value; }
        }
        public int DeviceType
        {
            get { return _DeviceType; }
            set { _DeviceType = value; }
        }
        public int UnitID
        {
            get { return _UnitID; }
            set { _UnitID = value; }
        }
        public int CameraNo
        {
            get { return _CameraNo; }
            set { _CameraNo = value; }
        }
        public DateTime startTime
        {
            get { return _startTime; }
            set { _startTime = value; }
        }
        public DateTime endTime
        {
            get { return _endTime; }
            set { _endTime = value; }
        }
    }
}
