namespace ExtraMethodsvdRay;

using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

// Written for the handler that the designer code wires to "Export to Image" (its part of the class was missing).
public partial class PhotorealisticView
{
	/// <summary>
	/// Saves what the render control shows as a PNG file chosen by the user.
	/// </summary>
	private void buttonImageExport_Click(object sender, EventArgs e)
	{
		using (SaveFileDialog sfd = new SaveFileDialog { Filter = "PNG|*.png" })
		{
			if (sfd.ShowDialog(this) != DialogResult.OK) return;
			using (Bitmap bmp = new Bitmap(vdRayComp.Width, vdRayComp.Height))
			{
				vdRayComp.DrawToBitmap(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height));
				bmp.Save(sfd.FileName, ImageFormat.Png);
			}
		}
	}
}
