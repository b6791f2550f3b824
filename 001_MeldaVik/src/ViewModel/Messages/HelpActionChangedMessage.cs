using CommunityToolkit.Mvvm.Messaging.Messages;
using MeldaVik.Model;

namespace MeldaVik.ViewModel.Messages {
    /// <summary>
    /// A message indicating that the help action has changed.
    /// Implements the <see cref="ValueChangedMessage{HelpAction}"/> class to notify subscribers
    /// when the help action has changed and pass the new help action.
    /// </summary>
    public class HelpActionChangedMessage : ValueChangedMessage<HelpAction>
    {
        /// <summary>
        /// Recipients receive the HelpAction exactly as passed; this constructor neither validates
        /// nor copies it before exposing it as Value.
        /// </summary>
        public HelpActionChangedMessage(HelpAction value) : base(value) 
        {
        }
    }
}
