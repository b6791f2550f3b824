/*
 * Caches the DPI scale factors of the main window and the top-left corner of the working area of
 * its screen, converted to WPF device-independent units. Assigning MainWindow recalculates these
 * values.
 */
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media;

namespace MeldaVik.Utilities
{
    internal class ScreenInfo
    {
        private Window _window;

        internal double DX { get; private set; }
        internal double DY { get; private set; }
        internal double Scale => System.Math.Max(DX, DY);

        internal double Left { get; private set; }
        internal double Top { get; private set; }
        public Window MainWindow
        {
            get => _window;
            set
            {
                _window = value;

                Update();
            }
        }

        #region Functions
        internal void Update()
        {
            if (_window != null)
            {
                // M11 and M22 are device pixels per unit, for example 1.5 at 144 DPI; this needs
                // the window to already have a presentation source.
                Matrix transform = PresentationSource.FromVisual(_window).CompositionTarget.TransformToDevice;
                DX = transform.M11;
                DY = transform.M22;

                Screen screen = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(_window).Handle);
                // The working area is in device pixels, so dividing converts it: a left edge of
                // 1920 px at DX 1.5 gives 1280.
                Left = screen.WorkingArea.Left / DX;
                Top = screen.WorkingArea.Top / DY;
            }
        }
        #endregion
    }
}
