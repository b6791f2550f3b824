using CommunityToolkit.Mvvm.DependencyInjection;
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
    /// Interaktionslogik für GeoReferencing.xaml
    /// </summary>
    public partial class GeoReferencing : Window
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
        /// Each window is owned by the main window, and its title bar is coloured through DWM once
        /// its native handle exists.
        /// </summary>
        public GeoReferencing()
        {
            Owner = App.Current.MainWindow;
            InitializeComponent();
            
            // This call is requierd to translate keyboard input from an ElementHost control. This is useful when trying to receive keyboard input from users.
            ElementHost.EnableModelessKeyboardInterop(this);
        
            DataContext = Ioc.Default.GetRequiredService<GeoReferencingVM>();
            // WindowsFormsHost.Child is not bindable, and the view model asks its view to close through CloseRequested.
            CanvasHost.Child = ((GeoReferencingVM)DataContext).FramedControl;
            ((GeoReferencingVM)DataContext).CloseRequested += (_, _) => Close();
        }
        
        private void SrcInitialized(object sender, EventArgs e)
        {
            // ColorTranslator.ToWin32 packs the colour as a COLORREF with red in the low byte, so
            // red 0xC0 with green and blue 0 becomes 0x000000C0.
            int titlebarColorRef = ColorTranslator.ToWin32(App.Current.GetColorFromResources("OBMENO-Rot"));
            // Attribute 35 is the DWM caption colour; the window handle only exists from
            // SourceInitialized on, and the returned HRESULT is ignored, so systems without this
            // attribute keep their default title bar.
            DwmSetWindowAttribute(new WindowInteropHelper(this).Handle, 35, ref titlebarColorRef, Marshal.SizeOf(titlebarColorRef));
        }
    }
}
