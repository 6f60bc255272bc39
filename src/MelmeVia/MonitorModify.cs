/*
 * Polls an OPC client on a background thread and pushes each item's value and quality to the main
 * form. Each pass reads every item and invokes the form's update delegate with the item's index.
 * The client, form and mutex are static, so all instances share them. CreateOpcClient must run
 * before StartMonitorThread, and values only reach the screen after SetMainForm. StopMonitorThread
 * only raises a flag, which the loop checks per item and per pass.
 */
using System;
using System.Windows.Forms;

/// <summary>
/// The index is the item's position in the read result; the value is empty text when the item has
/// no data.
/// </summary>
public delegate void DelegateUpdateTagValue(int lIndex, String oValue, String oStatus);

namespace MelmeVia
{
    public class MonitorModify
    {
        /// <summary>
        /// Held for each read-and-update pass, so code that takes Mutex cannot interleave with a
        /// read.
        /// </summary>
        private static System.Threading.Mutex m_mutex = new System.Threading.Mutex();
        private static OpcClient m_oOpcClient = null;
        private static MainForm m_oMainForm = null;
        bool m_MonitorEnd;
        /// <summary>
        /// The thread StartMonitorThread started last; a loop on any other thread ends.
        /// </summary>
        System.Threading.Thread m_oMonitorThread;
        public bool MonitorEnd
        {
            get { return m_MonitorEnd; }
            set { m_MonitorEnd = value; }
        }
        public System.Threading.Mutex Mutex
        {
            get { return m_mutex; }
        }
        public OpcClient OpcClient
        {
            get { return m_oOpcClient; }
        }
        public void CreateOpcClient()
        {
            // Later calls keep the existing client.
            if (m_oOpcClient == null)
            {
                m_oOpcClient = new OpcClient();
            }
        }
        public void Monitor()
        {
            Softing.OPCToolbox.ValueQT[] oValues = null;
            int[] plErrors = null;

            // m_MonitorEnd is re-checked per item, so a stop request ends a pass early, but a read
            // already started still completes. A stop and a start within one sleep replace this
            // thread, so it ends instead of polling beside the new one.
            while (!m_MonitorEnd && System.Threading.Thread.CurrentThread == m_oMonitorThread)
            {
                m_mutex.WaitOne();
                try
                {
                    // When the read fails, nothing is shown this pass and the loop sleeps and
                    // tries again.
                    if (m_oOpcClient.ReadItems(1000, out oValues, out plErrors))
                    {
                        if (m_oMainForm != null)
                        {
                            if (oValues != null)
                            {
                                for (int i = 0; i < oValues.Length; i++)
                                {
                                    if (!m_MonitorEnd && m_oMainForm != null)
                                    {
                                        if (oValues[i].Data != null)
                                        {
                                            // Invoke blocks until the UI thread has run the
                                            // update, and the mutex stays held meanwhile.
                                            m_oMainForm.Invoke(m_oMainForm.m_DelegateUpdateTagValue, i, oValues[i].Data.ToString(), oValues[i].Quality.ToString());
                                        }
                                        else
                                        {
                                            m_oMainForm.Invoke(m_oMainForm.m_DelegateUpdateTagValue, i, "", oValues[i].Quality.ToString());
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (InvalidOperationException)
                {
                    // The window was closed or disposed during the pass, so nothing is left to
                    // show the values in.
                    break;
                }
                finally
                {
                    m_mutex.ReleaseMutex();
                }

                // Sleeping after the mutex is released lets other users of Mutex take it between
                // passes.
                System.Threading.Thread.Sleep(1000);
            }
        }
        public void SetMainForm(MainForm oMainForm)
        {
            m_oMainForm = oMainForm;
        }
        public bool StartMonitorThread()
        {
            // Connects only when not already connected; on failure no thread is started.
            if (!m_oOpcClient.IsConnected() && !m_oOpcClient.Connect())
            {
                MessageBox.Show(Properties.Resources.MessageString_UnableToConnectToServer, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Cleared before the new thread starts, or it would exit at once after an earlier
            // stop.
            m_MonitorEnd = false;
            System.Threading.Thread t = new System.Threading.Thread(Monitor);
            m_oMonitorThread = t;
            t.Start();
            return true;
        }
        public void StopMonitorThread()
        {
            // Does not wait for the thread, so one more update can still arrive after this
            // returns.
            MonitorEnd = true;
        }
    }
}
