/*
 * Edits a color as one brush plus four ARGB channel values that are kept in step. Changing a
 * channel rebuilds the brush from all four channels. A standard color, or the brush returned by
 * the advanced-colors request, is applied to the brush and all channels together. Ok compares the
 * edited color with the brush passed in, and ColorPicked reports whether it differed.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using MeldaVik.ViewModel.Messages;
using System.Windows.Media;

namespace MeldaVik.ViewModel;
public partial class ColorPickerVM : ObservableObject
{
    /// <summary>
    /// This is set only by Ok and is never cleared. It is read through ColorPicked.
    /// </summary>
    private bool _colorPicked;
    private readonly SolidColorBrush _initColorBrush;

    /// <summary>
    /// This constructor sets neither _initColorBrush nor ObmenoLanguage.
    /// </summary>
    public ColorPickerVM()
    {
        _actualColorBrush = new(Colors.Blue);
    }

    public ColorPickerVM(SolidColorBrush actualColorBrush)
    {
        _initColorBrush = actualColorBrush;
        // InitColor writes the backing fields directly, so the channel change handlers do not run
        // and no brush is rebuilt during construction.
        InitColor(actualColorBrush);
        ObmenoLanguage = App.Current.LanguageManager;
    }

#pragma warning disable CS8618
#pragma warning disable CS0414
    [ObservableProperty]
    private SolidColorBrush _actualColorBrush;
#pragma warning restore CS0414
#pragma warning restore CS8618

    public OBMENO_LanguageManager.ObmenoLanguageManager ObmenoLanguage { get; }

    public bool AdvancedColorsVisible
    {
        get
        {
            // The advanced colors option is offered only when the screen scale is at most 1.
            return App.Current.ActualScreen.Scale <= 1f;
        }
    }

    public bool ColorPicked
    {
        get
        {
            return _colorPicked;
        }
    }

    [ObservableProperty]
    private int _valueR;

    [ObservableProperty]
    private int _valueG;

    [ObservableProperty]
    private int _valueB;

    [ObservableProperty]
    private int _valueA;


#pragma warning disable CS8825
    [RelayCommand]
#pragma warning restore CS8825
    private void StandardColor(SolidColorBrush? brush)
    {
        SetColor(brush!);
    }

    private void InitColor(SolidColorBrush brush)
    {
        _actualColorBrush = brush;
        _valueR = brush.Color.R;
        _valueG = brush.Color.G;
        _valueB = brush.Color.B;
        _valueA = brush.Color.A;
    }

    /// <summary>
    /// Each channel setter fires its change handler only when the value differs, and that handler
    /// rebuilds ActualColorBrush. Setting R first builds a brush from the new R and the old G, B
    /// and A. Once all four channels are set, the brush matches the given color as a fresh
    /// instance.
    /// </summary>
    private void SetColor(SolidColorBrush brush)
    {
        ActualColorBrush = brush;
        ValueR = brush.Color.R;
        ValueG = brush.Color.G;
        ValueB = brush.Color.B;
        ValueA = brush.Color.A;
    }

#pragma warning disable CS8825
    [RelayCommand]
#pragma warning restore CS8825
    private void AdvancedColors()
    {
        // The request carries the current brush. The brush in the reply is then applied through
        // SetColor.
        SetColor(WeakReferenceMessenger.Default.Send(new ColorCompletedRequestMessage(this.ActualColorBrush)));
    }

#pragma warning disable CS8825
    [RelayCommand]
#pragma warning restore CS8825
    private void Ok()
    {
        // Colors are compared by value, not by brush reference, because the channel handlers
        // create new brushes. Picking the starting color again counts as no change.
        if (_initColorBrush.Color != ActualColorBrush.Color)
        {
            _colorPicked = true;
        }
    }

    partial void OnValueRChanged(int value)
    {
        // The byte cast drops the high bits, so for example a channel value of 300 becomes 44.
        ActualColorBrush = new(Color.FromArgb((byte)this.ValueA, (byte)value, (byte)this.ValueG, (byte)this.ValueB));
    }

    partial void OnValueGChanged(int value)
    {
        ActualColorBrush = new(Color.FromArgb((byte)this.ValueA, (byte)this.ValueR, (byte)value, (byte)this.ValueB));
    }

    partial void OnValueBChanged(int value)
    {
        ActualColorBrush = new(Color.FromArgb((byte)this.ValueA, (byte)this.ValueR, (byte)this.ValueG, (byte)value));
    }

    partial void OnValueAChanged(int value)
    {
        ActualColorBrush = new(Color.FromArgb((byte)value, (byte)this.ValueR, (byte)this.ValueG, (byte)this.ValueB));
    }
}
