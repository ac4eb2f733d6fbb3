/*
 * Shows the jig's monitoring interval in ms and sends a new one; entries go through the base
 * ToData, so 250 goes out as 00FA.
 */
using System.Windows.Forms;

namespace UnitedUI
{
    /// <summary>
    /// Reads and sets the jig's monitoring interval, in ms.
    /// </summary>
    internal class FormChangeMonInterval : FormChangeValue
    {
        public FormChangeMonInterval() : base("Monitor Interval", Packet.Kinds.MonReadMonInterval, Packet.Kinds.MonSetMonInterval)
        {
        }

        private void DisplayMonInterval(ushort interval)
        {
            Display(interval.ToString());
        }

        protected override void OnLoad(System.EventArgs e)
        {
            Define.T_FrmChangeMonInterval = this;
            // Set before base.OnLoad sends the read request, so the reply has a target. Cleared on
            // close, so later interval replies stop reaching this form.
            Define.GV.delDisplayMonInterval = DisplayMonInterval;
            base.OnLoad(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            Define.T_FrmChangeMonInterval = null;
            Define.GV.delDisplayMonInterval = null;
            base.OnFormClosed(e);
        }
    }
}
