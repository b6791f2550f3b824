using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using OBMENO_LanguageManager;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using MeldaVik.Interfaces;
using MeldaVik.Model;
using MeldaVik.View;
using MeldaVik.Utilities;
using VectorDraw.Professional.Constants;
using Tools = MeldaVik.Utilities.Tools;
using System.Windows.Media;
using Bitmap = System.Drawing.Bitmap;

namespace MeldaVik.ViewModel
{
    public partial class BaseInfoVM : ObservableObject
    {
        /// <summary>
        /// The single object being edited. In group mode the layer and inheritance handlers set it
        /// to the first member, so later reads of its brush or inheritance stand for the whole
        /// selection.
        /// </summary>
        private IInfoObject _infoObject;
        /// <summary>
        /// Set only by the two group constructors. Every change handler tests it for null to choose
        /// between editing the whole group and editing the single object.
        /// </summary>
        private readonly List<IInfoObject> _infoObjects;
        private readonly IVdContainer _vdContainer;

        /// <summary>
        /// The generated setter of ActualLayer calls OnActualLayerChanged. The constructors write
        /// the backing fields directly, so no handler runs and nothing is written back while the
        /// view model is being built.
        /// </summary>
        [ObservableProperty]
        private string? _actualLayer;

        /// <summary>
        /// True only while the inheritance is Own. The constructors set it, and
        /// OnColorInheritanceChanged keeps it in step.
        /// </summary>
        [ObservableProperty]
        private bool _isChangeColorEnabled;

        [ObservableProperty]
        private SolidColorBrush _actualColorBrush;

        /// <summary>
        /// Null when the members of a group disagree, as reported by InitColorInheritance.
        /// </summary>
        [ObservableProperty]
        private EInheritance? _colorInheritance;

        /// <summary>
        /// The group constructors leave this null when the members have different line types.
        /// </summary>
        [ObservableProperty]
        private LineType _actualLineType;

        [ObservableProperty]
        private LineWeight _actualLineWeight;

        public ObmenoLanguageManager ObmenoLanguage { get; }
        public string Title { get; set; }
        public CoordinatesVM CoordinatesVm { get; }
        public ObservableCollection<string> LayersCollection { get; }
        public ObservableCollection<LineType> LineTypesCollection { get; }
        public ObservableCollection<LineWeight> LineWeightsCollection { get; }

        /// <summary>
        /// Sets defaults with no container and no object. The line type list, the line weight list
        /// and CoordinatesVm stay unassigned.
        /// </summary>
        public BaseInfoVM()
        {
            LayersCollection = new ObservableCollection<string>{"0", "ObmenoLayer"};
            _actualLayer = "ObmenoLayer";
            Title = "CAD Punkt";
            _actualColorBrush = new SolidColorBrush(Colors.Black);
            _colorInheritance = EInheritance.ByLayer;
        }

