/*
 * Window that takes a ColorPickerVM as its data context, is owned by the main window, and enables
 * keyboard routing for Windows Forms hosting. Once the native handle exists, it hands a resource
 * colour to the desktop window manager.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using MeldaVik.ViewModel;

namespace MeldaVik.View;

/// <summary>
/// Interaction logic for ColorPicker.xaml
/// </summary>
public partial class ColorPicker
{
    [DllImport("dwmapi.dll", EntryPoint = "DwmSetWindowAttribute")]
    public static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);

    public ColorPicker(ColorPickerVM colorPickerVm)
    {
        DataContext = colorPickerVm;
        Owner = App.Current.MainWindow;
        InitializeComponent();
        // Without this call, keystrokes can be lost when the window is opened modelessly from
        // Windows Forms.
        ElementHost.EnableModelessKeyboardInterop(this);
    }

    private void SrcInitialized(object sender, EventArgs e)
    {
        var titleBarColor = ColorTranslator.ToWin32(App.Current.GetColorFromResources("OBMENO-Rot"));
        DwmSetWindowAttribute(new WindowInteropHelper(this).Handle, 35, ref titleBarColor, Marshal.SizeOf(titleBarColor));
    }
}
