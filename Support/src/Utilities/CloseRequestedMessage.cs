using CommunityToolkit.Mvvm.Messaging.Messages;

namespace OBMENO_Utilities.ViewModel.Messages
{
    /// <summary>
    /// Sent through WeakReferenceMessenger.Default when the job behind the open progress window has ended;
    /// the progress window closes on it, whatever the value. The value is carried for the receivers: the
    /// senders pass true where the job failed or a message follows at once, false where it went on normally.
    /// </summary>
    public class CloseRequestedMessage : ValueChangedMessage<bool>
    {
        public CloseRequestedMessage(bool value) : base(value)
        {
        }
    }
}
