/*
 * Builds a PDF report of volume results with MigraDocCore and saves it to disk. The constructor
 * stores the figures, the two bitmaps and the visibility flag, and creates the document with its
 * title. GenerateDocument must run before SaveFile, because only GenerateDocument adds content,
 * and it must keep its order. The styles come first, then the single section, and every later step
 * appends to that LastSection. Bitmaps reach the document by converting them to bytes and passing
 * a "base64:" image string, so no temporary image files are needed.
 */
using System;
using System.Drawing;
using System.Reflection;
using MeldaVik.Model;
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using Color = MigraDocCore.DocumentObjectModel.Color;
using Image = MigraDocCore.DocumentObjectModel.Shapes.Image;

namespace MeldaVik.Utilities;


public class VolumeCertPDF
{
    private readonly VolumenInfo _info;
    private readonly Bitmap _view3D;
    private readonly Bitmap _gitterView;
    private readonly Document _document;
    /// <summary>
    /// Chooses which half of the result table is filled: null fills only the right half, false only
    /// the left half, true both.
    /// </summary>
    private readonly bool? _visibility;

    public VolumeCertPDF(string title, VolumenInfo volumenInfo, Bitmap view3D, Bitmap gitterView, bool? visibility)
    {
        _info = volumenInfo;
        _view3D = view3D;
        _gitterView = gitterView;
        _visibility = visibility;
        // AddHeader reads this title back to use as the first heading.
        _document = new Document { Info = { Title = title } };
    }

    /// <summary>
    /// The call order here is the page order: header and info lines, grid image and result table,
    /// then a page break with the 3D view and the file list.
    /// </summary>
    public void GenerateDocument(string name, string baustelle, string gewerk, string actualDGM, string plannedDGM)
    {
        DefineStyles();
        DefineContentSection();
        AddHeader();
        AddMainInfo(baustelle, gewerk, actualDGM, plannedDGM);
        AddGitter();
        AddTable(actualDGM, plannedDGM);
        AddView3D(actualDGM, plannedDGM);
        AddFilesInfo(name, actualDGM, plannedDGM);
    }

    /// <summary>
    /// Renders whatever _document holds at the time of the call and writes the resulting PDF to
    /// filePath.
    /// </summary>
    public void SaveFile(string filePath)
    {
        PdfDocumentRenderer renderer = new PdfDocumentRenderer { Document = _document };
        renderer.RenderDocument();
        renderer.PdfDocument.Save(filePath);
    }

    private void DefineStyles()
    {
        // Setting the font on Normal gives Arial to the styles built on it.
        _document.Styles["Normal"].Font.Name = "Arial";

        Style style = _document.Styles["Heading1"];
        style.Font.Size = 20;
        style.Font.Bold = true;
        style.ParagraphFormat.PageBreakBefore = true;
        style.ParagraphFormat.SpaceAfter = 6;
        style.ParagraphFormat.TabStops.ClearAll();
        // The right-aligned stop at 17 cm is where the tab after the title jumps to, so the logo
        // anchor sits at the right end of the heading line.
        style.ParagraphFormat.TabStops.AddTabStop(Unit.FromCentimeter(17), TabAlignment.Right);

        Style style2 = _document.Styles["Heading2"];
        style2.Font.Size = 12;
        style2.Font.Bold = true;
        style2.Font.Italic = false;
        style2.ParagraphFormat.LineSpacingRule = LineSpacingRule.OnePtFive;
        style2.ParagraphFormat.SpaceBefore = 3;
        style2.ParagraphFormat.SpaceAfter = 3;
        // Page breaks are switched off here so these info lines stay on the same page as the
        // header.
        style2.ParagraphFormat.PageBreakBefore = false;

        Style style3 = _document.Styles["Heading3"];
        style3.Font.Size = 12;
        style3.Font.Bold = false;
        style3.Font.Italic = false;
        style3.ParagraphFormat.SpaceBefore = 6;
        style3.ParagraphFormat.SpaceAfter = 3;
        style3.ParagraphFormat.PageBreakBefore = false;

        style3.ParagraphFormat.AddTabStop("1,5cm", TabAlignment.Left);
        style3.ParagraphFormat.AddTabStop("3,0cm", TabAlignment.Left);
        style3.ParagraphFormat.AddTabStop("9,0cm", TabAlignment.Left);

        _document.Styles["Footer"].ParagraphFormat.Alignment = ParagraphAlignment.Center;
    }

