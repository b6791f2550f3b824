/*
 * Splits a height range into evenly sized layers, coloured in steps from a lower to an upper
 * colour, and can turn them into a horizontal gradient brush. Both constructors fix the range and
 * build the layers. The colour commands open a picker dialog to replace one end colour, and
 * Execute rebuilds the layers with the current colours. Ok converts the layers into the exposed
 * LinearGradientBrush and sets GradientPicked.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using MeldaVik.Model;
using System;
using System.Collections.ObjectModel;
using System.Windows.Media;
using CommunityToolkit.Mvvm.Input;
using OBMENO_LanguageManager;

#nullable enable

namespace MeldaVik.ViewModel
{
    public partial class LinearGradientPickerVM : ObservableObject
    {
        /// <summary>
        /// Only Ok sets _gradientPicked to true and fills _linearGradientBrush, so until then the
        /// flag is false and the brush is null.
        /// </summary>
        private bool _gradientPicked;
        private LinearGradientBrush _linearGradientBrush;

        [ObservableProperty]
        private double _layerHeight = 1d;

        [ObservableProperty]
        private SolidColorBrush _lowerBorderColorBrush = new SolidColorBrush(Colors.Red);

        [ObservableProperty]
        private SolidColorBrush _upperBorderColorBrush = new SolidColorBrush(Colors.Green);

        public LinearGradientPickerVM()
        {
            MinHeight = -10.0;
            MaxHeight = 10.0;
            GradientLayersCollection = new ObservableCollection<GradientLayer>();
            InitLayerHeight();
            CreateGradientLayers();
        }

        public LinearGradientPickerVM(double minHeight, double maxHeight, Color lowerColor, Color upperColor, double layerHeight = 1.0)
        {
            MinHeight = minHeight;
            MaxHeight = maxHeight;
            _lowerBorderColorBrush = new SolidColorBrush(lowerColor);
            _upperBorderColorBrush = new SolidColorBrush(upperColor);
            GradientLayersCollection = new ObservableCollection<GradientLayer>();
            // A requested layer height within 0.01 of the default 1.0 is treated as no request,
            // and InitLayerHeight picks one instead; 2.5 is kept, while 1.005 is replaced.
            if (Math.Abs(_layerHeight-layerHeight) >= 0.01)
            {
                _layerHeight = layerHeight;
            }
            else
            {
                InitLayerHeight();
            }
            CreateGradientLayers();
            ObmenoLanguage = App.Current.LanguageManager;
        }

        public ObmenoLanguageManager ObmenoLanguage { get; }

        public ObservableCollection<GradientLayer> GradientLayersCollection { get; }

        public double MinHeight { get; }

        public double MaxHeight { get; }

        public bool GradientPicked { get { return _gradientPicked; } }

        public LinearGradientBrush LinearGradientBrush { get { return _linearGradientBrush; } }

        /// <summary>
        /// Raises the layer height in whole units until the range holds at most ten layers. For the
        /// range -10 to 10 starting from 1.0, 20 layers is too many, and 2.0 gives exactly 10, so
        /// the loop stops.
        /// </summary>
        private void InitLayerHeight()
        {
            double totalHeight = MaxHeight - MinHeight;
            while (totalHeight / _layerHeight > 10.0)
            {
                _layerHeight++;
            }
        }

        private void CreateGradientLayers()
        {
            // Snaps the start down and the end up to multiples of the layer height, so the layers
            // cover the whole range on a fixed grid. With 0.5 to 3.2 and a height of 1, this
            // starts at 0 and yields 4 layers, from 0–1 up to 3–4.
            double height = Convert.ToInt32(Math.Floor(MinHeight / _layerHeight)) * _layerHeight;
            int numberOfLayers = (int)(Math.Round((Convert.ToInt32(Math.Ceiling(MaxHeight / _layerHeight)) * _layerHeight - height) / _layerHeight, 0));
            // Forcing at least ten layers also keeps numberOfLayers - 1 nonzero for the colour
            // step divisions below.
            if (numberOfLayers <= 1)
            {
                numberOfLayers = 10; // Notloesung bei zu wenig Layern
            }
            // Above 128 layers, the count is capped and the layer height is recomputed from the
            // range, rounded to two decimals; setting the property also notifies the view.
            if (numberOfLayers > 128)
            {
                numberOfLayers = 128; // Notloesung bei zu vielen Layern
                LayerHeight = Math.Round((MaxHeight - MinHeight) / numberOfLayers, 2);
            }

            // Integer division truncates toward zero, so every channel stays between the two end
            // colours and the byte cast cannot wrap. For example, 255 down to 0 over 10 layers
            // gives a step of -28 and ends at 3, not 0.
            int diffA = (_upperBorderColorBrush.Color.A - _lowerBorderColorBrush.Color.A) / (numberOfLayers - 1);
            int diffR = (_upperBorderColorBrush.Color.R - _lowerBorderColorBrush.Color.R) / (numberOfLayers - 1);
            int diffG = (_upperBorderColorBrush.Color.G - _lowerBorderColorBrush.Color.G) / (numberOfLayers - 1);
            int diffB = (_upperBorderColorBrush.Color.B - _lowerBorderColorBrush.Color.B) / (numberOfLayers - 1);

            // Layer n spans n to n+1 layer heights above the start, and its colour is the lower
            // colour plus n channel steps, so layer 0 gets the lower colour exactly.
            for (int n = 0; n < numberOfLayers; n++)
            {
                double lowerBorder = height + _layerHeight * n;
                double upperBorder = height + _layerHeight * (n + 1);
                byte a = (byte)(_lowerBorderColorBrush.Color.A + (diffA * n));
                byte r = (byte)(_lowerBorderColorBrush.Color.R + (diffR * n));
                byte g = (byte)(_lowerBorderColorBrush.Color.G + (diffG * n));
                byte b = (byte)(_lowerBorderColorBrush.Color.B + (diffB * n));
                GradientLayersCollection.Add(new GradientLayer(lowerBorder, upperBorder, new SolidColorBrush(Color.FromArgb(a, r, g, b))));
            }
            // Truncated steps can stop short of the upper colour, so the last layer takes the
            // upper brush itself.
            GradientLayersCollection[GradientLayersCollection.Count - 1].ColorBrush = _upperBorderColorBrush;
        }

        [RelayCommand]
        private void ChangeLowerBorderColor()
        {
            // The brush is replaced only if the dialog reports a pick; the existing layers keep
            // their colours until Execute rebuilds them.
            ColorPickerVM colorPickerVm = new ColorPickerVM(LowerBorderColorBrush);
            View.ColorPicker colorPicker = new View.ColorPicker(colorPickerVm);
            colorPicker.ShowDialog();
            if (colorPickerVm.ColorPicked)
            {
                LowerBorderColorBrush = colorPickerVm.ActualColorBrush;
            }
        }

        [RelayCommand]
        private void ChangeUpperBorderColor()
        {
            ColorPickerVM colorPickerVm = new ColorPickerVM(UpperBorderColorBrush);
            View.ColorPicker colorPicker = new View.ColorPicker(colorPickerVm);
            colorPicker.ShowDialog();
            if (colorPickerVm.ColorPicked)
            {
                UpperBorderColorBrush = colorPickerVm.ActualColorBrush;
            }
        }

        [RelayCommand]
        private void Execute()
        {
            // Clearing first is needed because CreateGradientLayers only appends, and its
            // last-layer fix-up assumes the collection holds only the new layers.
            GradientLayersCollection.Clear();
            CreateGradientLayers();
        }

        private void GenerateLinearGradientBrush()
        {
            // The collection always holds at least two layers here. With 3 layers the step is
            // one third, giving stops 0, 1/3 and 2/3, plus a closing stop at 1.0.
            decimal increaseDecimal = decimal.One / (decimal)GradientLayersCollection.Count;
            // The gradient runs left to right, so the first and lowest layer sits at the left
            // edge.
            _linearGradientBrush = new LinearGradientBrush()
            {
                StartPoint = new System.Windows.Point(0.0, 0.0),
                EndPoint = new System.Windows.Point(1.0, 0.0)
            };
            decimal offset = decimal.Zero;
            foreach (GradientLayer gradientLayer in GradientLayersCollection)
            {
                GradientStop gradientStop = new GradientStop(gradientLayer.ColorBrush.Color, (double)offset);
                _linearGradientBrush.GradientStops.Add(gradientStop);
                offset += increaseDecimal;
            }
            // Repeating the last colour at 1.0 paints the final slice (2/3 to 1 with three layers)
            // as a solid colour instead of a blend.
            GradientStop gradientStopLast = new GradientStop(GradientLayersCollection[GradientLayersCollection.Count - 1].ColorBrush.Color, 1.0);
            _linearGradientBrush.GradientStops.Add(gradientStopLast);
        }

        [RelayCommand]
        private void Ok()
        {
            // The brush is built before the flag is set, so a true GradientPicked always comes
            // with a filled LinearGradientBrush.
            GenerateLinearGradientBrush();
            _gradientPicked = true;
        }
    }
}
