using System;
using System.Threading;
using System.ServiceProcess;
using Softing.OPCToolbox;
using Softing.OPCToolbox.Client;


namespace MelmeVia
{
    /// <summary>
    /// This class demonstrates the ASYNCHRONOUS implementation of the 
    /// Softing OPC Toolbox. 
    /// The communication is done with one DA Server 
    /// All OPC Events (reply messages etc.) are logged in the console window
    /// </summary>
    public class OpcClient {

        private DaSession m_daSession = null;
        private DaSubscription m_daSubscription = null;
        private ExecutionOptions m_oExecutionOptions = null;
        /// <summary>
        /// For the requests whose answer is read at once: an asynchronous request answers only
        /// through its completion event and leaves its out values null.
        /// </summary>
        private ExecutionOptions m_oSyncExecutionOptions = null;
        /// <summary>
        /// Static, so every OpcClient instance shares this one lock over the subscription and its
        /// item array.
        /// </summary>
        private static Mutex m_SubscriptionMutex = new Mutex();
        /// <summary>
        /// Kept in the order the caller inserts, so positions match the caller's list; null means
        /// no items, which makes ReadItems return false.
        /// </summary>
        private DaItem[] m_aoSubscriptionItems = null;

        public OpcClient()
        {
        }

        public String ServiceName
        {
            get { return Softing.OPCToolbox.Client.Application.Instance.ServiceName; }
            set { Softing.OPCToolbox.Client.Application.Instance.ServiceName = value; }
        }

        /// <summary>
        /// This callback method handles the responses of asynchronous get status requests sent by the client
        /// </summary>
        /// <param name="obj">
        /// the source of the request
        /// </param>
        /// <param name="executionContext">
        /// the context of this request
        /// </param>
        /// <param name="serverStatus">
        /// the status of the server
        /// </param>
        /// <param name="result">
        /// the result of the get status request
        /// </param>
        public static void HandleGetServerStatus(
            ObjectSpaceElement obj,
            uint executionContext,
            ServerStatus serverStatus,
            int result
        )

        {
            if (ResultCode.SUCCEEDED(result))
            {
                Console.WriteLine(obj);
                Console.WriteLine("Server Status");
                Console.WriteLine("\tVendor info: " + serverStatus.VendorInfo);
                Console.WriteLine("\tProduct version: " + serverStatus.ProductVersion);
                Console.WriteLine("\tState: " + serverStatus.State);
                Console.WriteLine("\tStart time: " + serverStatus.StartTime);
                Console.WriteLine("\tLast update time: " + serverStatus.LastUpdateTime);
                Console.WriteLine("\tCurrent time: " + serverStatus.CurrentTime);
                Console.WriteLine("\tGroupCount: " + serverStatus.GroupCount);
                Console.WriteLine("\tBandwidth: " + serverStatus.Bandwidth);
                for (int i = 0; i < serverStatus.SupportedLcIds.Length; i++)
                {
                    Console.WriteLine("\tSupported LCID: " + serverStatus.SupportedLcIds[i]);
                }
                Console.WriteLine("\tStatus info: " + serverStatus.StatusInfo);
            }
            else
            {
                Console.WriteLine("\tAsynchronous get server status failed!");
            }
        }

        /// <summary>
        /// lIndex must lie between 0 and the current item count, or Array.Copy throws. It is
        /// ignored when the list is empty.
        /// </summary>
        public void AddItem(int lIndex, string oItemId)
        {
            m_SubscriptionMutex.WaitOne();
            try
            {
                // The subscription is disconnected first, so the next ReadItems call reconnects it
                // with the new item set instead of reading.
                m_daSubscription.Disconnect(m_oExecutionOptions);
                DaItem oDaItem = new DaItem(oItemId, m_daSubscription);
                if (null == m_aoSubscriptionItems)
                    m_aoSubscriptionItems = new DaItem[] { oDaItem };
                else
                {
                    // Example: items [a,b,c] with lIndex 1 become [a,new,b,c]. The first copy
                    // takes a, and the last copy moves b and c up one slot.
                    DaItem[] aoNewItems = m_aoSubscriptionItems;
                    m_aoSubscriptionItems = new DaItem[aoNewItems.Length + 1];
                    Array.Copy(aoNewItems, 0, m_aoSubscriptionItems, 0, lIndex);
                    DaItem[] aoTemp = { oDaItem };
                    Array.Copy(aoTemp, 0, m_aoSubscriptionItems, lIndex, 1);
                    Array.Copy(aoNewItems, lIndex, m_aoSubscriptionItems, lIndex + 1, aoNewItems.Length - lIndex);
                }
            }
            finally
            {
                m_SubscriptionMutex.ReleaseMutex();
            }
        }

