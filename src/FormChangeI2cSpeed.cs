/*
 * Shows the jig's I2C speed in decimal and sends a new one; entries go through the base ToData, so
 * 100 goes out as 0064.
 */
using System.Windows.Forms;

namespace UnitedUI
{
    /// <summary>
    /// Reads and sets the jig's I2C speed, in decimal.
    /// </summary>
    internal class FormChangeI2cSpeed : FormChangeValue
    {
        public FormChangeI2cSpeed() : base("I2C Speed", Packet.Kinds.HwReadJigI2cSpeed, Packet.Kinds.HwSetJigI2cSpeed)
        {
        }

        private void DisplaySpeed(ushort speed)
        {
            Display(speed.ToString());
        }

        protected override void OnLoad(System.EventArgs e)
        {
            Define.FrmChangeI2cSpeed = this;
            // Set before base.OnLoad sends the read, so the reply has a target. Cleared on close,
            // so later speed replies no longer reach a closed form.
            Define.GV.delDisplaySpeed = DisplaySpeed;
            base.OnLoad(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Define.FrmChangeI2cSpeed = null;
            Define.GV.delDisplaySpeed = null;
            base.OnFormClosed(e);
        }
    }
}
