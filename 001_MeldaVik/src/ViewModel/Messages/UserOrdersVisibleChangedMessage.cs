/*
 * Messenger message carrying one bool value to recipients registered for this type.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace MeldaVik.ViewModel.Messages
{
    public class UserOrdersVisibleChangedMessage : ValueChangedMessage<bool>
    {
        public UserOrdersVisibleChangedMessage(bool value) : base(value)
        { }
    }
}
