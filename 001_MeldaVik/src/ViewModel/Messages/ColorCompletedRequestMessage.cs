using CommunityToolkit.Mvvm.Messaging.Messages;
using System.Windows.Media;

namespace MeldaVik.ViewModel.Messages {
    /// <summary>
    /// Represents a request message for completing the color.
    /// Implements the <see cref="RequestMessage{SolidColorBrush}"/> class.
    /// Contains a property for the solid color brush.
    /// </summary>
    public class ColorCompletedRequestMessage : RequestMessage<SolidColorBrush>
    {
        /// <summary>
        /// Brush is carried separately from the request's Response; the replying recipient supplies
        /// Response, while Brush is fixed at construction and read-only afterward.
        /// </summary>
        public ColorCompletedRequestMessage(SolidColorBrush brush)
        {
            Brush = brush;
        }

        /// <summary>
        /// Gets the solid color brush.
        /// </summary>
        public SolidColorBrush Brush { get; }
    }
}
