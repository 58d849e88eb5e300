/*
 * Nested enums of CommonUtil giving fixed numeric codes for kinds of operation, hash algorithms,
 * certificate or connection check results and log severity, the last of which CommonUtil.Log
 * takes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using CALRIVEX.control.GUI.FMPanel.FaceMatching;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Security;
using System.Security.AccessControl;
using System.Diagnostics;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    public static partial class CommonUtil
    {
        /// <summary>
        /// Operation kinds are numbered from 1, so the default value 0 matches no member.
        /// </summary>
        public enum OpeType
        {
            MonDisp = 1,
            FaceSrh = 2,
            AlarmSrh = 3,
            AgeAndGenderSrh = 4,
            Play = 5,
            Export = 6,
            AlmDelete = 7,
            PeopleSrh = 8,
            PersonDtl = 9,
            ExportPeople = 10,
            ExportList = 11
        }

        public enum EHASHTYPE
        {
            E_MD5 = 0,
            E_SHA256 = 1
        }

        /// <summary>
        /// enum SslPolicyErrorsCustom
        /// </summary>
        public enum SslPolicyErrorsCustom : int
        {
            /// <summary>
            /// Each value is a distinct power of two, so several results can be OR-combined into
            /// one int and tested bit by bit.
            /// </summary>
            None = 0, CertificateErrors = 1, ExpiredDate = 2,
            NameMismatch = 4, ExclusionIpAddressType = 8, HttpsConnectionRefused = 16,
        }

        public enum Level
        {
            Error,
            Warning,
            Information,
            Debug
        }
    }
}
