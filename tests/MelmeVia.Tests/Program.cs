/*
 * Shared setup and reflection helpers for the configurator tests. Reset puts the shipped XML files
 * into the common data folder, removes the working file and the registry key, and stops the
 * service. It also empties the temp folder, clears the dialog log and, once per process, starts a
 * watchdog. The watchdog closes any modal dialog and records its text. Start sets the statics Main
 * would set and builds the window, and Close shuts it without prompts, failing the test if the
 * watchdog closed a dialog. Call, Click, Get, Set and SetStatic reach non-public members by name.
 * MainFormFixture runs Reset, Start and Close around each test and can open the shared project.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using NUnit.Framework;

namespace MelmeVia.Tests
{
    /// <summary>
    /// Puts the shipped data files in place with no working file, registry key or running service,
    /// builds the configurator as Main joins it, and reaches private members by reflection.
    /// </summary>
    public static class Program
    {
        public const string REGISTRY_PATH = @"Software\HMS\Evvedex OPC Server";
        /// <summary>
        /// The common application data folder holds the shipped files and the working file the
        /// window loads.
        /// </summary>
        public static readonly string DataFolder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "HMS/Evvedex OPC Server");
        public static readonly string WorkingFile = Path.Combine(DataFolder, "EvvedexOPC.xml");
        /// <summary>
        /// Project files written by tests go here; Reset deletes and recreates the folder each
        /// time.
        /// </summary>
        public static readonly string TempFolder = Path.Combine(Path.GetTempPath(), "MelmeVia.Tests");

        /// <summary>
        /// A project with two data sources, nested groups and tags.
        /// </summary>
        public const string PROJECT = @"<?xml version=""1.0"" encoding=""utf-8""?>
<EvvedexOPC>
  <SourceConfig>
    <DataSource Name=""Press"" Description=""Press line"" Enabled=""1"" SourceType=""ABSIO"" SourceTypeName=""ABS IO"" TransportPathID=""1"" InIOLength=""16"" OutIOLength=""8"" />
    <DataSource Name=""Oven"" Description="""" Enabled=""0"" SourceType=""ABSIO"" SourceTypeName=""ABS IO"" TransportPathID=""2"" InIOLength=""32"" OutIOLength=""32"" />
  </SourceConfig>
  <TagConfig>
    <TagGroup Name=""Line1"">
      <Tag Name=""Pump"" DataSource=""Press"" Path=""QB005"" DataType=""UI1"" AccessRights=""RW"" Swap=""Off"" Expression="""" OfflineAction=""Continue"" />
      <TagGroup Name=""Motors"">
        <Tag Name=""Speed"" DataSource=""Press"" Path=""QW010"" DataType=""UI2"" AccessRights=""RW"" Swap=""Byte"" Expression=""ScaleLinear(0,0,0,4095,100,1)"" OfflineAction=""Freeze"" />
        <Tag Name=""Temp"" DataSource=""Oven"" Path=""IW002"" DataType=""I2"" AccessRights=""R"" Swap=""Off"" Expression="""" OfflineAction=""Clear to zero"" />
      </TagGroup>
    </TagGroup>
    <Tag Name=""Alarm"" DataSource=""Oven"" Path=""I000_3"" DataType=""BOOL"" AccessRights=""R"" Swap=""Off"" Expression="""" OfflineAction=""Continue"" />
  </TagConfig>
</EvvedexOPC>
";

        /// <summary>
        /// Texts of the modal dialogs that the watchdog had to close: a test that reaches one fails
        /// instead of blocking the run.
        /// </summary>
        public static readonly List<string> UnexpectedDialogs = new List<string>();
        /// <summary>
        /// Created on the first Reset and never stopped, so later resets only clear the log. As a
        /// Windows Forms timer it ticks only while messages are pumped, which includes the loop a
        /// modal dialog runs itself.
        /// </summary>
        private static System.Windows.Forms.Timer s_oDialogWatchdog;

        public static void Reset()
        {
            Directory.CreateDirectory(DataFolder);
            string oShipped = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Data");
            foreach (string oFile in Directory.GetFiles(oShipped, "*.xml"))
                File.Copy(oFile, Path.Combine(DataFolder, Path.GetFileName(oFile)), true);
            File.Delete(WorkingFile);
            // Passing false makes a missing key not an error.
            Registry.CurrentUser.DeleteSubKeyTree(REGISTRY_PATH, false);
            new ServiceController("Evvedex OPC Server").Stop();
            if (Directory.Exists(TempFolder))
                Directory.Delete(TempFolder, true);
            Directory.CreateDirectory(TempFolder);
            UnexpectedDialogs.Clear();
            if (s_oDialogWatchdog == null)
            {
                s_oDialogWatchdog = new System.Windows.Forms.Timer();
                s_oDialogWatchdog.Interval = 500;
                s_oDialogWatchdog.Tick += new EventHandler(DialogWatchdog_Tick);
                s_oDialogWatchdog.Start();
            }
        }

        private static void DialogWatchdog_Tick(object sender, EventArgs e)
        {
            // OpenForms is copied first because closing a form removes it from that collection
            // during the loop.
            foreach (Form oForm in new List<Form>(Application.OpenForms.Cast<Form>()))
            {
                if (oForm.Modal)
                {
                    // The caption plus the text of each direct child control, which holds the
                    // dialog's message, is what the test log shows.
                    string oText = oForm.Text;
                    foreach (Control oControl in oForm.Controls)
                        oText += " " + oControl.Text;
                    UnexpectedDialogs.Add(oText);
                    oForm.Close();
                }
            }
        }

        public static string WriteFile(string oName, string oContent)
        {
            string oPath = Path.Combine(TempFolder, oName);
            File.WriteAllText(oPath, oContent);
            return oPath;
        }

        /// <summary>
        /// As Main does after its checks: the instance mutex and shared block, the OPC client, then
        /// the main window.
        /// </summary>
        public static MainForm Start()
        {
            // A mutex not owned initially, as Main would create it, because the window reads these
            // statics directly.
            SetStatic(typeof(MainForm), "m_oEvvedexOPCConfigMutex", new Mutex(false));
            // An 8-byte shared block under the name the window expects.
            SetStatic(typeof(MainForm), "m_oSharedMemory", MemoryMappedFile.CreateMMF(
                "Local\\sharedMemoryAnimatedWindow", MemoryMappedFile.FileAccess.ReadWrite, 8));
            MonitorModify oMonitorModify = new MonitorModify();
            oMonitorModify.CreateOpcClient();
            oMonitorModify.OpcClient.Initialize();
            oMonitorModify.OpcClient.InitializeDaObjects();
            MainForm oMainForm = new MainForm(oMonitorModify);
            oMainForm.Show();
            Application.DoEvents();
            return oMainForm;
        }

        /// <summary>
        /// Closes without the apply and save questions: nothing is pending.
        /// </summary>
        public static void Close(MainForm oMainForm)
        {
            // Disabling Save and Apply before closing keeps the window from asking to apply or
            // save.
            Get<ToolStripMenuItem>(oMainForm, "m_oSaveMenuItem").Enabled = false;
            Get<Button>(oMainForm, "m_oApplyDataSourceButton").Enabled = false;
            oMainForm.Close();
            oMainForm.Dispose();
            // Any dialog the watchdog had to close during the test fails it here.
            NUnit.Framework.CollectionAssert.IsEmpty(UnexpectedDialogs);
        }

        public static object Call(object oTarget, string oName, params object[] aoArguments)
        {
            // Passing a Type as target searches that type's methods; otherwise the runtime type of
            // the object is searched.
            Type oType = oTarget as Type ?? oTarget.GetType();
            foreach (MethodInfo oMethod in oType.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static))
            {
                // Methods are matched by name and argument count only; the first match in
                // reflection order is invoked.
                if (oMethod.Name == oName && oMethod.GetParameters().Length == aoArguments.Length)
                {
                    try
                    {
                        return oMethod.Invoke(oMethod.IsStatic ? null : oTarget, aoArguments);
                    }
                    catch (TargetInvocationException oException)
                    {
                        // The reflection wrapper is removed so callers and Assert.Throws see the
                        // handler's own exception type.
                        throw oException.InnerException;
                    }
                }
            }
            // No method with that name and count of parameters on the type.
            throw new MissingMethodException(oType.Name, oName);
        }

        /// <summary>
        /// Calls an event handler with no sender.
        /// </summary>
        public static void Click(object oTarget, string oHandler)
        {
            Call(oTarget, oHandler, null, EventArgs.Empty);
            // Messages raised by the handler are processed before the test asserts.
            Application.DoEvents();
        }

        public static T Get<T>(object oTarget, string oName)
        {
            Type oType = oTarget.GetType();
            BindingFlags eFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            // The field is tried first and the property only if no field matches. Only instance
            // members visible on the runtime type are found, and if neither exists GetProperty
            // returns null and the call throws.
            FieldInfo oField = oType.GetField(oName, eFlags);
            if (oField != null)
                return (T)oField.GetValue(oTarget);
            return (T)oType.GetProperty(oName, eFlags).GetValue(oTarget, null);
        }

        public static void Set(object oTarget, string oName, object oValue)
        {
            BindingFlags eFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            // Same lookup order as Get: field first, then property.
            FieldInfo oField = oTarget.GetType().GetField(oName, eFlags);
            if (oField != null)
                oField.SetValue(oTarget, oValue);
            else
                oTarget.GetType().GetProperty(oName, eFlags).SetValue(oTarget, oValue, null);
        }

        public static void SetStatic(Type oType, string oName, object oValue)
        {
            // Only non-public static fields are searched, matching the statics Main sets.
            oType.GetField(oName, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, oValue);
        }
    }

    /// <summary>
    /// Each test starts on reset data files with the main window as Main builds it, after opening
    /// the shared project when the fixture asks for it, and closes the window afterwards.
    /// </summary>
    public abstract class MainFormFixture
    {
        protected MainForm m_oMainForm;
        /// <summary>
        /// Set by the derived fixture, it decides whether each test starts with the shared project
        /// opened.
        /// </summary>
        private readonly bool m_fOpenProject;

        protected MainFormFixture(bool fOpenProject)
        {
            m_fOpenProject = fOpenProject;
        }

        [SetUp]
        public void StartMainForm()
        {
            Program.Reset();
            m_oMainForm = Program.Start();
            if (m_fOpenProject)
                Program.Call(m_oMainForm, "OpenConfigFile", Program.WriteFile("project.xml", Program.PROJECT));
        }

        [TearDown]
        public void CloseMainForm()
        {
            Program.Close(m_oMainForm);
        }

        protected TreeView Tree
        {
            get { return Program.Get<TreeView>(m_oMainForm, "m_oConfigTree"); }
        }

        protected XmlDocument Document
        {
            get { return Program.Get<XmlDocument>(m_oMainForm, "m_oConfigXmlDoc"); }
        }

        protected void Select(TreeNode oNode)
        {
            Tree.SelectedNode = oNode;
            // Pumping once lets the selection handlers fill the detail controls before the test
            // reads them.
            Application.DoEvents();
        }

        protected static XmlDocument WorkingFile()
        {
            XmlDocument oDocument = new XmlDocument();
            // Loads what was saved to disk, separate from the window's in-memory document.
            oDocument.Load(Program.WorkingFile);
            return oDocument;
        }

        protected static string[] Names(XmlNodeList oNodes)
        {
            string[] aoNames = new string[oNodes.Count];
            for (int iCount = 0; iCount < oNodes.Count; iCount++)
                aoNames[iCount] = oNodes[iCount].Attributes["Name"].Value;
            return aoNames;
        }
    }
}
