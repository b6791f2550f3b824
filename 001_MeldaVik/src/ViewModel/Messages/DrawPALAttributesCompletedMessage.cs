using CommunityToolkit.Mvvm.Messaging.Messages;

namespace MeldaVik.ViewModel.Messages {
    /// <summary>
    /// A message indicating that PAL collorization completed
    /// Implements the <see cref="ValueChangedMessage{bool}"/> class to notify subscribers
    /// when PAL collorization completed and pass a boolean value.
    /// </summary>
    public class DrawPALAttributesCompletedMessage : ValueChangedMessage<bool>
    {
        /// <summary>
        /// Distinct from DrawPALAttributesMessage: this one reports the end of colorization with a
        /// flag, while the other starts it with a string.
        /// </summary>
        public DrawPALAttributesCompletedMessage(bool value) : base(value)
        {
        }
    }
}
