/*
 * Shows a photorealistic render of a VectorDraw document in a reusable window. Render runs the ray
 * component. The component's progress events update the title step count, the progress bar and the
 * shared vdRayMethods.vdrayFree flag, which gates new renders.
 */
namespace ExtraMethodsvdRay;

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using VectorDraw.Common;
using VectorDraw.Generics;
using VectorDraw.Geometry;
using VectorDraw.Professional.Constants;
using VectorDraw.Professional.vdCollections;
using VectorDraw.Professional.vdFigures;
using VectorDraw.Professional.vdObjects;
using VectorDraw.Render;

/// <summary>
/// Summary description for View.
/// </summary>
public partial class PhotorealisticView : Form
{
	private string header;

	/// <summary>
	/// Forwards to the ray component's document, so SetDocument and Render act on whatever document
	/// the component holds.
	/// </summary>
	private vdDocument doc
	{
		get { return vdRayComp.Document; }
		set { vdRayComp.Document = value; }
	}

	private int jobNum = 1;
	/// <summary> 
	/// Required designer variable.
	/// </summary>
	private System.ComponentModel.IContainer components;
	private vdRay.vdRayComponent vdRayComp;
	private Panel panel1;
	private Panel panel2;
	private Button buttonImageExport;
	private Button buttonCancel;
	private ProgressBar progressBar;
	private Panel panel4;
	private Panel panel3;
	private Label label1;

	public PhotorealisticView()
	{
		//
		// Required for Windows Form Designer support
		//
		InitializeComponent();

		InitVdray();
	}

	private void InitVdray()
	{
		vdRayComp.Document = doc;
		vdRayComp.Radiosity.UseRadiosity = false;
		vdRayComp.Antialiasing = false;
		vdRayComp.RenderFlags = vdRay.vdRayComponent.RenderFlagsEnum.ObjectColors | vdRay.vdRayComponent.RenderFlagsEnum.PixelShading;
		vdRayComp.OnProgress += new vdRay.vdRayComponent.ProgressEventHandler(vdRayComp_OnProgress);
		vdRayComp.OnProgressStart += new vdRay.vdRayComponent.ProgressStartEventHandler(vdRayComp_OnProgressStart);
		vdRayComp.OnProgressStop += new vdRay.vdRayComponent.ProgressStopEventHandler(vdRayComp_OnProgressStop);
		vdRayComp.OnError += new vdDocument.GenericErrorEventHandler(vdRayComp_OnError);
	}

	public void SetDocument(vdDocument document)
	{
		doc = document;
		
	}




	/// <summary>
	/// Saves the default light's intensity and type and forces Normal directional light for the
	/// render. It then restores both along with the title, so the document's own lighting is left
	/// as it was.
	/// </summary>
	internal void Render()
	{
		header = this.Text;
		vdLight.LightIntensity intens = doc.Lights.Default.Intensity;
		LightType lighttype = doc.Lights.Default.TypeOfLight;

		// defaults
		doc.Lights.Default.Intensity = vdLight.LightIntensity.Normal;
		doc.Lights.Default.TypeOfLight = LightType.Directional;
		// render
		vdRayComp.RenderDocumentModel(null);

		this.Visible = true;

		jobNum = 1;
		this.Text = header;
		doc.Lights.Default.Intensity = intens;
		doc.Lights.Default.TypeOfLight = lighttype;
	}


	/// <summary>
	/// Clears vdrayFree so that load requests made during a render skip rendering. Known job
	/// descriptions map to steps 2 to 5, and an unknown one keeps the previous step. For example,
	/// "Rendering View" gives the title "&lt;header&gt; step 5 of 5".
	/// </summary>
	private void vdRayComp_OnProgressStart(object sender, string jobDescription, int meterLimit)
	{
		vdRayMethods.vdrayFree = false;
		// find job number
		if (jobDescription == "Creating Images")
			jobNum = 2;
		else if (jobDescription == "Creating primitives")
			jobNum = 3;
		else if (jobDescription == "Reading File")
			jobNum = 4;
		else if (jobDescription == "Rendering View")
			jobNum = 5;
		this.Text = header + " step " + jobNum.ToString() + " of 5";

	}

	private void vdRayComp_OnProgress(object sender, int percent, string jobDescription)
	{
		// Only values 1 to 99 are used, so the incremented value stays within the bar's 0–100
		// range. For example, 40 sets 41 and then 40, which makes the bar show the new value at
		// once instead of animating toward it.
		if (percent > 0 && percent < 100)
		{
			progressBar.Value = ++percent;
			progressBar.Value--;
		}
	}

	/// <summary>
	/// Marks the ray component free again and empties the bar. The error handler below does the
	/// same, so a failed render does not block later renders.
	/// </summary>
	private void vdRayComp_OnProgressStop(object sender, string jobDescription)
	{
		vdRayMethods.vdrayFree = true;
		progressBar.Value = 0;
	}

	private void vdRayComp_OnError(object sender, string Membername, string errormessage)
	{

		vdRayMethods.vdrayFree = true;
		progressBar.Value = 0;
	}


	#region Windows Form Designer generated code


