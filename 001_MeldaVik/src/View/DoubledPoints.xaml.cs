/*
 * Window that takes a DoubledPointsVM as its data context and, once its native window exists,
 * passes a resource colour to the desktop window manager.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using MeldaVik.ViewModel;

namespace MeldaVik.View;

/// <summary>
/// Interaction logic for DoubledPoints.xaml
/// </summary>
public partial class DoubledPoints
{
    [DllImport("dwmapi.dll", EntryPoint = "DwmSetWindowAttribute")]
    public static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);

    public DoubledPoints(DoubledPointsVM doubledPointsVm)
    {
        // No Owner is set here, so unlike the other dialogs this window is not tied to the main
        // window.
        DataContext = doubledPointsVm;
        InitializeComponent();
    }

    private void SrcInitialized(object sender, EventArgs e)
    {
        var titleBarColor = ColorTranslator.ToWin32(App.Current.GetColorFromResources("OBMENO-Rot"));
        DwmSetWindowAttribute(new WindowInteropHelper(this).Handle, 35, ref titleBarColor, Marshal.SizeOf(titleBarColor));
    }
}
