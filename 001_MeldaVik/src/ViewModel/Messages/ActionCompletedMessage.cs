using CommunityToolkit.Mvvm.Messaging.Messages;

namespace MeldaVik.ViewModel.Messages {
    /// <summary>
    /// A message indicating that an action has been completed.
    /// Implements the <see cref="ValueChangedMessage{bool}"/> class to notify subscribers
    /// when the action has been finished and pass a boolean value.
    /// </summary>
    public class ActionCompletedMessage : ValueChangedMessage<bool>
    {
        /// <summary>
        /// The flag travels unchanged as Value; subscribers decide what true or false means, since
        /// the message itself never interprets it.
        /// </summary>
        public ActionCompletedMessage(bool value) : base(value)
        {
        }
    }
}
