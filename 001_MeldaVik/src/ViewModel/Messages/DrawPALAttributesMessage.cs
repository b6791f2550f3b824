using CommunityToolkit.Mvvm.Messaging.Messages;

namespace MeldaVik.ViewModel.Messages {
    /// <summary>
    /// A message indicating that the PAL colorization is to be executed.
    /// Implements the <see cref="ValueChangedMessage{string}"/> class to notify subscribers
    /// when the PAL colorization is to be executed and pass a string value.
    /// </summary>
    public class DrawPALAttributesMessage : ValueChangedMessage<string>
    {
        /// <summary>
        /// The string is forwarded as Value without checks, so null or empty input reaches
        /// recipients unchanged and must be handled there.
        /// </summary>
        public DrawPALAttributesMessage(string value) : base(value)
        {
        }
    }
}