    private void DefineContentSection()
    {
        Section section = _document.AddSection();

        // Odd and even pages get separate footers, and only the even one is filled below. With
        // numbering starting at 1, the footer shows on page 2, where AddView3D starts, and not on
        // page 1.
        section.PageSetup.OddAndEvenPagesHeaderFooter = true;
        section.PageSetup.StartingNumber = 1;
        section.PageSetup.PageFormat = PageFormat.A4;
        section.PageSetup.RightMargin = Unit.FromCentimeter(1.5);

        //Footer Pair
        Paragraph paragraph = new Paragraph();
        // The date is taken when the document is generated, not when it is saved. Two spaces then
        // separate it from each signature field.
        paragraph.AddText("Datum " + string.Format("{0:yyyy-MM-dd}", DateTime.Now));
        paragraph.AddCharacter(' ');
        paragraph.AddCharacter(' ');
        paragraph.AddText("erstellt von  _____________________");
        paragraph.AddCharacter(' ');
        paragraph.AddCharacter(' ');
        paragraph.AddText("anerkannt von _____________________");

        section.Footers.EvenPage.Add(paragraph);
    }

    private void AddHeader()
    {
        Paragraph paragraph = _document.LastSection.AddParagraph(_document.Info.Title, "Heading1");

        // A 2 pt red rule under the title marks off the header.
        paragraph.Format.Borders.Bottom = new Border { Width = "2pt", Color = Colors.Red };
        paragraph.AddTab();

        //Logo
        ImageConverter ic = new ImageConverter();
        // The logo resource is turned into a byte array so it can be embedded as a base64 image
        // string.
        byte[] bytes = ic.ConvertTo(Properties.Resources.OBMENO_Logo, typeof(byte[])) as byte[];
        Image imgLogo = paragraph.AddImage("base64:" + Convert.ToBase64String(bytes));
        imgLogo.Height = "0.75cm";
        imgLogo.LockAspectRatio = true;
        // The logo is placed against the top of the line and the right margin, and TopBottom
        // wrapping keeps text from flowing beside it.
        imgLogo.RelativeVertical = RelativeVertical.Line;
        imgLogo.RelativeHorizontal = RelativeHorizontal.Margin;
        imgLogo.Top = ShapePosition.Top;
        imgLogo.Left = ShapePosition.Right;
        imgLogo.WrapFormat.Style = WrapStyle.TopBottom;
    }

    private void AddMainInfo(string baustelle, string gewerk, string actualDGM, string plannedDGM)
    {
        Paragraph paragraph = _document.LastSection.AddParagraph("Baustelle: " + baustelle, "Heading2");

        paragraph.AddTab();
        // The name of the running assembly is printed as the producing program.
        paragraph.AddText("Erstellt mit: " + Assembly.GetExecutingAssembly().GetName().Name);

        _document.LastSection.AddParagraph("Gewerk: " + gewerk, "Heading2");

        // Both surface names share one line, split by a tab.
        Paragraph paragraph1 = _document.LastSection.AddParagraph("Bestand: " + actualDGM, "Heading2");
        paragraph1.AddTab();
        paragraph1.AddText("Geplant: " + plannedDGM);
    }

    private void AddGitter()
    {
        ImageConverter ic = new ImageConverter();
        byte[] bytes = ic.ConvertTo(_gitterView, typeof(byte[])) as byte[];
        Image image = _document.LastSection.AddImage("base64:" + Convert.ToBase64String(bytes));

        // Portrait grids are capped by height and all others by width, and aspect ratio sets the
        // other side. For example, 800x1200 px gives 15 cm high and 10 cm wide, while 1600x900 px
        // gives 17 cm wide and about 9.56 cm high.
        if (_gitterView.Height > _gitterView.Width)
            image.Height = "15cm";
        else
            image.Width = "17cm";

        image.LockAspectRatio = true;
        image.RelativeVertical = RelativeVertical.Paragraph;
        image.RelativeHorizontal = RelativeHorizontal.Margin;
        image.Top = ShapePosition.Center;
        image.Left = ShapePosition.Center;
        image.WrapFormat.Style = WrapStyle.TopBottom;
        // A 0.05 mm outline frames the image.
        image.LineFormat.Width = Unit.FromMillimeter(0.05);
    }

