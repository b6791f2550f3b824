using System;
using System.Drawing;
using System.Reflection;
using MeldaVik.Interfaces;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using Image = MigraDocCore.DocumentObjectModel.Shapes.Image;

namespace MeldaVik.Utilities;

/// <summary>
/// Measurement certificate (Messurkunde) of one excavation pit: header, site and trade, the plan view of the pit,
/// its input values and the calculated areas and volumes, and the files saved with it. Built like VolumeCertPDF.
/// </summary>
public class MeasurementCertPDF
{
    private readonly IBaugrube _baugrube;
    private readonly Bitmap _view;
    private readonly Document _document;

    public MeasurementCertPDF(string title, IBaugrube baugrube, Bitmap view)
    {
        _baugrube = baugrube;
        _view = view;
        _document = new Document { Info = { Title = title } };
    }

    /// <summary>
    /// Call this once per instance, before SaveFile.
    /// </summary>
    public void GenerateDocument(string baustelle, string gewerk)
    {
        DefineStyles();
        DefineContentSection();
        AddHeader();
        AddMainInfo(baustelle, gewerk);
        AddView();
        AddTable();
        AddFilesInfo();
    }

    public void SaveFile(string filePath)
    {
        PdfDocumentRenderer renderer = new PdfDocumentRenderer { Document = _document };
        renderer.RenderDocument();
        renderer.PdfDocument.Save(filePath);
    }

    private void DefineStyles()
    {
        _document.Styles["Normal"].Font.Name = "Arial";

        Style style = _document.Styles["Heading1"];
        style.Font.Size = 20;
        style.Font.Bold = true;
        style.ParagraphFormat.SpaceAfter = 6;
        style.ParagraphFormat.TabStops.ClearAll();
        style.ParagraphFormat.TabStops.AddTabStop(Unit.FromCentimeter(17), TabAlignment.Right);

        Style style2 = _document.Styles["Heading2"];
        style2.Font.Size = 12;
        style2.Font.Bold = true;
        style2.ParagraphFormat.LineSpacingRule = LineSpacingRule.OnePtFive;
        style2.ParagraphFormat.SpaceBefore = 3;
        style2.ParagraphFormat.SpaceAfter = 3;

        _document.Styles["Footer"].ParagraphFormat.Alignment = ParagraphAlignment.Center;
    }

    private void DefineContentSection()
    {
        Section section = _document.AddSection();
        section.PageSetup.StartingNumber = 1;
        section.PageSetup.PageFormat = PageFormat.A4;
        section.PageSetup.RightMargin = Unit.FromCentimeter(1.5);

        Paragraph paragraph = new Paragraph();
        paragraph.AddText("Datum " + string.Format("{0:yyyy-MM-dd}", DateTime.Now));
        paragraph.AddCharacter(' ');
        paragraph.AddCharacter(' ');
        paragraph.AddText("erstellt von  _____________________");
        paragraph.AddCharacter(' ');
        paragraph.AddCharacter(' ');
        paragraph.AddText("anerkannt von _____________________");
        section.Footers.Primary.Add(paragraph);
    }

    private void AddHeader()
    {
        Paragraph paragraph = _document.LastSection.AddParagraph(_document.Info.Title, "Heading1");
        paragraph.Format.Borders.Bottom = new Border { Width = "2pt", Color = Colors.Red };
        paragraph.AddTab();

        Image imgLogo = paragraph.AddImage("base64:" + ToBase64(Properties.Resources.OBMENO_Logo));
        imgLogo.Height = "0.75cm";
        imgLogo.LockAspectRatio = true;
        imgLogo.RelativeVertical = RelativeVertical.Line;
        imgLogo.RelativeHorizontal = RelativeHorizontal.Margin;
        imgLogo.Top = ShapePosition.Top;
        imgLogo.Left = ShapePosition.Right;
        imgLogo.WrapFormat.Style = WrapStyle.TopBottom;
    }

