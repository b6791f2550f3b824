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
    /// Interaktionslogik für LayerManager.xaml
    /// </summary>
    public partial class LayerManager : Window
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
        /// The view model comes from the caller instead of the IoC container, and it is set as
        /// DataContext before InitializeComponent so bindings resolve when the XAML loads.
        /// </summary>
        public LayerManager(LayerManagerVM layerManagerVm)
        {
            DataContext = layerManagerVm;
            Owner = App.Current.MainWindow;
            InitializeComponent();
            // Keyboard input for any Windows Forms controls in an ElementHost is passed through,
            // so they receive keys while this window is modeless.
            ElementHost.EnableModelessKeyboardInterop(this);
        }

        private void SrcInitialized(object sender, EventArgs e)
        {
            // ToWin32 puts red in the low byte, so red 0xC0 becomes 0x000000C0.
            int titlebarColorRef = ColorTranslator.ToWin32(App.Current.GetColorFromResources("OBMENO-Rot"));
            // Attribute 35 sets the DWM caption colour; the handle exists only from
            // SourceInitialized on.
            DwmSetWindowAttribute(new WindowInteropHelper(this).Handle, 35, ref titlebarColorRef, Marshal.SizeOf(titlebarColorRef));
        }
    }
}
