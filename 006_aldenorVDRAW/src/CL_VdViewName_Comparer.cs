/*
 * Orders CL_VdView objects by comparing their ViewName values with CompareTo, as an IComparer for
 * sorting.
 */
using System.Collections.Generic;

namespace aldenor.VDRAW
{
    public class CL_VdViewName_Comparer : IComparer<CL_VdView>
    {
        public int Compare(CL_VdView clView1, CL_VdView clView2)
        {
            return clView1.ViewName.CompareTo(clView2.ViewName);
        }
    }
}
