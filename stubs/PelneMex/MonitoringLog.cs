// Stand-in for the maker's PelneMex library, which no registry serves: the program only creates
// its monitoring logs, so the class is empty.
namespace PelneMex
{
    /// <summary>
    /// Monitoring history log.
    /// </summary>
    public class MonitoringLog
    {
    }
}
