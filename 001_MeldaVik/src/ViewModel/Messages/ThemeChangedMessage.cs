/*
 * Messenger message carrying one EThemes value to recipients of this type.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using OBMENO_Styles.Themes;

namespace MeldaVik.ViewModel.Messages
{
    public class ThemeChangedMessage : ValueChangedMessage<EThemes>
    {
        public ThemeChangedMessage(EThemes value) : base(value)
        { }
    }
}
