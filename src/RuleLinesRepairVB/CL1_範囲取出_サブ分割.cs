/*
 * Collects the areas of the Excel application's current selection. Each area's A1 address goes
 * into a per-area array, optionally passed through P25_実質データ領域を取り出す first. All the unmodified
 * addresses are also joined with commas into one string. The sheet's row and column limits are
 * recorded alongside them.
 */
using Microsoft.Office.Interop.Excel;

namespace RuleLinesRepairVB
{
    public class CL1_範囲取出_サブ分割
    {
        public static N03_変数定数宣言.ManyRangesStruct 個々の選択範囲を取り出す処理(bool f_実質データ領域を取り出す)
        {

            N03_変数定数宣言.ManyRangesStruct sEachRange = new N03_変数定数宣言.ManyRangesStruct();

            int iSCT;
            string s_oneRangeA1;

            Microsoft.Office.Interop.Excel.Application xlApp = N03_変数定数宣言.MyExcel;

            sEachRange.C_ROW_MAX = xlApp.Rows.Count;
            sEachRange.C_COL_MAX = xlApp.Columns.Count;
            // iEnd is the last array index rather than a count, so a three-area selection gives 2
            // and a three-slot array.
            sEachRange.iEnd = ((Microsoft.Office.Interop.Excel.Range)xlApp.Selection).Areas.Count - 1;
            sEachRange.eachRangeA1 = new string[sEachRange.iEnd + 1];

            System.Text.StringBuilder sb_manyRanges = new System.Text.StringBuilder();

            // Areas is 1-based while eachRangeA1 is 0-based, hence the iSCT - 1 index below.
            for (iSCT = 1; iSCT <= sEachRange.iEnd + 1; iSCT++)
            {
                s_oneRangeA1 = ((Microsoft.Office.Interop.Excel.Range)xlApp.Selection).Areas[iSCT].get_Address(ReferenceStyle: XlReferenceStyle.xlA1);
                // This is appended before the optional replacement, so manyRangeA1 always holds
                // the addresses as Excel reports them, even when the flag is set.
                sb_manyRanges.Append("," + s_oneRangeA1);

                if (f_実質データ領域を取り出す == true) s_oneRangeA1 = P2_01_変換LIB.P25_実質データ領域を取り出す(s_oneRangeA1);
                sEachRange.eachRangeA1[iSCT - 1] = s_oneRangeA1;
            }

            // Drops the leading comma the loop puts before the first address.
            sb_manyRanges.Remove(0, 1);
            sEachRange.manyRangeA1 = sb_manyRanges.ToString();

            xlApp = null;

            return sEachRange;
        }
    }
}
