using aldenor.Tools;
using System;
using System.Windows.Forms;

namespace aldenor.GEO.aldenorTools;

/// <summary>
/// Class for a form to select values from a table into another table.
/// </summary>
public class aldenorFRM_TypeTableSelection : Form
{
    /// <summary>
    /// Holds a list of values.
    /// </summary>
    private CL_aldenorTypeTable m_clTabelAll;

    /// <summary>
    /// Holds a list of selected values for form output.
    /// </summary>
    private CL_aldenorTypeTable m_clTabSelected;

    /// <summary>
    /// True means sort the values in list only.
    /// </summary>
    private bool m_bAutoSort;

    /// <summary>
    /// Mandatory for component handling in Microsoft Visual Studio.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// List view for source items.
    /// </summary>
    private ListView LV_All;

    /// <summary>
    /// List view for result items.
    /// </summary>
    private ListView LV_Selection;

    /// <summary>
    /// Button to move item up.
    /// </summary>
    private Button BUT_MoveUp;

    /// <summary>
    /// Button to add item to selection.
    /// </summary>
    private Button BUT_AddItem;

    /// <summary>
    /// Button to remove item from selection.
    /// </summary>
    private Button BUT_DeleteItem;

    /// <summary>
    /// Button to move item down.
    /// </summary>
    private Button BUT_MoveDown;

    /// <summary>
    /// Button to close form and store result.
    /// </summary>
    private Button BUT_Ok;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="clTabelAll">Holds the table data as list.</param>
    /// <param name="clTabSelected">Holds the result data.</param>
    /// <param name="csFormHeader">Header text for the form.</param>
    /// <param name="csHeaderAll">Header for list view.</param>
    /// <param name="csHeaderSelection">Header for list view.</param>
    /// <param name="bAutoSort">True means sort the values in list only.</param>
    public aldenorFRM_TypeTableSelection(CL_aldenorTypeTable clTabelAll,
                                  CL_aldenorTypeTable clTabSelected,
                                  string csFormHeader,
                                  string csHeaderAll,
                                  string csHeaderSelection,
                                  bool bAutoSort)
    {
        // The controls must exist before the lines below use them.
        InitializeComponent();

        m_clTabelAll = clTabelAll;
        // This table is changed in place by add, remove and move. Row i of LV_Selection always
        // shows m_clTabSelected[i], since Fill_LV_Selection rebuilds it in table order.
        m_clTabSelected = clTabSelected;
        m_bAutoSort = bAutoSort;

        Text = csFormHeader;

        // With auto sort on, the table is sorted after every add or remove, so a manual order
        // would not last.
        BUT_MoveUp.Visible = !m_bAutoSort;
        BUT_MoveDown.Visible = !m_bAutoSort;

        // Width -2 sizes the column to fit its header text.
        LV_All.Columns.Add(csHeaderAll, -2, HorizontalAlignment.Left);
        LV_Selection.Columns.Add(csHeaderSelection, -2, HorizontalAlignment.Left);

        // Row i of LV_All matches m_clTabelAll[i]. AddSelectedItems relies on this, so the rows
        // must never be sorted or filtered.
        for (int i = 0; i < m_clTabelAll.Count; i++)
        {
            LV_All.Items.Add(m_clTabelAll[i].m_csBezeichnung);
        }
        Fill_LV_Selection();
    }

    /// <summary>
    /// Fill selection table to list view LV_Selection.
    /// </summary>
    private void Fill_LV_Selection()
    {
        LV_Selection.Items.Clear();

        for (int i = 0; i < m_clTabSelected.Count; i++)
        {
            LV_Selection.Items.Add(m_clTabSelected[i].m_csBezeichnung);
        }
    }

    /// <summary>
    /// Close form and set DialogResult to OK.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BUT_Ok_Click(object sender, EventArgs e)
    {
        // ShowDialog returns this value to the caller, so it is set before Close.
        DialogResult = DialogResult.OK;
        Close();
    }

