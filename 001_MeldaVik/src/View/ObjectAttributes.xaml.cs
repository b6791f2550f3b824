/*
 * Binds the view model passed to the constructor, and once the native window exists colors its
 * frame through the Desktop Window Manager with the 'OBMENO-Rot' resource color.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using Drawing = System.Drawing;

namespace MeldaVik.View
{   /// <summary>
    /// Interaktionslogik für ObjectAttributes.xaml
    /// </summary>
    public partial class ObjectAttributes : Window
    {
        [DllImport("dwmapi.dll", PreserveSig = true)]
        public static extern int DwmSetWindowAttribute(nint hwnd, int attr, ref int attrValue, int attrSize);

        public ObjectAttributes(ViewModel.ObjectAttributesVM objectAttributesVm)
        {
            DataContext = objectAttributesVm;
            InitializeComponent();
        }


        private void SrcInitialized(object sender, EventArgs e)
        {
            Drawing.Color color = App.Current.GetColorFromResources("OBMENO-Rot");
            int colorref = Drawing.ColorTranslator.ToWin32(color);
            // ToWin32 yields a COLORREF without alpha, e.g. R=0xC0, G=0x10, B=0x20 becomes
            // 0x002010C0; the handle is zero until the native window has been created.
            DwmSetWindowAttribute(new WindowInteropHelper(this).Handle, 35, ref colorref, Marshal.SizeOf<int>(colorref));
        }
    }
}
