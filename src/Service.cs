using System.ServiceModel;
using System.Threading;

namespace com.honeywell.guardian.LocationDataService
{
    /// <summary>
    /// The WCF service: InitializeApp starts the managers through Builder.
    /// </summary>
    public class DataServices : IService
    {
        public uint InitializeApp()
        {
            return Builder.InitializeBuilder();
        }
    }

    /// <summary>
    /// Hosts DataServices at the endpoint of App.config and runs until the process is stopped.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            ServiceHost host = new ServiceHost(typeof(DataServices));
            host.Open();
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
