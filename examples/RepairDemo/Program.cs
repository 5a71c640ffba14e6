// Plays Excel's part for the add-in: opens a workbook, draws a table whose lines have gaps, selects it,
// starts the repair as Excel would, prints the table's lines before and after, and quits Excel.
using System;
using Microsoft.Office.Interop.Excel;

namespace RepairDemo
{
    public class Program
    {
        public static void Main()
        {
            // The Application is made outside the try so that the finally block always has one to
            // quit, even when drawing or the repair throws.
            Microsoft.Office.Interop.Excel.Application xlApp = new Microsoft.Office.Interop.Excel.Application();
            try
            {
                // A workbook must be open before any range is drawn, since ranges come from the
                // active sheet.
                xlApp.Workbooks.Add();
                // The table spans B2:E5 with gaps to mend: row 2's top misses C2 and column B's
                // left misses B4, while inner lines mix kinds, e.g. row 3's top is double and
                // thick in B3:C3 and empty in D3:E3.
                Line(xlApp, "B2", XlBordersIndex.xlEdgeTop, XlLineStyle.xlContinuous, XlBorderWeight.xlMedium);
                Line(xlApp, "D2:E2", XlBordersIndex.xlEdgeTop, XlLineStyle.xlContinuous, XlBorderWeight.xlMedium);
                Line(xlApp, "B3:C3", XlBordersIndex.xlEdgeTop, XlLineStyle.xlDouble, XlBorderWeight.xlThick);
                Line(xlApp, "D4:E4", XlBordersIndex.xlEdgeTop, XlLineStyle.xlContinuous, XlBorderWeight.xlThin);
                Line(xlApp, "B5", XlBordersIndex.xlEdgeTop, XlLineStyle.xlDash, XlBorderWeight.xlThin);
                Line(xlApp, "D5", XlBordersIndex.xlEdgeTop, XlLineStyle.xlContinuous, XlBorderWeight.xlThin);
                Line(xlApp, "B5:E5", XlBordersIndex.xlEdgeBottom, XlLineStyle.xlContinuous, XlBorderWeight.xlMedium);
                Line(xlApp, "B2:B3", XlBordersIndex.xlEdgeLeft, XlLineStyle.xlContinuous, XlBorderWeight.xlMedium);
                Line(xlApp, "B5", XlBordersIndex.xlEdgeLeft, XlLineStyle.xlContinuous, XlBorderWeight.xlMedium);
                Line(xlApp, "C2", XlBordersIndex.xlEdgeLeft, XlLineStyle.xlContinuous, XlBorderWeight.xlThin);
                Line(xlApp, "C4:C5", XlBordersIndex.xlEdgeLeft, XlLineStyle.xlContinuous, XlBorderWeight.xlThin);
                Line(xlApp, "E4:E5", XlBordersIndex.xlEdgeLeft, XlLineStyle.xlDash, XlBorderWeight.xlThin);
                Line(xlApp, "E2:E5", XlBordersIndex.xlEdgeRight, XlLineStyle.xlContinuous, XlBorderWeight.xlMedium);
                // The selection reaches one row and column past the table above and left, and two
                // below and right.
                xlApp.get_Range("A1:G7").Select();

                Console.WriteLine("Before (A1:G7 selected):");
                Print(xlApp);
                // The entry point stores this Application in MyExcel and turns ScreenUpdating off
                // before the repair runs.
                RuleLinesRepairVB.ThisAddIn.罫線修復(xlApp);
                Console.WriteLine("After:");
                Print(xlApp);
            }
            finally
            {
                xlApp.Quit();
            }
        }

        /// <summary>
        /// Style and weight are set in two calls on the same side; a range of several cells sets
        /// that side along each of them, so "D2:E2" draws the tops of both D2 and E2.
        /// </summary>
        private static void Line(Microsoft.Office.Interop.Excel.Application xlApp, string a1, XlBordersIndex index, XlLineStyle style, XlBorderWeight weight)
        {
            xlApp.get_Range(a1).Borders[index].LineStyle = style;
            xlApp.get_Range(a1).Borders[index].Weight = weight;
        }

        // each cell of B2:E5 as its top-left corner, its top edge and its left edge
        private static void Print(Microsoft.Office.Interop.Excel.Application xlApp)
        {
            // Row 6 and column 6 lie past the table because a cell's bottom edge is the next row's
            // top and its right edge the next column's left, so they show the table's bottom and
            // right lines; row 6 prints only its corners and tops.
            for (int row = 2; row <= 6; row++)
            {
                string top = "    ";
                string left = "    ";
                for (int col = 2; col <= 6; col++)
                {
                    Microsoft.Office.Interop.Excel.Range cell = (Microsoft.Office.Interop.Excel.Range)xlApp.Cells[row, col];
                    // Each cell is three characters wide: a corner, then its top glyph three
                    // times; column 6 adds only the closing corner.
                    top += "+" + (col < 6 ? new string(Glyph(cell.Borders[XlBordersIndex.xlEdgeTop], "─━═┄"), 3) : "");
                    left += Glyph(cell.Borders[XlBordersIndex.xlEdgeLeft], "│┃║┆") + "   ";
                }
                Console.WriteLine(top);
                if (row < 6)
                {
                    Console.WriteLine(left);
                }
            }
        }

        // thin, thicker, double, dashed
        private static char Glyph(Border border, string glyphs)
        {
            switch ((XlLineStyle)border.LineStyle)
            {
                case XlLineStyle.xlLineStyleNone:
                    return ' ';
                case XlLineStyle.xlDouble:
                    return glyphs[2];
                case XlLineStyle.xlDash:
                    return glyphs[3];
                default:
                    // Continuous and dotted lines are told apart by weight alone: thin gives index
                    // 0, while medium, thick and hairline all give index 1.
                    return (XlBorderWeight)border.Weight == XlBorderWeight.xlThin ? glyphs[0] : glyphs[1];
            }
        }
    }
}
