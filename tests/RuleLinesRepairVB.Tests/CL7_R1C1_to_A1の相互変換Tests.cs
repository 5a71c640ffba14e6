/*
 * Checks CL7_R1C1_to_A1の相互変換 both ways: A1 ranges to R1C1, and R1C1 to absolute and to relative
 * A1, with a two-letter column (AB is 28); MyExcel is set first.
 */
using Xunit;

namespace RuleLinesRepairVB.Tests
{
    public class CL7_R1C1_to_A1の相互変換Tests
    {
        [Fact]
        public void A1とR1C1を相互に変換する()
        {
            N03_変数定数宣言.MyExcel = new Microsoft.Office.Interop.Excel.Application();
            CL7_R1C1_to_A1の相互変換 cl7 = new CL7_R1C1_to_A1の相互変換();

            Assert.Equal("R2C2:R5C4", cl7.P01_A1_to_R1C1("$B$2:$D$5"));
            Assert.Equal("R10C28", cl7.P01_A1_to_R1C1("AB10"));
            Assert.Equal("$B$2:$AB$10", CL7_R1C1_to_A1の相互変換.P01_R1C1_to_A1("R2C2:R10C28"));
            Assert.Equal("B2:D5", cl7.P01_R1C1_to_A1Rel("R2C2:R5C4"));
        }
    }
}
