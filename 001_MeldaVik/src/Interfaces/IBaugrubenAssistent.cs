using MeldaVik.Model;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.Interfaces
{
    /// <summary>
    /// The steps build on each other as their summaries state. The UDGM is set first, the humus or
    /// Werkplanum DGM is based on it, and the LDGM on that. DrawFormDGM is needed before
    /// CalculateVolumes for the volumes to come out right. DrawBaugrube stores the DGMs only after
    /// the user has accepted the estimated result. IsBaugrubeCovered returns bool?, so callers must
    /// handle null as well as true and false.
    /// </summary>
    public interface IBaugrubenAssistent
    {
        // provide access to current baugrube
        IBaugrube ActualBaugrube { get; }

        // provide access to the initial form
        vdFigure InitForm { get; }

        /// <summary>
        /// FormDefined, ModelCompleted and BaugrubeCompleted are read-only progress flags for the
        /// form, model and Baugrube stages. They are set only by the implementation.
        /// </summary>
        bool FormDefined { get; }

        bool ModelCompleted { get; }

        bool BaugrubeCompleted { get; }

        /// <summary>
        /// Sets the initform of the baugrube to the defined formTemp linework of the new baugrube
        /// </summary>
        /// <param name="figure"></param>
        /// <returns></returns>
        bool SetInitForm(vdFigure figure);

        /// <summary>
        /// Draws the GrubenForm based on the user defined form and the define specifications on slopeAngle and depth
        /// </summary>
        /// <param name="baseHeight"></param>
        void DrawGrubenForm(double baseHeight);

        /// <summary>
        /// Redraw existing GrubenForm based on the existing base height
        /// </summary>
        /// <param name="baseHeight"></param>
        void UpdateGrubenForm(double baseHeight);

        /// <summary>
        /// Draws Baugrenzen (definition of the workspace) out of GrubenForm
        /// </summary>
        /// <param name="offset"></param>
        void DrawWorkspace(double offset);

        /// <summary>
        /// Draws Böschungskrone out of GrubenForm
        /// </summary>
        /// <param name="slopeAngle"></param>
        /// <param name="depth"></param>
        void DrawBoeschungsKopf(SlopeAngle slopeAngle, double depth);

        /// <summary>
        /// Draws the model based on the entered form and the defined depth
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="slopeAngle"></param>
        /// <param name="depth"></param>
        void DrawModel(double offset, SlopeAngle slopeAngle, double depth);

        /// <summary>
        /// Redraws existing model based on existing geometry and new baseheight
        /// </summary>
        /// <param name="offset"></param>
        /// <param name="slopeAngle"></param>
        /// <param name="depth"></param>
        /// <param name="baseHeight"></param>
        void RedrawModel(double offset, SlopeAngle slopeAngle, double depth, double baseHeight);

        /// <summary>
        /// Redraw GrubenForm, Model and Böschung and store the estimated DGM's
        /// </summary>
        void DrawEstimatedUpperDGM();

        /// <summary>
        /// Check if defined humusDepth is above or below the current upper DGM
        /// </summary>
        /// <param name="dgmWrapper"></param>
        /// <param name="humusDepth"></param>
        /// <returns></returns>
        bool CheckHumusDepth(IDGMWrapper dgmWrapper, double humusDepth);

        /// <summary>
        /// Determine if current baugrubenform is completely covered by upper DGM
        /// </summary>
        /// <param name="dgmWrapper"></param>
        /// <returns></returns>
        bool? IsBaugrubeCovered(IDGMWrapper dgmWrapper);

        /// <summary>
        /// Determine the current upper DGM and copy DGM "I" to DGM "U" to set the actual upper DGM
        /// </summary>
        /// <param name="dgmWrapper"></param>
        /// <param name="baseHeight"></param>
        /// <param name="slopeAngle"></param>
        void SetUpperDGM(IDGMWrapper dgmWrapper, double baseHeight, SlopeAngle slopeAngle);

        /// <summary>
        /// Redraw Böschung Figur based on existing UDGM
        /// </summary>
        /// <param name="slopeAngle"></param>
        void DrawBoeschung(SlopeAngle slopeAngle);

        /// <summary>
        /// Create the estimated humus- or werkplanum DGM 
        /// </summary>
        /// <param name="depth"></param>
        /// <param name="humusDepth"></param>
        void DrawEstimatedHumusDGM(double depth, double humusDepth);

        /// <summary>
        /// Set the humus- or werkplanum DGM based on the UDGM - if humusDepth below UDGM
        /// </summary>
        /// <param name="humusDepth"></param>
        void DrawHumusDGM(double humusDepth);

        /// <summary>
        /// Create lower DGM (LDGM) based on humus- or werkplanum DGM
        /// </summary>
        void DrawLowerDGM();

        /// <summary>
        /// Draw GrubenForm Dgm in order to calculate the volumes properly
        /// </summary>
        void DrawFormDGM();

        /// <summary>
        /// Define Baugrube base on UDGM and LDGM
        /// </summary>
        /// <param name="depth"></param>
        /// <param name="slopeAngle"></param>
        /// <param name="humusDepth"></param>
        void DrawEstimatedBaugrube(double depth, SlopeAngle slopeAngle, double humusDepth);

        /// <summary>
        /// After user acception, store all DGM's for authentic baugruben
        /// </summary>
        /// <param name="dgmWrapper"></param>
        /// <param name="slopeAngle"></param>
        /// <param name="humusDepth"></param>
        void DrawBaugrube(IDGMWrapper dgmWrapper, SlopeAngle slopeAngle, double humusDepth);

        /// <summary>
        /// Delete InitForm and Grubenforms Dgm
        /// </summary>
        void DeleteInitForm();

        /// <summary>
        /// Delete model's, böschung and form object and dgm's
        /// </summary>
        void DeleteModel();

        /// <summary>
        /// Delete Baugruben all dgm objects (include dgmCopy)
        /// </summary>
        void DeleteBaugrube();

        /// <summary>
        /// Calculate volumes of model and baugrube
        /// </summary>
        bool CalculateVolumes();

        /// <summary>
        /// Create Pdf protocol of the Model and Baugrube, as well as the volumes
        /// </summary>
        /// <param name="baustelle"></param>
        /// <param name="gewerk"></param>
        /// <returns></returns>
        bool CreatePDFProtocol(string baustelle, string gewerk);

        // Saving of REB22 and Protocol files

        bool CopyREB22Files(string dir);

        /// <summary>
        /// Both copy methods take a target directory and report the outcome as bool. The PDF
        /// protocol copied here is the one CreatePDFProtocol writes.
        /// </summary>
        bool CopyPDFProtocol(string dir);
    }
}
