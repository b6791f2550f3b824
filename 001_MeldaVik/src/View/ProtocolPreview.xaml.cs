/*
 * Builds a preview window owned by the main window, whose view model comes from the
 * CommunityToolkit Ioc container and whose WebView2 control starts with a browser environment that
 * keeps its user data under the roaming AppData folder.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Interop;
using Microsoft.Web.WebView2.Core;
using Drawing = System.Drawing;

namespace MeldaVik.View
{
    /// <summary>
    /// Interaktionslogik für ProtocolPreview.xaml
    /// </summary>
    public partial class ProtocolPreview : Window
    {
        [DllImport("dwmapi.dll", PreserveSig = true)]
        public static extern int DwmSetWindowAttribute(nint hwnd, int attr, ref int attrValue, int attrSize);
        public ProtocolPreview()
        {
            this.Owner = this.Owner = App.Current.MainWindow;
            InitializeComponent();
            // GetRequiredService throws if ProtocolPreviewVM is not registered in the container.
            this.DataContext = CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetRequiredService<ViewModel.ProtocolPreviewVM>(); ;

            // A constructor cannot await, so WebView2 setup carries on while the window continues
            // loading.
            InitWebView2();
        }

        private async Task InitWebView2()
        {
            // The user data folder is the roaming AppData path, a backslash, then
            // Settings.Assembly, which gives each assembly name its own WebView2 profile.
            string dir = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + App.Current.Settings.Assembly;
            CoreWebView2Environment env = await CoreWebView2Environment.CreateAsync(null, dir);
            await webView.EnsureCoreWebView2Async(env);
        }

        private void SrcInitialized(object sender, EventArgs e)
        {
            Drawing.Color color = App.Current.GetColorFromResources("OBMENO-Rot");
            int colorref = Drawing.ColorTranslator.ToWin32(color);
            DwmSetWindowAttribute(new WindowInteropHelper(this).Handle, 35, ref colorref, Marshal.SizeOf<int>(colorref));
        }
    }
}