        /// <summary>
        /// The layer is read before the line type and weight lists are filled, because both lists
        /// are loaded for _actualLayer. The current entries are found by matching values, and First
        /// throws if no entry matches.
        /// </summary>
        public BaseInfoVM(IInfoObject infoObject, IVdContainer vdContainer)
        {
            _infoObject = infoObject;
            _vdContainer = vdContainer;

            // The layer choices are the key names of the container's layer dictionary.
            LayersCollection = new ObservableCollection<string>(_vdContainer.GetAllLayers().Keys.ToList());
            _actualLayer = _infoObject.Layer;
            _actualColorBrush = _infoObject.ColorBrush;
            _colorInheritance = _infoObject.ColorInheritance;
            if (_colorInheritance == EInheritance.Own)
            {
                _isChangeColorEnabled = true;
            }
            LineTypesCollection = new ObservableCollection<LineType>(_vdContainer.GetAllLineTypes(_actualLayer, App.Current.ActualScreen.Scale));
            // Matches the entry by name instead of by reference, because the entries come from the
            // container list.
            _actualLineType = LineTypesCollection.First(x => x.Name == _infoObject.LineType.Name);
            LineWeightsCollection = new ObservableCollection<LineWeight>(_vdContainer.GetAllLineWeights(_actualLayer));
            // The enum is cast to int so it can be compared with the OriginalValue of each list
            // entry.
            _actualLineWeight = LineWeightsCollection.First(x => x.OriginalValue == (int)_infoObject.LineWeight);

            CoordinatesVm = new CoordinatesVM(_infoObject, _vdContainer);
            ObmenoLanguage = App.Current.LanguageManager;
            Title = Tools.GetObjectTitle(infoObject.GetType(), ObmenoLanguage);
        }
        /// <summary>
        /// Each Init helper compares every member against element 0. An empty list therefore throws
        /// an ArgumentOutOfRangeException.
        /// </summary>
        public BaseInfoVM(List<IInfoObject> infoObjects, IVdContainer vdContainer)
        {
            _infoObjects = infoObjects;
            _vdContainer = vdContainer;

            LayersCollection = new ObservableCollection<string>(_vdContainer.GetAllLayers().Keys.ToList());
            // InitLayer has to run before InitLineType and InitLineWeight, because both of them
            // read _actualLayer.
            _actualLayer = InitLayer();
            _actualColorBrush = InitColorBrush();
            _colorInheritance = InitColorInheritance();
            if (_colorInheritance == EInheritance.Own)
            {
                _isChangeColorEnabled = true;
            }
            LineTypesCollection = new ObservableCollection<LineType>(_vdContainer.GetAllLineTypes(_actualLayer, App.Current.ActualScreen.Scale));
            _actualLineType = InitLineType();
            LineWeightsCollection = new ObservableCollection<LineWeight>(_vdContainer.GetAllLineWeights(_actualLayer));
            _actualLineWeight = InitLineWeight();

            CoordinatesVm = new CoordinatesVM(_infoObjects, _vdContainer);
            ObmenoLanguage = App.Current.LanguageManager;
            Title = Tools.GetGroupTitle(infoObjects[0].GetType(), ObmenoLanguage);
        }

        /// <summary>
        /// Objects of different types are merged into one flat group. The title then comes from the
        /// language manager instead of from an object type.
        /// </summary>
        public BaseInfoVM(Dictionary<Type, List<IInfoObject>> infoObjects, IVdContainer vdContainer)
        {
            _infoObjects = Tools.MergeLists(infoObjects.Values.ToList());
            _vdContainer = vdContainer;

            LayersCollection = new ObservableCollection<string>(_vdContainer.GetAllLayers().Keys.ToList());
            _actualLayer = InitLayer();
            _actualColorBrush = InitColorBrush();
            _colorInheritance = InitColorInheritance();
            if (_colorInheritance == EInheritance.Own)
            {
                _isChangeColorEnabled = true;
            }
            LineTypesCollection = new ObservableCollection<LineType>(_vdContainer.GetAllLineTypes(_actualLayer, App.Current.ActualScreen.Scale));
            _actualLineType = InitLineType();
            LineWeightsCollection = new ObservableCollection<LineWeight>(_vdContainer.GetAllLineWeights(_actualLayer));
            _actualLineWeight = InitLineWeight();

            CoordinatesVm = new CoordinatesVM(_infoObjects, _vdContainer);
            ObmenoLanguage = App.Current.LanguageManager;
            Title = ObmenoLanguage.GetText(245);
        }

