// Stand-in for the maker's frame (namespace Lnd.BaseDC): its project and county document operators, absent without the maker's frame.
namespace Lnd.BaseDC
{
    public static partial class LndFrame
    {
        public static object PrjDocOperator { get; set; }
        public static object CountryDocOperator { get; set; }
    }
}
