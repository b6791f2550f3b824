/*
 * Assembles a protocol PDF with MigraDoc: a title page with logo and a list of the given names, a
 * table of contents, point tables and line tables, which are then rendered and saved. All content
 * methods append to _document.LastSection, so DefineStyles and DefineContentSection are meant to
 * run before them and SaveFile last. Each table is built completely in memory and attached to the
 * section only at the end of its method, followed by an empty paragraph.
 */
using MigraDocCore.DocumentObjectModel;
using MigraDocCore.DocumentObjectModel.Shapes;
using MigraDocCore.DocumentObjectModel.Tables;
using MigraDocCore.Rendering;
using MeldaVik.Model;
using obmeno.PaL;
using obmeno.Util;

namespace MeldaVik.Utilities;

public class ProtocolPDF
{
    /// <summary>
    /// Every method writes into this one document, and styles, sections and tables accumulate here
    /// until SaveFile renders it.
    /// </summary>
    private readonly Document _document;

    public ProtocolPDF(string title)
    {
        _document = new Document();
        _document.Info.Title = title;
    }

    public void AddPageBreak()
    {
        _document.LastSection.AddPageBreak();
    }

    public void DefineStyles()
    {
        // Normal sets the default font for all text, Verdana at 8 pt; Heading2 and Heading3 set no
        // font name and take it from their base style.
        Style style = _document.Styles["Normal"];
        style.Font.Name = "Verdana";
        style.Font.Size = Unit.FromPoint(8);

        Style style2 = _document.Styles["Heading1"];
        style2.Font.Name = "Verdana";
        style2.Font.Size = 14;
        style2.Font.Bold = true;
        // Every Heading1 paragraph starts on a new page, so the start page title and the table of
        // contents each begin a page.
        style2.ParagraphFormat.PageBreakBefore = true;
        style2.ParagraphFormat.SpaceBefore = 6;
        style2.ParagraphFormat.SpaceAfter = 6;

        Style style3 = _document.Styles["Heading2"];
        style3.Font.Size = 10;
        style3.Font.Bold = true;
        style3.ParagraphFormat.PageBreakBefore = false;
        style3.ParagraphFormat.SpaceBefore = 3;
        style3.ParagraphFormat.SpaceAfter = 3;

        Style style4 = _document.Styles["Heading3"];
        style4.Font.Size = 8;
        style4.Font.Bold = true;
        style4.Font.Italic = true;
        style4.ParagraphFormat.PageBreakBefore = false;
        style4.ParagraphFormat.SpaceBefore = 3;
        style4.ParagraphFormat.SpaceAfter = 3;

        // The right tab at 16 cm aligns header text to the right, and the footer's centered tab at
        // 8 cm is where the page number from DefineContentSection lands.
        _document.Styles["Header"].ParagraphFormat.AddTabStop("16cm", TabAlignment.Right);
        _document.Styles["Footer"].ParagraphFormat.AddTabStop("8cm", TabAlignment.Center);
    }

    public void DefineContentSection()
    {
        Section section = _document.AddSection();
        // With separate odd and even footers, Primary serves odd pages and EvenPage serves even
        // ones, so both need the page-number paragraph.
        section.PageSetup.OddAndEvenPagesHeaderFooter = true;
        section.PageSetup.StartingNumber = 1;
        section.PageSetup.PageFormat = PageFormat.A4;

        Paragraph paragraph = new Paragraph();
        // The tab moves the page field to the centered 8 cm footer tab stop.
        paragraph.AddTab();
        paragraph.AddPageField();

        section.Footers.Primary.Add(paragraph);
        // A clone is added because the paragraph already belongs to the primary footer.
        section.Footers.EvenPage.Add(paragraph.Clone());
    }