    /// <summary>
    /// Add selection from list view LV_All to selection.
    /// </summary>
    private void AddSelectedItems()
    {
        bool bAdded = false;

        for (int i = 0; i < LV_All.SelectedIndices.Count; i++)
        {
            var nIndex = LV_All.SelectedIndices[i];

            // Entries already in the selection are skipped. Duplicates are found by m_lId only;
            // m_lId2 is not compared.
            if (m_clTabSelected.GetIndex(m_clTabelAll[nIndex].m_lId) >= 0)
            {
                continue;
            }

            if (m_clTabSelected.AddToList(m_clTabelAll[nIndex].m_lId,
                                              m_clTabelAll[nIndex].m_lId2,
                                              m_clTabelAll[nIndex].m_csBezeichnung))
            {
                bAdded = true;
            }
        }

        // Sorting and rebuilding only happen when something was added. Otherwise the current
        // selection in LV_Selection is kept.
        if (bAdded)
        {
            if (m_bAutoSort)
                m_clTabSelected.Sort();

            Fill_LV_Selection();
        }
    }

    /// <summary>
    /// Remove selected items from selection.
    /// </summary>
    private void DeleteSelectedItems()
    {
        bool bRemoved = false;

        // Walk from the highest selected index down, so removing an entry never shifts the
        // positions of entries still to be removed. The indices stay valid because the list view
        // is only rebuilt after the loop.
        for (int i = LV_Selection.SelectedIndices.Count - 1; i >= 0; i--)
        {
            var nIndex = LV_Selection.SelectedIndices[i];

            m_clTabSelected.RemoveAt(nIndex);

            bRemoved = true;
        }

        if (bRemoved)
        {
            if (m_bAutoSort)
                m_clTabSelected.Sort();

            Fill_LV_Selection();
        }
    }

    /// <summary>
    /// Button to add selected items to result list.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BUT_AddItem_Click(object sender, EventArgs e)
    {
        AddSelectedItems();
    }

    /// <summary>
    /// Event to add selected item to result list.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void LV_All_DoubleClick(object sender, EventArgs e)
    {
        AddSelectedItems();
    }

    /// <summary>
    /// Button to delete selected item from result list.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BUT_DeleteItem_Click(object sender, EventArgs e)
    {
        DeleteSelectedItems();
    }

    /// <summary>
    /// Event to delete selected item from result list.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void LV_Selection_DoubleClick(object sender, EventArgs e)
    {
        DeleteSelectedItems();
    }

    /// <summary>
    /// Move up selected item.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BUT_MoveUp_Click(object sender, EventArgs e)
    {
        // Only a single selected entry can be moved.
        if (LV_Selection.SelectedIndices.Count != 1)
        {
            return;
        }

        var nIndex = LV_Selection.SelectedIndices[0];

        // The first entry cannot move up. With 3 entries, only indices 1 and 2 can move up.
        if (nIndex == 0)
        {
            return;
        }

        var clItem = m_clTabSelected[nIndex];
        m_clTabSelected[nIndex] = m_clTabSelected[nIndex - 1];
        m_clTabSelected[nIndex - 1] = clItem;
        Fill_LV_Selection();

        // Fill_LV_Selection clears all items and drops the selection, so the moved entry is
        // selected again. This lets repeated clicks keep moving the same entry.
        LV_Selection.Items[nIndex - 1].Selected = true;
    }

