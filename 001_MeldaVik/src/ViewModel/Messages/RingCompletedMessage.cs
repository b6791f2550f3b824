/*
 * Messenger message carrying one bool value to registered recipients.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace MeldaVik.ViewModel.Messages
{
    public class RingCompletedMessage :ValueChangedMessage<bool>
    {
        public RingCompletedMessage(bool value) : base(value)
        { }
    }
}