    public void AddStartPage(List<string> pals)
    {
        // Uses the document title as text; SpaceBefore is zeroed so the Heading1 spacing doesn't
        // push the title down its page.
        Paragraph paragraph = _document.LastSection.AddParagraph(_document.Info.Title, "Heading1");
        paragraph.Format.SpaceBefore = Unit.FromMillimeter(0);
        paragraph.Format.SpaceAfter = Unit.FromMillimeter(0);
        paragraph.Format.Font.Size = 20;

        Paragraph paragraph2 = _document.LastSection.AddParagraph("Punkte und Linien von Gewerken");
        paragraph2.Format.SpaceBefore = Unit.FromMillimeter(0);
        paragraph2.Format.SpaceAfter = Unit.FromMillimeter(2);
        paragraph2.Format.Font.Size = 14;
        paragraph2.Format.Font.Bold = true;

        //Load OBMENO-Logo
        System.Drawing.ImageConverter converter = new System.Drawing.ImageConverter();
        // ImageConverter turns the logo resource into encoded bytes, and MigraDoc accepts these
        // inline through a "base64:" image source, so no temporary file is needed.
        byte[] byteArray = converter.ConvertTo(MeldaVik.Properties.Resources.OBMENO_Logo, typeof(byte[])) as byte[];

        Image image = _document.LastSection.AddImage("base64:" + System.Convert.ToBase64String(byteArray));
        image.Height = "1.25cm";
        image.LockAspectRatio = true;
        // The logo is placed at the top right relative to the margins, and Through wrapping lets
        // it overlay the title instead of pushing the text below it.
        image.RelativeVertical = RelativeVertical.Margin;
        image.RelativeHorizontal = RelativeHorizontal.Margin;
        image.Top = ShapePosition.Top;
        image.Left = ShapePosition.Right;
        image.WrapFormat.Style = WrapStyle.Through;

        Paragraph infoParagraph = _document.LastSection.AddParagraph();
        infoParagraph.Format.SpaceBefore = Unit.FromMillimeter(2);
        infoParagraph.Format.SpaceAfter = Unit.FromMillimeter(2);
        infoParagraph.Format.Font.Size = 14;
        infoParagraph.Format.Font.Bold = true;
        infoParagraph.Format.LineSpacingRule = LineSpacingRule.AtLeast;
        infoParagraph.Format.LineSpacing = Unit.FromMillimeter(4);

        infoParagraph.AddText("Stand: ");
        // A date field is filled in when the document is rendered, not when this method runs.
        infoParagraph.AddDateField("dd.MM.yyyy");
        infoParagraph.AddLineBreak();
        infoParagraph.AddLineBreak();
        infoParagraph.AddText("Gewerke: ");

        Paragraph paLListParagraph = _document.LastSection.AddParagraph();
        paLListParagraph.Format.Font.Bold = true;
        paLListParagraph.Format.LineSpacingRule = LineSpacingRule.AtLeast;
        paLListParagraph.Format.LineSpacing = Unit.FromMillimeter(4);

        // Each name becomes its own line with a leading dash; an empty list leaves only the
        // "Gewerke: " label.
        foreach (string pal in pals)
        {
            paLListParagraph.AddText("- " + pal);
            paLListParagraph.AddLineBreak();
        }
    }

    public void AddTableOfContents(List<string> contents)
    {
        _document.LastSection.AddParagraph("Inhaltsverzeichnis", "Heading1");

        Paragraph infoParagraph = _document.LastSection.AddParagraph();
        infoParagraph.Format.Font.Bold = true;
        infoParagraph.Format.LineSpacingRule = LineSpacingRule.AtLeast;
        infoParagraph.Format.LineSpacing = Unit.FromMillimeter(4);

        foreach (string content in contents)
        {
            infoParagraph.AddText("- " + content);
            infoParagraph.AddLineBreak();
        }
    }

