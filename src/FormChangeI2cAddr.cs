using System.Globalization;
using System.Windows.Forms;

namespace UnitedUI
{
    /// <summary>
    /// Reads and sets the jig's I2C address, in hex; the jig takes it as the chip id too.
    /// </summary>
    internal class FormChangeI2cAddr : FormChangeValue
    {
        public FormChangeI2cAddr() : base("I2C Address", Packet.Kinds.HwReadJigI2cAddr, Packet.Kinds.HwSetJigI2cAddr)
        {
        }

        /// <summary>
        /// Shows Define.GV.JI.I2cAddr; FormMain's log calls it for each address reply.
        /// </summary>
        public void DisplayAddr()
        {
            Display(Define.GV.JI.I2cAddr.ToString("X2"));
        }

        protected override string ToData(string entry)
        {
            return byte.TryParse(entry, NumberStyles.HexNumber, null, out byte addr) ? addr.ToString("X2") : null;
        }

        protected override void OnLoad(System.EventArgs e)
        {
            Define.FrmChangeI2cAddr = this;
            base.OnLoad(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Define.FrmChangeI2cAddr = null;
            base.OnFormClosed(e);
        }
    }
}
