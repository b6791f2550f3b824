/*
 * Messenger message wrapping one bool value for recipients of this type.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace MeldaVik.ViewModel.Messages
{
    public class SaveProtocolMessage : ValueChangedMessage<bool>
    {
        public SaveProtocolMessage(bool value) : base(value)
        { }
    }
}