        /// <summary>
        /// All edits sit between BEGIN and END calls on the undo history. The layer dictionary
        /// indexer throws if value is not one of its keys.
        /// </summary>
        partial void OnActualLayerChanged(string? value)
        {
            _vdContainer.UndoHistory.Undo("BEGIN");
            if(_infoObjects != null)
            {
                foreach(var infoObject in _infoObjects)
                {
                    infoObject.SetActualLayer(_vdContainer.GetAllLayers()[value!]);
                }
                // After a group edit the first object stands in for the selection.
                _infoObject = _infoObjects[0];
            }
            else
            {
                _infoObject.SetActualLayer(_vdContainer.GetAllLayers()[value!]);
            }
            // Changing layer can change the resolved colour and inheritance, so both are read back
            // from the object, or from the whole selection for a group. Setting ColorInheritance
            // runs its own handler, which opens a nested BEGIN/END pair.
            ActualColorBrush = _infoObjects != null ? InitColorBrush() : _infoObject.ColorBrush;
            ColorInheritance = _infoObjects != null ? InitColorInheritance() : _infoObject.ColorInheritance;

            // The selected name is saved before the ByLayer entry is swapped out, so the selection
            // can be moved to the new entry afterwards.
            var selectedLineTypeName = ActualLineType?.Name;
            // Either spelling is accepted. The entry is rebuilt as BYLAYER, with a copy of the
            // bitmap of the new layer's own line type. For example, if the layer uses DASHED,
            // BYLAYER then shows the DASHED image.
            var index = LineTypesCollection.IndexOf(LineTypesCollection.First(x => x.Name == "ByLayer" || x.Name == "BYLAYER"));
            LineTypesCollection.RemoveAt(index);
            LineTypesCollection.Insert(index, new LineType("BYLAYER", new Bitmap(LineTypesCollection.First(x=>x.Name == _vdContainer.GetLayerLineType(value!)).Bitmap)));
            if (selectedLineTypeName is "ByLayer" or "BYLAYER")
            {
                // SetProperty on the backing field raises the change notification but does not
                // call OnActualLineTypeChanged. The objects therefore keep their ByLayer line
                // type.
                SetProperty(ref _actualLineType, LineTypesCollection.First(x => x.Name == "BYLAYER"), "ActualLineType");
            }

            var selectedLineWeightName = ActualLineWeight?.Name;
            // Index 1 is taken to hold the ByLayer weight. Its replacement carries the layer's
            // weight, with OriginalValue -1.
            LineWeightsCollection.RemoveAt(1);
            LineWeightsCollection.Insert(1, new LineWeight("BYLAYER", _vdContainer.GetLayerLineWeight(value!), -1));
            if (selectedLineWeightName is "ByLayer" or "BYLAYER")
            {
                SetProperty(ref _actualLineWeight, LineWeightsCollection.First(x => x.Name == "BYLAYER"), "ActualLineWeight");
            }
            _vdContainer.UndoHistory.Undo("END");

        }
        /// <summary>
        /// A null value comes from a mixed group and causes no edit. After END the brush is read
        /// from _infoObject, which in group mode is the first member.
        /// </summary>
        partial void OnColorInheritanceChanged(EInheritance? value)
        {
            if (value is null) return;
            IsChangeColorEnabled = value == EInheritance.Own;
            _vdContainer.UndoHistory.Undo("BEGIN");
            if(_infoObjects != null)
            {
                foreach(var infoObject in _infoObjects)
                {
                    infoObject.ColorInheritance = (EInheritance)value;
                }
                _infoObject = _infoObjects[0];
            }
            else
            {
                _infoObject.ColorInheritance = (EInheritance)value; 
            }
            _vdContainer.UndoHistory.Undo("END");
            ActualColorBrush = _infoObject.ColorBrush;
        }

        /// <summary>
        /// The line type is resolved from the container by name. A null value, such as a mixed
        /// group, skips the update and opens no undo pair.
        /// </summary>
        partial void OnActualLineTypeChanged(LineType value)
        {
            if (value == null) return;
            _vdContainer.UndoHistory.Undo("BEGIN");
            if(_infoObjects != null)
            {
                foreach(var infoObject in _infoObjects)
                {
                    infoObject.LineType = _vdContainer.GetLineType(value.Name);
                }
            }
            else
            {
                _infoObject.LineType = _vdContainer.GetLineType(value.Name);
            }
            
            _vdContainer.UndoHistory.Undo("END");
        }

        /// <summary>
        /// The weight is resolved from the container by OriginalValue, so a BYLAYER entry passes
        /// -1.
        /// </summary>
        partial void OnActualLineWeightChanged(LineWeight value)
        {
            if (value == null) return;
            _vdContainer.UndoHistory.Undo("BEGIN");
            if(_infoObjects != null)
            {
                foreach(var infoObject in _infoObjects)
                {
                    infoObject.LineWeight = _vdContainer.GetLineWeight(value.OriginalValue);
                }
            }
            else
            {
                _infoObject.LineWeight = _vdContainer.GetLineWeight(value.OriginalValue);
            }
            _vdContainer.UndoHistory.Undo("END");
        }
        
