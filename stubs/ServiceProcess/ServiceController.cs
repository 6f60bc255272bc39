// Stand-in for System.ServiceProcess.ServiceController, whose Mono version throws
// NotImplementedException on Linux for every call. The status of each service is kept in a small
// file in the system temp folder, so that the RestartServer and StopServer commands and a running
// configurator see the same service: no file means Stopped, Start makes it Running, Stop makes it
// Stopped, and Refresh reads it again.
using System;
using System.IO;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending = 2,
        StopPending = 3,
        Running = 4,
        ContinuePending = 5,
        PausePending = 6,
        Paused = 7
    }

    public class ServiceController
    {
        private readonly string m_statusFile;
        private ServiceControllerStatus m_status;

        public ServiceController(string name)
        {
            m_statusFile = Path.Combine(Path.GetTempPath(), name + ".service-status");
            Refresh();
        }

        /// <summary>
        /// The status as last read; Start and Stop change it only after Refresh.
        /// </summary>
        public ServiceControllerStatus Status
        {
            get { return m_status; }
        }

        public void Refresh()
        {
            if (File.Exists(m_statusFile))
                m_status = (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), File.ReadAllText(m_statusFile).Trim());
            else
                m_status = ServiceControllerStatus.Stopped;
        }

        public void Start()
        {
            File.WriteAllText(m_statusFile, ServiceControllerStatus.Running.ToString());
        }

        public void Stop()
        {
            File.WriteAllText(m_statusFile, ServiceControllerStatus.Stopped.ToString());
        }
    }
}
