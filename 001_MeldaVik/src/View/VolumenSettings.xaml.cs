using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Interop;
using MeldaVik.ViewModel;

namespace MeldaVik.View;

/// <summary>
/// The settings of the volume calculation (<see cref="VolumenSettingsVM"/>), opened from the protocol preview.
/// </summary>
public partial class VolumenSettings
{
    [DllImport("dwmapi.dll")]
    public static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);

    public VolumenSettings(VolumenSettingsVM volumenSettingsVm)
    {
        DataContext = volumenSettingsVm;
        Owner = App.Current.MainWindow;
        InitializeComponent();
    }

    private void SrcInitialized(object sender, EventArgs e)
    {
        int titleBarColor = ColorTranslator.ToWin32(App.Current.GetColorFromResources("OBMENO-Rot"));
        // Attribute 35 is DWMWA_CAPTION_COLOR and takes a COLORREF.
        DwmSetWindowAttribute(new WindowInteropHelper(this).Handle, 35, ref titleBarColor, Marshal.SizeOf(titleBarColor));
    }
}
