/*
 * Shows the view model passed to the constructor in a window owned by the application's main
 * window, and after its native window is created tints its frame through DWM with the 'OBMENO-Rot'
 * resource color.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using Drawing = System.Drawing;

namespace MeldaVik.View
{
    /// <summary>
    /// Interaktionslogik für ObjectList.xaml
    /// </summary>
    public partial class ObjectList : Window
    {
        [DllImport("dwmapi.dll", PreserveSig = true)]
        public static extern int DwmSetWindowAttribute(nint hwnd, int attr, ref int attrValue, int attrSize);

        public ObjectList(ViewModel.ObjectListVM objectListVm)
        {
            DataContext = objectListVm;
            // Setting Owner before the window is shown keeps it above the main window and makes it
            // minimize and close along with it.
            Owner = App.Current.MainWindow;
            InitializeComponent();
        }


        private void SrcInitialized(object sender, EventArgs e)
        {
            Drawing.Color color = App.Current.GetColorFromResources("OBMENO-Rot");
            int colorref = Drawing.ColorTranslator.ToWin32(color);
            DwmSetWindowAttribute(new WindowInteropHelper(this).Handle, 35, ref colorref, Marshal.SizeOf<int>(colorref));
        }        
    }
}
