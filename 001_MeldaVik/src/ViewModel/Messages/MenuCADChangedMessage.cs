/*
 * Messenger message carrying one bool value, sent to subscribers of this type.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace MeldaVik.ViewModel.Messages
{
    public class MenuCADChangedMessage : ValueChangedMessage<bool>
    {
        public MenuCADChangedMessage(bool value) : base(value)
        { }
    }
}
