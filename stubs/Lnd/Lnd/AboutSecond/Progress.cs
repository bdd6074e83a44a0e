// Stand-in for the maker's server debug log (namespace Lnd.ServerDebugOper).
using System;
using System.Diagnostics;

namespace Lnd.ServerDebugOper
{
    public static class BaseServerDebug
    {
        public static void yDebugStrTime(string msg) { Trace.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + msg); }
    }
}

namespace Lnd.BaseOper.SpaceEngine { internal class AboutSecondMarker { } }
namespace Lnd.UnitStat { internal class AboutSecondMarker { } }
