/*
 * Messenger message wrapping one bool value for recipients registered for this type.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace MeldaVik.ViewModel.Messages
{
    public class VolumenSettingsApplyMessage : ValueChangedMessage<bool>
    {
        public VolumenSettingsApplyMessage(bool value) : base(value)
        { }
    }
}
