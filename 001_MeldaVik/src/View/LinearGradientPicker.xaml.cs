using MeldaVik.ViewModel;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Interop;

namespace MeldaVik.View
{
    /// <summary>
    /// Interaktionslogik für LinearGradientPicker.xaml
    /// </summary>
    public partial class LinearGradientPicker : Window
    {
        /// <summary>
        /// Method for changing titlebar color
        /// </summary>
        /// <param name="hwnd">Windows Handle for window titlebar</param>
        /// <param name="attr">Attribute to change</param>
        /// <param name="attrValue">References to titlebar colors</param>
        /// <param name="attrSize">Size of attribute type int</param>
        /// <returns>Integer that indicates the titlebar has been changed</returns>
        [DllImport("dwmapi.dll")]
        public static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);


        /// <summary>
        /// The view model is passed in and assigned as DataContext before InitializeComponent, so
        /// bindings in the XAML see it from the start.
        /// </summary>
        public LinearGradientPicker(LinearGradientPickerVM linearGradientPickerVm)
        {
            DataContext = linearGradientPickerVm;
            Owner = App.Current.MainWindow;
            InitializeComponent();
            // Lets an ElementHost inside this modeless window receive keyboard input.
            ElementHost.EnableModelessKeyboardInterop(this);
        }

        private void SrcInitialized(object sender, EventArgs e)
        {
            // ToWin32 returns a COLORREF with red in the low byte, for example red 0xC0 becomes
            // 0x000000C0.
            int titlebarColorRef = ColorTranslator.ToWin32(App.Current.GetColorFromResources("OBMENO-Rot"));
            // The caption colour, attribute 35, can only be set once SourceInitialized has created
            // the handle.
            DwmSetWindowAttribute(new WindowInteropHelper(this).Handle, 35, ref titlebarColorRef, Marshal.SizeOf(titlebarColorRef));
        }
    }
}