	/// <summary>
	/// Hides instead of closing, so the single instance held by vdRayMethods can be shown again.
	/// </summary>
	protected override void OnClosing(CancelEventArgs e)
	{
		this.Visible = false;
		e.Cancel = true;
	}
	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		vdRay.Radiosity radiosity1 = new vdRay.Radiosity();
		vdRayComp = new vdRay.vdRayComponent();
		panel1 = new Panel();
		progressBar = new ProgressBar();
		buttonCancel = new Button();
		buttonImageExport = new Button();
		panel2 = new Panel();
		panel4 = new Panel();
		panel3 = new Panel();
		label1 = new Label();
		panel1.SuspendLayout();
		panel2.SuspendLayout();
		panel4.SuspendLayout();
		panel3.SuspendLayout();
		SuspendLayout();
		// 
		// vdRayComp
		// 
		vdRayComp.Dock = DockStyle.Fill;
		vdRayComp.Document = null;
		vdRayComp.FocalLength = 0.05D;
		vdRayComp.LensAngle = 60D;
		vdRayComp.Location = new Point(0, 0);
		vdRayComp.Name = "vdRayComp";
		vdRayComp.Radiosity = radiosity1;
		vdRayComp.RenderHeight = 310;
		vdRayComp.RenderWidth = 584;
		vdRayComp.ResourcesDllName = "";
		vdRayComp.Size = new Size(584, 310);
		vdRayComp.TabIndex = 0;
		// 
		// panel1
		// 
		panel1.Controls.Add(progressBar);
		panel1.Controls.Add(buttonCancel);
		panel1.Controls.Add(buttonImageExport);
		panel1.Dock = DockStyle.Bottom;
		panel1.Location = new Point(0, 338);
		panel1.Name = "panel1";
		panel1.Size = new Size(584, 24);
		panel1.TabIndex = 1;
		// 
		// progressBar
		// 
		progressBar.Dock = DockStyle.Fill;
		progressBar.Location = new Point(51, 0);
		progressBar.Name = "progressBar";
		progressBar.Size = new Size(443, 24);
		progressBar.TabIndex = 2;
		// 
		// buttonCancel
		// 
		buttonCancel.Dock = DockStyle.Left;
		buttonCancel.Location = new Point(0, 0);
		buttonCancel.Name = "buttonCancel";
		buttonCancel.Size = new Size(51, 24);
		buttonCancel.TabIndex = 1;
		buttonCancel.Text = "Cancel";
		buttonCancel.UseVisualStyleBackColor = true;
		buttonCancel.Click += new EventHandler(buttonCancel_Click);
		// 
		// buttonImageExport
		// 
		buttonImageExport.Dock = DockStyle.Right;
		buttonImageExport.Location = new Point(494, 0);
		buttonImageExport.Name = "buttonImageExport";
		buttonImageExport.Size = new Size(90, 24);
		buttonImageExport.TabIndex = 0;
		buttonImageExport.Text = "Export to Image";
		buttonImageExport.UseVisualStyleBackColor = true;
		buttonImageExport.Click += new EventHandler(buttonImageExport_Click);
		// 
		// panel2
		// 
		panel2.Controls.Add(panel4);
		panel2.Controls.Add(panel3);
		panel2.Dock = DockStyle.Fill;
		panel2.Location = new Point(0, 0);
		panel2.Name = "panel2";
		panel2.Size = new Size(584, 338);
		panel2.TabIndex = 2;
		// 
		// panel4
		// 
		panel4.Controls.Add(vdRayComp);
		panel4.Dock = DockStyle.Fill;
		panel4.Location = new Point(0, 28);
		panel4.Name = "panel4";
		panel4.Size = new Size(584, 310);
		panel4.TabIndex = 2;
		// 
		// panel3
		// 
		panel3.Controls.Add(label1);
		panel3.Dock = DockStyle.Top;
		panel3.Location = new Point(0, 0);
		panel3.Name = "panel3";
		panel3.Size = new Size(584, 28);
		panel3.TabIndex = 1;
		// 
		// label1
		// 
		label1.AutoSize = true;
		label1.Dock = DockStyle.Fill;
		label1.Location = new Point(0, 0);
		label1.Name = "label1";
		label1.Size = new Size(558, 26);
		label1.TabIndex = 0;
		label1.Text = "Photorealistic images are greatly affected by materials and lights in  your drawings. If you want tips on how to edit your\r\ndrawing for better visual results, contact us at info@vendor.example.";
		// 
		// PhotorealisticView
		// 
		AutoScaleDimensions = new SizeF(6F, 13F);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new Size(584, 362);
		Controls.Add(panel2);
		Controls.Add(panel1);
		FormBorderStyle = FormBorderStyle.FixedSingle;
		MaximizeBox = false;
		MinimizeBox = false;
		Name = "PhotorealisticView";
		ShowIcon = false;
		ShowInTaskbar = false;
		SizeGripStyle = SizeGripStyle.Hide;
		StartPosition = FormStartPosition.CenterScreen;
		Text = "PhotorealisticView";
		panel1.ResumeLayout(false);
		panel2.ResumeLayout(false);
		panel4.ResumeLayout(false);
		panel3.ResumeLayout(false);
		panel3.PerformLayout();
		ResumeLayout(false);

	}
	#endregion

	private void buttonCancel_Click(object sender, EventArgs e)
	{
		vdRayComp.Stop();
	}
}
