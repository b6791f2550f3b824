using CommunityToolkit.Mvvm.Messaging.Messages;

namespace MeldaVik.ViewModel.Messages {
    /// <summary>
    /// A message indicating that a construction pit action has been completed.
    /// Implements the <see cref="ValueChangedMessage{bool}"/> class to notify subscribers
    /// when the action has been finished and pass a boolean value.
    /// </summary>
    public class BaugrubeActionCompletedMessage : ValueChangedMessage<bool>
    {
        /// <summary>
        /// Kept as its own type so recipients registered for ActionCompletedMessage never receive
        /// construction pit completions, and vice versa.
        /// </summary>
        public BaugrubeActionCompletedMessage(bool value) : base(value)
        {
        }
    }
}
