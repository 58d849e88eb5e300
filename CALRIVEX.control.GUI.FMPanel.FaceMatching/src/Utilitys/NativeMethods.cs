using System;
using System.Runtime.InteropServices;

namespace CALRIVEX.control.GUI.FMPanel.FaceMatching.Utilitys
{
    /// <summary>
    /// Win32 API
    /// </summary>
    internal static class NativeMethods
    {
        /// <summary>
        /// 指定ウィンドウを前面に出す (user32 SetForegroundWindow)
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool SetForegroundWindow(IntPtr hWnd);
    }
}
