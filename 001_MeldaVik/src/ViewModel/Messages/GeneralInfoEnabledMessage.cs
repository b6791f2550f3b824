using CommunityToolkit.Mvvm.Messaging.Messages;

namespace MeldaVik.ViewModel.Messages {
    /// <summary>
    /// A message indicating whether the general information is enabled.
    /// Implements the <see cref="ValueChangedMessage{bool}"/> class to notify subscribers
    /// when the enabled state has changed and pass a boolean value.
    /// </summary>
    public class GeneralInfoEnabledMessage : ValueChangedMessage<bool>
    {
        /// <summary>
        /// Value carries the new enabled state directly, so recipients can apply it without
        /// querying the sender again.
        /// </summary>
        public GeneralInfoEnabledMessage(bool value) : base(value) {}
    }
}
