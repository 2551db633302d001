// Stand-in for the product's service host, which can't be had here. It publishes one TheAOLDCOM at
// tcp://*:PORT/AOLService, as the service does, so that RemotingUtils has a service to connect to.
namespace AOLService
{
    using AOLServiceDLL;
    using AOLUtils;
    using System;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Tcp;
    using System.Threading;

    internal class Program
    {
        // AOLService.exe PORT
        private static void Main(string[] args)
        {
            int iPort = int.Parse(args[0]);
            ChannelServices.RegisterChannel(new TcpChannel(iPort), false);
            RemotingServices.Marshal(new TheAOLDCOM { AOLServiceType = (int)AOLServiceRunnerEnum.Application, Loaded = true }, "AOLService");
            Console.WriteLine("AOLService stand-in listening at tcp://*:" + iPort + "/AOLService");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
