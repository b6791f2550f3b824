using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Setup.UI.CustomControls
{
	/// <summary>
	/// Represents a RichTextBox to present the end user license agreement.
	/// </summary>
	public class LicenseTextBox : RichTextBox
	{
		/// <summary>
		/// Identifies the DocumentRtf dependency property.
		/// </summary>
		public static readonly DependencyProperty DocumentRtfProperty;

		/// <summary>
		/// Initializes the <see cref="LicenseTextBox" /> class.
		/// </summary>
		static LicenseTextBox()
		{
			// Registered as FlowDocument despite the name; the default is null.
			DocumentRtfProperty =
				DependencyProperty.Register(nameof(DocumentRtf),
					typeof(FlowDocument), typeof(LicenseTextBox),
					new PropertyMetadata(null,
						DocumentRtfPropertyChanged));
		}

		/// <summary>
		/// Gets or sets the license agreement document.
		/// </summary>
		public FlowDocument DocumentRtf
		{
			get => (FlowDocument)GetValue(DocumentRtfProperty);

			set => SetValue(DocumentRtfProperty, value);
		}

		private static void DocumentRtfPropertyChanged(
			DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// A null value leaves the current document in place, so clearing the binding does not
			// blank the box.
			if (e.NewValue != null)
			{
				((RichTextBox)d).Document = (FlowDocument)e.NewValue;
			}
		}
	}
}
