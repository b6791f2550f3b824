/*
 * View model for a dialog that exports the active layout. The constructor reads the layout name
 * and paper info from the container once and turns them into fixed display strings in the current
 * language. The PrintLayout command asks for a PDF target and shows a progress window. It then
 * exports through the container, sends a close request and reports success or error in a message
 * box.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using DalteDex;
using DalteDex.Utilities;
using OBMENO_LanguageManager;
using OBMENO_Utilities;
using OBMENO_Utilities.Model;
using OBMENO_Utilities.ViewModel.Messages;
using static OBMENO_LanguageManager.ObmenoLanguageKeys;

namespace MeldaVik.ViewModel
{
    public partial class LayoutPrintVM : ObservableObject
    {
        private readonly IVdContainer _vdContainer;
        private readonly PrintDefBase _paperInfo;


        public LayoutPrintVM()
        {
        }
        public LayoutPrintVM(IVdContainer vdContainer)
        {
            _vdContainer = vdContainer;
            ObmenoLanguage = App.Current.LanguageManager;
            _paperInfo = _vdContainer.GetPaperInfo();

            LayoutName = _vdContainer.ActiveLayoutName;
            // With no paper format set, this falls back to the localized "none" text.
            PaperFormat = _paperInfo.PaperFormat?.ToString() ?? ObmenoLanguage.GetText(WCOMMON_OPT_NONE);
            // Orientation follows the same null check as the format, so Landscape is only read
            // when a format exists.
            Orientation = _paperInfo.PaperFormat is null
                              ? ObmenoLanguage.GetText(WCOMMON_OPT_NONE)
                              : _paperInfo.Landscape
                                  ? ObmenoLanguage.GetText(WCOMMON_OPT_LANDSCAPE)
                                  : ObmenoLanguage.GetText(WCOMMON_OPT_PORTRAIT);
        }


        public ObmenoLanguageManager ObmenoLanguage { get; }
        public string LayoutName { get; }
        public string PaperFormat { get; }
        public string Orientation { get; }


        /// <summary>
        /// The toolkit generates a PrintLayoutCommand property from this method for the view to
        /// bind to.
        /// </summary>
        [RelayCommand]
        private void PrintLayout()
        {
            DalteDex.Utilities.FileInfo fileInfo = Explorer.SaveFileDialog($"{ObmenoLanguage.GetText(WDLG_PRINTTO)}...", LayoutName, Filters.ExportPDF, 1);
            // An empty path returns before any progress window or export starts.
            if (fileInfo.Path == string.Empty) return;

            ObmenoWindowManager.StartNewProgressWindow(App.Current.Settings.Theme, ObmenoLanguage.GetText(WACTION_EXPORT_ACTIVELAYOUT), 500);
            // The boolean result only decides which message box follows.
            if (_vdContainer.PrintActiveLayout(fileInfo.Path, 600, false))
            {
                // Both branches send the close request before showing the result message.
                WeakReferenceMessenger.Default.Send(new CloseRequestedMessage(true));
                ObmenoWindowManager.ShowObmenoMessageBox(ObmenoLanguage.GetText(WMESSAGE_SUCCESSFULLY_EXPORTED), $"{ObmenoLanguage.GetText(WDLG_PRINTTO)}...");
            }
            else
            {
                WeakReferenceMessenger.Default.Send(new CloseRequestedMessage(true));
                ObmenoWindowManager.ShowObmenoMessageBox(ObmenoLanguage.GetText(WMESSAGE_ERROR_OCCURED_DURING_PRINT), $"{ObmenoLanguage.GetText(WDLG_PRINTTO)}...", image: EObmenoMessageBoxImage.Error);
            }
        }
    }
}
