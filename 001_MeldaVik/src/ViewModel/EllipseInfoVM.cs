/*
 * Shows an ellipse's axes, length and area, each rounded to three decimals. The constructor sets
 * the backing fields directly, so no change hooks run on creation. Later edits to Major or Minor
 * are written to the ellipse and then refresh the length and area texts.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using MeldaVik.Interfaces;
using MeldaVik.Utilities;

namespace MeldaVik.ViewModel
{
    public partial class EllipseInfoVM : BaseInfoVM
    {
        private readonly IEllipseInfo _ellipseInfo;
        private readonly IVdContainer _vdContainer;

        [ObservableProperty]
        private double _major;
        [ObservableProperty]
        private double _minor;

        [ObservableProperty]
        private string _text1;
        [ObservableProperty]
        private string _text2;
        [ObservableProperty]
        private string _text3;
        [ObservableProperty]
        private string _info1;
        [ObservableProperty]
        private string _info2;
        [ObservableProperty]
        private string _info3;

        public EllipseInfoVM() : base()
        {
            Title = "Ellipse";
        }

        public EllipseInfoVM(IEllipseInfo ellipseInfo, IVdContainer vdContainer) : base(ellipseInfo, vdContainer)
        {
            _ellipseInfo = ellipseInfo;
            _vdContainer = vdContainer;

            // Assigning the fields instead of the properties keeps OnMajorChanged and
            // OnMinorChanged from writing the rounded values back to the ellipse; for example
            // 4.56789 is shown as 4.568 while the ellipse keeps its exact value.
            _major = Math.Round(_ellipseInfo.Major, 3);
            _minor = Math.Round(_ellipseInfo.Minor, 3);

            Title = Tools.GetObjectTitle(_ellipseInfo.GetType(), ObmenoLanguage);

            _text1 = ObmenoLanguage.GetText(139) + ":";
            // A length of 12.34567 is shown as "12.346m".
            _info1 = Math.Round(_ellipseInfo.Length, 3).ToString() + "m";

            _text2 = ObmenoLanguage.GetText(267) + ":";
            _info2 = Math.Round(_ellipseInfo.Area, 3).ToString() + "m²";
        }

        private void UpdateInfo()
        {
            Info1 = Math.Round(_ellipseInfo.Length, 3).ToString() + "m";
            Info2 = Math.Round(_ellipseInfo.Area, 3).ToString() + "m²";
        }

        /// <summary>
        /// The new axis is assigned first, so UpdateInfo reads Length and Area from the ellipse
        /// after the change.
        /// </summary>
        partial void OnMajorChanged(double value)
        {
            _ellipseInfo.Major = value;
            UpdateInfo();
        }

        partial void OnMinorChanged(double value)
        {
            _ellipseInfo.Minor = value;
            UpdateInfo();
        }
    }
}
