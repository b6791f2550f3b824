using System;
using System.Collections.Generic;

namespace aldenor {
/// <summary>One row of a type table: id, second id (level), name and selection mark.</summary>
public class CL_aldenorTypeTableItem : IComparable<CL_aldenorTypeTableItem> {
    public int m_lId;
    public int m_lId2;
    public string m_csBezeichnung;
    public bool m_bSelected;

    public CL_aldenorTypeTableItem(int lId, int lId2, string csBezeichnung) {
        m_lId = lId;
        m_lId2 = lId2;
        m_csBezeichnung = csBezeichnung;
    }

    public int CompareTo(CL_aldenorTypeTableItem other) {
        return string.Compare(m_csBezeichnung, other.m_csBezeichnung, StringComparison.CurrentCultureIgnoreCase);
    }
}

/// <summary>Table of named types (layers, blocks, line types ...) to choose from.</summary>
public class CL_aldenorTypeTable : List<CL_aldenorTypeTableItem> {
    /// <summary>Position of the row with the id, -1 when there is none.</summary>
    public int GetIndex(int lId) {
        return FindIndex(clItem => clItem.m_lId == lId);
    }

    /// <summary>Appends a row; false when a row with this id is already in the table.</summary>
    public bool AddToList(int lId, int lId2, string csBezeichnung) {
        if (GetIndex(lId) >= 0)
            return false;
        Add(new CL_aldenorTypeTableItem(lId, lId2, csBezeichnung));
        return true;
    }

    public void MarkNothing() {
        ForEach(clItem => clItem.m_bSelected = false);
    }
}
}
