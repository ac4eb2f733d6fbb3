/*
 * Drives the forms against a jig answering on the serial port /tmp/ttyJIG and checks what lands in
 * their controls. Replies arrive on SerialComm's reader thread, so the tests pump messages and
 * call DrainReplies until the expected text shows up. Tests run one at a time because they share
 * the port, the reply queue and Define's form slots.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UnitedUI.Tests
{
    /// <summary>
    /// The program driven through its windows and the link to the jig stand-in (stubs/with-jig).
    /// </summary>
    public class JigTests
    {
        /// <summary>
        /// Static because the port is opened once per test run and stays open across test
        /// instances.
        /// </summary>
        private static bool s_loggedIn;

        /// <summary>
        /// Logs in once on the jig stand-in's port, as the user does, and empties the reply queue.
        /// </summary>
        public JigTests()
        {
            if (!s_loggedIn)
            {
                Assert.Null(new FormLogin().Login("/tmp/ttyJIG"));
                s_loggedIn = true;
            }
            // Drops replies left over from the previous test, so each test sees only its own.
            Define.T_RPKQue.Clear();
        }

        /// <summary>
        /// Pumps the windows' messages until done answers true, five seconds at most.
        /// </summary>
        private static void Wait(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 5000)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            // Checked once more after the loop, so a timeout fails the test.
            Assert.True(done());
        }

        [Fact]
        public void LoginRefusesEmptyAndUnopenablePorts()
        {
            FormLogin login = new FormLogin();
            Assert.NotNull(login.Login(" "));
            // A port that cannot be opened yields the exception's message instead of null.
            Assert.NotNull(login.Login("/tmp/no-such-port"));
        }

        [Fact]
        public void MainSendsEachCommandAndLogsItsReply()
        {
            FormMain main = new FormMain();
            ListBox log = main.Controls.OfType<ListBox>().Single();
            void Send(Packet.Kinds kind, string data = "", bool on = false)
            {
                main.Controls.OfType<ComboBox>().Single().SelectedItem = kind;
                main.Controls.OfType<TextBox>().Single().Text = data;
                main.Controls.OfType<CheckBox>().Single().Checked = on;
                main.Send();
            }
            Send(Packet.Kinds.RegSingleWrite, "1A5C");
            Send(Packet.Kinds.RegSingleRead, "1A");
            Send(Packet.Kinds.RegWrite, "1A5C5D");
            Send(Packet.Kinds.RegRead, "1A02");
            Send(Packet.Kinds.HwSetRelayStatus, "0101");
            Send(Packet.Kinds.HwReadRelayStatus);
            // The address alone, without the count, is expected to be logged as unknown reply.
            Send(Packet.Kinds.RegRead, "1A");
            Send(Packet.Kinds.RegMonTouch, on: true);
            // Touch monitoring keeps sending replies, so eight lines cover the seven earlier
            // replies plus a first touch reply.
            Wait(() => { main.DrainReplies(); return log.Items.Count > 7; });
            Send(Packet.Kinds.RegMonTouch);
            Send(Packet.Kinds.HwReadJigLibVer);
            // Touch replies may still arrive after the stop command, so the test waits until the
            // library version line is the last one.
            Wait(() => { main.DrainReplies(); return (string)log.Items[log.Items.Count - 1] == "HwReadJigLibVer: LIB1.0"; });
            Assert.Equal(new[]
            {
                "RegSingleWrite", "RegSingleRead: 1A = 5C", "RegWrite: S 5C 5D 00", "RegRead: S 2 5C5D",
                "HwSetRelayStatus", "HwReadRelayStatus: 0101", "unknown reply",
            }, log.Items.Cast<string>().Take(7));
            Assert.StartsWith("RegMonTouch: ", (string)log.Items[7]);
        }

        [Fact]
        public void MfmReplyReachesTable()
        {
            FormMain main = new FormMain();
            FormMfm mfm = new FormMfm();
            mfm.Show();
            // A reply is queued directly, bypassing the port. Its nine eight-digit fields hold 1
            // to 9, so row 12 of the grid shows 00000001 in the first column and 00000009 in the
            // ninth.
            Define.T_RPKQue.Enqueue(new Packet("@RM0D" + string.Concat(Enumerable.Range(1, 9).Select(i => i.ToString("X8"))) + "#"));
            main.DrainReplies();
            DataGridView grid = mfm.Controls.OfType<DataGridView>().Single();
            Assert.Equal("00000001", grid[0, 12].Value);
            Assert.Equal("00000009", grid[8, 12].Value);
            mfm.Close();
        }

        /// <summary>
        /// Opens a change form, which shows the jig's value, sets a new one and sees it shown.
        /// </summary>
        private static void ChangeValue(FormChangeValue form, FormMain main, string shown, string entry, string newShown)
        {
            Label value = form.Controls.OfType<Label>().Single();
            form.Show();
            Wait(() => { main.DrainReplies(); return value.Text == shown; });
            // x parses neither as decimal nor as hex, so SetValue must refuse it without sending.
            Assert.NotNull(form.SetValue("x"));
            Assert.Null(form.SetValue(entry));
            Wait(() => { main.DrainReplies(); return value.Text == newShown; });
            form.Close();
        }

        [Fact]
        public void I2cSpeedReadAndSet()
        {
            ChangeValue(new FormChangeI2cSpeed(), new FormMain(), "400", "100", "100");
        }

        [Fact]
        public void MonIntervalReadAndSet()
        {
            ChangeValue(new FormChangeMonInterval(), new FormMain(), "100", "250", "250");
        }

        [Fact]
        public void I2cAddrReadAndSet()
        {
            // The address form shows and takes hex, unlike the two decimal forms.
            ChangeValue(new FormChangeI2cAddr(), new FormMain(), "48", "5A", "5A");
        }
    }
}
