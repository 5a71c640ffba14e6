// A stand-in for the one member of the VB runtime (Microsoft.VisualBasic.dll) that the add-in calls:
// Debian's Mono doesn't ship that assembly, and the NuGet package's builds don't run here.
namespace Microsoft.VisualBasic
{
    public sealed class Conversion
    {
        // as VB's Str: a number that isn't negative gets a leading space where its sign would be
        public static string Str(object Number)
        {
            string s = System.Convert.ToString(Number, System.Globalization.CultureInfo.InvariantCulture);
            return System.Convert.ToDouble(Number) < 0 ? s : " " + s;
        }
    }
}
