/*
 * Converts cell reference text between A1 and R1C1 styles by handing it to Excel's ConvertFormula
 * on the shared application instance and returning the result as a string. Only the absolute
 * R1C1-to-A1 method is static; the other two need an instance of the class.
 */
namespace RuleLinesRepairVB
{
    public class CL7_R1C1_to_A1の相互変換
    {
        public string P01_A1_to_R1C1(string 変換前A1)
        {

            // Absolute output means A1 text such as $B$3 becomes fixed coordinates like R3C2, with
            // no bracketed offsets.
            return N03_変数定数宣言.MyExcel.Application.ConvertFormula(変換前A1, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1,
                                                                       Microsoft.Office.Interop.Excel.XlReferenceStyle.xlR1C1,
                                                                       Microsoft.Office.Interop.Excel.XlReferenceType.xlAbsolute).ToString();
        }
        public static string P01_R1C1_to_A1(string 変換前R1C1)
        {

            // With xlAbsolute every row and column in the result gets a dollar sign, so R1C1
            // converts to $A$1.
            return N03_変数定数宣言.MyExcel.Application.ConvertFormula(変換前R1C1, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlR1C1,
                                                                       Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1,
                                                                       Microsoft.Office.Interop.Excel.XlReferenceType.xlAbsolute).ToString();
        }
        public string P01_R1C1_to_A1Rel(string 変換前R1C1)
        {

            // xlRelative leaves out the dollar signs, so bracketed offsets such as R[1]C[1] come
            // back as plain A1 addresses rather than fixed ones.
            return N03_変数定数宣言.MyExcel.Application.ConvertFormula(変換前R1C1, Microsoft.Office.Interop.Excel.XlReferenceStyle.xlR1C1,
                                                                       Microsoft.Office.Interop.Excel.XlReferenceStyle.xlA1,
                                                                       Microsoft.Office.Interop.Excel.XlReferenceType.xlRelative).ToString();
        }
    }
}
