using System.Collections.Generic;
using System.Drawing;
using System;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Professional.vdPrimaries;
using VectorDraw.Professional.vdCollections;
using MeldaVik.Model;

namespace MeldaVik.Interfaces
{
    /// <summary>
    /// Schnittstelle für Klassen, die das VectorDraw-Document (und andere Objekte, die wichtig für das Programm sind) überarbeiten.
    /// </summary>
    public interface IVdContainer : IFile, IDraw, ICalculate, IOsnapMode, ISelection, IView, IPrint, ITools 
    {
        /// <summary>
        /// Central facade that combines the file, draw, calculate, snap, selection, view, print and
        /// tool contracts over one vdDocument.
        /// </summary>
        vdDocument Document { get; }

        bool IsModified { get; }
        string FilePath { get; }
        string FileFormat { get; }
        string Version { get; }
        bool LineWeightDisplay { get; set; }
        bool BlockAttributeHandlesVisible { get; set; }
        bool ModelActive { get; }
        /// <summary>
        /// IsActionActive and ActionCancelled report the state of the currently running user
        /// action.
        /// </summary>
        bool IsActionActive { get; }
        bool ActionCancelled { get; }
        EInheritance ActiveColorInheritance { get; set; }
        Color ActivePenColor { get; set; }
        vdLineType ActiveLineType { get; set; }
        VdConstLineWeight ActiveLineWeight { get; set; }
        double MouseElevation { get; }
        /// <summary>
        /// Undo history that belongs to this document.
        /// </summary>
        IUndoHistory UndoHistory { get; }

        void SetColors(Color backgroundColor, Color foregroundColor, Color cursorColor, Color osnapColor);
        void ApplyOperationalSettings();
        void ApplyVisualSettings(bool lineWeightDisplay);
        void ApplyScaleFactor(double factor);
        /// <summary>
        /// Resets the container to its initial state.
        /// </summary>
        void SetInitState();

        /// <summary>
        /// The bool result reports whether the layer was added.
        /// </summary>
        bool AddNewLayer(string name);

        /// <summary>
        /// Full overload that sets the visibility, freeze and lock states, colour, line type and
        /// line weight in one call.
        /// </summary>
        bool AddNewLayer(string name, bool on, bool frozen, bool locked, Color color, vdLineType lineType, VdConstLineWeight lineWeight);

        /// <summary>
        /// Looks up a layer by name.
        /// </summary>
        vdLayer FindLayer(string name);

        string GetActiveLayerName();

        /// <summary>
        /// The bool result reports whether the named layer became the active layer.
        /// </summary>
        bool SetActiveLayer(string name);

        /// <summary>
        /// The dictionary is keyed by layer name, so names are unique within it.
        /// </summary>
        Dictionary<string, vdLayer> GetAllLayers();

        /// <summary>
        /// Check this before DeleteLayer when layer contents must be kept.
        /// </summary>
        bool IsLayerEmpty(string name);

        /// <summary>
        /// excludeFromHistory true keeps the deletion out of the undo history, so it cannot be
        /// undone.
        /// </summary>
        void DeleteLayer(string name, bool excludeFromHistory = false);

        List<LineType> GetAllLineTypes(string layer, double scale);

        /// <summary>
        /// Methode gibt Linientyp zu einer gewissen Linien-Ebene zurück. Ist die Linien-Ebene null, wird der Linientyp des aktiven Layers zurückgegeben.
        /// </summary>
        /// <param name="layer">Linien-Ebene, von der man den Namen des Linientyps wissen möchte.</param>
        /// <returns>Name des Linientyps.</returns>
        string GetLayerLineType(string layer);
        /// <summary>
        /// Methode gibt Linientyp-Objekt zu dem übergebenen Namen zurück.
        /// </summary>
        /// <param name="name">Name des Linientyps</param>
        vdLineType GetLineType(string name);

        /// <summary>
        /// Lists the line weights available for the given layer.
        /// </summary>
        List<LineWeight> GetAllLineWeights(string layer);

        double GetLayerLineWeight(string layer);

        /// <summary>
        /// Converts a list index into the matching VectorDraw line-weight constant.
        /// </summary>
        VdConstLineWeight GetLineWeight(int index);

        List<BlockType> GetAllBlockTypes(Func<string, Bitmap> findBlockBitmap, EExpSelection expSelection);

        /// <summary>
        /// When onlyLastAction is true, only the most recent action is cancelled.
        /// </summary>
        void Cancel(bool onlyLastAction);

        /// <summary>
        /// Returns a count as an int.
        /// </summary>
        int Purge();

        /// <summary>
        /// Zeichenbereich wird mit einem Standardabstand invalidiert.
        /// Wird verwendet, weil das Invalidate in der Dokument-Instanz den gesetzten Abstand nicht verwendet, wenn die void-Methode verwendet wird.
        /// </summary>
        void InvalidateWithStandardOffset(Box box);

        /// <summary>
        /// Methode invalidiert den aktuellen Bereich im Grundriss, sodass das Zeichenfenster neu gezeichnet werden muss.
        /// </summary>
        /// <param name="now">gibt an, ob Zeichenfenster sofort invalidiert wird oder zeitnah. Nur auf True wenn genau weiß, was man tut.</param>
        void Redraw(bool now);

        /// <summary>
        /// Registers a single callback for layout changes; remove it with
        /// DeregisterOnLayoutChanged.
        /// </summary>
        void RegisterOnLayoutChanged(System.Action onLayoutChanged);

        void DeregisterOnLayoutChanged();

        // Erstellt Block (GP) anhand des aktuellen GP
        void MakeBlockFromDocument(string name, gPoint basePoint);
        void CloneAndAddBlock(vdBlock block);
        /// <summary>
        /// The bool result reports whether a block with that name was removed.
        /// </summary>
        bool RemoveBlock(string name);

        void Prompt(string text);

        double GetMaxDimension();

        void ClipCut();
        void ClipCopy();
        void ClipPaste();

        /// <summary>
        /// alphaBlending is a byte, so the blending value ranges from 0 to 255.
        /// </summary>
        vdColor ConvertToVdColor(Color color, byte alphaBlending);
    }
}
