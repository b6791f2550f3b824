/*
 * Shows a localized modal message box and returns the button the user chose. One view model
 * receives the text, title, icon and shared language manager, and the button set selects which
 * window class displays it. The caller blocks on ShowDialog and then reads the result the view
 * model stored.
 */
using System.Windows;
using Setup.UI.Model;
using Setup.UI.View.MessageBoxes;
using Setup.UI.ViewModel.MessageBoxes;
using OBMENO_LanguageManager;

namespace Setup.UI.Utilities
{
	public class ObmenoMessageManager
	{
		public static ObmenoLanguageManager ObmenoLanguage { get; set; }

		public static MessageBoxResult ShowObmenoMessageBox(string text, string title, EObmenoMessageBoxButton button, EObmenoMessageBoxImage icon)
		{
			Window obmenoMsgBox;
			var messageBoxesVm = new MessageBoxesVM(text, title, icon, ObmenoLanguage);
					
			switch (button)
			{
				case EObmenoMessageBoxButton.Ok:
					obmenoMsgBox = new Ok(messageBoxesVm);
					break;
				case EObmenoMessageBoxButton.OkCancel:
					obmenoMsgBox = new OkCancel(messageBoxesVm);
					break;
				case EObmenoMessageBoxButton.YesNoCancel:
					obmenoMsgBox = new YesNoCancel(messageBoxesVm);
					break;
				case EObmenoMessageBoxButton.YesNo:
					obmenoMsgBox = new YesNo(messageBoxesVm);
					break;
				// Unlisted values, such as a cast integer, fall back to a plain Ok dialog.
				default:
					obmenoMsgBox = new Ok(messageBoxesVm);
					break;
			}
					

			obmenoMsgBox.ShowDialog();
				
			return messageBoxesVm.Result;
		}
	}
}
