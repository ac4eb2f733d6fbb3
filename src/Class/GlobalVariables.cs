namespace Class
{
    /// <summary>
    /// State that the jig's replies write and the forms show.
    /// </summary>
    internal class GlobalVariables
    {
        public delegate void DisplaySpeedDelegate(ushort speed);

        public delegate void DisplayMonIntervalDelegate(ushort interval);

        /// <summary>
        /// Relay status last read from the jig.
        /// </summary>
        public RelayStatus Relay { get; } = new RelayStatus();

        /// <summary>
        /// Jig information.
        /// </summary>
        public JigInfo JI { get; } = new JigInfo();

        public byte ChipId;

        public DisplaySpeedDelegate delDisplaySpeed;

        public DisplayMonIntervalDelegate delDisplayMonInterval;
    }

    /// <summary>
    /// Relay status text as the jig sent it.
    /// </summary>
    internal class RelayStatus
    {
        public string Status { get; private set; }

        public void Set(string status)
        {
            Status = status;
        }
    }

    /// <summary>
    /// Jig information.
    /// </summary>
    internal class JigInfo
    {
        public byte I2cAddr;
    }
}
