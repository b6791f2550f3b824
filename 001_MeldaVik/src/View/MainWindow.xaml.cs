using CommunityToolkit.Mvvm.DependencyInjection;
using MeldaVik.ViewModel;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows;

namespace MeldaVik.View
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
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
        /// Has no Owner, because this is the window the other windows take as their Owner.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            ElementHost.EnableModelessKeyboardInterop(this);
            // Gives the window keyboard focus at start so key input reaches it straight away.
            System.Windows.Input.Keyboard.Focus(this);
            var mainWindowVm = new MainWindowVM();
            DataContext = mainWindowVm;
            // Child of a WindowsFormsHost is not bindable, so the CAD control is set here.
            CanvasHost.Child = mainWindowVm.FramedControl;
            Loaded += (_, _) =>
            {
                // The screen info needs a shown window; the view model's start-up reads its scale.
                App.Current.ActualScreen.MainWindow = this;
                mainWindowVm.LoadedCommand.Execute(null);
            };
        }

        private void SrcInitialized(object sender, EventArgs e)
        {
            // Red is in the low byte of the COLORREF, so red 0xC0 becomes 0x000000C0.
            int titlebarColorRef = ColorTranslator.ToWin32(App.Current.GetColorFromResources("OBMENO-Rot"));
            // Attribute 35 is the DWM caption colour; the handle exists only from
            // SourceInitialized on and the result is not checked.
            DwmSetWindowAttribute(new WindowInteropHelper(this).Handle, 35, ref titlebarColorRef, Marshal.SizeOf(titlebarColorRef));
        }
    }
}
