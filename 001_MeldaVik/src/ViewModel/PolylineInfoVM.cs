using System;
using CommunityToolkit.Mvvm.ComponentModel;
using MeldaVik.Interfaces;
using MeldaVik.Utilities;

namespace MeldaVik.ViewModel
{
  /// <summary>
  /// Class PolylineInfoVM.
  /// Implements the <see cref="BaseInfoVM" />
  /// </summary>
  /// <seealso cref="BaseInfoVM" />
  public partial class PolylineInfoVM : BaseInfoVM
  {
    /// <summary>
    /// The polyline information
    /// </summary>
    protected readonly IPolylineInfo _polylineInfo;

    /// <summary>
    /// The vd container
    /// </summary>
    protected readonly IVdContainer _vdContainer;

    /// <summary>
    /// The text1
    /// </summary>
    [ObservableProperty]
    private string _text1;

    /// <summary>
    /// The text2
    /// </summary>
    [ObservableProperty]
    private string _text2;

    /// <summary>
    /// The text3
    /// </summary>
    [ObservableProperty]
    private string _text3;

    /// <summary>
    /// The information1
    /// </summary>
    [ObservableProperty]
    private string _info1;

    /// <summary>
    /// The information2
    /// </summary>
    [ObservableProperty]
    private string _info2;

    /// <summary>
    /// The information3
    /// </summary>
    [ObservableProperty]
    private string _info3;

    /// <summary>
    /// Initializes a new instance of the <see cref="PolylineInfoVM"/> class.
    /// </summary>
    public PolylineInfoVM()
    {
      Title = "Linienzug";
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PolylineInfoVM" /> class.
    /// </summary>
    /// <param name="polylineInfo">The polyline information.</param>
    /// <param name="vdContainer">The vd container.</param>
    public PolylineInfoVM(IPolylineInfo polylineInfo, IVdContainer vdContainer)
      : base(polylineInfo, vdContainer)
    {
      _polylineInfo = polylineInfo;
      _vdContainer = vdContainer;
      // The handlers are attached once here and never detached, so the coordinates view model
      // keeps this instance alive for as long as it lives.
      CoordinatesVm.VertexChanged += OnVertexChanged!;
      CoordinatesVm.CoordinatesChanged += OnCoordinatesChanged!;
      Title = Tools.GetObjectTitle(_polylineInfo.GetType(), ObmenoLanguage);
      _text1 = ObmenoLanguage.GetText(139) + ":";
      _info1 = Math.Round(_polylineInfo.Length, 3) + "m";
      // An open chain leaves Text2 and Info2 unset; a closed one with no area shows the caption
      // with an empty value.
      if (_polylineInfo.Closed)
      {
        _text2 = ObmenoLanguage.GetText(267) + ":";
        if (_polylineInfo.Area != null)
        {
          _info2 = Math.Round((double)_polylineInfo.Area, 3) + "m²";
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is closed.
    /// </summary>
    /// <value><c>true</c> if this instance is closed; otherwise, <c>false</c>.</value>
    public bool IsClosed
    {
      get
      {
        return _polylineInfo.Closed;
      }

      set
      {
        _polylineInfo.Closed = value;
        // Vertex 0 means no segment is selected, so the totals are refreshed; with a segment
        // selected, the segment lines stay as they are until the next vertex or coordinate change.
        if (_polylineInfo.CurrentVertex == 0)
        {
          GeneralInfo();
        }

        OnPropertyChanged(nameof(IsClosed));
      }
    }

    /// <summary>
    /// Generals the information.
    /// </summary>
    private void GeneralInfo()
    {
      Info1 = Math.Round(_polylineInfo.Length, 3) + "m";
      if (_polylineInfo.Closed)
      {
        Text2 = ObmenoLanguage.GetText(267) + ":";
        if (_polylineInfo.Area != null)
        {
          Info2 = Math.Round((double)_polylineInfo.Area, 3) + "m²";  
        }
      }
      else
      {
        Text2 = string.Empty;
        Info2 = string.Empty;
      }
    }

    /// <summary>
    /// Segments the information.
    /// </summary>
    private void SegmentInfo()
    {
      // When the segment length or slope is null, the previous Info1 or Info2 text is left in
      // place rather than cleared.
      if (_polylineInfo.SegmentLength != null)
      {
        Info1 = _polylineInfo.SegmentStartVertex + " -> " + _polylineInfo.SegmentEndVertex + " = " + Math.Round((double)_polylineInfo.SegmentLength, 3) + "m (" + Math.Round(_polylineInfo.Length, 3) + ")";
      }

      Text2 = ObmenoLanguage.GetText(265) + ":";
      if (_polylineInfo.SegmentInclination != null)
      {
        // The slope is shown as a percentage, rounded to three decimals.
        Info2 = _polylineInfo.SegmentStartVertex + " -> " + _polylineInfo.SegmentEndVertex + " = " + Math.Round((double)_polylineInfo.SegmentInclination, 3) + "%";  
      }
    }

    /// <summary>
    /// Called when [vertex changed].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void OnVertexChanged(object sender, EventArgs e)
    {
      UpdateInfo();
    }

    /// <summary>
    /// Called when [coordinates changed].
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void OnCoordinatesChanged(object sender, EventArgs e)
    {
      UpdateInfo();
    }

    /// <summary>
    /// Updates the information.
    /// </summary>
    private void UpdateInfo()
    {
      // CurrentVertex 0 selects the whole chain (length and area); any other value shows the
      // segment ending there, for example "2 -> 3 = 4.125m (12.5)" with the total length in
      // brackets.
      if (_polylineInfo.CurrentVertex == 0)
      {
        GeneralInfo();
      }
      else
      {
        SegmentInfo();
      }
    }
  }
}
