/*
 * Sends any command kind to the jig and logs the replies that SerialComm's reader thread queues in
 * Define.T_RPKQue. A 100 ms timer drains that queue on the UI thread, so each reply is described
 * and logged there. Describing a reply is also how the MFM table and the open I2C address form get
 * updated. The buttons open the MFM form and the three change forms as modal dialogs over this
 * window.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Class;

namespace UnitedUI
{
    /// <summary>
    /// The main window: sends any command to the jig and logs each parsed reply.
    /// </summary>
    internal class FormMain : Form
    {
        private readonly ComboBox m_cmbKind = new ComboBox { Location = new Point(12, 12), Width = 170, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox m_txtData = new TextBox { Location = new Point(190, 12), Width = 120 };
        private readonly CheckBox m_chkOn = new CheckBox { Text = "On", Location = new Point(318, 12), Width = 50 };
        private readonly ListBox m_lstLog = new ListBox { Location = new Point(12, 80), Size = new Size(560, 300) };
        private readonly Timer m_timer = new Timer { Interval = 100 };

        public FormMain()
        {
            Text = $"UnitedUI {Define.Version} - {Define.LoginId} - {Define.ComPort}";
            ClientSize = new Size(584, 392);
            // Each main window starts with an empty MFM table, which FormMfm shows and MFM replies
            // fill.
            Define.MonData = new MonitorData();
            // Every kind but None is offered, in declaration order, and Send relies on that order.
            m_cmbKind.Items.AddRange(Enum.GetValues(typeof(Packet.Kinds)).Cast<object>().Where(kind => (Packet.Kinds)kind != Packet.Kinds.None).ToArray());
            m_cmbKind.SelectedIndex = 0;
            Controls.AddRange(new Control[] { m_cmbKind, m_txtData, m_chkOn, m_lstLog });
            AddButton("Send", 376, 12, (s, e) => Send());
            AddButton("MFM", 12, 45, (s, e) => new FormMfm().ShowDialog(this));
            AddButton("I2C Addr", 100, 45, (s, e) => new FormChangeI2cAddr().ShowDialog(this));
            AddButton("I2C Speed", 188, 45, (s, e) => new FormChangeI2cSpeed().ShowDialog(this));
            AddButton("Interval", 276, 45, (s, e) => new FormChangeMonInterval().ShowDialog(this));
            m_timer.Tick += (s, e) => DrainReplies();
        }

        private void AddButton(string text, int x, int y, EventHandler click)
        {
            Button button = new Button { Text = text, Location = new Point(x, y) };
            button.Click += click;
            Controls.Add(button);
        }

        /// <summary>
        /// Sends the chosen command: the data text, or On for the monitor kinds.
        /// </summary>
        internal void Send()
        {
            Packet.Kinds kind = (Packet.Kinds)m_cmbKind.SelectedItem;
            // Kinds declared up to RegMonMfm count as monitor commands and get the checkbox's bool
            // instead of the text. As PacketTests show, true ends the command in E and false in D.
            bool monitor = kind <= Packet.Kinds.RegMonMfm;
            SerialComm.Send(kind, monitor ? (object)m_chkOn.Checked : m_txtData.Text);
        }

        /// <summary>
        /// Takes every queued reply and adds its line to the log.
        /// </summary>
        internal void DrainReplies()
        {
            while (true)
            {
                Packet packet;
                // The lock is taken once per item because the reader thread enqueues at the same
                // time. It is released before describing, so the UI never holds up the reader.
                lock (Define.T_RPKQue)
                {
                    if (Define.T_RPKQue.Count == 0)
                    {
                        return;
                    }
                    packet = Define.T_RPKQue.Dequeue();
                }
                // Items.Add returns the new index; making it TopIndex scrolls the log to the
                // newest line. Replies that did not parse as a known packet are logged as unknown
                // reply.
                m_lstLog.TopIndex = m_lstLog.Items.Add(packet.IsPacket ? Describe(packet) : "unknown reply");
            }
        }

        /// <summary>
        /// The log line of a reply, with the fields its kind fills; an MFM reply also fills
        /// Define.MonData and refreshes FormMfm through Define.displayMfm.
        /// </summary>
        private static string Describe(Packet packet)
        {
            string kind = packet.Kind + ": ";
            switch (packet.Kind)
            {
                case Packet.Kinds.RegMonTouch:
                    return kind + packet.Touch;
                case Packet.Kinds.RegMonPercent:
                case Packet.Kinds.RegMonPercentOneCh:
                    return kind + $"ch {packet.Channel} {packet.Percent}%";
                case Packet.Kinds.RegMonMfm:
                    // Copies the reply's channel fields into the row of its MFM number, then
                    // refreshes FormMfm if one is open; displayMfm is null otherwise.
                    for (int i = 0; i < Define.MAX_CH_CNT; i++)
                    {
                        Define.MonData.Mfm[packet.MfmNo, i] = packet.MfmData[i];
                    }
                    Define.displayMfm?.Invoke();
                    return kind + "MFM " + packet.MfmNo;
                case Packet.Kinds.RegRead:
                case Packet.Kinds.RegReadBaseInfo:
                    return kind + $"{packet.Succ} {packet.RCount} {packet.RegData}";
                case Packet.Kinds.RegWrite:
                    return kind + packet.Succ + " " + string.Join(" ", packet.VerifyResult);
                case Packet.Kinds.RegSingleRead:
                    // The value shown comes from the register table at the address of the last
                    // single-byte read, not from the packet's own fields.
                    string addr = Define.RegControl.OneByteAddr;
                    return kind + $"{addr} = {Define.RegControl.GetVal(addr)}";
                case Packet.Kinds.HwReadRelayStatus:
                    return kind + Define.GV.Relay.Status;
                case Packet.Kinds.HwReadJigFwVer:
                    return kind + $"{packet.FWVersion} {packet.FWMakeDate} {packet.FWTargetIC}";
                case Packet.Kinds.HwReadJigLibVer:
                    return kind + packet.JigLibVer;
                case Packet.Kinds.HwReadJigI2cAddr:
                case Packet.Kinds.HwSetJigI2cAddr:
                    // Null unless the address form is open; both the read reply and the set reply
                    // update it.
                    Define.FrmChangeI2cAddr?.DisplayAddr();
                    return kind + $"{Define.GV.JI.I2cAddr:X2} chip {Define.GV.ChipId:X2}";
                default:
                    // Kinds without fields, such as the writes, log just their name.
                    return packet.Kind.ToString();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            m_timer.Start();
            base.OnLoad(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            m_timer.Stop();
            // Closing the port ends the reader thread, whose ReadTo then throws.
            SerialComm.Close();
            base.OnFormClosed(e);
        }
    }
}
