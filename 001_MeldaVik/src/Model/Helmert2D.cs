/*
 * Fits a 2D Helmert transformation from matching reference and target coordinates, then transforms
 * single points with it. The constructor sizes the library object, runs the fit in Init and loads
 * the resulting parameters, so Calculate works as soon as the object exists. The parameters and
 * per-point deviations are read once after the fit and exposed as properties.
 */
using MinoTra;

namespace MeldaVik.Model
{
    public class Helmert2D
    {
        #region Fields

        private clHelmert4 _helmert4;
        private double[,] _refCoordinates;
        private double[,] _targetCoordinates;
        private double _sx;
        private double _rotation;
        private double _m;
        private double[] _klaffenLage;
        private double _X0;
        private double _Y0;
        private double _A;
        private double _O;
        private double[] _devX;
        private double[] _devY;

        #endregion Fields

        #region Constructors

        public Helmert2D(double[,] refCoordinates, double[,] targetCoordinates)
        {
            _refCoordinates = refCoordinates;
            _targetCoordinates = targetCoordinates;
            _helmert4 = new clHelmert4();
            // Length divided by Rank counts points only for n×2 arrays. For example, four points
            // in a [4,2] array give 8 / 2 = 4.
            _helmert4.SetNrOfPoints(_refCoordinates.Length / _refCoordinates.Rank);
            _klaffenLage = new double[_refCoordinates.Length / refCoordinates.Rank];
            Init();
        }

        #endregion Constructors

        #region Properties

        public double Rotation => _rotation;

        public double Scale => _m;

        public double X0 => _X0;

        public double Y0 => _Y0;

        public double[] DevX => _devX;

        public double[] DevY => _devY;

        #endregion Properties

        #region Public Methods

        public double[] Calculate(double x, double y)
        {
            double[] source = { x, y };
            double[] target = new double[2];
            _helmert4.Global_Local_Helmert2d_Transform(source, ref target);
            return target;
        }

        #endregion Public Methods

        #region Private Methods

        private void Init()
        {
            double[] inputValues = new double[2];
            double[] outputValues = new double[2];
            // The fit writes its results back through the ref arguments. outputValues is not read
            // afterwards.
            _helmert4.Global_Local_Helmert2d_Transformation(_refCoordinates, _targetCoordinates, inputValues,
                ref _sx, ref _rotation, ref _m, ref _klaffenLage, ref outputValues,
                ref _X0, ref _Y0, ref _A, ref _O, ref _devX, ref _devY);
            // Loading the fitted parameters here is what the transform in Calculate relies on.
            _helmert4.Init(_X0, _Y0, _A, _O);
        }

        #endregion Private Methods
    }
}
