/*
 * Runs the repair through ThisAddIn.罫線修復 as Excel would, after drawing broken borders and
 * selecting ranges, then reads each cell's edge back as "style/weight" text. xUnit builds a new
 * instance per test, so each test gets its own Application with an open workbook. Tests run one at
 * a time because that Application goes into the one static MyExcel.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Microsoft.Office.Interop.Excel;
using Xunit;

// every part reads the one N03_変数定数宣言.MyExcel
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace RuleLinesRepairVB.Tests
{
    // through the start, as Excel calls it
    public class P12_罫線修復Tests
    {
        private const XlBordersIndex Top = XlBordersIndex.xlEdgeTop;
        private const XlBordersIndex Left = XlBordersIndex.xlEdgeLeft;
        private readonly Microsoft.Office.Interop.Excel.Application xlApp = new Microsoft.Office.Interop.Excel.Application();

        // Excel hands in its Application with a workbook open
        public P12_罫線修復Tests()
        {
            xlApp.Workbooks.Add();
        }

        [Fact]
        public void 二つの範囲の罫線が最初の線の種類と太さで途切れなく修復される()
        {
            // In B2:D4 each line with any segment is drawn across the whole table in the kind of
            // its first segment: row 2's top takes B2's medium line over C2 and D2's dash, column
            // B's left takes B3's double line up into B2, and row 3's top, having none, stays
            // empty.
            Line("B2", Top, XlLineStyle.xlContinuous, XlBorderWeight.xlMedium);
            Line("D2", Top, XlLineStyle.xlDash, XlBorderWeight.xlThin);
            Line("C4", Top, XlLineStyle.xlContinuous, XlBorderWeight.xlThin);
            Line("B4:D4", XlBordersIndex.xlEdgeBottom, XlLineStyle.xlContinuous, XlBorderWeight.xlThin);
            Line("B3:B4", Left, XlLineStyle.xlDouble, XlBorderWeight.xlThick);
            Line("C2", Left, XlLineStyle.xlDot, XlBorderWeight.xlHairline);
            Line("D2:D3", XlBordersIndex.xlEdgeRight, XlLineStyle.xlContinuous, XlBorderWeight.xlThin);
            // G7:H8 is the second selected area; J10 and L10 lie outside the selection, so the gap
            // at K10 must stay.
            Line("G7", Top, XlLineStyle.xlContinuous, XlBorderWeight.xlThin);
            Line("H8", Left, XlLineStyle.xlDash, XlBorderWeight.xlMedium);
            Line("H8", XlBordersIndex.xlEdgeBottom, XlLineStyle.xlContinuous, XlBorderWeight.xlThin);
            Line("J10", Top, XlLineStyle.xlContinuous, XlBorderWeight.xlThin);
            Line("L10", Top, XlLineStyle.xlContinuous, XlBorderWeight.xlThin);
            xlApp.get_Range("A1:E5,G7:H8").Select();

            ThisAddIn.罫線修復(xlApp);

            Assert.Equal(Same(3, "xlContinuous/xlMedium"), Lines("B2:D2", Top));
            Assert.Equal(Same(3, "xlLineStyleNone/xlThin"), Lines("B3:D3", Top));
            Assert.Equal(Same(6, "xlContinuous/xlThin"), Lines("B4:D5", Top));
            Assert.Equal(Same(3, "xlDouble/xlThick"), Lines("B2:B4", Left));
            Assert.Equal(Same(3, "xlDot/xlHairline"), Lines("C2:C4", Left));
            Assert.Equal(Same(3, "xlLineStyleNone/xlThin"), Lines("D2:D4", Left));
            Assert.Equal(Same(3, "xlContinuous/xlThin"), Lines("E2:E4", Left));
            Assert.Equal(Same(2, "xlDash/xlMedium"), Lines("H7:H8", Left));
            Assert.Equal(Same(2, "xlContinuous/xlThin"), Lines("G7:H7", Top));
            Assert.Equal("xlContinuous/xlThin xlLineStyleNone/xlThin xlContinuous/xlThin", Lines("J10:L10", Top));
            // The entry point turns ScreenUpdating off, so the repair is expected to turn it back
            // on.
            Assert.True(xlApp.ScreenUpdating);
        }

        [Fact]
        public void 罫線の無い範囲は飛ばして他の範囲を修復する()
        {
            // The empty area H10:I11 is selected first, so the repair must pass it over and still
            // mend B2:C3.
            Line("B2", Top, XlLineStyle.xlContinuous, XlBorderWeight.xlThin);
            Line("C3", Top, XlLineStyle.xlContinuous, XlBorderWeight.xlThin);
            xlApp.get_Range("H10:I11,B2:C3").Select();

            ThisAddIn.罫線修復(xlApp);

            Assert.Equal(Same(4, "xlContinuous/xlThin"), Lines("B2:C3", Top));
            Assert.Equal(Same(6, "xlLineStyleNone/xlThin"), Lines("H10:I12", Top));
        }

        [Fact]
        public void Escを押している間は走査を中断し_離せば修復する()
        {
            // Column B's left line has one gap, at B600, so that edge shows whether the
            // interrupted first run repaired anything.
            Line("B2:D2", Top, XlLineStyle.xlContinuous, XlBorderWeight.xlThin);
            Line("B2:B599", Left, XlLineStyle.xlContinuous, XlBorderWeight.xlThin);
            Line("B601:B1200", Left, XlLineStyle.xlContinuous, XlBorderWeight.xlThin);
            Line("D2:D1200", XlBordersIndex.xlEdgeRight, XlLineStyle.xlContinuous, XlBorderWeight.xlThin);
            xlApp.get_Range("A1:F1300").Select();
            // xdotool holds Escape for three seconds; Process.Start throws if it is missing, and
            // SpinUntil fails the test if KeyPressClass doesn't see the key within five seconds.
            Process esc = Process.Start("xdotool", "keydown Escape sleep 3 keyup Escape");
            Assert.True(SpinWait.SpinUntil(() => KeyPressClass.IsEscPressed, 5000));

            ThisAddIn.罫線修復(xlApp);

            // While Escape is held the run stops early, leaves B600 empty and shows 中断した in the
            // status bar, which must be back at false within 3.5 seconds.
            Assert.Equal("xlLineStyleNone/xlThin", Lines("B600", Left));
            Assert.Equal("中断した", xlApp.StatusBar);
            Thread.Sleep(3500);
            Assert.Equal(false, xlApp.StatusBar);
            // Waiting for xdotool to exit makes sure the key is up, so the second run repairs all
            // 1199 edges of rows 2 to 1200.
            esc.WaitForExit();

            ThisAddIn.罫線修復(xlApp);

            Assert.Equal(Same(1199, "xlContinuous/xlThin"), Lines("B2:B1200", Left));
        }

        private void Line(string a1, XlBordersIndex index, XlLineStyle style, XlBorderWeight weight)
        {
            xlApp.get_Range(a1).Borders[index].LineStyle = style;
            xlApp.get_Range(a1).Borders[index].Weight = weight;
        }

        // the given edge of each cell of the range, row by row
        private string Lines(string a1, XlBordersIndex index)
        {
            // LineStyle and Weight come back as boxed enums here, so the text holds their names;
            // "B2:D2" yields three entries, read left to right.
            Microsoft.Office.Interop.Excel.Range range = xlApp.get_Range(a1);
            List<string> lines = new List<string>();
            for (int i = 1; i <= range.Rows.Count; i++)
            {
                for (int j = 1; j <= range.Columns.Count; j++)
                {
                    Border border = ((Microsoft.Office.Interop.Excel.Range)range[i, j]).Borders[index];
                    lines.Add(border.LineStyle + "/" + border.Weight);
                }
            }
            return string.Join(" ", lines);
        }

        private static string Same(int count, string line)
        {
            // Same(3, "x") gives "x x x", the text Lines yields for three matching edges.
            return string.Join(" ", Enumerable.Repeat(line, count));
        }
    }
}
