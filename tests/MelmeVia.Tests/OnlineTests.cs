/*
 * Runs the configurator window and its OPC client against the real OPC server service. The tests
 * cover connecting, live monitoring of tag rows, writing items, hexadecimal display, service
 * restarts and command-line server control. Each test starts from Program.Reset, so the service is
 * stopped and no registry settings or working file are left. Each builds the window with Start,
 * which also caches the window's private OpcClient. Private handlers are invoked by reflection
 * instead of by real clicks. Where results arrive on timers or a monitor thread, the tests pump
 * messages for a fixed time before asserting. TearDown closes any window still open, which also
 * fails the test if a modal dialog had to be closed.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Windows.Forms;
using Microsoft.Win32;
using NUnit.Framework;
using Softing.OPCToolbox;
using Application = System.Windows.Forms.Application;

namespace MelmeVia.Tests
{
    [TestFixture]
    public class OnlineTests
    {
        private MainForm m_oMainForm;
        private OpcClient m_oOpcClient;

        [SetUp]
        public void SetUp()
        {
            // Reset stops the service, so a test that needs it running must start it itself.
            Program.Reset();
        }

        [TearDown]
        public void TearDown()
        {
            // Tests that close the window themselves set the field to null so it is not closed a
            // second time here.
            if (m_oMainForm != null)
                Program.Close(m_oMainForm);
            m_oMainForm = null;
        }

        private void Start()
        {
            m_oMainForm = Program.Start();
            // The client is taken from the window instead of being created here, so assertions see
            // the same session the window uses.
            m_oOpcClient = Program.Get<OpcClient>(m_oMainForm, "m_oOpcClient");
        }

        private TreeView Tree
        {
            get { return Program.Get<TreeView>(m_oMainForm, "m_oConfigTree"); }
        }

        private ListView TagList
        {
            get { return Program.Get<ListView>(m_oMainForm, "m_oTagList"); }
        }

        /// <summary>
        /// Keeps the message loop running for the given time, unlike a single DoEvents. Timer ticks
        /// and queued updates are handled while the test waits, and the 20 ms sleep keeps the loop
        /// from spinning.
        /// </summary>
        private static void Pump(int iMilliseconds)
        {
            DateTime oEnd = DateTime.Now.AddMilliseconds(iMilliseconds);
            while (DateTime.Now < oEnd)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        private void OpenProjectAtLine1()
        {
            // Tree root 1 holds the tag groups, so Line1/Motors lists Speed (RW) as row 0 and Temp
            // (R) as row 1; later indexes rely on that order.
            Program.Call(m_oMainForm, "OpenConfigFile", Program.WriteFile("project.xml", Program.PROJECT));
            Tree.SelectedNode = Tree.Nodes[1].Nodes["Line1"].Nodes["Motors"];
            Application.DoEvents();
        }

        [Test]
        public void ConnectAndDisconnectShowTheSessionStateInTheStatusBar()
        {
            Start();
            ToolStripSplitButton oStatus = Program.Get<ToolStripSplitButton>(m_oMainForm, "m_oConnectToolStripSplitButton");

            Program.Click(m_oMainForm, "ConnectToolStripMenuItem_Click");
            // The status text only changes on the update timer's tick, so the tick handler is
            // called directly instead of waiting for it.
            Program.Click(m_oMainForm, "StatusUpdateTimer_Tick");
            Assert.AreEqual("CONNECTED", oStatus.Text);

            Program.Click(m_oMainForm, "DisconnectToolStripMenuItem_Click");
            Program.Click(m_oMainForm, "StatusUpdateTimer_Tick");
            Assert.AreEqual("DISCONNECTED", oStatus.Text);
        }

        [Test]
        public void StartConnectsOnlyWhenTheServiceRuns()
        {
            Start();
            // Right after Reset the service is stopped, so starting the window must leave the
            // client unconnected.
            Assert.IsFalse(m_oOpcClient.IsConnected());
            Program.Close(m_oMainForm);

            // The same start sequence run with the service up must now connect.
            new ServiceController("Evvedex OPC Server").Start();
            Start();
            Assert.IsTrue(m_oOpcClient.IsConnected());
        }

        [Test]
        public void MonitorShowsValuesAndQualityAndStopsWhenTheConnectionDrops()
        {
            Start();
            OpenProjectAtLine1();
            Program.Click(m_oMainForm, "ConnectToolStripMenuItem_Click");
            // Writing a known value first lets the monitored row be checked against it.
            Assert.IsTrue(m_oOpcClient.WriteItem("Line1.Motors.Speed", "42"));

            Program.Click(m_oMainForm, "MonitorMenuItem_Click");
            // 2.5 seconds of pumping gives the monitor time to read and post at least one update
            // to the rows.
            Pump(2500);
            ToolStripButton oMonitorButton = Program.Get<ToolStripButton>(m_oMainForm, "m_oMonitorToolStripButton");
            Assert.IsTrue(oMonitorButton.Checked);
            Assert.IsTrue(Program.Get<ToolStripMenuItem>(m_oMainForm, "m_oMonitorMenuItem").Checked);
            // Subitem 8 holds the value and subitem 9 its quality.
            Assert.AreEqual("42", TagList.Items[0].SubItems[8].Text);
            Assert.AreEqual("GOOD", TagList.Items[0].SubItems[9].Text);
            // Temp was never written.
            Assert.AreEqual("BAD", TagList.Items[1].SubItems[9].Text);

            Program.Click(m_oMainForm, "DisconnectToolStripMenuItem_Click");
            Program.Click(m_oMainForm, "StatusUpdateTimer_Tick");
            // After a disconnect and a status tick, monitoring is switched off and the value cell
            // is emptied.
            Assert.IsFalse(oMonitorButton.Checked);
            Assert.AreEqual("", TagList.Items[0].SubItems[8].Text);
            Pump(1500);
        }

        [Test]
        public void MonitorOffStopsReadingAndClearsTheRows()
        {
            Start();
            OpenProjectAtLine1();
            Program.Click(m_oMainForm, "ConnectToolStripMenuItem_Click");
            m_oOpcClient.WriteItem("Line1.Motors.Speed", "7");
            Program.Click(m_oMainForm, "MonitorMenuItem_Click");
            Pump(2500);
            Assert.AreEqual("7", TagList.Items[0].SubItems[8].Text);

            // A second click on the same handler turns monitoring off.
            Program.Click(m_oMainForm, "MonitorMenuItem_Click");
            Pump(1500);
            // A value written after monitoring stopped must not appear, which shows no further
            // reads took place.
            m_oOpcClient.WriteItem("Line1.Motors.Speed", "8");
            Pump(1500);
            Assert.AreEqual("", TagList.Items[0].SubItems[8].Text);
            // The monitor object reports its loop as ended.
            Assert.IsTrue(Program.Get<MonitorModify>(m_oMainForm, "m_oMonitorModify").MonitorEnd);
        }

        [Test]
        public void ClosingTheWindowWhileMonitoringEndsTheLoopAndFreesItsLock()
        {
            Start();
            OpenProjectAtLine1();
            // The monitor object is kept before closing, since its thread and mutex must be
            // checked after the window is gone.
            MonitorModify oMonitorModify = Program.Get<MonitorModify>(m_oMainForm, "m_oMonitorModify");
            Program.Click(m_oMainForm, "MonitorMenuItem_Click");
            Pump(1500);

            Program.Close(m_oMainForm);
            m_oMainForm = null;

            // The monitor thread must end within three seconds of the close.
            Assert.IsTrue(Program.Get<System.Threading.Thread>(oMonitorModify, "m_oMonitorThread").Join(3000));
            // A zero-timeout wait succeeds only if no other thread holds the mutex; it is released
            // again so this thread does not keep it.
            Assert.IsTrue(oMonitorModify.Mutex.WaitOne(0));
            oMonitorModify.Mutex.ReleaseMutex();
        }

        [Test]
        public void WriteValueIsOfferedForWritableRowsAndWritesTheItemOfTheRow()
        {
            Start();
            OpenProjectAtLine1();
            ToolStripMenuItem oWriteValue = Program.Get<ToolStripMenuItem>(m_oMainForm, "oWriteValueMenuItem");
            TagList.Items[1].Selected = true;
            Application.DoEvents();
            // Row 1 is Temp with access "R", so writing is not offered for it.
            Assert.IsFalse(oWriteValue.Enabled);
            TagList.Items[1].Selected = false;
            TagList.Items[0].Selected = true;
            Application.DoEvents();
            // Row 0 is Speed with access "RW", so writing is offered.
            Assert.IsTrue(oWriteValue.Enabled);

            Program.Click(m_oMainForm, "ConnectToolStripMenuItem_Click");
            Assert.IsTrue(m_oOpcClient.WriteItem("Line1.Motors.Speed", "31"));
            // The value is checked through a separate client; "31" comes back as the double 31.0.
            Assert.AreEqual(31.0, Read("Line1.Motors.Speed").Data);
            // Text that does not parse as a number raises FormatException from WriteItem instead
            // of returning false.
            Assert.Throws<FormatException>(delegate { m_oOpcClient.WriteItem("Line1.Motors.Speed", "abc"); });

            Program.Click(m_oMainForm, "DisconnectToolStripMenuItem_Click");
            // With no connection WriteItem returns false.
            Assert.IsFalse(m_oOpcClient.WriteItem("Line1.Motors.Speed", "1"));
        }

        /// <summary>
        /// Reads an item through a client of its own, as another OPC client of the server would.
        /// </summary>
        private static ValueQT Read(string oItemId)
        {
            // A new client with its own connection, so the read does not go through the window's
            // session.
            OpcClient oClient = new OpcClient();
            oClient.InitializeDaObjects();
            oClient.Connect();
            oClient.AddItem(0, oItemId);
            ValueQT[] aoValues;
            int[] alResults;
            oClient.ReadItems(1000, out aoValues, out alResults);
            // The first read after adding items returns no values, as
            // ItemsKeepTheCallersOrderAndTheFirstReadOnlyConnects shows, so only the second read
            // yields data.
            oClient.ReadItems(1000, out aoValues, out alResults);
            oClient.Disconnect();
            return aoValues[0];
        }

        [Test]
        public void HexadecimalDisplayIsKeptAndShowsIntegersInHex()
        {
            Start();
            OpenProjectAtLine1();
            Program.Click(m_oMainForm, "HexadecimalDisplayMenuItem_Click");

            // With hex on, an integer text is shown as lower-case hex: 42 becomes 0x2a.
            m_oMainForm.UpdateTagValue(0, "42", "GOOD");
            Assert.AreEqual("0x2a", TagList.Items[0].SubItems[8].Text);
            m_oMainForm.UpdateTagValue(0, "-1", "GOOD");
            // -1 is shown as its 64-bit two's-complement pattern, sixteen f digits.
            Assert.AreEqual("0xffffffffffffffff", TagList.Items[0].SubItems[8].Text);
            m_oMainForm.UpdateTagValue(0, "2.5", "GOOD");
            // A non-integer such as 2.5 is shown unchanged.
            Assert.AreEqual("2.5", TagList.Items[0].SubItems[8].Text);
            // Rows past the list are ignored.
            m_oMainForm.UpdateTagValue(5, "1", "GOOD");

            // Closing and restarting the window shows the setting is reloaded, and the registry
            // check below shows where it is kept.
            Program.Close(m_oMainForm);
            Start();
            Assert.IsTrue(Program.Get<ToolStripMenuItem>(m_oMainForm, "m_oHexadecimalDisplayMenuItem").Checked);
            Assert.AreEqual("true", Registry.CurrentUser.OpenSubKey(Program.REGISTRY_PATH).GetValue("HexaDecimalDisplay"));
        }

        [Test]
        public void AWriteOnlyRowShowsNoValue()
        {
            Start();
            OpenProjectAtLine1();
            // Marking row 0 as write-only ("W" in subitem 4) must suppress both the value and the
            // quality it would receive.
            TagList.Items[0].SubItems[4].Text = "W";

            m_oMainForm.UpdateTagValue(0, "42", "GOOD");

            Assert.AreEqual("", TagList.Items[0].SubItems[8].Text);
            Assert.AreEqual("", TagList.Items[0].SubItems[9].Text);
        }

        [Test]
        public void OpenAndNewRestartARunningServiceAndReconnect()
        {
            // The status file lies in the temp folder under the service's name; its write time
            // shows whether the service state was written again.
            string oStatusFile = Path.Combine(Path.GetTempPath(), "Evvedex OPC Server.service-status");
            new ServiceController("Evvedex OPC Server").Start();
            Start();
            Assert.IsTrue(m_oOpcClient.IsConnected());

            // Backdating the file by an hour makes a fresh write detectable: after Open its time
            // must fall within the last minute.
            File.SetLastWriteTime(oStatusFile, DateTime.Now.AddHours(-1));
            Program.Call(m_oMainForm, "OpenConfigFile", Program.WriteFile("project.xml", Program.PROJECT));
            Assert.Greater(File.GetLastWriteTime(oStatusFile), DateTime.Now.AddMinutes(-1));
            Assert.AreEqual("Running", File.ReadAllText(oStatusFile));
            Assert.IsTrue(m_oOpcClient.IsConnected());

            File.SetLastWriteTime(oStatusFile, DateTime.Now.AddHours(-1));
            // New must cause the same fresh write, and the connection must survive it.
            Program.Click(m_oMainForm, "NewMenuItem_Click");
            Assert.Greater(File.GetLastWriteTime(oStatusFile), DateTime.Now.AddMinutes(-1));
            Assert.IsTrue(m_oOpcClient.IsConnected());
        }

        [Test]
        public void ApplyAsksAConnectedServerToRestartTheSource()
        {
            Start();
            Program.Call(m_oMainForm, "OpenConfigFile", Program.WriteFile("project.xml", Program.PROJECT));
            Program.Click(m_oMainForm, "ConnectToolStripMenuItem_Click");
            // Tree root 0 holds the data sources, so this selects the Oven source.
            Tree.SelectedNode = Tree.Nodes[0].Nodes["Oven"];
            Application.DoEvents();
            Program.Get<TextBox>(m_oMainForm, "m_oDescriptionTextBox").Text = "Oven line";

            Program.Click(m_oMainForm, "ApplyDataSourceButton_Click");

            // The server exposes the restart request as item RestartDataSource.<source>, which
            // reads 1.0 after Apply.
            Assert.AreEqual(1.0, Read("RestartDataSource.Oven").Data);
        }

        [Test]
        public void ServerStatusIsTheServersWhileConnectedAndNotAvailableOtherwise()
        {
            Start();
            string oState, oTime, oBandwidth;
            m_oOpcClient.GetServerStatus(out oState, out oTime, out oBandwidth);
            // Before any connection each of the three status fields is "N/A".
            Assert.AreEqual(new string[] { "N/A", "N/A", "N/A" }, new string[] { oState, oTime, oBandwidth });

            m_oOpcClient.Connect();
            m_oOpcClient.GetServerStatus(out oState, out oTime, out oBandwidth);
            Assert.AreEqual("RUNNING", oState);
            Assert.That((DateTime.Now - DateTime.Parse(oTime)).TotalMinutes < 1);
            // Parse throws unless the bandwidth is an unsigned integer, which fails the test.
            uint.Parse(oBandwidth);
        }

        [Test]
        public void ItemsKeepTheCallersOrderAndTheFirstReadOnlyConnects()
        {
            OpcClient oClient = new OpcClient();
            oClient.InitializeDaObjects();
            oClient.Connect();
            oClient.WriteItem("a", "1");
            oClient.WriteItem("b", "2");
            oClient.WriteItem("c", "3");
            // AddItem inserts at the given index: a at 0, b at 1, then c at 1 pushes b to 2,
            // giving a, c, b.
            oClient.AddItem(0, "a");
            oClient.AddItem(1, "b");
            oClient.AddItem(1, "c");
            ValueQT[] aoValues;
            int[] alResults;

            Assert.IsTrue(oClient.ReadItems(1000, out aoValues, out alResults));
            // The first read after the item list changes succeeds but returns no values.
            Assert.IsNull(aoValues);
            oClient.ReadItems(1000, out aoValues, out alResults);
            // Values 1, 3, 2 follow the insertion order a, c, b, not the order of writing.
            Assert.AreEqual(new object[] { 1.0, 3.0, 2.0 }, new object[] { aoValues[0].Data, aoValues[1].Data, aoValues[2].Data });

            oClient.RemoveItem("c");
            oClient.ReadItems(1000, out aoValues, out alResults);
            // Removing an item again makes the next read return no values.
            Assert.IsNull(aoValues);
            oClient.ReadItems(1000, out aoValues, out alResults);
            Assert.AreEqual(new object[] { 1.0, 2.0 }, new object[] { aoValues[0].Data, aoValues[1].Data });

            // An id listed twice goes altogether, and one not listed removes nothing.
            oClient.AddItem(2, "a");
            // After AddItem(2, "a") the list is a, b, a, and removing "a" leaves only b, read
            // below as 2.0.
            oClient.RemoveItem("a");
            oClient.RemoveItem("x");
            oClient.ReadItems(1000, out aoValues, out alResults);
            oClient.ReadItems(1000, out aoValues, out alResults);
            Assert.AreEqual(1, aoValues.Length);
            Assert.AreEqual(2.0, aoValues[0].Data);

            oClient.RemoveAllItems();
            // With no items left, ReadItems returns false.
            Assert.IsFalse(oClient.ReadItems(1000, out aoValues, out alResults));
            oClient.Disconnect();
        }

        [Test]
        public void RestartServerAndStopServerChangeTheServiceWithoutAWindow()
        {
            ServiceController oService = new ServiceController("Evvedex OPC Server");
            Run("RestartServer");
            // Refresh is needed because ServiceController caches Status from its last query.
            oService.Refresh();
            Assert.AreEqual(ServiceControllerStatus.Running, oService.Status);

            Run("StopServer");
            oService.Refresh();
            Assert.AreEqual(ServiceControllerStatus.Stopped, oService.Status);
        }

        private static void Run(string oArgument)
        {
            string oExe = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "MelmeVia.exe");
            // The executable is run under mono with the path quoted, since it may contain spaces.
            // Shell execute is off so the runtime starts directly.
            Process oProcess = Process.Start(new ProcessStartInfo("mono", "\"" + oExe + "\" " + oArgument) { UseShellExecute = false });
            // The process must finish within 30 seconds with exit code 0.
            Assert.IsTrue(oProcess.WaitForExit(30000));
            Assert.AreEqual(0, oProcess.ExitCode);
        }
    }
}
