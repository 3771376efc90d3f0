// Stand-in for the Yogesh.ExcelXml package (not served by NuGet here): only the members that
// ValmeMex's Model/Report.cs calls. Export writes a real Excel 2003 XML spreadsheet (SpreadsheetML).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Xml;

namespace Yogesh.ExcelXml
{
    public enum PageOrientation
    {
        Portrait,
        Landscape
    }

    public enum Borderline
    {
        None,
        Continuous,
        Dash,
        Dot,
        DashDot,
        DashDotDot,
        Double
    }

    [Flags]
    public enum BorderSides
    {
        None = 0,
        Top = 1,
        Left = 2,
        Bottom = 4,
        Right = 8
    }

    public class FontOptions
    {
        public bool Bold { get; set; }
    }

    public class BorderOptions
    {
        public Borderline LineStyle { get; set; }
        public int Weight { get; set; }
        public Color Color { get; set; }
        public BorderSides Sides { get; set; }
    }

    /// <summary>
    /// A cell format; one instance may be shared by many cells.
    /// </summary>
    public class XmlStyle
    {
        public FontOptions Font { get; private set; }
        public BorderOptions Border { get; private set; }

        public XmlStyle()
        {
            Font = new FontOptions();
            Border = new BorderOptions();
        }
    }

    /// <summary>
    /// What a cell and a range have in common: their format.
    /// </summary>
    public abstract class Styles
    {
        public abstract XmlStyle Style { get; set; }

        public FontOptions Font
        {
            get { return Style.Font; }
        }
    }

    public class Cell : Styles
    {
        private XmlStyle xmlStyle;

        internal Worksheet Sheet { get; private set; }
        internal int Column { get; private set; }
        internal int Row { get; private set; }
        internal bool HasStyle { get { return xmlStyle != null; } }

        public object Value { get; set; }

        internal Cell(Worksheet sheet, int column, int row)
        {
            Sheet = sheet;
            Column = column;
            Row = row;
        }

        public override XmlStyle Style
        {
            get
            {
                if (xmlStyle == null)
                {
                    xmlStyle = new XmlStyle();
                }
                return xmlStyle;
            }
            set { xmlStyle = value; }
        }
    }

    /// <summary>
    /// The cells between two corners of one sheet, both included.
    /// </summary>
    public class Range : Styles
    {
        private readonly Cell cellFrom;
        private readonly Cell cellTo;

        public Range(Cell cellFrom, Cell cellTo)
        {
            this.cellFrom = cellFrom;
            this.cellTo = cellTo;
        }

        public override XmlStyle Style
        {
            get { return cellFrom.Style; }
            set
            {
                for (int c = Math.Min(cellFrom.Column, cellTo.Column); c <= Math.Max(cellFrom.Column, cellTo.Column); c++)
                {
                    for (int r = Math.Min(cellFrom.Row, cellTo.Row); r <= Math.Max(cellFrom.Row, cellTo.Row); r++)
                    {
                        cellFrom.Sheet[c, r].Style = value;
                    }
                }
            }
        }
    }

    public class Column
    {
        public double Width { get; set; }
    }

    public class PrintOptions
    {
        public PageOrientation Orientation { get; set; }
        internal double[] Margins { get; private set; }

        /// <summary>
        /// Margins in inches.
        /// </summary>
        public void SetMargins(double left, double top, double right, double bottom)
        {
            Margins = new[] { left, top, right, bottom };
        }
    }

    public class Worksheet
    {
        private readonly Dictionary<KeyValuePair<int, int>, Cell> cells = new Dictionary<KeyValuePair<int, int>, Cell>();
        private readonly SortedDictionary<int, Column> columns = new SortedDictionary<int, Column>();

        public string Name { get; set; }
        /// <summary>
        /// Index into Excel's colour palette; negative means none.
        /// </summary>
        public int TabColor { get; set; }
        public PrintOptions PrintOptions { get; private set; }

        internal Worksheet(string name)
        {
            Name = name;
            TabColor = -1;
            PrintOptions = new PrintOptions();
        }

