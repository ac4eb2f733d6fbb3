/*
 * Asks for a login id and a serial port, stores both in Define and opens the link. The dialog
 * closes with OK only after SerialComm.Open succeeds, and that OK is what lets Program go on to
 * the main window. Errors stay in the dialog as a message box.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;

namespace UnitedUI
{
    /// <summary>
    /// Login: the user's id and the jig's serial port.
    /// </summary>
    internal class FormLogin : Form
    {
        private readonly ComboBox m_cmbLoginId = new ComboBox { Location = new Point(80, 12), DropDownStyle = ComboBoxStyle.DropDownList };
        /// <summary>
        /// Editable, unlike the id box, so a port name that is not in the list can be typed.
        /// </summary>
        private readonly ComboBox m_cmbPort = new ComboBox { Location = new Point(80, 42) };

        public FormLogin()
        {
            Text = "Login";
            ClientSize = new Size(220, 110);
            // None is left out, so the user can only pick a real id. Setting SelectedIndex 0 then
            // needs at least one other value.
            m_cmbLoginId.Items.AddRange(Enum.GetValues(typeof(Define.LoginIds)).Cast<object>().Where(id => (Define.LoginIds)id != Define.LoginIds.None).ToArray());
            m_cmbLoginId.SelectedIndex = 0;
            m_cmbPort.Items.AddRange(SerialPort.GetPortNames());
            Button btnOk = new Button { Text = "OK", Location = new Point(80, 75) };
            btnOk.Click += OnOk;
            AcceptButton = btnOk;
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Login Id", Location = new Point(12, 15), AutoSize = true }, m_cmbLoginId,
                new Label { Text = "Port", Location = new Point(12, 45), AutoSize = true }, m_cmbPort, btnOk,
            });
        }

        /// <summary>
        /// Takes the id and port and opens the link; answers the error to show, or null.
        /// </summary>
        internal string Login(string port)
        {
            if (port.Trim() == "")
            {
                return "Select the jig's port.";
            }
            // Both are stored before opening, since Open reads Define.ComPort. If opening fails
            // they stay set, and the exception's message is returned.
            Define.LoginId = (Define.LoginIds)m_cmbLoginId.SelectedItem;
            Define.ComPort = port.Trim();
            try
            {
                SerialComm.Open();
            }
            catch (Exception e)
            {
                return e.Message;
            }
            return null;
        }

        private void OnOk(object sender, EventArgs e)
        {
            string error = Login(m_cmbPort.Text);
            if (error == null)
            {
                DialogResult = DialogResult.OK;
            }
            else
            {
                MessageBox.Show(this, error, Text);
            }
        }
    }
}
