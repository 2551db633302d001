namespace AOLUtils
{
    using System;
    using System.IO;
    using System.Reflection;

    public class AppUtils
    {
        public const string ProductFullName = "AOL Service";

        /// <summary>
        /// The service's entry name in the services file, e.g. AOLService14.0.
        /// </summary>
        public static string GetTCPIPEntryName(string sMajor, string sMinor)
        {
            return "AOLService" + sMajor + "." + sMinor;
        }

        /// <summary>
        /// Reads the services file (lines "name port/protocol [aliases] [# comment]") and sets iPort
        /// from the tcp line named sEntryName. iPort stays 0 when no line matches.
        /// </summary>
        public static string GetAOLTcpPort(string sEntryName, out int iPort)
        {
            string str = "";
            iPort = 0;
            try
            {
                string sPathName;
                str = FileFolderUtils.GetSystemFilePathName(SystemFileNameEnum.Services, out sPathName);
                if (str.Length <= 0)
                {
                    foreach (string sLine in File.ReadAllLines(sPathName))
                    {
                        string[] sFields = sLine.Split('#')[0].Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                        if (sFields.Length >= 2 && sFields[0] == sEntryName && sFields[1].EndsWith("/tcp"))
                        {
                            iPort = int.Parse(sFields[1].Substring(0, sFields[1].Length - 4));
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                str = ex.Message + "\r\n" + ex.StackTrace;
            }
            if (str.Length > 0)
                str = str + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return str;
        }
    }
}
