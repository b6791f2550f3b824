/*
 * Keeps one lazily created view and points it at the given document. It shows the view if hidden
 * and renders only while vdrayFree reports that no render is running.
 */
namespace ExtraMethodsvdRay;

using System.Windows.Forms;

using VectorDraw.Professional.vdObjects;
using VectorDraw.Generics;

public static class vdRayMethods
{
	static PhotorealisticView prv;



	public static void LoadPhotorealisticView(vdDocument doc)
	{
		if (prv == null) prv = new PhotorealisticView();
		
		prv.SetDocument(doc);
        if (!prv.Visible) prv.Show(doc.ActionControl);
        if (vdrayFree)
            prv.Render();
    }

    internal static bool vdrayFree = true;
}
