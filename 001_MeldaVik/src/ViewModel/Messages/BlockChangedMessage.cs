using CommunityToolkit.Mvvm.Messaging.Messages;
using VectorDraw.Professional.vdPrimaries;

#nullable disable
namespace MeldaVik.ViewModel.Messages {
    /// <summary>
    /// A message indicating that the selected block has changed.
    /// Implements the <see cref="ValueChangedMessage{vdBlock}"/> class to notify subscribers
    /// when the block has changed and pass a reference to vdBlock object.
    /// </summary>
    public class BlockChangedMessage : ValueChangedMessage<vdBlock>
    {
        /// <summary>
        /// Nullable checks are disabled here, so a null block can be passed and arrives as Value;
        /// recipients must handle that case themselves.
        /// </summary>
        public BlockChangedMessage(vdBlock value) : base(value)
        {
        }
    }
}
