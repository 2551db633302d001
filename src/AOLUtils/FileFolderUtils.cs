/*
 * Resolves a Windows system file path from the SystemRoot environment variable. It returns an
 * error string that is empty on success and gives the path through an out parameter.
 */
namespace AOLUtils
{
    using System;
    using System.IO;
    using System.Reflection;

    public enum SystemFileNameEnum
    {
        Services,
    }

    public class FileFolderUtils
    {
        /// <summary>
        /// Gives the path of a system file under the SystemRoot folder, as Windows keeps it.
        /// </summary>
        public static string GetSystemFilePathName(SystemFileNameEnum eSystemFileName, out string sPathName)
        {
            string str = "";
            // Stays empty for any enum value that has no case below.
            sPathName = "";
            try
            {
                // An unset SystemRoot makes Path.Combine throw on the null value, and the catch
                // turns that into the error text.
                if (eSystemFileName == SystemFileNameEnum.Services)
                    sPathName = Path.Combine(Environment.GetEnvironmentVariable("SystemRoot"), "System32", "drivers", "etc", "services");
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
