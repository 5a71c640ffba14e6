/*
 * Cuts an A1 range text down to the part inside the active sheet's used range, reading Excel
 * through the shared MyExcel, which must be set first.
 */
using Microsoft.Office.Interop.Excel;

namespace RuleLinesRepairVB
{
    public class P2_01_変換LIB
    {
        public static string P25_実質データ領域を取り出す(string oneRangeA1)
        {
            Microsoft.Office.Interop.Excel.Application xlApp = N03_変数定数宣言.MyExcel;

            Microsoft.Office.Interop.Excel.Range usedRange = ((Microsoft.Office.Interop.Excel.Worksheet)xlApp.ActiveSheet).UsedRange;
            Microsoft.Office.Interop.Excel.Range Rng = xlApp.Intersect(xlApp.get_Range(oneRangeA1), usedRange);
            // With no overlap the input text comes back as given rather than null.
            if (Rng == null)
            {
                return oneRangeA1;
            }

            return Rng.get_Address(ReferenceStyle: XlReferenceStyle.xlA1);
        }
    }
}
