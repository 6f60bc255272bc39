/*
 * Checks what the application keeps outside the project: the about box texts drawn from the
 * assembly attributes, the window bounds restored on the next start, the help topic each Help
 * button asks for, and the window handle published in named shared memory. Every test starts from
 * Program.Reset so no saved state carries over. The help test swaps in a small shell script as the
 * help viewer through MONO_HELP_VIEWER and reads back the topics it records.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using NUnit.Framework;

namespace MelmeVia.Tests
{
    [TestFixture]
    public class WindowAndHelpTests
    {
        [SetUp]
        public void SetUp()
        {
            Program.Reset();
        }

        [Test]
        public void AboutBoxShowsTheAssemblyInformation()
        {
            Assembly oAssembly = typeof(MainForm).Assembly;
            AboutBoxClass oAbout = new AboutBoxClass();
            string oTexts = "";
            // Every control's text goes into one string, each followed by a newline, so the checks
            // can match whole lines without knowing which label holds which text.
            foreach (Control oControl in oAbout.Controls)
                oTexts += oControl.Text + "\n";

            StringAssert.Contains("Evvedex OPC Server Configurator\n", oTexts);
            StringAssert.Contains("Version " + oAssembly.GetName().Version + "\n", oTexts);
            StringAssert.Contains(((AssemblyCopyrightAttribute)oAssembly.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0]).Copyright, oTexts);
            StringAssert.Contains(((AssemblyCompanyAttribute)oAssembly.GetCustomAttributes(typeof(AssemblyCompanyAttribute), false)[0]).Company + "\n", oTexts);
            StringAssert.Contains(((AssemblyDescriptionAttribute)oAssembly.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false)[0]).Description, oTexts);
            // The accept button must close the box with OK.
            Assert.AreEqual(DialogResult.OK, ((Button)oAbout.AcceptButton).DialogResult);
            oAbout.Dispose();
        }

        [Test]
        public void TheWindowComesBackWhereItWasClosed()
        {
            MainForm oMainForm = Program.Start();
            oMainForm.Location = new Point(120, 90);
            oMainForm.Size = new Size(900, 560);
            // Closing stores the bounds; the second Start must put the window back there in the
            // Normal state.
            Program.Close(oMainForm);

            oMainForm = Program.Start();
            try
            {
                Assert.AreEqual(new Point(120, 90), oMainForm.Location);
                Assert.AreEqual(new Size(900, 560), oMainForm.Size);
                Assert.AreEqual(FormWindowState.Normal, oMainForm.WindowState);
            }
            finally
            {
                Program.Close(oMainForm);
            }
        }

        [Test]
        public void HelpButtonsAskTheViewerForTheirTopic()
        {
            string oRequests = Path.Combine(Program.TempFolder, "help-requests");
            // The script appends its first argument, the requested topic, to the requests file.
            string oViewer = Program.WriteFile("viewer", "#!/bin/sh\necho \"$1\" >> \"" + oRequests + "\"\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + oViewer + "\"").WaitForExit();
            string oOldViewer = Environment.GetEnvironmentVariable("MONO_HELP_VIEWER");
            Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", oViewer);
            MainForm oMainForm = Program.Start();
            try
            {
                Program.Click(oMainForm, "HelpMenuItem_Click");
                Program.Click(new OptionsForm(), "HelpButton_Click");
                Program.Click(new ScalingSettingsForm(), "HelpButton_Click");
                Program.Click(new ABSIOSelectionForm(), "HelpButton_Click");
                // The viewer runs in separate processes, so the test polls for up to 100 × 50 ms
                // (5 s) until all four lines are in.
                for (int iCount = 0; iCount < 100 && (!File.Exists(oRequests) || File.ReadAllLines(oRequests).Length < 4); iCount++)
                    System.Threading.Thread.Sleep(50);

                string[] aoRequests = File.ReadAllLines(oRequests);
                // The four viewers may finish in any order, so the lines are sorted before
                // comparing.
                Array.Sort(aoRequests);
                Assert.AreEqual(new string[] {
                    "Evvedex OPC Server.chm::/Configuration.htm",
                    "Evvedex OPC Server.chm::/OptionsDialog.htm",
                    "Evvedex OPC Server.chm::/ScalingDialog.htm",
                    "Evvedex OPC Server.chm::/TagAddressMapping.htm" }, aoRequests);
            }
            finally
            {
                // The old viewer setting is restored even on failure so later tests see the
                // environment unchanged.
                Environment.SetEnvironmentVariable("MONO_HELP_VIEWER", oOldViewer);
                Program.Close(oMainForm);
            }
        }

        [Test]
        public void TheMainWindowPublishesItsHandleForASecondInstance()
        {
            MainForm oMainForm = Program.Start();
            try
            {
                // A second instance can find this window through the handle stored under this
                // name.
                Assert.AreEqual(oMainForm.Handle, MemoryMappedFile.ReadHandle("Local\\sharedMemoryAnimatedWindow"));
            }
            finally
            {
                Program.Close(oMainForm);
            }
        }

        [Test]
        public void AHandleWrittenUnderANameIsReadBackOnlyUnderThatName()
        {
            MemoryMappedFile oSharedMemory = MemoryMappedFile.CreateMMF("Local\\MelmeVia.Tests", MemoryMappedFile.FileAccess.ReadWrite, 8);
            // Newly created shared memory reads back as a zero handle.
            Assert.AreEqual(IntPtr.Zero, MemoryMappedFile.ReadHandle("Local\\MelmeVia.Tests"));
            oSharedMemory.WriteHandle(new IntPtr(0x12345678));

            Assert.AreEqual(new IntPtr(0x12345678), MemoryMappedFile.ReadHandle("Local\\MelmeVia.Tests"));
            // Reading under another name finds nothing and gives zero.
            Assert.AreEqual(IntPtr.Zero, MemoryMappedFile.ReadHandle("Local\\MelmeVia.Other"));
        }
    }
}