        /// <summary>
        /// RelayCommand generates ChooseColorCommand from this method.
        /// </summary>
        [RelayCommand]
        private void ChooseColor()
        {
            var vm = new ColorPickerVM(ActualColorBrush);
            var window = new ColorPicker(vm);
            // The dialog is modal, so the code below runs only after the picker closes. Nothing
            // changes unless the picker reports that a colour was picked.
            window.ShowDialog();
            if (vm.ColorPicked)
            {
                // The property is set first, so the same brush instance is assigned to every
                // object inside the undo pair.
                ActualColorBrush = vm.ActualColorBrush;
                _vdContainer.UndoHistory.Undo("BEGIN");
                if(_infoObjects != null)
                {
                    foreach(var infoObject in _infoObjects)
                    {
                        infoObject.ColorBrush = ActualColorBrush;
                    }
                }
                else
                {
                    _infoObject.ColorBrush = ActualColorBrush;
                }
                _vdContainer.UndoHistory.Undo("END");
            }
        }
        
        /// <summary>
        /// Returns an empty string when the layers differ. For example, layers A, A, B give an
        /// empty string, and layers A, A give A.
        /// </summary>
        private string? InitLayer()
        {
            string? firstLayer = _infoObjects[0].Layer;//_infoObjects is the group to manipulate

            foreach (var item in _infoObjects)
            {
                if (item.Layer != firstLayer)
                {
                    return string.Empty; //means multiple Layers
                }
            }
            return firstLayer;
        }
        /// <summary>
        /// Compares Color values, not brush references. The first mismatch returns a new
        /// Transparent brush as the mixed marker.
        /// </summary>
        private SolidColorBrush InitColorBrush()
        {
            SolidColorBrush? firstBrush = _infoObjects[0].ColorBrush;

            foreach (var item in _infoObjects)
            {
                if (item.ColorBrush.Color != firstBrush.Color)
                {
                    var brush = new SolidColorBrush(Colors.Transparent);
                    return brush; //means that the ColorBrushes are different in Loads. Load has only 1 Colorbrush, but its Composed for.
                }
            }
            return firstBrush;
        }
        /// <summary>
        /// Returns null as soon as any member's inheritance differs from the first member's.
        /// </summary>
        private EInheritance? InitColorInheritance()
        {
            EInheritance? firstColorInheritance = _infoObjects[0].ColorInheritance;

            foreach (var item in _infoObjects)
            {
                if (item.ColorInheritance != firstColorInheritance)
                {
                    return null;
                }
            }
            return firstColorInheritance;
        }
        /// <summary>
        /// The comparison is by name. LineTypesCollection must already be filled, because the
        /// lookups below read it.
        /// </summary>
        private LineType? InitLineType()
        {
            string? firstLineType = _infoObjects[0].LineType.Name;

            foreach (var item in _infoObjects)
            {
                if (item.LineType.Name != firstLineType)
                {
                    return null; //means that the Linetypes are different in Loads. Load has only 1 LineType, but its Composed for.
                }
            }
            // With mixed layers there is no single layer line type, so the ByLayer entry is given
            // a blank 90 by 30 bitmap.
            if (string.IsNullOrEmpty(_actualLayer))
            {
                LineTypesCollection.First(x => x.Name is "ByLayer" or "BYLAYER").Bitmap = new Bitmap(90, 30);
            }
            // First throws if the shared name is not in the list loaded for the layer.
            return LineTypesCollection.First(x => x.Name == firstLineType);
        }

        /// <summary>
        /// Compares the enum values directly and returns null on the first difference.
        /// </summary>
        private LineWeight? InitLineWeight()
        {
            VdConstLineWeight firstLineWeight = _infoObjects[0].LineWeight;

            foreach (var item in _infoObjects)
            {
                if (item.LineWeight != firstLineWeight)
                {
                    return null;
                }
            }
            // With mixed layers the ByLayer entry's Value is set to 0, because no single layer
            // weight applies.
            if (string.IsNullOrEmpty(_actualLayer))
            {
                LineWeightsCollection.First(x => x.Name is "ByLayer" or "BYLAYER").Value = 0;
            }
            
            // The entry is found by OriginalValue, the same cast-to-int match the single-object
            // constructor uses.
            return LineWeightsCollection.First(x => x.OriginalValue == (int)firstLineWeight);
        }
    }
}
