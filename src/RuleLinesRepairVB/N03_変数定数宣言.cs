/*
 * Holds the static Excel Application that ThisAddIn sets before any part reads it, and a struct of
 * counts and A1 texts.
 */
namespace RuleLinesRepairVB
{
    public class N03_変数定数宣言
    {
        public static Microsoft.Office.Interop.Excel.Application MyExcel;

        public struct ManyRangesStruct
        {
            public int C_ROW_MAX;
            public int C_COL_MAX;
            public int iEnd;
            public string[] eachRangeA1;
            public string manyRangeA1;
        }
    }
}
