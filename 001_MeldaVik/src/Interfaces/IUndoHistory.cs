using System;
using VectorDraw.Professional.vdObjects;

namespace MeldaVik.Interfaces
{
    /// <summary>
    /// Undo and redo history of the document; HistoryChanged signals that CanUndo or CanRedo may
    /// have changed.
    /// </summary>
    public interface IUndoHistory
    {
        event EventHandler HistoryChanged;

        bool CanUndo { get; }
        bool CanRedo { get; }

        /// <summary>
        /// Rückgängig machen von Änderungen.
        /// In der Methode wird die Undo-Methode des Documents je nach Größe des vdUndoHistory gp-Objekts aufgerufen.
        /// </summary>
        /// <param name="command">Command, das rückgängig gemacht wird.</param>
        void Undo(string command);
        /// <summary>
        /// Only meaningful when CanRedo is true.
        /// </summary>
        void Redo();

        void ClearAll();
        /// <summary>
        /// Discards the redo steps only, keeping the undo steps.
        /// </summary>
        void ClearRedo();

        /// <summary>
        /// Löscht die i-letzten Schritte aus der Undo-History
        /// </summary>
        void DeleteUndoActions(int i = 1);


        /// <summary>
        /// Löscht eine Undo-Gruppe
        /// </summary>
        void DeleteGroup();
    }
}
