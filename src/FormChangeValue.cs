using System;
using System.Drawing;
using System.Windows.Forms;

namespace UnitedUI
{
    /// <summary>
    /// What the three change forms share: on opening they read the jig's value and show it, and
    /// Set sends the entry in the form the jig takes.
    /// </summary>
    internal abstract class FormChangeValue : Form
    {
        private readonly Label m_lblValue = new Label { Location = new Point(12, 15), AutoSize = true };
        private readonly TextBox m_txtEntry = new TextBox { Location = new Point(12, 45) };
        private readonly Packet.Kinds m_readKind;
        private readonly Packet.Kinds m_setKind;

        protected FormChangeValue(string title, Packet.Kinds readKind, Packet.Kinds setKind)
        {
            Text = title;
            ClientSize = new Size(220, 80);
            m_readKind = readKind;
            m_setKind = setKind;
            Button btnSet = new Button { Text = "Set", Location = new Point(125, 43) };
            btnSet.Click += OnSet;
            Controls.AddRange(new Control[] { m_lblValue, m_txtEntry, btnSet });
        }

        /// <summary>
        /// The entry as the jig takes it, or null when it is no valid value: here a decimal
        /// 16-bit value as four hex digits.
        /// </summary>
        protected virtual string ToData(string entry)
        {
            return ushort.TryParse(entry, out ushort value) ? value.ToString("X4") : null;
        }

        /// <summary>
        /// Shows the jig's value.
        /// </summary>
        protected void Display(string value)
        {
            m_lblValue.Text = value;
        }

        /// <summary>
        /// Sends the entry; answers the error to show, or null.
        /// </summary>
        internal string SetValue(string entry)
        {
            string data = ToData(entry.Trim());
            if (data == null)
            {
                return "Enter a valid value.";
            }
            SerialComm.Send(m_setKind, data);
            return null;
        }

        private void OnSet(object sender, EventArgs e)
        {
            string error = SetValue(m_txtEntry.Text);
            if (error != null)
            {
                MessageBox.Show(this, error, Text);
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SerialComm.Send(m_readKind);
        }
    }
}
