/*
 * Tests RemotingUtils against a live TCP remoting endpoint in the test process. The static
 * constructor publishes one TheAOLDCOM at a free port. Each test points SystemRoot at a fresh
 * temporary folder and writes its own services file there, which steers the port lookup. Success
 * tests check for an empty error, a true Loaded and an AOLServiceType moved off its reset value;
 * failure tests check the message, the routine suffix and a null proxy.
 */
namespace BelneLia.AspenOnLine.RemotingHelper.Tests
{
    using AOLServiceDLL;
    using AOLUtils;
    using System;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Tcp;
    using Xunit;

    public class RemotingUtilsTests
    {
        /// <summary>
        /// Set before the static constructor body uses it, since static field initializers run
        /// first.
        /// </summary>
        private static readonly int m_iPort = FreePort();
        private readonly string m_sServices;

        // Publishes the service object once, as the service host does.
        static RemotingUtilsTests()
        {
            ChannelServices.RegisterChannel(new TcpChannel(m_iPort), false);
            RemotingServices.Marshal(new TheAOLDCOM { AOLServiceType = (int)AOLServiceRunnerEnum.Application, Loaded = true }, "AOLService");
        }

        // Each test has its own SystemRoot; the services file in it is written by the test.
        public RemotingUtilsTests()
        {
            string sSystemRoot = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // The variable is process-wide, so GetSystemFilePathName resolves the services file
            // inside this test's folder.
            Environment.SetEnvironmentVariable("SystemRoot", sSystemRoot);
            m_sServices = Path.Combine(sSystemRoot, "System32", "drivers", "etc", "services");
            Directory.CreateDirectory(Path.GetDirectoryName(m_sServices));
            // Reset so that a later Application value can only have come from the call under test.
            AppContentBase.AOLServiceType = AOLServiceRunnerEnum.WindowsService;
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick an unused port, which is read back once the listener is
            // running.
            TcpListener xListener = new TcpListener(IPAddress.Loopback, 0);
            xListener.Start();
            int iPort = ((IPEndPoint)xListener.LocalEndpoint).Port;
            xListener.Stop();
            return iPort;
        }

        // A udp entry at a port that nothing serves stands before the tcp one, whose comment follows it directly.
        private void WriteServices(string sEntryName, int iPort)
        {
            // The tab separator and the comment joined directly to "/tcp" check that GetAOLTcpPort
            // cuts each line at '#' and splits on both tabs and spaces.
            File.WriteAllText(m_sServices, sEntryName + " 1/udp\n" + sEntryName + "\t" + iPort + "/tcp# service\n");
        }

        private static void AssertConnected(string str, IAOLDCom xAOLDCom)
        {
            Assert.Equal("", str);
            Assert.True(xAOLDCom.Loaded);
            Assert.Equal(AOLServiceRunnerEnum.Application, AppContentBase.AOLServiceType);
        }

        [Fact]
        public void ConnectsToTheServiceOfAGivenVersion()
        {
            // Internal version 39.0 maps to external 12.1, which gives this entry name.
            WriteServices("AOLService12.1", m_iPort);
            IAOLDCom xAOLDCom;
            AssertConnected(RemotingUtils.GetDComObjectOnServerForVersion("localhost", "39.0", out xAOLDCom), xAOLDCom);
        }

        [Fact]
        public void ConnectsToTheServiceOfTheClientsOwnVersion()
        {
            WriteServices("AOLService14.0", m_iPort);
            IAOLDCom xAOLDCom;
            AssertConnected(RemotingUtils.GetDComObjectOnServer("localhost", out xAOLDCom), xAOLDCom);
        }

        /// <summary>
        /// The cases, in order: an unknown version, no services file, an entry only for another
        /// version so the port stays 0, and the right entry at a port nothing listens on.
        /// </summary>
        [Theory]
        [InlineData("1.0", null, "Unknown internal version 1.0.")]
        [InlineData("40.0", null, "Error encountered while retrieving TCP port for AOL Service. Please make sure that TCP port has been properly specified in services file ")]
        [InlineData("40.0", "AOLService12.1", "Retrieved TCP port number is zero (0). Please make sure")]
        [InlineData("40.0", "AOLService14.0", "refused")]
        public void ReportsErrorWithoutConnecting(string sInternalVersion, string sEntryName, string sExpected)
        {
            if (sEntryName != null)
                WriteServices(sEntryName, FreePort());
            IAOLDCom xAOLDCom;
            string str = RemotingUtils.GetDComObjectOnServerForVersion("localhost", sInternalVersion, out xAOLDCom);
            Assert.Contains(sExpected, str);
            // Whichever step failed, the outer method's routine name must appear in the message.
            Assert.Contains("\r\nRoutine=RemotingUtils.System.String GetDComObjectOnServerForVersion(", str);
            Assert.Null(xAOLDCom);
        }
    }
}
