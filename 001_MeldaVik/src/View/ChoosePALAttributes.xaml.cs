/*
 * Window that takes a ChoosePALAttributesVM as its data context and is owned by the main window.
 * Once its native window exists, it passes a colour from the app's resources to the desktop window
 * manager for that handle.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using MeldaVik.ViewModel;

namespace MeldaVik.View;

/// <summary>
/// Interaction logic for ChoosePALAttributes.xaml
/// </summary>
public partial class ChoosePALAttributes
{
 [DllImport("dwmapi.dll", EntryPoint = "DwmSetWindowAttribute")]
 public static extern int DwmSetWindowAttribute(IntPtr hwnd, int attr, ref int attrValue, int attrSize);

 public ChoosePALAttributes(ChoosePALAttributesVM choosePAlAttributesVm)
 {
  DataContext = choosePAlAttributesVm;
  Owner = App.Current.MainWindow;
  InitializeComponent();
 }

 /// <summary>
 /// ToWin32 packs the colour as a 0x00BBGGRR int, and Marshal.SizeOf gives its 4-byte size for the
 /// attribute call; the handle is only non-zero once the native window has been created.
 /// </summary>
 private void SrcInitialized(object sender, EventArgs e)
 {
  var titleBarColor = ColorTranslator.ToWin32(App.Current.GetColorFromResources("OBMENO-Rot"));
  DwmSetWindowAttribute(new WindowInteropHelper(this).Handle, 35, ref titleBarColor, Marshal.SizeOf(titleBarColor));
 }
}
