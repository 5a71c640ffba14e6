// A stand-in for Excel's interop assembly (Microsoft.Office.Interop.Excel): Excel can't run here.
// It holds only the members that the add-in and its example call, on one sheet whose borders are kept
// as Excel keeps them: one edge between two neighbouring cells.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlLineStyle { xlContinuous = 1, xlDash = -4115, xlDot = -4118, xlDouble = -4119, xlLineStyleNone = -4142 }

    public enum XlBorderWeight { xlHairline = 1, xlThin = 2, xlMedium = -4138, xlThick = 4 }

    public enum XlBordersIndex { xlEdgeLeft = 7, xlEdgeTop = 8, xlEdgeBottom = 9, xlEdgeRight = 10 }

    public enum XlReferenceStyle { xlA1 = 1, xlR1C1 = -4150 }

    public enum XlReferenceType { xlAbsolute = 1, xlRelative = 4 }

    // Excel's members stand on _Application, as in its interop assembly, where Application adds none of its own
    public class Application : _Application
    {
    }

    public class _Application
    {
        // (0, row, column) is the top edge of that cell, (1, row, column) its left edge; each holds { LineStyle, Weight }
        internal readonly Dictionary<(int, int, int), int[]> Edges = new Dictionary<(int, int, int), int[]>();
        private readonly Range cells;

        // as Excel started from code: no workbook open, so no sheet and no cell until Workbooks.Add
        public _Application()
        {
            cells = new Range(this, 1, 1, 1048576, 16384);
        }

        public Application Application => (Application)this;
        public bool ScreenUpdating { get; set; } = true;
        public bool DisplayAlerts { get; set; } = true;
        public bool DisplayStatusBar { get; set; } = true;
        public object StatusBar { get; set; } = false;
        public object Selection { get; internal set; }
        public object ActiveSheet { get; internal set; }
        public Workbooks Workbooks => new Workbooks(this);
        public Range Cells => ActiveSheet != null ? cells : throw new COMException("No workbook is open.", unchecked((int)0x800A03EC));
        public Range Rows => Cells.Rows;
        public Range Columns => Cells.Columns;

        public bool Wait(object Time)
        {
            TimeSpan left = (DateTime)Time - DateTime.Now;
            if (left > TimeSpan.Zero)
            {
                System.Threading.Thread.Sleep(left);
            }
            return true;
        }

        // Excel ends; nothing runs behind the stand-in, so nothing is left running
        public void Quit()
        {
        }

        // an A1 text ("$B$2:$D$5", "B2", areas joined by ","), or the range that spans two cells
        public Range get_Range(object Cell1, object Cell2 = null)
        {
            if (Cell1 is string text)
            {
                // Only cell references such as "B2" or "$B$2", in capitals and joined by ':' and
                // ',', are read here; lowercase text, whole rows or columns and names, which Excel
                // accepts, fail to parse.
                List<Range> areas = text.Split(',').Select(area => area.Split(':').Select(Cell).Aggregate(Span)).ToList();
                return areas.Count == 1 ? areas[0] : new Range(this, areas);
            }
            return Span((Range)Cell1, (Range)(Cell2 ?? Cell1));
        }

        public Range Intersect(Range Arg1, Range Arg2)
        {
            // Only the first area of each argument counts here, unlike Excel, which intersects
            // every area and can return a range of several areas.
            int top = Math.Max(Arg1.Row, Arg2.Row);
            int left = Math.Max(Arg1.Column, Arg2.Column);
            int bottom = Math.Min(Arg1.Row + Arg1.rows, Arg2.Row + Arg2.rows);
            int right = Math.Min(Arg1.Column + Arg1.columns, Arg2.Column + Arg2.columns);
            return top < bottom && left < right ? new Range(this, top, left, bottom - top, right - left) : null;
        }

        // each cell reference in the text, A1 ($ or not) to absolute R1C1, or R1C1 to absolute or relative A1
        public object ConvertFormula(object Formula, XlReferenceStyle FromReferenceStyle, object ToReferenceStyle, object ToAbsolute)
        {
            if (FromReferenceStyle == XlReferenceStyle.xlA1)
            {
                // To R1C1 this stub always writes absolute references and ignores ToReferenceStyle
                // and ToAbsolute, where Excel can write relative R[n]C[n] forms; from R1C1 it
                // reads absolute references only.
                return Regex.Replace((string)Formula, @"\$?([A-Z]+)\$?(\d+)", m => "R" + m.Groups[2].Value + "C" + Number(m.Groups[1].Value));
            }
            string dollar = (XlReferenceType)ToAbsolute == XlReferenceType.xlAbsolute ? "$" : "";
            return Regex.Replace((string)Formula, @"R(\d+)C(\d+)", m => dollar + Letters(int.Parse(m.Groups[2].Value)) + dollar + m.Groups[1].Value);
        }

        internal static string Letters(int column)
        {
            string s = "";
            for (; column > 0; column = (column - 1) / 26)
            {
                s = (char)('A' + (column - 1) % 26) + s;
            }
            return s;
        }

        private Range Cell(string a1)
        {
            Match m = Regex.Match(a1, @"^\$?([A-Z]+)\$?(\d+)$");
            return (Range)Cells[int.Parse(m.Groups[2].Value), Number(m.Groups[1].Value)];
        }

        private static int Number(string letters)
        {
            return letters.Aggregate(0, (n, c) => n * 26 + c - 'A' + 1);
        }

        private Range Span(Range a, Range b)
        {
            int top = Math.Min(a.Row, b.Row);
            int left = Math.Min(a.Column, b.Column);
            int bottom = Math.Max(a.Row + a.rows, b.Row + b.rows);
            int right = Math.Max(a.Column + a.columns, b.Column + b.columns);
            return new Range(this, top, left, bottom - top, right - left);
        }
    }

    // Add opens the workbook that holds the one sheet the stand-in keeps
    public class Workbooks
    {
        private readonly _Application app;

        internal Workbooks(_Application app)
        {
            this.app = app;
        }

        public void Add()
        {
            // Here Add only replaces the sheet while the drawn edges stay on the Application, so a
            // second Add keeps the old borders, where Excel opens a blank workbook.
            app.ActiveSheet = new Worksheet(app);
        }
    }

    public class Worksheet
    {
        private readonly _Application app;

        internal Worksheet(_Application app)
        {
            this.app = app;
        }

        // the smallest range that holds every cell with a border: both cells beside each edge that has a line
        public Range UsedRange
        {
            get
            {
                int top = int.MaxValue, left = int.MaxValue, bottom = 1, right = 1;
                foreach (KeyValuePair<(int, int, int), int[]> edge in app.Edges)
                {
                    if (edge.Value[0] != (int)XlLineStyle.xlLineStyleNone)
                    {
                        (int vertical, int row, int column) = edge.Key;
                        top = Math.Min(top, Math.Max(1, row - 1 + vertical));
                        left = Math.Min(left, Math.Max(1, column - vertical));
                        bottom = Math.Max(bottom, row);
                        right = Math.Max(right, column);
                    }
                }
                return top == int.MaxValue ? app.get_Range("$A$1") : new Range(app, top, left, bottom - top + 1, right - left + 1);
            }
        }
    }

    public class Range
    {
        private readonly _Application app;
        private readonly List<Range> areas;
        internal readonly int rows, columns;

        internal Range(_Application app, int row, int column, int rows, int columns)
        {
            this.app = app;
            Row = row;
            Column = column;
            this.rows = rows;
            this.columns = columns;
            areas = new List<Range> { this };
        }

        internal Range(_Application app, List<Range> areas) : this(app, areas[0].Row, areas[0].Column, areas[0].rows, areas[0].columns)
        {
            this.areas = areas;
        }

        public int Row { get; }
        public int Column { get; }
        /// <summary>
        /// Count is set only on Rows and Columns here; any other range gives 0, where Excel gives
        /// its number of cells.
        /// </summary>
        public int Count { get; private set; }
        public Range Rows => new Range(app, Row, Column, rows, columns) { Count = rows };
        public Range Columns => new Range(app, Row, Column, rows, columns) { Count = columns };
        public Areas Areas => new Areas(areas);
        public Borders Borders => new Borders(app, this);
        public object this[object RowIndex, object ColumnIndex] => new Range(app, Row + (int)RowIndex - 1, Column + (int)ColumnIndex - 1, 1, 1);

        public string get_Address(XlReferenceStyle ReferenceStyle = XlReferenceStyle.xlA1)
        {
            // ReferenceStyle is ignored: the address is always absolute A1, where Excel gives R1C1
            // text when asked for it.
            return string.Join(",", areas.Select(a => Cell(a.Row, a.Column) + (a.rows > 1 || a.columns > 1 ? ":" + Cell(a.Row + a.rows - 1, a.Column + a.columns - 1) : "")));
        }

        public object Select()
        {
            app.Selection = this;
            return true;
        }

        private static string Cell(int row, int column)
        {
            return "$" + _Application.Letters(column) + "$" + row;
        }
    }

    public class Areas
    {
        private readonly List<Range> areas;

        internal Areas(List<Range> areas)
        {
            this.areas = areas;
        }

        public int Count => areas.Count;
        public Range this[int Index] => areas[Index - 1];
    }

    public class Borders
    {
        private readonly _Application app;
        private readonly Range range;

        internal Borders(_Application app, Range range)
        {
            this.app = app;
            this.range = range;
        }

        public Border this[XlBordersIndex Index] => new Border(app, range, Index);
    }

    // one side of a range: the edges along it, read at its first cell and set along its whole length
    public class Border
    {
        private readonly _Application app;
        private static readonly int[] Unset = { (int)XlLineStyle.xlLineStyleNone, (int)XlBorderWeight.xlThin };
        private readonly List<(int, int, int)> edges = new List<(int, int, int)>();

        internal Border(_Application app, Range range, XlBordersIndex Index)
        {
            this.app = app;
            bool vertical = Index == XlBordersIndex.xlEdgeLeft || Index == XlBordersIndex.xlEdgeRight;
            int row = Index == XlBordersIndex.xlEdgeBottom ? range.Row + range.rows : range.Row;
            int column = Index == XlBordersIndex.xlEdgeRight ? range.Column + range.columns : range.Column;
            for (int k = 0; k < (vertical ? range.rows : range.columns); k++)
            {
                edges.Add(vertical ? (1, row + k, column) : (0, row, column + k));
            }
        }

        public object LineStyle
        {
            get { return (XlLineStyle)Get(0); }
            set { Set(0, value); }
        }

        public object Weight
        {
            get { return (XlBorderWeight)Get(1); }
            set { Set(1, value); }
        }

        private int Get(int part)
        {
            // Only the first edge along the side is read, where Excel gives null when the edges
            // along it differ.
            return app.Edges.TryGetValue(edges[0], out int[] edge) ? edge[part] : Unset[part];
        }

        private void Set(int part, object value)
        {
            foreach ((int, int, int) key in edges)
            {
                if (!app.Edges.TryGetValue(key, out int[] edge))
                {
                    app.Edges[key] = edge = (int[])Unset.Clone();
                }
                edge[part] = Convert.ToInt32(value);
            }
        }
    }
}
