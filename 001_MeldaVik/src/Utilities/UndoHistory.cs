/*
 * Wraps a VectorDraw document's undo history, exposing undo and redo state and raising
 * HistoryChanged when the library stores a value or the history is cleared or trimmed. Undo with
 * "BEGIN" records the undo stack count before running the command, and "END" records it after, so
 * _lastBegin and _lastEnd bracket the latest group. "GROUP" then undoes once only if that bracket
 * is non-empty, and DeleteGroup pops that many entries, so BEGIN must come before END.
 */
using System;
using MeldaVik.Interfaces;
using VectorDraw.Professional.UndoRedo;
using VectorDraw.Professional.vdObjects;

namespace MeldaVik.Utilities;

internal class UndoHistory : IUndoHistory
{
    private readonly vdDocument _vdDocument;
    private int _lastBegin;
    private int _lastEnd;

    public UndoHistory(vdDocument vdDocument)
    {
        _vdDocument = vdDocument;
        _vdDocument.UndoHistory.OnAfterStoreValue += OnHistoryChanged;
    }
    
    public event EventHandler? HistoryChanged;
    
    public bool CanUndo => _vdDocument.UndoHistory.CanUndo;
    
    public bool CanRedo => _vdDocument.UndoHistory.CanRedo;
    
    public void Undo(string command)
    {
        if (command == "GROUP")
        {
            if (_lastBegin == _lastEnd) return;
            _vdDocument.CommandAction.Undo("");
            return;
        }

        if (command == "BEGIN")
            _lastBegin = _vdDocument.UndoHistory.UndoStackCollection.Count;

        _vdDocument.CommandAction.Undo(command);

        // Only END records the closing count and notifies listeners directly.
        if (command != "END") return;
        {
            _lastEnd = _vdDocument.UndoHistory.UndoStackCollection.Count;
            OnHistoryChanged();
        }
    }

    public void Redo()
    {
        _vdDocument.CommandAction.Redo();
    }
    
    public void ClearAll()
    {
        _vdDocument.UndoHistory.Clear();
        OnHistoryChanged();
    }
    
    public void ClearRedo()
    {
        _vdDocument.UndoHistory.ClearRedoStack();
        OnHistoryChanged();
    }
    
    public void DeleteUndoActions(int i = 1)
    {
        for (var deleteIndex = 0; deleteIndex < i; deleteIndex++)
            _vdDocument.UndoHistory.UndoStackCollection.TryPop(out PropertyValue? _);
        OnHistoryChanged();
    }
    
    public void DeleteGroup()
    {
        // With no bracketed group, or END before BEGIN, the count is zero or negative and the loop
        // pops nothing.
        DeleteUndoActions(_lastEnd - _lastBegin);
    }
    
    private void OnHistoryChanged(object? sender, bool isRedo, object? propObject, string? propName, object? value)
    {
        OnHistoryChanged();
    }

    protected virtual void OnHistoryChanged()
    {
        HistoryChanged?.Invoke(this, EventArgs.Empty);
    }
}
