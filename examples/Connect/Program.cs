/*
 * Connects to the service on the server given first, for the internal version given second or else
 * the client's own, and prints either the error text or the reported state.
 */
namespace Connect
{
    using AOLUtils;
    using BelneLia.AspenOnLine.RemotingHelper;
    using System;

    internal class Program
    {
        // Connect.exe SERVER [INTERNALVERSION]
        private static void Main(string[] args)
        {
            IAOLDCom xAOLDCom;
            string str = args.Length > 1
                ? RemotingUtils.GetDComObjectOnServerForVersion(args[0], args[1], out xAOLDCom)
                : RemotingUtils.GetDComObjectOnServer(args[0], out xAOLDCom);
            // The proxy is read only on success, because the tests show it is left null when an
            // error comes back.
            if (str.Length > 0)
                Console.WriteLine(str);
            else
                Console.WriteLine("AOLServiceType=" + AppContentBase.AOLServiceType + " Loaded=" + xAOLDCom.Loaded);
        }
    }
}