    private void AddMainInfo(string baustelle, string gewerk)
    {
        Paragraph paragraph = _document.LastSection.AddParagraph("Baustelle: " + baustelle, "Heading2");
        paragraph.AddTab();
        paragraph.AddText("Erstellt mit: " + Assembly.GetExecutingAssembly().GetName().Name);

        _document.LastSection.AddParagraph("Gewerk: " + gewerk, "Heading2");
        _document.LastSection.AddParagraph("Baugrube: " + _baugrube.Name + (_baugrube.Estimated ? " (geschätzt)" : string.Empty), "Heading2");
    }

    private void AddView()
    {
        Image image = _document.LastSection.AddImage("base64:" + ToBase64(_view));
        // Fits the page like the grid image of the volume certificate: 15 cm high or 17 cm wide.
        if (_view.Height > _view.Width)
            image.Height = "15cm";
        else
            image.Width = "17cm";
        image.LockAspectRatio = true;
        image.RelativeVertical = RelativeVertical.Paragraph;
        image.RelativeHorizontal = RelativeHorizontal.Margin;
        image.Top = ShapePosition.Center;
        image.Left = ShapePosition.Center;
        image.WrapFormat.Style = WrapStyle.TopBottom;
        image.LineFormat.Width = Unit.FromMillimeter(0.05);
    }

    /// <summary>
    /// Two halves: the pit's input values on the left, the results on the right; column 2 is a spacer.
    /// </summary>
    private void AddTable()
    {
        _document.LastSection.AddParagraph().AddLineBreak();

        Table table = new Table();
        table.Format.Font.Size = 9;
        table.AddColumn(Unit.FromCentimeter(6));
        table.AddColumn(Unit.FromCentimeter(2));
        table.AddColumn(Unit.FromCentimeter(1));
        table.AddColumn(Unit.FromCentimeter(6));
        table.AddColumn(Unit.FromCentimeter(2));

        string[,] values =
        {
            { "Baugrube", null, "Ergebnis", null },
            { "Tiefe", _baugrube.Info.Depth.ToString("F2") + "m", "Gesamtfläche", _baugrube.Volumes.TotalArea.ToString("F2") + "m²" },
            { "Sohlhöhe", _baugrube.Info.BaseHeight.ToString("F2") + "m", "Sohlfläche", _baugrube.Volumes.BottomArea.ToString("F2") + "m²" },
            { "Arbeitsraum", _baugrube.Info.Workspace.ToString("F2") + "m", "Humusabtrag", _baugrube.Volumes.HumusRemoval.ToString("F2") + "m³" },
            { "Böschungswinkel", _baugrube.Info.SlopeAngle?.GetText(), "Aushub", _baugrube.Volumes.Trench.ToString("F2") + "m³" },
            { "Humusstärke", _baugrube.Info.HumusDepth.ToString("F2") + "m", "Verfüllung", _baugrube.Volumes.Backfill.ToString("F2") + "m³" },
        };

        for (int i = 0; i < values.GetLength(0); i++)
        {
            Row row = table.AddRow();
            for (int half = 0; half < 2; half++)
            {
                Cell label = row.Cells[half * 3];
                label.AddParagraph(values[i, half * 2]);
                if (i == 0)
                {
                    label.Format.Font.Bold = true;
                    label.Format.Font.Size = 10;
                    label.MergeRight = 1;
                    continue;
                }
                Cell value = row.Cells[half * 3 + 1];
                value.Format.Alignment = ParagraphAlignment.Right;
                value.AddParagraph(values[i, half * 2 + 1] ?? string.Empty);
            }
        }

        table.Rows.LeftIndent = 0;
        table.Rows.HeightRule = RowHeightRule.AtLeast;
        table.Rows.Height = Unit.FromMillimeter(7);
        _document.LastSection.Add(table);
    }

    private void AddFilesInfo()
    {
        Paragraph paragraph = _document.LastSection.AddParagraph("Gespeicherte Daten", "Heading2");
        paragraph.Format.SpaceBefore = Unit.FromMillimeter(7);
        // The same names the excavation assistant saves beside this file.
        _document.LastSection.AddParagraph(_baugrube.Name + ".pdf");
        _document.LastSection.AddParagraph(_baugrube.Name + ".dxf");
    }

    private static string ToBase64(Bitmap bitmap)
    {
        ImageConverter ic = new ImageConverter();
        return Convert.ToBase64String((byte[])ic.ConvertTo(bitmap, typeof(byte[])));
    }
}
