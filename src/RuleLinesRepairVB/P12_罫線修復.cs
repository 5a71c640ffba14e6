/*
 * Redraws the ruled lines inside each selected range. Each range is first shrunk to the box that
 * actually carries borders. Then each vertical and horizontal line in that box is redrawn over its
 * full length, using the style and weight of the first bordered cell found on it. All steps work
 * on the Excel application held in N03_変数定数宣言.MyExcel.
 */
using Microsoft.Office.Interop.Excel;

namespace RuleLinesRepairVB
{
    public partial class P12_罫線修復
    {
        public static void P11_罫線の修復処理()
        {

            // iEnd is the last valid index into eachRangeA1, and C_ROW_MAX and C_COL_MAX bound the
            // scans that step one line past an edge.
            N03_変数定数宣言.ManyRangesStruct s = CL1_範囲取出_サブ分割.個々の選択範囲を取り出す処理(true);

            Microsoft.Office.Interop.Excel.Application xlApp = N03_変数定数宣言.MyExcel;
            int i;
            int 上端;
            int 左端;
            int 長さ行;
            int 長さ列;
            int 下端;
            int 右端;
            int iSCT;
            Microsoft.Office.Interop.Excel.Range myRange;
            for (iSCT = 0; iSCT <= s.iEnd; iSCT++)
            {
                // Null means Esc was pressed, so every remaining range is abandoned; an empty
                // string means this range has no borders and only it is skipped.
                string oneRangeA1 = P12_実質罫線領域を取り出す(s.eachRangeA1[iSCT], s.C_ROW_MAX, s.C_COL_MAX);
                if (oneRangeA1 == null) break;
                if (oneRangeA1 == "")
                {
                    continue;
                }
                myRange = xlApp.get_Range(oneRangeA1);

                上端 = myRange.Row;
                左端 = myRange.Column;
                長さ行 = myRange.Rows.Count;
                長さ列 = myRange.Columns.Count;
                // Example: C2:D5 gives top 2, left 3, 4 rows, 2 columns, so bottom 5 and right 4.
                下端 = 上端 + 長さ行 - 1;
                右端 = 左端 + 長さ列 - 1;

                // Vertical lines are read as left edges, so columns 3 to 5 are visited; column 5's
                // left edge is the range's right border.
                for (i = 左端; i <= 右端 + 1; i++)
                {
                    P11_縦線の修復(上端, i, 長さ行, s.C_ROW_MAX, s.C_COL_MAX);
                }

                // Likewise rows 2 to 6 are visited, and row 6's top edge is the bottom border of
                // row 5.
                for (i = 上端; i <= 下端 + 1; i++)
                {
                    P11_横線の修復(i, 左端, 長さ列, s.C_ROW_MAX, s.C_COL_MAX);
                }
            }
            // Reached after all ranges are done or after an Esc abort.
            xlApp.ScreenUpdating = true;
            xlApp = null;
        }

        private static void P11_縦線の修復(int row上, int col左, int row長, int C_ROW_MAX, int C_COL_MAX)
        {
            // A line right of the sheet's last column has no cell to hold it.
            if (col左 > C_COL_MAX) return;

            int i;
            XlLineStyle eLineStyle = XlLineStyle.xlLineStyleNone;
            XlBorderWeight eLineWeight = XlBorderWeight.xlThin;
            int row下 = row上 + row長 - 1;
            Microsoft.Office.Interop.Excel.Application xlApp = N03_変数定数宣言.MyExcel;

            // The first cell going down with a drawn left edge sets the pattern; if none has one,
            // the line is left as it is.
            for (i = row上; i <= row下; i++)
            {
                System.Diagnostics.Debug.WriteLine(Microsoft.VisualBasic.Conversion.Str(col左) + "/" + Microsoft.VisualBasic.Conversion.Str(C_COL_MAX));
                System.Diagnostics.Debug.WriteLine(Microsoft.VisualBasic.Conversion.Str(i) + "/" + Microsoft.VisualBasic.Conversion.Str(C_ROW_MAX));
                if (i > C_ROW_MAX) break;

                Microsoft.Office.Interop.Excel.Range cell = (Microsoft.Office.Interop.Excel.Range)xlApp.Cells[i, col左];
                eLineStyle = (XlLineStyle)cell.Borders[XlBordersIndex.xlEdgeLeft].LineStyle;
                if (eLineStyle != XlLineStyle.xlLineStyleNone)
                {
                    eLineWeight = (XlBorderWeight)cell.Borders[XlBordersIndex.xlEdgeLeft].Weight;
                    break;
                }
            }

            if (eLineStyle == XlLineStyle.xlLineStyleNone) return;

            // Setting the left edge of the whole column segment in one call fills gaps and makes
            // mixed styles match.
            Microsoft.Office.Interop.Excel.Range target = xlApp.get_Range(xlApp.Cells[row上, col左], xlApp.Cells[row下, col左]);
            target.Borders[XlBordersIndex.xlEdgeLeft].LineStyle = eLineStyle;
            target.Borders[XlBordersIndex.xlEdgeLeft].Weight = eLineWeight;
            xlApp = null;
        }

        private static void P11_横線の修復(int row上, int col左, int col長, int C_ROW_MAX, int C_COL_MAX)
        {
            if (row上 > C_ROW_MAX) return;

            int i;
            XlLineStyle eLineStyle = XlLineStyle.xlLineStyleNone;
            XlBorderWeight eLineWeight = XlBorderWeight.xlThin;
            int col右 = col左 + col長 - 1;

            Microsoft.Office.Interop.Excel.Application xlApp = N03_変数定数宣言.MyExcel;
            // Same search along the row for the first top border, which is then copied from col左
            // to col右.
            for (i = col左; i <= col右; i++)
            {
                if (i > C_COL_MAX) break;
                System.Diagnostics.Debug.WriteLine(Microsoft.VisualBasic.Conversion.Str(i) + "/" + Microsoft.VisualBasic.Conversion.Str(C_COL_MAX));
                System.Diagnostics.Debug.WriteLine(Microsoft.VisualBasic.Conversion.Str(row上) + "/" + Microsoft.VisualBasic.Conversion.Str(C_ROW_MAX));
                Microsoft.Office.Interop.Excel.Range cell = (Microsoft.Office.Interop.Excel.Range)xlApp.Cells[row上, i];
                eLineStyle = (XlLineStyle)cell.Borders[XlBordersIndex.xlEdgeTop].LineStyle;
                if (eLineStyle != XlLineStyle.xlLineStyleNone)
                {
                    eLineWeight = (XlBorderWeight)cell.Borders[XlBordersIndex.xlEdgeTop].Weight;
                    break;
                }
            }

            if (eLineStyle == XlLineStyle.xlLineStyleNone) return;

            Microsoft.Office.Interop.Excel.Range target = xlApp.get_Range(xlApp.Cells[row上, col左], xlApp.Cells[row上, col右]);
            target.Borders[XlBordersIndex.xlEdgeTop].LineStyle = eLineStyle;
            target.Borders[XlBordersIndex.xlEdgeTop].Weight = eLineWeight;
            xlApp = null;
        }
    }
}
