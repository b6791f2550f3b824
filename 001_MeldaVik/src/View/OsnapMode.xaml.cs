/*
 * Sets up a window bound to its view model that opens at a fixed offset from the current screen's
 * corner, is owned by the main window, and once its native window exists drops the title-bar
 * system menu and colors the frame via DWM.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Color = System.Drawing.Color;
using Drawing = System.Drawing;

namespace MeldaVik.View
{
    /// <summary>
    /// Interaktionslogik für OsnapMode.xaml
    /// </summary>
    public partial class OsnapMode : Window
    {
        const int GWL_STYLE = -16;
        const int WS_SYSMENU = 0x80000;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(nint hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(nint hWnd, int nIndex, int dwNewLong);

        [DllImport("dwmapi.dll", PreserveSig = true)]
        public static extern int DwmSetWindowAttribute(nint hwnd, int attr, ref int attrValue, int attrSize);

        public OsnapMode(ViewModel.OsnapModeVM osnapModeVm)
        {
            this.DataContext = osnapModeVm;
            // Update runs before Left and Top are read; a screen at Left 1920, Top 0 places the
            // window at 1980, 100.
            App.Current.ActualScreen.Update();
            this.Left = App.Current.ActualScreen.Left + 60;
            this.Top = App.Current.ActualScreen.Top + 100;
            Owner = App.Current.MainWindow;
            InitializeComponent();
        }

        private void SrcInitialized(object sender, EventArgs e)
        {
            nint handle = new WindowInteropHelper(this).Handle;
            // Clears only the WS_SYSMENU bit and keeps every other style bit, e.g. 0x16CF0000
            // becomes 0x16C70000; without a system menu the caption shows no close button.
            _ = SetWindowLong(handle, GWL_STYLE, GetWindowLong(handle, GWL_STYLE) & ~WS_SYSMENU);

            Drawing.Color color = App.Current.GetColorFromResources("OBMENO-Rot");
            int colorref = Drawing.ColorTranslator.ToWin32(color);
            DwmSetWindowAttribute(new WindowInteropHelper(this).Handle, 35, ref colorref, Marshal.SizeOf<int>(colorref));
        }
    }
}
