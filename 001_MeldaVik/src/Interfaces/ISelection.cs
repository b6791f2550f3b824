using MeldaVik.Model;
using System.Collections.Generic;
using VectorDraw.Geometry;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdPrimaries;

namespace MeldaVik.Interfaces
{
    /// <summary>
    /// Contract for selection handling in the drawing, covering standard selection, grips, marked
    /// points and lines, and selection-error prompts.
    /// </summary>
    public interface ISelection
    {
        /// <summary>
        /// When true, more than one figure can be held in the selection at once.
        /// </summary>
        bool MultiSelection { get; set; }
        bool GripSelectionExists { get; }

        /// <summary>
        /// Whether grips are shown automatically on selection; the default of ClearGripSelection
        /// refers to this behaviour.
        /// </summary>
        bool AutoGrip { get; set; }

        /// <summary>
        /// Erstellt ein Dictionary, das für jeden Typ von figure im Selection ein IInfoObject erzeugt und in einer Liste speichert. 
        /// </summary>
        Dictionary<System.Type, List<IInfoObject>> CreateInfoObjectsDictionary(vdSelection selection);

        // Standard Selection
        void RegisterStandardSelection(System.Action<Dictionary<System.Type, List<IInfoObject>>> updateOnSelection);
        /// <summary>
        /// Counterpart of RegisterStandardSelection; call it before registering another callback so
        /// that only one is active.
        /// </summary>
        void DeregisterStandardSelection();

        // Grip-Selection
        void ChangeGripSelection(List<IInfoObject> infoObjects);
        /// <summary>
        /// The autoGrip argument defaults to true, so callers that leave it out keep automatic
        /// grips enabled.
        /// </summary>
        void ClearGripSelection(bool autoGrip = true);


        /// <summary>
        /// Methode markiert einen angeklickten Punkt im Grundriss.
        /// </summary>
        /// <param name="point">Punkt, der angeklickt wurde.</param>
        /// <param name="onlyOnePoint">True, wenn nur ein Punkt der letzte markierte Punkt ist. False, wenn mehrere Punkte markiert werden können.</param>
        void MarkSelectedPoint(gPoint point, bool onlyOnePoint = true);
        /// <summary>
        /// Registers a point to be marked; release it with DeregisterPointToMark.
        /// </summary>
        void RegisterPointToMark(gPoint point);

        void DeregisterPointToMark();

        /// <summary>
        /// Methode markiert eine angeklickte Linie im Grundriss.
        /// </summary>
        /// <param name="curve">Linie, auf die der Benutzer geklickt hat.</param>
        /// <param name="onlyOneLine">True, wenn nur eine Linie die letzte markierte Linie ist. False, wenn mehrere Linien markiert werden können.</param>
        void MarkSelectedLine(vdCurve curve, bool onlyOneLine = true);

        /// <summary>
        /// Registers a curve to be marked; release it with DeregisterLineToMark.
        /// </summary>
        void RegisterLineToMark(vdCurve curve);

        void DeregisterLineToMark();

        // Error-Message
        void RegisterOnSelectionError();
        /// <summary>
        /// Pairs with RegisterOnSelectionError; the error prompt is shown when filtering leaves no
        /// selected figures.
        /// </summary>
        void DeregisterOnSelectionError();

        /// <summary>
        /// Abgewandelte Methode zum Vectordraw-Select. Man kann zusätzlich das Prompt anpassen, das dem Benutzer angezeigt wird.
        /// Diese Methode hat zusätzlich den Parameter specification: Ist dieser nicht null, werden die figures im selection-Objekt,
        /// die die specification nicht erfüllen, deselektiert.
        /// Wenn die Anzahl selektierter Figuren auf null geht, wird der Errorprompt dem Benutzer angezeigt.
        /// </summary>
        /// <param name="specification">ISpecification, die vdFigures überprüft, ob sie für Selektion in Frage kommen oder nicht.</param>
        /// <returns>false, wenn der Benutzer die Selektion mit Escape abgebrochen hat, sonst true</returns>
        bool SelectEntities(out vdSelection selection, string selMode, string prompt);
        /// <summary>
        /// A null specification keeps every selected figure; a false return means the user
        /// cancelled with Escape.
        /// </summary>
        bool SelectEntities(out vdSelection selection, ISpecification<vdFigure> specification, string selMode, string prompt, string errorPrompt);
        void SelectSimilar(SimilarDef similarDef);

        /// <summary>
        /// Shows grips for the given objects when value is true and hides them when it is false.
        /// </summary>
        void ShowGrips(List<IInfoObject> infoObjects, bool value);
    }
}
