/*
 * Shows Define.MonData as a grid of MFM numbers by channels, and starts or stops MFM monitoring on
 * the jig. While the form is open it is registered as Define.displayMfm. Each MFM reply that
 * FormMain describes is copied into the table, and then the whole grid is redrawn.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace UnitedUI
{
    /// <summary>
    /// MFM monitoring: the table of Define.MonData, refreshed as the jig's MFM replies come in.
    /// </summary>
    internal class FormMfm : Form
    {
        private readonly DataGridView m_grid = new DataGridView
        {
            Location = new Point(12, 45), Size = new Size(760, 340), ReadOnly = true, AllowUserToAddRows = false,
            ColumnCount = Define.MAX_CH_CNT, RowCount = Define.MAX_MFM_CNT,
        };

        public FormMfm()
        {
            Text = "MFM";
            ClientSize = new Size(784, 397);
            for (int ch = 0; ch < Define.MAX_CH_CNT; ch++)
            {
                // Headers count from one, as in CH1 and row 1, while the table's indexes start at
                // zero.
                m_grid.Columns[ch].HeaderText = "CH" + (ch + 1);
                m_grid.Columns[ch].Width = 78;
            }
            for (int row = 0; row < Define.MAX_MFM_CNT; row++)
            {
                m_grid.Rows[row].HeaderCell.Value = (row + 1).ToString();
            }
            Button btnStart = new Button { Text = "Start", Location = new Point(12, 12) };
            btnStart.Click += (s, e) => Monitor(true);
            Button btnStop = new Button { Text = "Stop", Location = new Point(100, 12) };
            btnStop.Click += (s, e) => Monitor(false);
            Controls.AddRange(new Control[] { btnStart, btnStop, m_grid });
        }

        private void Monitor(bool on)
        {
            SerialComm.Send(Packet.Kinds.RegMonMfm, on);
            // Records the state that was sent, without waiting for the jig's reply.
            Define.T_MonMfm = on;
        }

        /// <summary>
        /// Shows Define.MonData, one row per MFM number.
        /// </summary>
        private void RefreshTable()
        {
            for (int row = 0; row < Define.MAX_MFM_CNT; row++)
            {
                for (int ch = 0; ch < Define.MAX_CH_CNT; ch++)
                {
                    // The grid is indexed column first and the table row first, hence the swapped
                    // order. Cells of rows that no reply has filled stay empty.
                    m_grid[ch, row].Value = Define.MonData.Mfm[row, ch];
                }
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            Define.FrmMfm = this;
            Define.displayMfm = RefreshTable;
            RefreshTable();
            base.OnLoad(e);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Cleared so that later MFM replies still fill the table but no longer touch this
            // closed form's grid.
            Define.displayMfm = null;
            Define.FrmMfm = null;
            base.OnFormClosed(e);
        }
    }
}
