/*
 * Code-behind for a user control that replaces the range rule on the angle text box whenever the
 * angle type changes.
 */
using System;
using System.Windows.Controls;
using MeldaVik.CustomControls.ValidationRules;
using MeldaVik.Model;

namespace MeldaVik.View;

public partial class Baugrube : UserControl
{
    public Baugrube ()
    {
        InitializeComponent();
    }

    #region Event Handler

        private void CbxAngleType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is cast straight to EAngle, so the combo box items must follow the
            // enum order.
            EAngle angleType = (EAngle)((ComboBox)e.OriginalSource).SelectedIndex;
            IntRangeRule validationRule = new ();
            // Every unit starts at 1. Grad allows up to 90 and Gon up to 100, and the other units
            // go up to int.MaxValue. For example, 95 passes under Gon but fails after switching to
            // Grad.
            switch ( angleType )
            {
                case EAngle.Grad:
                    validationRule.Min= 1;
                    validationRule.Max= 90;
                    break;
                
                case EAngle.Gon:
                    validationRule.Min = 1;
                    validationRule.Max = 100;
                    break;
                case EAngle.Percentage:
                    validationRule.Min = 1;
                    validationRule.Max = int.MaxValue;
                    break;
                case EAngle.Ratio:
                    validationRule.Min = 1;
                    validationRule.Max = int.MaxValue;
                    break;
                
                case EAngle.ReverseRatio:
                    validationRule.Min = 1;
                    validationRule.Max = int.MaxValue;
                    break;
                
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // Edits the rules of the markup binding in place. Clearing first leaves only the range
            // rule for the new unit.
            System.Windows.Data.Binding binding = System.Windows.Data.BindingOperations.GetBinding(TbxAngle, TextBox.TextProperty);
            binding.ValidationRules.Clear();
            binding.ValidationRules.Add(validationRule );
        }
    #endregion
}
