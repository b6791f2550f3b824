/*
 * Opens the settings window for a given view model, owned by the main window, turns on keyboard
 * interop with Windows Forms and colors its DWM frame with 'OBMENO-Rot'.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using Drawing = System.Drawing;
using System.Runtime.InteropServices;

namespace MeldaVik.View
{   /// <summary>
    /// Interaktionslogik für Settings.xaml
    /// </summary>
    public partial class Settings : Window
    {
        [DllImport("dwmapi.dll", PreserveSig = true)]
        public static extern int DwmSetWindowAttribute(nint hwnd, int attr, ref int attrValue, int attrSize);

        public Settings(ViewModel.SettingsVM settingsVm)
        {
            DataContext = settingsVm;
            Owner = App.Current.MainWindow;
            InitializeComponent();
            // Without this, a modeless WPF window opened from a Windows Forms message loop does
            // not receive keyboard input such as typing and Tab navigation correctly.
            ElementHost.EnableModelessKeyboardInterop(this);
        }

        private void SrcInitialized(object sender, EventArgs e)
        {
            Drawing.Color color = App.Current.GetColorFromResources("OBMENO-Rot");
            int colorref = Drawing.ColorTranslator.ToWin32(color);
            DwmSetWindowAttribute(new WindowInteropHelper(this).Handle, 35, ref colorref, Marshal.SizeOf<int>(colorref));
        }
    }
}
