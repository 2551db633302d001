namespace AOLServiceDLL
{
    using AOLUtils;
    using System;

    /// <summary>
    /// The service object. The host that publishes it sets both values.
    /// </summary>
    public class TheAOLDCOM : MarshalByRefObject, IAOLDCom
    {
        public int AOLServiceType { get; set; }

        public bool Loaded { get; set; }

        // Lives as long as the host; otherwise the published object is dropped after five idle minutes.
        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
