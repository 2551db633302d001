namespace AOLUtils
{
    /// <summary>
    /// How the service runs.
    /// </summary>
    public enum AOLServiceRunnerEnum
    {
        WindowsService = 0,
        Application = 1,
    }

    public class AppContentBase
    {
        /// <summary>
        /// This process's copy of the runner type that the service reported.
        /// </summary>
        public static AOLServiceRunnerEnum AOLServiceType;
    }
}
