/*
 * Messenger message carrying one bool value to recipients of this type.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace MeldaVik.ViewModel.Messages
{
    public class LayerManagerCompletedMessage : ValueChangedMessage<bool>
    {
        public LayerManagerCompletedMessage(bool value) : base(value)
        { }
    }
}