        /// <summary>
        /// Column first, then row, both from 0; the cell is made on first use.
        /// </summary>
        public Cell this[int column, int row]
        {
            get
            {
                var key = new KeyValuePair<int, int>(column, row);
                Cell cell;
                if (!cells.TryGetValue(key, out cell))
                {
                    cell = new Cell(this, column, row);
                    cells.Add(key, cell);
                }
                return cell;
            }
        }

        public Column Columns(int index)
        {
            Column column;
            if (!columns.TryGetValue(index, out column))
            {
                column = new Column();
                columns.Add(index, column);
            }
            return column;
        }

        internal IEnumerable<Cell> UsedCells
        {
            get { return cells.Values.Where(c => c.Value != null || c.HasStyle); }
        }

        internal void Write(XmlWriter writer, Dictionary<XmlStyle, string> styleIds)
        {
            writer.WriteStartElement("Worksheet", ExcelXmlWorkbook.NsSheet);
            writer.WriteAttributeString("Name", ExcelXmlWorkbook.NsSheet, Name);
            writer.WriteStartElement("Table", ExcelXmlWorkbook.NsSheet);
            foreach (var column in columns)
            {
                writer.WriteStartElement("Column", ExcelXmlWorkbook.NsSheet);
                writer.WriteAttributeString("Index", ExcelXmlWorkbook.NsSheet, (column.Key + 1).ToString(CultureInfo.InvariantCulture));
                writer.WriteAttributeString("Width", ExcelXmlWorkbook.NsSheet, column.Value.Width.ToString(CultureInfo.InvariantCulture));
                writer.WriteEndElement();
            }
            foreach (var row in UsedCells.GroupBy(c => c.Row).OrderBy(g => g.Key))
            {
                writer.WriteStartElement("Row", ExcelXmlWorkbook.NsSheet);
                writer.WriteAttributeString("Index", ExcelXmlWorkbook.NsSheet, (row.Key + 1).ToString(CultureInfo.InvariantCulture));
                foreach (Cell cell in row.OrderBy(c => c.Column))
                {
                    writer.WriteStartElement("Cell", ExcelXmlWorkbook.NsSheet);
                    writer.WriteAttributeString("Index", ExcelXmlWorkbook.NsSheet, (cell.Column + 1).ToString(CultureInfo.InvariantCulture));
                    if (cell.HasStyle)
                    {
                        writer.WriteAttributeString("StyleID", ExcelXmlWorkbook.NsSheet, styleIds[cell.Style]);
                    }
                    if (cell.Value != null)
                    {
                        WriteData(writer, cell.Value);
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();

            writer.WriteStartElement("WorksheetOptions", ExcelXmlWorkbook.NsExcel);
            writer.WriteStartElement("PageSetup", ExcelXmlWorkbook.NsExcel);
            writer.WriteStartElement("Layout", ExcelXmlWorkbook.NsExcel);
            writer.WriteAttributeString("Orientation", ExcelXmlWorkbook.NsExcel, PrintOptions.Orientation.ToString());
            writer.WriteEndElement();
            if (PrintOptions.Margins != null)
            {
                writer.WriteStartElement("PageMargins", ExcelXmlWorkbook.NsExcel);
                string[] sides = { "Left", "Top", "Right", "Bottom" };
                for (int i = 0; i < sides.Length; i++)
                {
                    writer.WriteAttributeString(sides[i], ExcelXmlWorkbook.NsExcel, PrintOptions.Margins[i].ToString(CultureInfo.InvariantCulture));
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            if (TabColor >= 0)
            {
                writer.WriteElementString("TabColorIndex", ExcelXmlWorkbook.NsExcel, TabColor.ToString(CultureInfo.InvariantCulture));
            }
            writer.WriteEndElement();

            writer.WriteEndElement();
        }

        private static void WriteData(XmlWriter writer, object value)
        {
            string type;
            string text;
            if (value is bool)
            {
                type = "Boolean";
                text = (bool)value ? "1" : "0";
            }
            else if (value is DateTime)
            {
                type = "DateTime";
                text = ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss.fff", CultureInfo.InvariantCulture);
            }
            else if (value is sbyte || value is byte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal)
            {
                type = "Number";
                text = Convert.ToString(value, CultureInfo.InvariantCulture);
            }
            else
            {
                type = "String";
                text = value.ToString();
            }
            writer.WriteStartElement("Data", ExcelXmlWorkbook.NsSheet);
            writer.WriteAttributeString("Type", ExcelXmlWorkbook.NsSheet, type);
            writer.WriteString(text);
            writer.WriteEndElement();
        }
    }

    public class DocumentProperties
    {
        public string Author { get; set; }
    }

    public class ExcelXmlWorkbook
    {
        internal const string NsSheet = "urn:schemas-microsoft-com:office:spreadsheet";
        internal const string NsOffice = "urn:schemas-microsoft-com:office:office";
        internal const string NsExcel = "urn:schemas-microsoft-com:office:excel";

        private readonly List<Worksheet> sheets = new List<Worksheet>();

        public DocumentProperties Properties { get; private set; }

        public ExcelXmlWorkbook()
        {
            Properties = new DocumentProperties();
        }

        /// <summary>
        /// The sheet at index, made (with those before it) on first use.
        /// </summary>
        public Worksheet this[int index]
        {
            get
            {
                while (sheets.Count <= index)
                {
                    sheets.Add(new Worksheet("Sheet" + (sheets.Count + 1)));
                }
                return sheets[index];
            }
        }

        /// <summary>
        /// Writes the workbook to path, overwriting it.
        /// </summary>
        public void Export(string path)
        {
            var styleIds = new Dictionary<XmlStyle, string>();
            foreach (Cell cell in sheets.SelectMany(s => s.UsedCells).Where(c => c.HasStyle))
            {
                if (!styleIds.ContainsKey(cell.Style))
                {
                    styleIds.Add(cell.Style, "s" + (styleIds.Count + 21));
                }
            }

            var settings = new XmlWriterSettings { Indent = true };
            using (XmlWriter writer = XmlWriter.Create(path, settings))
            {
                writer.WriteStartDocument();
                writer.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                writer.WriteStartElement("Workbook", NsSheet);
                writer.WriteAttributeString("xmlns", "o", null, NsOffice);
                writer.WriteAttributeString("xmlns", "x", null, NsExcel);
                writer.WriteAttributeString("xmlns", "ss", null, NsSheet);

                writer.WriteStartElement("DocumentProperties", NsOffice);
                writer.WriteElementString("Author", NsOffice, Properties.Author);
                writer.WriteEndElement();

                writer.WriteStartElement("Styles", NsSheet);
                foreach (var style in styleIds)
                {
                    WriteStyle(writer, style.Key, style.Value);
                }
                writer.WriteEndElement();

                foreach (Worksheet sheet in sheets)
                {
                    sheet.Write(writer, styleIds);
                }
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        private static void WriteStyle(XmlWriter writer, XmlStyle style, string id)
        {
            writer.WriteStartElement("Style", NsSheet);
            writer.WriteAttributeString("ID", NsSheet, id);
            BorderOptions border = style.Border;
            if (border.LineStyle != Borderline.None && border.Sides != BorderSides.None)
            {
                writer.WriteStartElement("Borders", NsSheet);
                foreach (BorderSides side in new[] { BorderSides.Bottom, BorderSides.Left, BorderSides.Right, BorderSides.Top })
                {
                    if ((border.Sides & side) == side)
                    {
                        writer.WriteStartElement("Border", NsSheet);
                        writer.WriteAttributeString("Position", NsSheet, side.ToString());
                        writer.WriteAttributeString("LineStyle", NsSheet, border.LineStyle.ToString());
                        writer.WriteAttributeString("Weight", NsSheet, border.Weight.ToString(CultureInfo.InvariantCulture));
                        writer.WriteAttributeString("Color", NsSheet, "#" + border.Color.R.ToString("X2") + border.Color.G.ToString("X2") + border.Color.B.ToString("X2"));
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
            }
            writer.WriteStartElement("Font", NsSheet);
            if (style.Font.Bold)
            {
                writer.WriteAttributeString("Bold", NsSheet, "1");
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }
    }
}
