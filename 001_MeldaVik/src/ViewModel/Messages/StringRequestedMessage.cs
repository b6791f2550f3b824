/*
 * Request message: a recipient replies with a string, which the sender reads.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;

namespace MeldaVik.ViewModel.Messages
{
    public class StringRequestedMessage : RequestMessage<string>
    { }
}
