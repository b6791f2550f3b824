/*
 * Backs the custom message box windows. It exposes text, title, icon and the language manager for
 * binding, plus four commands that each record the pressed button in Result for the caller to read
 * after the dialog closes.
 */
using System.Windows;
using OBMENO_LanguageManager;
using Setup.UI.Model;

namespace Setup.UI.ViewModel.MessageBoxes
{
	public class MessageBoxesVM : ViewModelBase
	{		
		/// <summary>
		/// Defaults to Cancel, so a dialog closed without any command reports Cancel.
		/// </summary>
		public MessageBoxResult Result { get; set; } = MessageBoxResult.Cancel;

		/// <summary>
		/// Only Text is set here; Title, the language manager and all commands stay null, and Icon
		/// keeps its default value.
		/// </summary>
		public MessageBoxesVM()
		{
			Text = "Installation abgeschlossen.";
		}

		public MessageBoxesVM(string text, string title, EObmenoMessageBoxImage icon, ObmenoLanguageManager obmenoLanguage)
		{
			Text = text;
			Title = title;
			Icon = icon;
			ObmenoLanguage = obmenoLanguage;

			OkCommand = new DelegateCommand(Ok);
			CancelCommand = new DelegateCommand(Cancel);
			YesCommand = new DelegateCommand(Yes);
			NoCommand = new DelegateCommand(No);
		}

		public ObmenoLanguageManager ObmenoLanguage { get; }
		public string? Title { get; }
		public string? Text { get; }
		public EObmenoMessageBoxImage Icon { get; }

		public DelegateCommand OkCommand { get; set; }

		public DelegateCommand CancelCommand { get; set; }

		public DelegateCommand YesCommand { get; set; }

		public DelegateCommand NoCommand { get; set; }

		private void Ok(object param)
		{
			Result = MessageBoxResult.OK;
		}

		private void Cancel(object param)
		{
			Result = MessageBoxResult.Cancel;
		}

		private void Yes(object param)
		{
			Result = MessageBoxResult.Yes;
		}

		private void No(object param)
		{
			Result = MessageBoxResult.No;
		}
	}
}
