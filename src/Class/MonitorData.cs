using UnitedUI;

namespace Class
{
    /// <summary>
    /// The MFM table: one row per MFM number, one field per channel, as hex text.
    /// </summary>
    internal class MonitorData
    {
        public string[,] Mfm { get; } = new string[Define.MAX_MFM_CNT, Define.MAX_CH_CNT];
    }
}
