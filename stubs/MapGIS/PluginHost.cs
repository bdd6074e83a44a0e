// Stand-in for the host SDK's access to the running application, through which the maker's helpers find it.
namespace MapGIS.PluginEngine
{
    public static class PluginHost
    {
        /// <summary>The application the host started last.</summary>
        public static IApplication Application { get; set; }
    }
}