        public bool Connect()
        {
            // True only for a result of exactly 0.
            return m_daSession.Connect(false, false, m_oExecutionOptions) == 0 ;
        }

        public bool Disconnect()
        {
            return m_daSession.Disconnect(m_oExecutionOptions) == 0;
        }

        public Application GetApplication()
        {
            return Application.Instance;
        }

        public string GetConnectionState()
        {
            if (m_daSession != null)
                return m_daSession.CurrentState.ToString();
            return "";
        }

        /// <summary>
        /// The third output carries the server's Bandwidth value. All three outputs are "N/A" when
        /// no status comes back.
        /// </summary>
        public void GetServerStatus(out string oServerState, out string oServerTime, out string oServerCPUUsage)
        {
            ServerStatus serverStatus;
            m_daSession.GetStatus(out serverStatus, m_oSyncExecutionOptions);
            if (null != serverStatus)
            {
                oServerState = serverStatus.State.ToString();
                oServerTime = serverStatus.CurrentTime.ToString();
                oServerCPUUsage = serverStatus.Bandwidth.ToString();
                return;
            }
            oServerState = "N/A";
            oServerTime = "N/A";
            oServerCPUUsage = "N/A";
        }

        /// <summary>
        /// Initializes the OPC Toolbox <BR />
        /// Here all DA objects are created
        /// </summary>
        public int Initialize()
        {
            // Must run before InitializeDaObjects and Connect.
            return GetApplication().Initialize();
        }

        /// <summary>
        /// Must run before any other member that touches the session or subscription, since they
        /// dereference both without a null check.
        /// </summary>
        public void InitializeDaObjects()
        {
            try
            {
                // Create the execution option objects and set the ExecutionType
                // to ASYNCHRONOUS for all this client's communication
                m_oExecutionOptions = new ExecutionOptions();
                m_oExecutionOptions.ExecutionType = EnumExecutionType.ASYNCHRONOUS;
                // Every request made with these options carries context 0, so the callbacks cannot
                // tell requests apart.
                m_oExecutionOptions.ExecutionContext = 0;
                m_oSyncExecutionOptions = new ExecutionOptions();
                m_oSyncExecutionOptions.ExecutionType = EnumExecutionType.SYNCHRONOUS;

                // Use the static parameters for the server location
                m_daSession = new DaSession(
                    "opcda://localhost/Evvedex OPC Server.DA.1/{465A69B8-8317-448A-BA84-F567D1F02B83}"
                );
                m_SubscriptionMutex.WaitOne();
                // Update rate of 1000 ms. Items are attached to this subscription later, one at a
                // time, by AddItem.
                m_daSubscription = new DaSubscription(1000, m_daSession);
                // Replies to asynchronous status requests are printed to the console by this static
                // handler.
                m_daSession.GetStatusCompleted += new GetStatusEventHandler(HandleGetServerStatus);
            }
            finally
            {
                m_SubscriptionMutex.ReleaseMutex();
            }

        }

        public bool IsConnected() {
            return (m_daSession.CurrentState == EnumObjectState.CONNECTED);
        }

