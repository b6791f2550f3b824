/*
 * Shows release notes in a window owned by the main window, with a view model resolved from the
 * Ioc container, and colors its DWM frame from the window's own resource lookup.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using Drawing = System.Drawing;

namespace MeldaVik.View
{
    /// <summary>
    /// Interaktionslogik für ReleaseNotes.xaml
    /// </summary>
    public partial class ReleaseNotes : Window
    {
        [DllImport("dwmapi.dll", PreserveSig = true)]
        public static extern int DwmSetWindowAttribute(nint hwnd, int attr, ref int attrValue, int attrSize);


        public ReleaseNotes()
        {
            InitializeComponent();
            this.Owner = App.Current.MainWindow;
            this.DataContext = CommunityToolkit.Mvvm.DependencyInjection.Ioc.Default.GetRequiredService<ViewModel.ReleaseNotesVM>();
        }


        private void SrcInitialized(object sender, EventArgs e)
        {
            // FindResource searches this window's resources and then upward to the application,
            // throwing if the key is missing; the cast requires a Media Color, not a brush.
            Color colorMedia = (Color)this.FindResource("OBMENO-Rot");
            Drawing.Color color = Drawing.Color.FromArgb(colorMedia.A, colorMedia.R, colorMedia.G, colorMedia.B);
            int colorref = Drawing.ColorTranslator.ToWin32(Drawing.Color.FromArgb(color.A, color.R, color.G, color.B));
            DwmSetWindowAttribute(new WindowInteropHelper(this).Handle, 35, ref colorref, Marshal.SizeOf<int>(colorref));
        }
    }
}
