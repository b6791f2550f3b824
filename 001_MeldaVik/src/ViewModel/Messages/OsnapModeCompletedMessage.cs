/*
 * Messenger message wrapping one bool value for recipients of this type.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace MeldaVik.ViewModel.Messages
{
    public class OsnapModeCompletedMessage : ValueChangedMessage<bool>
    {
        public OsnapModeCompletedMessage(bool value) : base(value)
        { }
    }
}
