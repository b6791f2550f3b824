using CommunityToolkit.Mvvm.Messaging.Messages;

namespace MeldaVik.ViewModel.Messages {
    /// <summary>
    /// A message request indicating that an action is being requested.
    /// Implements the <see cref="RequestMessage{bool}"/> class to initiate a request
    /// for an action and pass a boolean value.
    /// </summary>
    public class ActionCompletedRequestMessage : RequestMessage<bool> { }
}
