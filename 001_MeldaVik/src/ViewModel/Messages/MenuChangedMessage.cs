/*
 * Messenger message wrapping a single bool value for registered recipients.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace MeldaVik.ViewModel.Messages
{
    public class MenuChangedMessage : ValueChangedMessage<bool>
    {
        public MenuChangedMessage(bool value) : base(value)
        { }
    }
}
