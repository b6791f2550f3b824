using CommunityToolkit.Mvvm.Messaging.Messages;

namespace MeldaVik.ViewModel.Messages {
    /// <summary>
    /// A message indicating that the content rendering is completed.
    /// Implements the <see cref="ValueChangedMessage{bool}"/> class to notify subscribers
    /// when the content rendering is completed and pass a boolean value.
    /// </summary>
    public class ContentRenderedMessage : ValueChangedMessage<bool>
    {
        /// <summary>
        /// Value is set once at construction and never changes, so a later rendering state needs a
        /// new message instance.
        /// </summary>
        public ContentRenderedMessage(bool value) : base(value)
        {
        }
    }
}
