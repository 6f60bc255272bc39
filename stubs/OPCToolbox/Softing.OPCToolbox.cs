// Stand-in for the OPC client toolbox (namespaces Softing.OPCToolbox and Softing.OPCToolbox.Client),
// which no package registry serves. It holds only the types and members that OpcClient.cs,
// MonitorModify.cs and MainForm.cs call. Every request completes at once, whatever the execution
// type; an asynchronous GetStatus or Read answers through its completion event alone and leaves its
// out values null. It also stands in for the OPC server: one item store per process (DaServer),
// keyed by item id and shared by all sessions.
using System;
using System.Collections.Generic;

namespace Softing.OPCToolbox
{
    public enum EnumQuality
    {
        BAD = 0x00,
        GOOD = 0xC0,
        QUALITY_NOT_SET = 0xFF
    }

    public enum EnumObjectState
    {
        DISCONNECTED,
        CONNECTED
    }

    public enum EnumExecutionType
    {
        SYNCHRONOUS,
        ASYNCHRONOUS
    }

    public enum EnumServerState
    {
        RUNNING
    }

    public static class ResultCode
    {
        internal const int S_OK = 0;
        internal const int E_FAIL = unchecked((int)0x80004005);

        public static bool SUCCEEDED(int result)
        {
            return result >= 0;
        }
    }

    /// <summary>
    /// A value with its quality and time stamp.
    /// </summary>
    public class ValueQT
    {
        private object m_data;
        private EnumQuality m_quality;
        private DateTime m_timeStamp;

        public ValueQT(object data, EnumQuality quality, DateTime timeStamp)
        {
            m_data = data;
            m_quality = quality;
            m_timeStamp = timeStamp;
        }

        public object Data { get { return m_data; } }
        public EnumQuality Quality { get { return m_quality; } }
        public DateTime TimeStamp { get { return m_timeStamp; } }
    }
}

namespace Softing.OPCToolbox.Client
{
    public class ExecutionOptions
    {
        public EnumExecutionType ExecutionType { get; set; }
        public uint ExecutionContext { get; set; }
    }

    public class ObjectSpaceElement
    {
        public EnumObjectState CurrentState { get; protected set; }
    }

    public delegate void GetStatusEventHandler(ObjectSpaceElement obj, uint executionContext, ServerStatus serverStatus, int result);

    public class ServerStatus
    {
        public EnumServerState State { get; internal set; }
        public DateTime StartTime { get; internal set; }
        public DateTime CurrentTime { get; internal set; }
        public DateTime LastUpdateTime { get; internal set; }
        public string VendorInfo { get; internal set; }
        public string ProductVersion { get; internal set; }
        public uint GroupCount { get; internal set; }
        public uint Bandwidth { get; internal set; }
        public int[] SupportedLcIds { get; internal set; }
        public string StatusInfo { get; internal set; }
    }

    /// <summary>
    /// The stand-in server: its start time and its items, keyed by item id.
    /// </summary>
    internal static class DaServer
    {
        internal static readonly DateTime StartTime = DateTime.Now;
        internal static readonly Dictionary<string, ValueQT> Items = new Dictionary<string, ValueQT>();
    }

    public class Application
    {
        private static readonly Application s_instance = new Application();
        private readonly List<DaSession> m_sessions = new List<DaSession>();

        public static Application Instance { get { return s_instance; } }

        public string ServiceName { get; set; }

        internal List<DaSession> Sessions { get { return m_sessions; } }

        public int Initialize()
        {
            return ResultCode.S_OK;
        }

        public int Terminate()
        {
            foreach (DaSession session in m_sessions)
                session.Disconnect(null);
            return ResultCode.S_OK;
        }
    }

    public class DaSession : ObjectSpaceElement
    {
        /// <summary>
        /// The url is ignored, so every session reaches the same in-process item store; in the real
        /// toolbox the url names the server that the session connects to.
        /// </summary>
        public DaSession(string url)
        {
            CurrentState = EnumObjectState.DISCONNECTED;
            Application.Instance.Sessions.Add(this);
        }

        public event GetStatusEventHandler GetStatusCompleted;

        /// <summary>
        /// Connect cannot fail here and ignores deep and active; a real session returns a failure
        /// code when the server cannot be reached.
        /// </summary>
        public int Connect(bool deep, bool active, ExecutionOptions executionOptions)
        {
            CurrentState = EnumObjectState.CONNECTED;
            return ResultCode.S_OK;
        }