    public void AddPointTable(string title, List<CL_obmenoPoint> points)
    {
        MigraDocCore.DocumentObjectModel.Tables.Table table = new MigraDocCore.DocumentObjectModel.Tables.Table();
        table.Borders.Width = 0.5;


        // The six columns total 161 mm. Column 0 stays empty in point rows and holds the line key
        // in AddLineTable, which uses the same widths.
        table.AddColumn(Unit.FromMillimeter(10));
        table.AddColumn(Unit.FromMillimeter(10));
        table.AddColumn(Unit.FromMillimeter(22));
        table.AddColumn(Unit.FromMillimeter(22));
        table.AddColumn(Unit.FromMillimeter(15));
        table.AddColumn(Unit.FromMillimeter(82));

        Row row = table.AddRow();
        row.Shading.Color = new Color(255, 253, 204, 25);
        // MergeRight = 5 spans cell 0 across the five columns to its right, so the title covers
        // the full table width.
        row.Cells[0].MergeRight = 5;
        row.Cells[0].AddParagraph(title).Style = "Heading2";
        // Rows marked as heading are repeated at the top of each page when the table breaks across
        // pages.
        row.HeadingFormat = true;

        Row headingRow = table.AddRow();
        headingRow.Shading.Color = new Color(255, 253, 204, 25);
        headingRow.Cells[1].AddParagraph("Nr");
        headingRow.Cells[2].AddParagraph("R");
        headingRow.Cells[3].AddParagraph("H");
        headingRow.Cells[4].AddParagraph("Z");
        headingRow.Cells[5].AddParagraph("Beschreibung");
        headingRow.HeadingFormat = true;
        headingRow.Format.Font.Bold = true;

        foreach (CL_obmenoPoint point in points)
        {
            Row pointRow = table.AddRow();
            pointRow.Cells[1].AddParagraph(point.Attributes.PointNo);
            // F3 gives three decimals, so 1234.5 becomes 1234.500; the decimal separator follows
            // the current culture.
            pointRow.Cells[2].AddParagraph($"{point.obmenoPoint.X:F3}");
            pointRow.Cells[3].AddParagraph($"{point.obmenoPoint.Y:F3}");
            pointRow.Cells[4].AddParagraph($"{point.obmenoPoint.Z:F3}");
            pointRow.Cells[5].AddParagraph(point.Attributes.Description);
        }

        _document.LastSection.Add(table);
        // The empty paragraph keeps the next table from touching this one.
        _document.LastSection.AddParagraph();
    }

    public void AddLineTable(string title, SerializableDictionary<int, CL_obmenoLine> lines)
    {
        MigraDocCore.DocumentObjectModel.Tables.Table table = new MigraDocCore.DocumentObjectModel.Tables.Table();
        table.Borders.Width = 0.5;

        table.AddColumn(Unit.FromMillimeter(10));
        table.AddColumn(Unit.FromMillimeter(10));
        table.AddColumn(Unit.FromMillimeter(22));
        table.AddColumn(Unit.FromMillimeter(22));
        table.AddColumn(Unit.FromMillimeter(15));
        table.AddColumn(Unit.FromMillimeter(82));

        Row row = table.AddRow();
        row.Shading.Color = new Color(255, 253, 204, 25);
        row.Cells[0].MergeRight = 5;
        row.Cells[0].AddParagraph(title).Style = "Heading2";
        row.HeadingFormat = true;

        Row headingRow = table.AddRow();
        headingRow.Shading.Color = new Color(255, 253, 204, 25);
        headingRow.Cells[0].AddParagraph("Linie");
        headingRow.Cells[1].AddParagraph("Nr");
        headingRow.Cells[2].AddParagraph("R");
        headingRow.Cells[3].AddParagraph("H");
        headingRow.Cells[4].AddParagraph("Z");
        headingRow.Cells[5].AddParagraph("Beschreibung");
        headingRow.HeadingFormat = true;
        headingRow.Format.Font.Bold = true;

        // Each line yields a row with its key and description, then one row per polyline vertex. A
        // line with key 7 and three vertices produces four rows: 7, then 1, 2 and 3.
        foreach (KeyValuePair<int, CL_obmenoLine> line in lines)
        {
            Row lineRow = table.AddRow();
            lineRow.Cells[0].AddParagraph(line.Key.ToString());
            lineRow.Cells[5].AddParagraph(line.Value.Attributes.Description);

            // Vertex numbering restarts at 1 for every line.
            int i = 1;
            foreach (aldenor.GEO.Point3D polyPoint in line.Value.Polyline)
            {
                Row polyRow = table.AddRow();
                polyRow.Cells[1].AddParagraph(i.ToString());
                polyRow.Cells[2].AddParagraph($"{polyPoint.X:F3}");
                polyRow.Cells[3].AddParagraph($"{polyPoint.Y:F3}");
                polyRow.Cells[4].AddParagraph($"{polyPoint.Z:F3}");
                i++;
            }
        }

        _document.LastSection.Add(table);
        _document.LastSection.AddParagraph();
    }

    public void SaveFile(string filePath)
    {
        PdfDocumentRenderer renderer = new PdfDocumentRenderer();
        renderer.Document = _document;
        // RenderDocument lays out the whole document into a PDF in memory, and Save then writes it
        // to filePath.
        renderer.RenderDocument();
        renderer.PdfDocument.Save(filePath);
    }
}