    /// <summary>
    /// Move down selected item.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void BUT_MoveDown_Click(object sender, EventArgs e)
    {
        if (LV_Selection.SelectedIndices.Count != 1)
        {
            return;
        }

        var nIndex = LV_Selection.SelectedIndices[0];

        // The last entry cannot move down.
        if (nIndex == m_clTabSelected.Count - 1)
        {
            return;
        }

        var clItem = m_clTabSelected[nIndex];
        m_clTabSelected[nIndex] = m_clTabSelected[nIndex + 1];
        m_clTabSelected[nIndex + 1] = clItem;
        Fill_LV_Selection();

        LV_Selection.Items[nIndex + 1].Selected = true;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        LV_All = new ListView();
        LV_Selection = new ListView();
        BUT_MoveDown = new Button();
        BUT_DeleteItem = new Button();
        BUT_AddItem = new Button();
        BUT_MoveUp = new Button();
        BUT_Ok = new Button();
        SuspendLayout();
        // 
        // LV_All
        // 
        LV_All.FullRowSelect = true;
        LV_All.GridLines = true;
        LV_All.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        LV_All.HideSelection = false;
        LV_All.Location = new System.Drawing.Point(12, 12);
        LV_All.Name = "LV_All";
        LV_All.Size = new System.Drawing.Size(240, 227);
        LV_All.TabIndex = 0;
        LV_All.UseCompatibleStateImageBehavior = false;
        LV_All.View = View.Details;
        LV_All.DoubleClick += LV_All_DoubleClick;
        // 
        // LV_Selection
        // 
        LV_Selection.FullRowSelect = true;
        LV_Selection.GridLines = true;
        LV_Selection.HeaderStyle = ColumnHeaderStyle.Nonclickable;
        LV_Selection.HideSelection = false;
        LV_Selection.Location = new System.Drawing.Point(336, 12);
        LV_Selection.Name = "LV_Selection";
        LV_Selection.Size = new System.Drawing.Size(240, 227);
        LV_Selection.TabIndex = 1;
        LV_Selection.UseCompatibleStateImageBehavior = false;
        LV_Selection.View = View.Details;
        LV_Selection.DoubleClick += LV_Selection_DoubleClick;
        // 
        // BUT_MoveDown
        // 
        BUT_MoveDown.Image = aldenor.GEO.Properties.Resources.ARW02DN;
        BUT_MoveDown.Location = new System.Drawing.Point(272, 205);
        BUT_MoveDown.Name = "BUT_MoveDown";
        BUT_MoveDown.Size = new System.Drawing.Size(44, 34);
        BUT_MoveDown.TabIndex = 5;
        BUT_MoveDown.UseVisualStyleBackColor = true;
        BUT_MoveDown.Click += BUT_MoveDown_Click;
        // 
        // BUT_DeleteItem
        // 
        BUT_DeleteItem.Image = aldenor.GEO.Properties.Resources.ARW02LT;
        BUT_DeleteItem.Location = new System.Drawing.Point(272, 132);
        BUT_DeleteItem.Name = "BUT_DeleteItem";
        BUT_DeleteItem.Size = new System.Drawing.Size(44, 34);
        BUT_DeleteItem.TabIndex = 4;
        BUT_DeleteItem.UseVisualStyleBackColor = true;
        BUT_DeleteItem.Click += BUT_DeleteItem_Click;
        // 
        // BUT_AddItem
        // 
        BUT_AddItem.Image = aldenor.GEO.Properties.Resources.ARW02RT;
        BUT_AddItem.Location = new System.Drawing.Point(272, 92);
        BUT_AddItem.Name = "BUT_AddItem";
        BUT_AddItem.Size = new System.Drawing.Size(44, 34);
        BUT_AddItem.TabIndex = 3;
        BUT_AddItem.UseVisualStyleBackColor = true;
        BUT_AddItem.Click += BUT_AddItem_Click;
        // 
        // BUT_MoveUp
        // 
        BUT_MoveUp.BackColor = System.Drawing.SystemColors.Control;
        BUT_MoveUp.Image = aldenor.GEO.Properties.Resources.ARW02UP;
        BUT_MoveUp.Location = new System.Drawing.Point(272, 12);
        BUT_MoveUp.Name = "BUT_MoveUp";
        BUT_MoveUp.Size = new System.Drawing.Size(44, 34);
        BUT_MoveUp.TabIndex = 2;
        BUT_MoveUp.UseVisualStyleBackColor = false;
        BUT_MoveUp.Click += BUT_MoveUp_Click;
        // 
        // BUT_Ok
        // 
        BUT_Ok.Location = new System.Drawing.Point(501, 261);
        BUT_Ok.Name = "BUT_Ok";
        BUT_Ok.Size = new System.Drawing.Size(75, 23);
        BUT_Ok.TabIndex = 6;
        BUT_Ok.Text = "Ok";
        BUT_Ok.UseVisualStyleBackColor = true;
        BUT_Ok.Click += BUT_Ok_Click;
        // 
        // aldenorFRM_TypeTableSelection
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(588, 296);
        Controls.Add(BUT_Ok);
        Controls.Add(BUT_MoveDown);
        Controls.Add(BUT_DeleteItem);
        Controls.Add(BUT_AddItem);
        Controls.Add(BUT_MoveUp);
        Controls.Add(LV_Selection);
        Controls.Add(LV_All);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        Name = "aldenorFRM_TypeTableSelection";
        Text = "CyneTo - Auswahl";
        ResumeLayout(false);
    }
}
