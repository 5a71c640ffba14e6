/*
 * Finds the smallest rectangle inside a range whose cells carry borders, and lets that long scan
 * be stopped with Esc. P12_実質罫線領域を取り出す runs four scans, one per side, and polls ESC中断 every
 * thousand cell reads. ESC中断 reads the key through KeyPressClass, turns Excel's display back on
 * and posts a message that ClearStatusBar removes later. The result is an A1 address, an empty
 * string when a side finds nothing, or null after an abort.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Office.Interop.Excel;

namespace RuleLinesRepairVB
{
    public class KeyPressClass
    {
        [DllImport("user32.dll")]
        static extern short GetAsyncKeyState(Keys vKey);

        /// <summary>
        /// GetAsyncKeyState sets the high bit while the key is down, which makes the short
        /// negative.
        /// </summary>
        public static bool IsEscPressed => GetAsyncKeyState(Keys.Escape) < 0;
    }

    public partial class P12_罫線修復
    {
        /// <summary>
        /// True only if Esc is held at the moment of the call; screen updating, alerts and the
        /// status bar are switched back on first, so Excel is usable once the caller stops.
        /// </summary>
        static bool ESC中断()
        {
            bool b = false;

            if (KeyPressClass.IsEscPressed)
            {
                N03_変数定数宣言.MyExcel.ScreenUpdating = true;
                N03_変数定数宣言.MyExcel.DisplayAlerts = true;
                N03_変数定数宣言.MyExcel.DisplayStatusBar = true;
                b = true;
                N03_変数定数宣言.MyExcel.Application.Wait(System.DateTime.Now.AddSeconds(1));
                N03_変数定数宣言.MyExcel.Application.StatusBar = "中断した";
                ClearStatusBar(3);
            }

            return b;
        }

        /// <summary>
        /// Runs on a thread-pool thread so the caller is not held up; assigning false hands the
        /// status bar back to Excel.
        /// </summary>
        public static void ClearStatusBar(int sec)
        {
            Task.Run(delegate() {
                System.Threading.Thread.Sleep(sec * 1000);
                N03_変数定数宣言.MyExcel.Application.StatusBar = false;
            });
        }

        private static string P12_実質罫線領域を取り出す(string oneRangeA1, int C_ROW_MAX, int C_COL_MAX)
        {
            int i;
            int j;
            int iRow上 = -1;
            int iCol左 = -1;
            int iRow下 = -1;
            int iCol右 = -1;
            XlLineStyle eLStyle左;
            XlLineStyle eLStyle上;
            XlLineStyle eLStyle右;
            XlLineStyle eLStyle下;
            Microsoft.Office.Interop.Excel.Range Rng;
            // count is shared by all four scans, so Esc is checked on every 1000th cell read
            // overall.
            int count = 0;
            string s;
            Microsoft.Office.Interop.Excel.Application xlApp = N03_変数定数宣言.MyExcel;

            Rng = xlApp.get_Range(oneRangeA1);

            int row上 = Rng.Row;
            int col左 = Rng.Column;
            int row長 = Rng.Rows.Count;
            int col長 = Rng.Columns.Count;
            int row下 = row上 + row長 - 1;
            int col右 = col左 + col長 - 1;

            eLStyle左 = XlLineStyle.xlLineStyleNone;
            eLStyle上 = XlLineStyle.xlLineStyleNone;

            // Left bound: columns from left to right, each read down to one row past row下, because
            // that row's top edge is the range's bottom border; the first column with a left or
            // top edge gives iCol左.
            for (j = col左; j <= col右; j++)
            {
                for (i = row上; i <= row下 + 1; i++)
                {
                    // That extra row may lie past the sheet's last row.
                    if (i > C_ROW_MAX)
                    {
                        break;
                    }

                    count++;
                    if (count % 1000 == 0)
                        if (ESC中断())
                            return null;

                    Microsoft.Office.Interop.Excel.Range cell = (Microsoft.Office.Interop.Excel.Range)xlApp.Cells[i, j];
                    eLStyle左 = (XlLineStyle)cell.Borders[XlBordersIndex.xlEdgeLeft].LineStyle;
                    eLStyle上 = (XlLineStyle)cell.Borders[XlBordersIndex.xlEdgeTop].LineStyle;
                    if (eLStyle左 != XlLineStyle.xlLineStyleNone | eLStyle上 != XlLineStyle.xlLineStyleNone)
                    {
                        iCol左 = j;
                        // goto leaves both loops at once, where break would only move on to the
                        // next column.
                        goto exit_for2;
                    }
                }
            }

        exit_for2:

            eLStyle右 = XlLineStyle.xlLineStyleNone;
            eLStyle上 = XlLineStyle.xlLineStyleNone;

            // Right bound: the same search from the right-hand column backwards, using right and
            // top edges.
            for (j = col右; j >= col左; j--)
            {
                for (i = row上; i <= row下 + 1; i++)
                {
                    if (i > C_ROW_MAX)
                    {
                        break;
                    }

                    count++;
                    if (count % 1000 == 0)
                        if (ESC中断())
                            return null;

                    Microsoft.Office.Interop.Excel.Range cell = (Microsoft.Office.Interop.Excel.Range)xlApp.Cells[i, j];
                    eLStyle右 = (XlLineStyle)cell.Borders[XlBordersIndex.xlEdgeRight].LineStyle;
                    eLStyle上 = (XlLineStyle)cell.Borders[XlBordersIndex.xlEdgeTop].LineStyle;
                    if (eLStyle右 != XlLineStyle.xlLineStyleNone | eLStyle上 != XlLineStyle.xlLineStyleNone)
                    {
                        iCol右 = j;
                        goto exit_for3;
                    }
                }
            }

        exit_for3:

            eLStyle上 = XlLineStyle.xlLineStyleNone;
            eLStyle左 = XlLineStyle.xlLineStyleNone;

            // Top bound: each row is read to one column past col右, so the range's right border is
            // seen as a left edge.
            for (i = row上; i <= row下; i++)
            {
                for (j = col左; j <= col右 + 1; j++)
                {
                    if (j > C_COL_MAX)
                    {
                        break;
                    }

                    count++;
                    if (count % 1000 == 0)
                        if (ESC中断())
                            return null;

                    Microsoft.Office.Interop.Excel.Range cell = (Microsoft.Office.Interop.Excel.Range)xlApp.Cells[i, j];
                    eLStyle上 = (XlLineStyle)cell.Borders[XlBordersIndex.xlEdgeTop].LineStyle;
                    eLStyle左 = (XlLineStyle)cell.Borders[XlBordersIndex.xlEdgeLeft].LineStyle;
                    if (eLStyle上 != XlLineStyle.xlLineStyleNone | eLStyle左 != XlLineStyle.xlLineStyleNone)
                    {
                        iRow上 = i;
                        goto exit_for4;
                    }
                }
            }

        exit_for4:

            eLStyle下 = XlLineStyle.xlLineStyleNone;
            eLStyle左 = XlLineStyle.xlLineStyleNone;

            // Bottom bound: rows from row下 upwards, using bottom and left edges.
            for (i = row下; i >= row上; i--)
            {
                for (j = col左; j <= col右 + 1; j++)
                {
                    if (j > C_COL_MAX)
                    {
                        break;
                    }

                    count++;
                    if (count % 1000 == 0)
                        if (ESC中断())
                            return null;

                    Microsoft.Office.Interop.Excel.Range cell = (Microsoft.Office.Interop.Excel.Range)xlApp.Cells[i, j];
                    eLStyle下 = (XlLineStyle)cell.Borders[XlBordersIndex.xlEdgeBottom].LineStyle;
                    eLStyle左 = (XlLineStyle)cell.Borders[XlBordersIndex.xlEdgeLeft].LineStyle;
                    if (eLStyle下 != XlLineStyle.xlLineStyleNone | eLStyle左 != XlLineStyle.xlLineStyleNone)
                    {
                        iRow下 = i;
                        goto exit_for5;
                    }
                }
            }

        exit_for5:

            if (iRow上 == -1)
                return "";
            else if (iCol左 == -1)
                return "";
            else if (iRow下 == -1)
                return "";
            else if (iCol右 == -1)
                return "";
            // Example: bounds 2, 3, 5 and 4 give "R2C3:R5C4", which is then converted to A1 form
            // for get_Range.
            s = "R" + iRow上 + "C" + iCol左 + ":R" + iRow下 + "C" + iCol右;

            return CL7_R1C1_to_A1の相互変換.P01_R1C1_to_A1(s);
        }
    }
}
