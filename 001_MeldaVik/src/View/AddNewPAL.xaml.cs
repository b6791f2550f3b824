/*
 * Code-behind for a window that is bound to an AddNewPALVM and owned by the main window. When its
 * source is initialized, it sets a window-manager attribute to a theme color.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using MeldaVik.ViewModel;

namespace MeldaVik.View;

public partial class AddNewPAL
{
    [DllImport ( "dwmapi.dll" )]
    public static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);
    
    public AddNewPAL ( AddNewPALVM addNewPalVm )
    {
        DataContext = addNewPalVm;
        Owner = App.Current.MainWindow;
        InitializeComponent();
        // Lets Windows Forms keyboard input work inside this modeless WPF window.
        System.Windows.Forms.Integration.ElementHost.EnableModelessKeyboardInterop ( this );
    }
    
    private void SrcInitialized ( object sender, EventArgs e )
    {
        // ToWin32 packs the color as a Win32 COLORREF integer for the native call.
        int bgr = ColorTranslator.ToWin32 ( App.Current.GetColorFromResources ( "OBMENO-Rot" ) );
        DwmSetWindowAttribute ( new WindowInteropHelper    ( this ).Handle, 35, ref bgr, Marshal.SizeOf<int> ( bgr ) );
    }
}
