namespace DeviceKit.Discovery
{
    /// <summary>
    /// Device Discovery status
    /// </summary>
    public enum DiscoveryStatus
    {
        /// <summary>
        /// Not execute a Discovery
        /// </summary>
        None = 0,

        /// <summary>
        /// Discovery running
        /// </summary>
        Running,

        /// <summary>
        /// Discovery has been canceled
        /// </summary>
        Canceled,

        /// <summary>
        /// Discovery completed
        /// </summary>
        Finished,
    }
}
