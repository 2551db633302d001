namespace BelneLia.AspenOnLine.RemotingHelper
{
    using AOLLocalization.Properties;
    using AOLServiceDLL;
    using AOLUtils;
    using System;
    using System.Reflection;
    using System.Runtime.Remoting;
    using System.Runtime.Remoting.Channels;
    using System.Runtime.Remoting.Channels.Tcp;
    using System.Threading;

    public class RemotingUtils
    {
        /// <summary>
        /// Proxy shared by the lookup and HasHangingProcess; cleared at the start of every version
        /// lookup.
        /// </summary>
        private static AOLServiceDLL.TheAOLDCOM m_AOLDCom;
        /// <summary>
        /// Aborted by EndCheckThread when it is not null.
        /// </summary>
        private static System.Threading.Thread m_CheckThread;
        /// <summary>
        /// Becomes true only when the Loaded read in HasHangingProcess returns without throwing.
        /// </summary>
        private static bool m_CheckComplete;
        /// <summary>
        /// Client channel created by RegisterChannel; m_Registered turns true only after both
        /// registrations there succeed.
        /// </summary>
        private static TcpChannel m_Channel;
        private static bool m_Registered;

        public static string GetDComObjectOnServerForVersion(
          string sServerName,
          string sInternalVersion,
          out AOLUtils.IAOLDCom xAOLDCom)
        {
            AOLUtils.ATVersion ATVersion = new AOLUtils.ATVersion();
            string str = "";
            xAOLDCom = null;
            try
            {
                // Clearing first means a failed lookup never leaves a proxy from an earlier call
                // in the static field.
                RemotingUtils.m_AOLDCom = null;
                // An empty result means the version was found and ATVersion now holds the external
                // major and minor numbers.
                str = AOLUtils.VersionHelper.GetAspenOnLineExternalVersionByInernalVersion(sInternalVersion, out ATVersion);
                if (str.Length <= 0)
                {
                    string sMajor = ATVersion.ExternalVersionMajor.ToString();
                    string sMinor = ATVersion.ExternalVersionMinor.ToString();
                    int iPort;
                    str = RemotingUtils.GetPortNumber(sMajor, sMinor, out iPort);
                    if (str.Length <= 0)
                    {
                        // If the returned object is not a TheAOLDCOM, the "as" cast gives null and
                        // the next line throws, which the catch turns into error text.
                        RemotingUtils.m_AOLDCom = Activator.GetObject(Type.GetType("AOLServiceDLL.TheAOLDCOM,AOLServiceDLL"), "tcp://" + sServerName + ":" + iPort + "/AOLService") as AOLServiceDLL.TheAOLDCOM;
                        // This property read is the first call that goes to the server, so an
                        // unreachable service fails here, before xAOLDCom is assigned.
                        AOLUtils.AppContentBase.AOLServiceType = (AOLUtils.AOLServiceRunnerEnum)RemotingUtils.m_AOLDCom.AOLServiceType;
                        xAOLDCom = RemotingUtils.m_AOLDCom;
                    }
                }
            }
            catch (Exception ex)
            {
                str = ex.Message + "\r\n" + ex.StackTrace;
            }
            // The routine suffix is added only to non-empty results, so success stays an empty
            // string.
            if (str.Length > 0)
                str = str + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return str;
        }

        /// <summary>
        /// Because the inner method adds its own suffix first, a failure here carries two
        /// "Routine=" lines, inner one first.
        /// </summary>
        public static string GetDComObjectOnServer(string sServerName, out AOLUtils.IAOLDCom xAOLDCom)
        {
            string empty = string.Empty;
            xAOLDCom = null;
            try
            {
                empty = RemotingUtils.GetDComObjectOnServerForVersion(sServerName, AOLUtils.VersionHelper.InternalVersion, out xAOLDCom);
            }
            catch (Exception ex)
            {
                empty = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (empty.Length > 0)
                empty = empty + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return empty;
        }

        /// <summary>
        /// Resolves the port in three steps: services file path, entry name built from major and
        /// minor, then the port lookup for that entry. A port of zero counts as an error even when
        /// the lookup itself reported none.
        /// </summary>
        private static string GetPortNumber(string sMajor, string sMinor, out int iPort)
        {
            string str1 = "";
            string sServicesPathName = "";
            iPort = 0;
            try
            {
                // A path error stops the lookup early and is returned as is, before any port
                // lookup.
                string sPathError = AOLUtils.FileFolderUtils.GetSystemFilePathName(AOLUtils.SystemFileNameEnum.Services, out sServicesPathName);
                if (sPathError.Length > 0)
                {
                    str1 = sPathError;
                }
                else
                {
                    // sServicesPathName comes from the services-file lookup and is shown in every port error
                    // message.
                    string sServicesFileHint = string.Format(AOLLocalization.Properties.Resources.PleaseMakeSureThatTCPPortHasBeenProperlySpecifiedInServicesFile, sServicesPathName);
                    string tcpIpEntryName = AOLUtils.AppUtils.GetTCPIPEntryName(sMajor, sMinor);
                    string sPortError = AOLUtils.AppUtils.GetAOLTcpPort(tcpIpEntryName, out iPort);
                    if (sPortError != "")
                    {
                        str1 = string.Format(AOLLocalization.Properties.Resources.ErrorEncounteredWhileRetrievingTCPPortFor, AOLUtils.AppUtils.ProductFullName, sServicesFileHint) + "\r\n" + sPortError;
                    }
                    else if (iPort == 0)
                    {
                        // Reached only when the lookup succeeded but gave 0, which is not a usable
                        // port.
                        str1 = string.Format(AOLLocalization.Properties.Resources.RetrievedTCPPortNumberIsZero0, sServicesFileHint);
                    }
                }
            }
            catch (Exception ex)
            {
                str1 = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (str1 != "")
                str1 = str1 + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return str1;
        }

        /// <summary>
        /// Registers a client channel and maps TheAOLDCOM to the service URL, so the URL is built
        /// the same way as in GetDComObjectOnServerForVersion.
        /// </summary>
        private static string RegisterChannel(string sServerName, int iPortNumber)
        {
            string str = "";
            try
            {
                // Port 0 lets the system pick a free local port for the channel.
                RemotingUtils.m_Channel = new TcpChannel(0);
                ChannelServices.RegisterChannel(RemotingUtils.m_Channel, false);
                string url = "tcp://" + sServerName + ":" + iPortNumber.ToString() + "/AOLService";
                RemotingConfiguration.RegisterWellKnownClientType(typeof(AOLServiceDLL.TheAOLDCOM), url);
                RemotingUtils.m_Registered = true;
            }
            catch (Exception ex)
            {
                str = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (str != "")
                str = str + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return str;
        }

        /// <summary>
        /// Exceptions thrown by Abort are swallowed by the inner empty catch.
        /// </summary>
        private static void EndCheckThread()
        {
            string str = "";
            try
            {
                try
                {
                    if (RemotingUtils.m_CheckThread != null)
                        RemotingUtils.m_CheckThread.Abort();
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                str = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (str != "")
                str = str + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }

        /// <summary>
        /// Reading Loaded forces a round trip to the server. If the call throws or never returns,
        /// m_CheckComplete keeps its earlier value.
        /// </summary>
        private static void HasHangingProcess()
        {
            string str = "";
            try
            {
                _ = RemotingUtils.m_AOLDCom.Loaded;
                RemotingUtils.m_CheckComplete = true;
            }
            catch (Exception ex)
            {
                str = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (str != "")
                str = str + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
        }
    }
}