        /// <summary>
        /// Returns true whenever items exist, even if nothing was read. That covers the call that
        /// only reconnects and the case where an exception was swallowed. In both cases aoValues
        /// and alResults stay null, so callers must check them.
        /// </summary>
        public bool ReadItems(uint lMaxAge, out ValueQT[] aoValues, out int[] alResults)
        {
            aoValues = null;
            alResults = null;
            m_SubscriptionMutex.WaitOne();
            try
            {
                // Checked under the lock, so RemoveAllItems cannot empty the list between the
                // check and the read.
                if (null == m_aoSubscriptionItems) return false;
                // when the subscription is not initialized - initialize it
                if (EnumObjectState.DISCONNECTED == m_daSubscription.CurrentState)
                {
                    // After items change, the first call only connects. Values arrive on the
                    // following call.
                    m_daSubscription.Connect(true, false, m_oExecutionOptions);
                }
                else
                {
                    // The max age passed here is always 1000; lMaxAge does not reach the read.
                    m_daSubscription.Read(1000, m_aoSubscriptionItems, out aoValues, out alResults, m_oSyncExecutionOptions);
                }
            }
            catch (Exception)
            {
            }
            finally 
            {
                m_SubscriptionMutex.ReleaseMutex();
            }
            return true;
        }

        public void RemoveAllItems() 
        {
            m_SubscriptionMutex.WaitOne();
            try
            {
                if (EnumObjectState.DISCONNECTED != m_daSubscription.CurrentState)
                {
                    // Items are removed only after the subscription has been disconnected.
                    m_daSubscription.Disconnect(m_oExecutionOptions);
                }
                if (null != m_aoSubscriptionItems)
                {
                    foreach (DaItem item in m_aoSubscriptionItems)
                    {
                        m_daSubscription.RemoveDaItem(item);
                    }
                    // With the list null, ReadItems returns false until an item is added again.
                    m_aoSubscriptionItems = null;
                }
            }
            finally
            {
                m_SubscriptionMutex.ReleaseMutex();
            }
        }

        /// <summary>
        /// Removes every item whose Id matches. Later items shift down by the count removed so far.
        /// Example: removing b from [a,b,c] moves c from slot 2 to slot 1.
        /// </summary>
        public void RemoveItem(string oItemID)
        {
            int iDeleted = 0;
            m_SubscriptionMutex.WaitOne();
            try
            {
                // remove the item from the server
                if (EnumObjectState.DISCONNECTED != m_daSubscription.CurrentState)
                {
                    m_daSubscription.Disconnect(m_oExecutionOptions);
                }
                if (null != m_aoSubscriptionItems)
                {
                    DaItem[] aoNewItems = new DaItem[m_aoSubscriptionItems.Length];

                    for (int i = 0; i < m_aoSubscriptionItems.Length; i++ )
                    {
                        if (m_aoSubscriptionItems[i].Id == oItemID)
                        {
                            m_daSubscription.RemoveDaItem(m_aoSubscriptionItems[i]);
                            iDeleted++;
                        }
                        else
                            aoNewItems[i-iDeleted] = m_aoSubscriptionItems[i];
                    }
                    // Only the items kept stay, so an id not in the list removes nothing. Removing the
                    // only item leaves an empty array rather than null.
                    Array.Resize(ref aoNewItems, m_aoSubscriptionItems.Length - iDeleted);
                    m_aoSubscriptionItems = aoNewItems;
                }
            }
            finally 
            {
                m_SubscriptionMutex.ReleaseMutex();
            }
        }

        public void Terminate()
        {
            GetApplication().Terminate();
            // After this, any call that uses the session throws until InitializeDaObjects runs
            // again.
            m_daSession = null;
            m_SubscriptionMutex.WaitOne();
            m_daSubscription = null;
            m_SubscriptionMutex.ReleaseMutex();
        }

        public bool   WriteItem(string oItemId, string oValueString){
            // Uses its own options rather than the shared ones.
            ExecutionOptions executionOptions = new ExecutionOptions();
            executionOptions.ExecutionType = EnumExecutionType.ASYNCHRONOUS;
            DateTime timestamp = new DateTime();
            string[] itemIds = new string[] { oItemId };
            ValueQT[] values = new ValueQT[1];
            int[] results;

            // Parsed with the current culture. A value that is not numeric throws FormatException,
            // which propagates to the caller.
            double writeval = Double.Parse(oValueString);

         
           // Sent with no quality and a default timestamp.
           values[0] = new ValueQT(writeval, EnumQuality.QUALITY_NOT_SET, timestamp);
            // Success reflects only the call's result code; the per-item results are not
            // inspected.
            if (ResultCode.SUCCEEDED(m_daSession.Write(
                    itemIds,
                    null,
                    values,
                    out results,
                    executionOptions
            )))

                return true;

            return false;
        }            
    }
}
