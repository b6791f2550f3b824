/*
 * A view model for a two-level picker that shows a group list and an object list, and drives
 * selection and zoom in a drawing container and an info panel. Entry 0 of each list means "all".
 * Group entries from 1 on map to the dictionary's entries in enumeration order, so group index i
 * reads ElementAt(i - 1). Changing the group rebuilds the object list and resets the object index.
 * Changing the object index then narrows the selection to the whole group or to one object.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using MeldaVik.Utilities;
using OBMENO_LanguageManager;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace MeldaVik.ViewModel;

public partial class SelectionChooseVM : ObservableObject
{
    #region Fields

    private readonly IVdContainer _vdContainer;
    /// <summary>
    /// Its enumeration order must stay the same after construction, because InitGroups builds the
    /// titles in that order and the index handlers look groups up by position.
    /// </summary>
    private readonly Dictionary<System.Type, List<IInfoObject>> _infoObjects;
    private readonly InfoPanelActions _infoPanelActions;
    private readonly List<IInfoObject> _mergedInfoObjects;

    #endregion

    #region Collections
    public ObservableCollection<string> GroupsCollection { get; } = [];
    public ObservableCollection<string> ObjectsCollection { get; } = [];

    #endregion

    #region Ctor

    public SelectionChooseVM()
    {
    }

    public SelectionChooseVM(IVdContainer vdContainer,
        Dictionary<System.Type, List<IInfoObject>> infoObjects, InfoPanelActions infoPanelActions)
    {
        _vdContainer = vdContainer;
        _infoObjects = infoObjects;
        _infoPanelActions = infoPanelActions;
        // This must be set before InitGroups, which reads titles from it.
        ObmenoLanguage = App.Current.LanguageManager;
        InitGroups();
        // All groups flattened into one list, used when the "all" entry is chosen.
        _mergedInfoObjects = Tools.MergeLists(_infoObjects.Values.ToList());
    }

    #endregion

    #region Properties

    public ObmenoLanguageManager ObmenoLanguage { get; }

    #endregion
    #region Methods

    private void InitGroups()
    {
        GroupsCollection.Add(ObmenoLanguage.GetText(91));
        foreach (var (type, items) in _infoObjects)
        {
            GroupsCollection.Add($"{items.Count} {Tools.GetGroupTitle(type, ObmenoLanguage)}");
        }
        ObjectsCollection.Add(ObmenoLanguage.GetText(91));
    }

    #endregion

    #region Observable Properties

    [ObservableProperty]
    private int _groupIndex;

    partial void OnGroupIndexChanged(int value)
    {
        ObjectsCollection.Clear();
        ObjectsCollection.Add(ObmenoLanguage.GetText(91));
        // SetProperty writes the field directly, so OnObjectIndexChanged does not run and the
        // group selection below is not repeated.
        SetProperty(ref _objectIndex, 0, nameof(ObjectIndex));
        
        if (value == 0)
        {
            ObjectsEnabled = false;
            _vdContainer.ChangeGripSelection(_mergedInfoObjects);
            _infoPanelActions.UpdateAll.Invoke(_infoObjects);
            _vdContainer.ZoomToBoundingBox(_mergedInfoObjects, 0);
        }
        else
        {
            ObjectsEnabled = true;
            // For example, with value 2 and a second group of 3 items, the list becomes the "all"
            // entry followed by titles numbered 1 to 3.
            var infoObject = _infoObjects.ElementAt(value - 1);
            for (var i = 1; i <= infoObject.Value.Count; i++)
            {
                ObjectsCollection.Add($"{i} {Tools.GetObjectTitle(infoObject.Key, ObmenoLanguage)}");
            }
            _vdContainer.ChangeGripSelection(infoObject.Value);
            _infoPanelActions.UpdateGroup.Invoke(infoObject.Value);
            _vdContainer.ZoomToBoundingBox(infoObject.Value, 0);
        }
    }
    [ObservableProperty]
    private bool _objectsEnabled;
    [ObservableProperty]
    private int _objectIndex;

    partial void OnObjectIndexChanged(int value)
    {
        // -1 means nothing is selected, so the current selection is kept.
        if (value == -1)
        {
            return;
        }

        // The object list is enabled only when GroupIndex is at least 1, so GroupIndex - 1 is a
        // valid position here.
        if (value == 0)
        {
            var infoObject = _infoObjects.ElementAt(GroupIndex - 1);
            var idList = infoObject.Value;
            _vdContainer.ChangeGripSelection(idList);
            _infoPanelActions.UpdateGroup.Invoke(idList);
            _vdContainer.ZoomToBoundingBox(idList, 0);
        }
        else
        {
            var infoObject = _infoObjects.ElementAt(GroupIndex - 1);
            // Object entries start at 1, so entry n reads item n - 1 of the group.
            var id = infoObject.Value[value - 1];
            _vdContainer.ChangeGripSelection(new List<IInfoObject> { id });
            _infoPanelActions.UpdateObject.Invoke(id);
            _vdContainer.ZoomToBoundingBox(id.BoundingBox, 0);
            id.GripsVisible = true;
        }
    }
    #endregion
}
