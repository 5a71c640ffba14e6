namespace RuleLinesRepairVB
{
    public class ThisAddIn
    {
        // the start: Excel hands in its Application, and the repair runs on its selection
        public static void 罫線修復(Microsoft.Office.Interop.Excel.Application Application)
        {
            N03_変数定数宣言.MyExcel = Application;
            Application.ScreenUpdating = false;
            P12_罫線修復.P11_罫線の修復処理();
        }
    }
}
