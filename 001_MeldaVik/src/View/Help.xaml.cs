using CommunityToolkit.Mvvm.DependencyInjection;
using MeldaVik.ViewModel;
using Microsoft.Web.WebView2.Core;
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;

namespace MeldaVik.View
{
    /// <summary>
    /// Interaktionslogik für Help.xaml
    /// </summary>
    public partial class Help : Window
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
        
        public Help()
        {
            Owner = App.Current.MainWindow;
            InitializeComponent();
            DataContext = Ioc.Default.GetRequiredService<HelpVM>();
            // The returned task is not awaited, so the constructor finishes before WebView2 is
            // ready and any exception from the setup stays inside that task.
            InitWebView2();
        }

        /// <summary>
        /// The WebView2 user data goes under the roaming application data folder in a subfolder
        /// named after App.Current.Settings.Assembly, which keeps it in a writable location away
        /// from the install folder.
        /// </summary>
        async Task InitWebView2()
        {
            string userDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)
                + @"\" + App.Current.Settings.Assembly;
                
            // The environment has to be created before EnsureCoreWebView2Async, because the
            // control can be initialised only once and the user data folder is set on that first
            // call.
            var webView2Environment = await CoreWebView2Environment.CreateAsync(null, userDataFolder);
            await webView.EnsureCoreWebView2Async(webView2Environment);
        }

        private void SrcInitialized(object sender, EventArgs e)
        {
            // Red sits in the low byte of the COLORREF from ToWin32, so red 0xC0 becomes
            // 0x000000C0.
            int titlebarColorRef = ColorTranslator.ToWin32(App.Current.GetColorFromResources("OBMENO-Rot"));
            // The handle exists only from SourceInitialized on; attribute 35 sets the caption
            // colour and its result is not checked.
            DwmSetWindowAttribute(new WindowInteropHelper(this).Handle, 35, ref titlebarColorRef, Marshal.SizeOf(titlebarColorRef));
        }
    }
}
