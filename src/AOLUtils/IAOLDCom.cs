namespace AOLUtils
{
    /// <summary>
    /// What the service object answers through a remoting proxy.
    /// </summary>
    public interface IAOLDCom
    {
        bool Loaded { get; }
    }
}