        public int Disconnect(ExecutionOptions executionOptions)
        {
            CurrentState = EnumObjectState.DISCONNECTED;
            return ResultCode.S_OK;
        }

        public int GetStatus(out ServerStatus serverStatus, ExecutionOptions executionOptions)
        {
            serverStatus = null;
            if (CurrentState != EnumObjectState.CONNECTED)
                return ResultCode.E_FAIL;
            serverStatus = new ServerStatus();
            serverStatus.State = EnumServerState.RUNNING;
            serverStatus.StartTime = DaServer.StartTime;
            serverStatus.CurrentTime = DateTime.Now;
            serverStatus.LastUpdateTime = serverStatus.CurrentTime;
            serverStatus.VendorInfo = "OPC server stand-in";
            serverStatus.ProductVersion = "1.0";
            lock (DaServer.Items)
                serverStatus.Bandwidth = (uint)DaServer.Items.Count;
            serverStatus.SupportedLcIds = new int[] { 0x409 };
            serverStatus.StatusInfo = "";
            if (GetStatusCompleted != null)
                GetStatusCompleted(this, executionOptions == null ? 0 : executionOptions.ExecutionContext, serverStatus, ResultCode.S_OK);
            if (IsAsynchronous(executionOptions))
                serverStatus = null;
            return ResultCode.S_OK;
        }

        internal static bool IsAsynchronous(ExecutionOptions executionOptions)
        {
            return executionOptions != null && executionOptions.ExecutionType == EnumExecutionType.ASYNCHRONOUS;
        }

        /// <summary>
        /// Stores each value under its item id with quality GOOD and the current time.
        /// </summary>
        public int Write(string[] itemIds, string[] itemPaths, ValueQT[] values, out int[] results, ExecutionOptions executionOptions)
        {
            results = null;
            if (CurrentState != EnumObjectState.CONNECTED)
                return ResultCode.E_FAIL;
            results = new int[itemIds.Length];
            lock (DaServer.Items)
            {
                for (int i = 0; i < itemIds.Length; i++)
                    DaServer.Items[itemIds[i]] = new ValueQT(values[i].Data, EnumQuality.GOOD, DateTime.Now);
            }
            return ResultCode.S_OK;
        }
    }

    public class DaSubscription : ObjectSpaceElement
    {
        private readonly DaSession m_session;
        private readonly List<DaItem> m_items = new List<DaItem>();

        public DaSubscription(uint updateRate, DaSession session)
        {
            m_session = session;
            CurrentState = EnumObjectState.DISCONNECTED;
        }

        internal List<DaItem> Items { get { return m_items; } }

        public int Connect(bool deep, bool active, ExecutionOptions executionOptions)
        {
            if (m_session.CurrentState != EnumObjectState.CONNECTED)
                return ResultCode.E_FAIL;
            CurrentState = EnumObjectState.CONNECTED;
            return ResultCode.S_OK;
        }

        public int Disconnect(ExecutionOptions executionOptions)
        {
            CurrentState = EnumObjectState.DISCONNECTED;
            return ResultCode.S_OK;
        }

        /// <summary>
        /// Answers the stored value of each item, or no data with quality BAD for an id that was
        /// never written.
        /// </summary>
        public int Read(uint maxAge, DaItem[] items, out ValueQT[] values, out int[] results, ExecutionOptions executionOptions)
        {
            values = null;
            results = null;
            if (m_session.CurrentState != EnumObjectState.CONNECTED || CurrentState != EnumObjectState.CONNECTED)
                return ResultCode.E_FAIL;
            if (DaSession.IsAsynchronous(executionOptions))
                return ResultCode.S_OK;
            values = new ValueQT[items.Length];
            results = new int[items.Length];
            lock (DaServer.Items)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    if (!DaServer.Items.TryGetValue(items[i].Id, out values[i]))
                    {
                        values[i] = new ValueQT(null, EnumQuality.BAD, DateTime.Now);
                        results[i] = ResultCode.E_FAIL;
                    }
                }
            }
            return ResultCode.S_OK;
        }

        public int RemoveDaItem(DaItem item)
        {
            m_items.Remove(item);
            return ResultCode.S_OK;
        }
    }

    public class DaItem
    {
        private readonly string m_id;

        public DaItem(string id, DaSubscription subscription)
        {
            m_id = id;
            subscription.Items.Add(this);
        }

        public string Id { get { return m_id; } }
    }
}
