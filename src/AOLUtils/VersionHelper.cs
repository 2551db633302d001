/*
 * Translates an internal release version into its external major and minor numbers using a fixed
 * table, and returns errors as text rather than throwing.
 */
namespace AOLUtils
{
    using AOLLocalization.Properties;
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    public class ATVersion
    {
        public int ExternalVersionMajor;
        public int ExternalVersionMinor;
    }

    public class VersionHelper
    {
        /// <summary>
        /// The running client's own internal version.
        /// </summary>
        public const string InternalVersion = "40.0";

        // Known releases: internal version -> external major and minor.
        private static readonly Dictionary<string, int[]> m_ExternalVersions = new Dictionary<string, int[]>
        {
            { "39.0", new int[] { 12, 1 } },
            { "40.0", new int[] { 14, 0 } },
        };

        /// <summary>
        /// Matching is exact, so "40" finds nothing. The out object is created before the lookup,
        /// so after any error its fields stay 0.
        /// </summary>
        public static string GetAspenOnLineExternalVersionByInernalVersion(string sInternalVersion, out ATVersion ATVersion)
        {
            string str = "";
            ATVersion = new ATVersion();
            try
            {
                int[] iVersion;
                if (VersionHelper.m_ExternalVersions.TryGetValue(sInternalVersion, out iVersion))
                {
                    ATVersion.ExternalVersionMajor = iVersion[0];
                    ATVersion.ExternalVersionMinor = iVersion[1];
                }
                else
                {
                    // A missing key is reported, not thrown; for "1.0" the tests expect "Unknown
                    // internal version 1.0.".
                    str = string.Format(Resources.UnknownInternalVersion, sInternalVersion);
                }
            }
            catch (Exception ex)
            {
                // A null version makes TryGetValue throw, and that exception ends up here.
                str = ex.Message + "\r\n" + ex.StackTrace;
            }
            // Appends the name of the failing routine, the same suffix the other helpers add.
            if (str.Length > 0)
                str = str + "\r\nRoutine=" + MethodBase.GetCurrentMethod().ReflectedType.Name + "." + MethodBase.GetCurrentMethod().ToString();
            return str;
        }
    }
}
