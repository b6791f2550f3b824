using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Collections.ObjectModel;

namespace MeldaVik.ViewModel;

/// <summary>
/// Two lists of translated attribute names: the available ones and the chosen ones, in the chosen order. The
/// owning dialog maps ChoosedAttributes back to attributes in its Ok.
/// </summary>
public partial class ChooseAttributesVM : ObservableObject
{
    public ChooseAttributesVM(ObservableCollection<string> allAttributes, ObservableCollection<string> choosedAttributes)
    {
        AllAttributes = allAttributes;
        ChoosedAttributes = choosedAttributes;
    }

    public ObservableCollection<string> AllAttributes { get; }

    public ObservableCollection<string> ChoosedAttributes { get; }

    /// <summary>
    /// Moves an available name to the end of the chosen list.
    /// </summary>
    [RelayCommand]
    private void Add(string attribute)
    {
        if (attribute == null || !AllAttributes.Remove(attribute))
            return;
        ChoosedAttributes.Add(attribute);
    }

    /// <summary>
    /// Moves a chosen name back to the available list.
    /// </summary>
    [RelayCommand]
    private void Remove(string attribute)
    {
        if (attribute == null || !ChoosedAttributes.Remove(attribute))
            return;
        AllAttributes.Add(attribute);
    }
}
