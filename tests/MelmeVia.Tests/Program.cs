using System;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MelmeVia.Tests
{
    /// <summary>
    /// Puts the shipped data files in place with no working file, registry key or running service,
    /// builds the configurator as Main joins it, and reaches private members by reflection.
    /// </summary>
    public static class Program
    {
        public const string REGISTRY_PATH = @"Software\HMS\Evvedex OPC Server";
        public static readonly string DataFolder = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "HMS/Evvedex OPC Server");
        public static readonly string WorkingFile = Path.Combine(DataFolder, "EvvedexOPC.xml");
        public static readonly string TempFolder = Path.Combine(Path.GetTempPath(), "MelmeVia.Tests");

        public static void Reset()
        {
            Directory.CreateDirectory(DataFolder);
            string oShipped = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Data");
            foreach (string oFile in Directory.GetFiles(oShipped, "*.xml"))
                File.Copy(oFile, Path.Combine(DataFolder, Path.GetFileName(oFile)), true);
            File.Delete(WorkingFile);
            Registry.CurrentUser.DeleteSubKeyTree(REGISTRY_PATH, false);
            new ServiceController("Evvedex OPC Server").Stop();
            if (Directory.Exists(TempFolder))
                Directory.Delete(TempFolder, true);
            Directory.CreateDirectory(TempFolder);
        }

        /// <summary>
        /// As Main does after its checks: the instance mutex and shared block, the OPC client, then
        /// the main window.
        /// </summary>
        public static MainForm Start()
        {
            SetStatic(typeof(MainForm), "m_oEvvedexOPCConfigMutex", new Mutex(false));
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
        /// Closes without the save question: the project counts as saved.
        /// </summary>
        public static void Close(MainForm oMainForm)
        {
            Get<ToolStripMenuItem>(oMainForm, "m_oSaveMenuItem").Enabled = false;
            oMainForm.Close();
            oMainForm.Dispose();
        }

        public static object Call(object oTarget, string oName, params object[] aoArguments)
        {
            Type oType = oTarget as Type ?? oTarget.GetType();
            foreach (MethodInfo oMethod in oType.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static))
            {
                if (oMethod.Name == oName && oMethod.GetParameters().Length == aoArguments.Length)
                {
                    try
                    {
                        return oMethod.Invoke(oMethod.IsStatic ? null : oTarget, aoArguments);
                    }
                    catch (TargetInvocationException oException)
                    {
                        throw oException.InnerException;
                    }
                }
            }
            throw new MissingMethodException(oType.Name, oName);
        }

        /// <summary>
        /// Calls an event handler with no sender.
        /// </summary>
        public static void Click(object oTarget, string oHandler)
        {
            Call(oTarget, oHandler, null, EventArgs.Empty);
            Application.DoEvents();
        }

        public static T Get<T>(object oTarget, string oName)
        {
            Type oType = oTarget.GetType();
            BindingFlags eFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            FieldInfo oField = oType.GetField(oName, eFlags);
            if (oField != null)
                return (T)oField.GetValue(oTarget);
            return (T)oType.GetProperty(oName, eFlags).GetValue(oTarget, null);
        }

        public static void Set(object oTarget, string oName, object oValue)
        {
            BindingFlags eFlags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
            FieldInfo oField = oTarget.GetType().GetField(oName, eFlags);
            if (oField != null)
                oField.SetValue(oTarget, oValue);
            else
                oTarget.GetType().GetProperty(oName, eFlags).SetValue(oTarget, oValue, null);
        }

        public static void SetStatic(Type oType, string oName, object oValue)
        {
            oType.GetField(oName, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, oValue);
        }
    }
}
