using CommunityToolkit.Mvvm.Messaging.Messages;

namespace MeldaVik.ViewModel.Messages {
    /// <summary>
    /// A message indicating that the general information has been updated.
    /// Implements the <see cref="ValueChangedMessage{bool}"/> class to notify subscribers
    /// when the general information has been updated and pass a boolean value.
    /// </summary>
    public class GeneralInfoUpdateMessage : ValueChangedMessage<bool>
    {
        /// <summary>
        /// Its type name differs from its file name, so look for GeneralInfoUpdateMessage when
        /// registering recipients or searching usages.
        /// </summary>
        public GeneralInfoUpdateMessage(bool value) : base(value) {}
    }
}