    private void AddTable(string actualDGM, string plannedDGM)
    {
        // An empty paragraph with a line break leaves space between the image and the table.
        _document.LastSection.AddParagraph().AddLineBreak();

        // There are five columns: label and value for the left result, a 1 cm gap, then label and
        // value for the right result.
        Table table = new Table();
        table.Format.Font.Size = 9;
        table.AddColumn(Unit.FromCentimeter(6));
        table.AddColumn(Unit.FromCentimeter(2));
        table.AddColumn(Unit.FromCentimeter(1));
        table.AddColumn(Unit.FromCentimeter(6));
        table.AddColumn(Unit.FromCentimeter(2));

        Row row = table.AddRow();

        // All five rows are always added, and the visibility flag only decides which cells get
        // text. With null the left cells stay empty, and with false the right cells do.
        if (_visibility.HasValue)
        {
            Cell cell = row.Cells[0];
            cell.Format.Font.Bold = true;
            cell.Format.Font.Size = 10;
            // MergeRight = 1 spreads the heading over its label and value columns.
            cell.MergeRight = 1;
            cell.AddParagraph("Ergebnis Abtrag");
        }

        if (_visibility != false)
        {
            Cell cell = row.Cells[3];
            cell.Format.Font.Bold = true;
            cell.Format.Font.Size = 10;
            cell.MergeRight = 1;
            cell.AddParagraph("Ergebnis Auftrag");
        }

        row = table.AddRow();

        if (_visibility.HasValue)
        {
            row.Cells[0].AddParagraph("Grundfläche");

            Cell cell1 = row.Cells[1];
            cell1.Format.Alignment = ParagraphAlignment.Right;
            // F2 gives two decimals in the current culture, so 12.3456 prints as 12.35 or 12,35.
            cell1.AddParagraph(_info.ExArea.ToString("F2") + "m²");
        }

        if (_visibility != false)
        {
            row.Cells[3].AddParagraph("Grundfläche");

            Cell cell1 = row.Cells[4];
            cell1.Format.Alignment = ParagraphAlignment.Right;
            cell1.AddParagraph(_info.EmArea.ToString("F2") + "m²");
        }

        row = table.AddRow();

        if (_visibility.HasValue)
        {
            row.Cells[0].AddParagraph("Oberfläche " + actualDGM);

            Cell cell1 = row.Cells[1];
            cell1.Format.Alignment = ParagraphAlignment.Right;
            cell1.AddParagraph(_info.ExArea1.ToString("F2") + "m²");
        }

        if (_visibility != false)
        {
            // The right half uses the same surface labels as the left half, but takes its values
            // from the Em fields.
            row.Cells[3].AddParagraph("Oberfläche " + actualDGM);

            Cell cell1 = row.Cells[4];
            cell1.Format.Alignment = ParagraphAlignment.Right;
            cell1.AddParagraph(_info.EmArea1.ToString("F2") + "m²");
        }

        row = table.AddRow();

        if (_visibility.HasValue)
        {
            row.Cells[0].AddParagraph("Oberfläche " + plannedDGM);

            Cell cell1 = row.Cells[1];
            cell1.Format.Alignment = ParagraphAlignment.Right;
            cell1.AddParagraph(_info.ExArea2.ToString("F2") + "m²");
        }

        if (_visibility != false)
        {
            row.Cells[3].AddParagraph("Oberfläche " + plannedDGM);

            Cell cell1 = row.Cells[4];
            cell1.Format.Alignment = ParagraphAlignment.Right;
            cell1.AddParagraph(_info.EmArea2.ToString("F2") + "m²");
        }

        row = table.AddRow();

        if (_visibility.HasValue)
        {
            row.Cells[0].AddParagraph("Volumen");

            Cell cell1 = row.Cells[1];
            cell1.Format.Alignment = ParagraphAlignment.Right;
            cell1.AddParagraph(_info.Excavation.ToString("F2") + "m³");
        }

        if (_visibility != false)
        {
            row.Cells[3].AddParagraph("Volumen");
            Cell cell = row.Cells[4];
            cell.Format.Alignment = ParagraphAlignment.Right;
            cell.AddParagraph(_info.Embankment.ToString("F2") + "m³");
        }

        // Rows are at least 7 mm high and can grow taller for wrapped text.
        table.Rows.LeftIndent = 0;
        table.Rows.HeightRule = RowHeightRule.AtLeast;
        table.Rows.Height = Unit.FromMillimeter(7);

        _document.LastSection.Add(table);
    }

    private void AddView3D(string actualDGM, string plannedDGM)
    {
        // The page break starts the 3D view on a new page.
        _document.LastSection.AddPageBreak();
        _document.LastSection.AddParagraph("3D Ansicht", "Heading2").Format.Alignment = ParagraphAlignment.Center;

        ImageConverter ic = new ImageConverter();
        byte[] bytes = ic.ConvertTo(_view3D, typeof(byte[])) as byte[];
        Image image = _document.LastSection.AddImage("base64:" + Convert.ToBase64String(bytes));
        // Unlike the grid image, the 3D view is always set 17 cm wide, whatever its orientation.
        image.Width = "17cm";
        image.LockAspectRatio = true;
        image.RelativeVertical = RelativeVertical.Paragraph;
        image.RelativeHorizontal = RelativeHorizontal.Margin;
        image.Top = ShapePosition.Center;
        image.Left = ShapePosition.Center;
        image.WrapFormat.Style = WrapStyle.TopBottom;
        image.LineFormat.Width = Unit.FromMillimeter(0.05);
        image.LineFormat.Visible = true;

        _document.LastSection.AddParagraph().AddLineBreak();

        Table table = new Table();
        table.Format.Font.Size = 10;
        table.AddColumn(Unit.FromCentimeter(3));
        // The name column gets 3 mm per character of the longer surface name, capped at 140 mm.
        // For example, 20 characters give 60 mm, and 60 characters would give 180 mm, capped to
        // 140 mm.
        table.AddColumn(Unit.FromMillimeter(Math.Min(3 * Math.Max(plannedDGM.Length, actualDGM.Length), 140)));

        Row row = table.AddRow();
        row.VerticalAlignment = VerticalAlignment.Center;
        row.Cells[0].AddParagraph("DGM Geplant");
        Cell cell = row.Cells[1];
        cell.AddParagraph(plannedDGM);
        // This Color overload takes alpha first, so 100 makes the shading partly transparent.
        cell.Shading.Color = new Color(100, 255, 165, 0);
        cell.Format.Alignment = ParagraphAlignment.Center;

        row = table.AddRow();
        row.VerticalAlignment = VerticalAlignment.Center;
        row.Cells[0].AddParagraph("DGM Bestand");
        cell = row.Cells[1];
        cell.AddParagraph(actualDGM);
        cell.Shading.Color = new Color(100, 50, 205, 50); // Grün
        cell.Format.Alignment = ParagraphAlignment.Center;

        //Settings
        table.Rows.LeftIndent = 0;
        table.Rows.HeightRule = RowHeightRule.AtLeast;
        table.Rows.Height = Unit.FromMillimeter(7);
        // A red 0.5 mm box is drawn around every cell from (0,0) across all columns and rows, so
        // the border covers the whole table.
        table.SetEdge(0, 0, table.Columns.Count, table.Rows.Count, Edge.Box, BorderStyle.Single, Unit.FromMillimeter(0.5), Colors.Red);

        _document.LastSection.Add(table);
    }

    private void AddFilesInfo(string name, string actualDGM, string plannedDGM)
    {
        // This table uses the same five-column grid as the result table, so the two line up.
        Table table = new Table();
        table.Format.Font.Size = 9;
        table.AddColumn(Unit.FromCentimeter(6));
        table.AddColumn(Unit.FromCentimeter(2));
        table.AddColumn(Unit.FromCentimeter(1));
        table.AddColumn(Unit.FromCentimeter(6));
        table.AddColumn(Unit.FromCentimeter(2));

        // The empty first row keeps a gap above the list.
        table.AddRow();

        Row row = table.AddRow();

        Cell cell = row.Cells[0];
        // MergeRight = 4 spans cell 0 over all five columns, so long file names have the full
        // width.
        cell.MergeRight = 4;
        cell.Format.Font.Bold = true;
        cell.Format.Font.Size = 10;
        cell.AddParagraph("Gespeicherte Daten");

        Row row2 = table.AddRow();
        Cell cell2 = row2.Cells[0];

        cell2.MergeRight = 4;
        // The file names are only printed, built from the given name and surface names with fixed
        // extensions. Nothing is written to disk here.
        cell2.AddParagraph(name + ".pdf");

        Row row3 = table.AddRow();
        Cell cell3 = row3.Cells[0];
        cell3.MergeRight = 4;
        cell3.AddParagraph(name + ".dxf");

        Row row4 = table.AddRow();
        Cell cell4 = row4.Cells[0];
        cell4.MergeRight = 4;
        cell4.AddParagraph(actualDGM + ".dg1");

        Row row5 = table.AddRow();
        Cell cell5 = row5.Cells[0];
        cell5.MergeRight = 4;
        cell5.AddParagraph(plannedDGM + ".dg1");

        table.Rows.LeftIndent = 0;
        table.Rows.HeightRule = RowHeightRule.AtLeast;
        table.Rows.Height = Unit.FromMillimeter(7);

        _document.LastSection.Add(table);
    }
}
