/*
 * Edits one XML server configuration (data sources under SourceConfig, TagGroup and Tag elements
 * under TagConfig) and keeps an OPC server service and a tag list in step with it. Edit handlers
 * change m_oConfigXmlDoc, save it straight to the working file, mark the project changed and call
 * RefreshForm, which rebuilds the tree, tag list, export lines and OPC item list. Data source
 * edits go to a clone and reach the document only through ApplyDataSourceSettings. Save writes the
 * document to the project file, and opening a project overwrites the working file and restarts the
 * service. Main enforces administrator rights and a single instance.
 */
using System;
using System.IO;
using System.Drawing;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using Microsoft.Win32;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;

namespace MelmeVia
{
    public partial class MainForm : System.Windows.Forms.Form, IMRUClient
    {
        // Data attributes
        private const string SERVER_NAMESPACE = "Server Namespace";
        /// <summary>
        /// These two texts name the two fixed root nodes built in InitializeComponent. RefreshForm,
        /// ConfigTree_AfterSelect, ConfigTree_Enter and the delete handlers decide what a tree node
        /// is by comparing its Text, or its parent's Text, against them.
        /// </summary>
        private const string SERVER_CONFIGURATION = "Server Configuration";
        /// <summary>
        /// Element names searched with MoveToFollowing and SelectChildren. The match is by exact,
        /// case-sensitive name, so elements spelled any other way are skipped.
        /// </summary>
        private const string TAG_GROUP = "TagGroup";
        private const string TAG = "Tag";
        /// <summary>
        /// Data source attributes read by GetNextFreeAddress as the size limit of an address area.
        /// The value is parsed as an integer there, and a missing or unparsable value counts as 0.
        /// </summary>
        private const string ABS_DATASOURCE_TO_NETWORK_SIZE = "InIOLength";
        private const string ABS_DATASOURCE_FROM_NETWORK_SIZE = "OutIOLength";
        /// <summary>
        /// Access-rights values, stored verbatim in a tag's AccessRights attribute and shown in the
        /// R/W column. UpdateTagValue blanks the value and status of write-only rows, and Write
        /// value is offered only for RW and W rows.
        /// </summary>
        private const string READ_ONLY = "R";
        private const string WRITE_ONLY = "W";
        private const string READ_WRITE = "RW";
        /// <summary>
        /// SWAP_OFF also doubles as the "Off" text that RefreshForm shows in the Scaling column
        /// when a tag has no Expression attribute.
        /// </summary>
        private const string SWAP_OFF = "Off";
        private const string SWAP_BYTE = "Byte";
        private const string SWAP_WORD = "Word";
        private const string SWAP_MIXED = "Mixed";
        /// <summary>
        /// Offline-action values offered in the column combo. CONTINUE is the value
        /// AddNewTagMenuItem gives a tag when there is no previous tag to copy.
        /// </summary>
        private const string OFFLINE_ACTION_CONTINUE = "Continue";
        private const string OFFLINE_ACTION_CLEAR = "Clear to zero";
        private const string OFFLINE_ACTION_FREEZE = "Freeze";

        // Tag ColumnNr
        private const int TAG_NAME_COLUMNE_NO = 0;
        /// <summary>
        /// These indices must match both the column order set up in InitializeComponent and the
        /// order RefreshForm adds SubItems. AddNewTagMenuItem also uses them to index attributes
        /// read in m_aoTagAttributes order, which works only because both orders run Name,
        /// DataSource, Path, DataType, AccessRights, Swap, Expression, OfflineAction from 0 to 7.
        /// </summary>
        private const int TAG_DATA_SOURCE_COLUMNE_NO = 1;
        private const int TAG_PATH_COLUMNE_NO = 2;
        private const int TAG_DATA_TYPE_COLUMNE_NO = 3;
        private const int TAG_ACCESS_RIGHTS_COLUMNE_NO = 4;
        private const int TAG_SWAP_COLUMNE_NO = 5;
        private const int TAG_EXPRESSION_COLUMNE_NO = 6;
        private const int TAG_OFFLINE_ACTION_COLUMNE_NO = 7;
        private const int TAG_VALUE_COLUMNE_NO = 8;
        private const int TAG_STATUS_COLUMNE_NO = 9;

        // Tag attributes names
        private const string TAG_NAME = "Name";
        /// <summary>
        /// Besides naming a tag attribute, "DataSource" is also the element name of each data
        /// source under SourceConfig. AddNewDataSourceMenuItem, GetDataSourceAttribute and
        /// RefreshForm all use it in that second role.
        /// </summary>
        private const string TAG_DATA_SOURCE = "DataSource";
        private const string TAG_PATH = "Path";
        private const string TAG_DATA_TYPE = "DataType";
        private const string TAG_ACCESS_RIGHTS = "AccessRights";
        private const string TAG_SWAP = "Swap";
        private const string TAG_EXPRESSION = "Expression";
        private const string TAG_OFFLINE_ACTION = "OfflineAction";

        // DataTypes
        private const string DATA_TYPE_DEFAULT = "Default";
        /// <summary>
        /// Data type codes stored verbatim in a tag's DataType attribute and offered in the data
        /// type combo. The BSTR code is also what ABSDataAddressValid looks for right after the
        /// area character to recognise a string address.
        /// </summary>
        private const string DATA_TYPE_I1 = "I1"; 
        private const string DATA_TYPE_UI1 = "UI1"; 
        private const string DATA_TYPE_I2 = "I2"; 
        private const string DATA_TYPE_UI2 = "UI2"; 
        private const string DATA_TYPE_I4 = "I4"; 
        private const string DATA_TYPE_UI4 = "UI4"; 
        private const string DATA_TYPE_I8 = "I8"; 
        private const string DATA_TYPE_UI8 = "UI8"; 
        private const string DATA_TYPE_R4 = "R4"; 
        private const string DATA_TYPE_R8 = "R8"; 
        private const string DATA_TYPE_BOOL = "BOOL"; 
        private const string DATA_TYPE_BSTR = "BSTR"; 
        private const string DATA_TYPE_DATE = "DATE"; 
        private const string DATA_TYPE_CY = "CY"; 
        private const string DATA_TYPE_I1_ARRAY = "I1 ARRAY"; 
        private const string DATA_TYPE_UI1_ARRAY = "UI1 ARRAY"; 
        private const string DATA_TYPE_I2_ARRAY = "I2 ARRAY"; 
        private const string DATA_TYPE_UI2_ARRAY = "UI2 ARRAY"; 
        private const string DATA_TYPE_I4_ARRAY = "I4 ARRAY"; 
        private const string DATA_TYPE_UI4_ARRAY = "UI4 ARRAY"; 
        private const string DATA_TYPE_I8_ARRAY = "I8 ARRAY"; 
        private const string DATA_TYPE_UI8_ARRAY = "UI8 ARRAY"; 
        private const string DATA_TYPE_R4_ARRAY = "R4 ARRAY"; 
        private const string DATA_TYPE_R8_ARRAY = "R8 ARRAY"; 
        private const string DATA_TYPE_BOOL_ARRAY = "BOOL ARRAY"; 
        private const string DATA_TYPE_BSTR_ARRAY = "BSTR ARRAY"; 
        private const string DATA_TYPE_DATE_ARRAY = "DATE ARRAY"; 
        private const string DATA_TYPE_CY_ARRAY = "CY ARRAY"; 
        private const string DATA_TYPE_VARIANT_ARRAY = "VARIANT ARRAY"; 

        // Private data
        bool m_fAdvancedDataSources;
        /// <summary>
        /// Handle on the OPC server service. Status is only current after Refresh, which is why
        /// each use calls Refresh before it reads Status.
        /// </summary>
        ServiceController m_oEvvedexOPCService;
        /// <summary>
        /// The single-entry list is the access-rights combo offered for tags whose address lies in
        /// the input area. Those tags can only be read.
        /// </summary>
        private readonly String[] aoAccessRightsReadOnly = new String[] { READ_ONLY };
        private readonly String[] aoAccessRightsAll = new String[] {READ_WRITE, READ_ONLY, WRITE_ONLY};
        private readonly String[] aoSwapAll = new String[] {SWAP_OFF, SWAP_BYTE, SWAP_WORD, SWAP_MIXED};
        private readonly String[] aoOffileActionsAll = new String[] {OFFLINE_ACTION_CONTINUE, OFFLINE_ACTION_CLEAR, OFFLINE_ACTION_FREEZE};
        /// <summary>
        /// Order of this array is the order of the data type combo in the tag list, with Default
        /// first.
        /// </summary>
        private readonly String[] aoDataTypeAll = new String[] {DATA_TYPE_DEFAULT, 
                                                           DATA_TYPE_I1, 
                                                           DATA_TYPE_UI1, 
                                                           DATA_TYPE_I2, 
                                                           DATA_TYPE_UI2, 
                                                           DATA_TYPE_I4, 
                                                           DATA_TYPE_UI4, 
                                                           DATA_TYPE_I8, 
                                                           DATA_TYPE_UI8, 
                                                           DATA_TYPE_R4, 
                                                           DATA_TYPE_R8, 
                                                           DATA_TYPE_BOOL, 
                                                           DATA_TYPE_BSTR, 
                                                           DATA_TYPE_DATE, 
                                                           DATA_TYPE_CY, 
                                                           DATA_TYPE_I1_ARRAY, 
                                                           DATA_TYPE_UI1_ARRAY, 
                                                           DATA_TYPE_I2_ARRAY, 
                                                           DATA_TYPE_UI2_ARRAY, 
                                                           DATA_TYPE_I4_ARRAY, 
                                                           DATA_TYPE_UI4_ARRAY, 
                                                           DATA_TYPE_I8_ARRAY, 
                                                           DATA_TYPE_UI8_ARRAY, 
                                                           DATA_TYPE_R4_ARRAY, 
                                                           DATA_TYPE_R8_ARRAY, 
                                                           DATA_TYPE_BOOL_ARRAY, 
                                                           DATA_TYPE_BSTR_ARRAY, 
                                                           DATA_TYPE_DATE_ARRAY, 
                                                           DATA_TYPE_CY_ARRAY, 
                                                           DATA_TYPE_VARIANT_ARRAY};

        /// <summary>
        /// Has no backing field. The changed state lives in the Save menu item's Enabled flag, and
        /// setting it also enables or disables the toolbar Save button. InitializeComponent starts
        /// both disabled, so a fresh form reads as unchanged until the first edit.
        /// </summary>
        private bool m_fConfigChanged 
        {
            get { return this.m_oSaveMenuItem.Enabled; }
            set { this.m_oSaveMenuItem.Enabled = value; this.m_oSaveToolStripButton.Enabled = value;}
        }
        /// <summary>
        /// The one in-memory configuration. OpenConfigFile replaces it with a new document, while
        /// CancelDataSourceButton_Click and NewConfig reload it in place from the working file.
        /// </summary>
        private XmlDocument m_oConfigXmlDoc;
        /// <summary>
        /// Path of the working file under the common application data folder. Edit handlers save
        /// here straight away, so it always holds the current edits. The project file at
        /// m_oOpenFileName only changes on Save or Save As.
        /// </summary>
        private string m_oConfigXmlFileName;
        /// <summary>
        /// Deep clone of the selected data source, made by RefreshForm. The panel, the parameter
        /// list and the type combo edit this clone. ApplyDataSourceSettings swaps it into the
        /// document in place of the original.
        /// </summary>
        private XmlNode m_oDataSourceXMLNode;
        /// <summary>
        /// Set while TagList_ItemChanged runs, so a nested ItemChanged raised during its work
        /// returns at once.
        /// </summary>
        private bool m_fInTagItemChangedMethod;
        private MonitorModify m_oMonitorModify;
        private MRUManager m_oMRUManager;
        private OpcClient m_oOpcClient;
        /// <summary>
        /// Name the selected data source had when RefreshForm bound it. On rename and delete it is
        /// the key used to find the tags whose DataSource attribute still refers to that source.
        /// </summary>
        private string m_oOldDataSourceName = "";
        /// <summary>
        /// Project file path, or the untitled resource name after NewConfig. It stays null when
        /// startup loaded only the working file, which is why the save paths test for null as well
        /// as for the untitled name.
        /// </summary>
        private string m_oOpenFileName;
        /// <summary>
        /// Last state passed to EnablePasteMenuItems, so MainForm_Activated can set it again.
        /// </summary>
        private bool m_fPasteEnabled;
        /// <summary>
        /// Dotted path of the selected tree node below its root, built by RefreshForm with
        /// GetGroupPath. It is "" for the namespace root itself and null when nothing is selected.
        /// Tag item names sent to the OPC client are this path plus '.' plus the tag name.
        /// </summary>
        private string m_oSelectedTagGroupPath = "";
        private PersistWindowState m_oWindowState;
        /// <summary>
        /// Both are static because Main creates them before any form exists. OnHandleCreated later
        /// writes this window's handle through them.
        /// </summary>
        private static MemoryMappedFile m_oSharedMemory;
        private static Mutex m_oEvvedexOPCConfigMutex;
        /// <summary>
        /// Shared by two modes. With a data source selected it is that source's original node, set
        /// by RefreshForm. With a tag row selected it is that tag's node, set by
        /// TagList_SelectedIndexChanged and used by TagList_ItemChanged.
        /// </summary>
        private XmlNode m_oSelectedXmlNode;
        // This define the order of the tag attributes in the Copy paste method AddTags
        private string[] m_aoTagAttributes = {TAG_NAME, TAG_DATA_SOURCE, TAG_PATH, TAG_DATA_TYPE, TAG_ACCESS_RIGHTS, TAG_SWAP, TAG_EXPRESSION, TAG_OFFLINE_ACTION};
        /// <summary>
        /// Definition of the available data source types, loaded by LoadDataSourceTypeFile from the
        /// basic or the advanced file.
        /// </summary>
        private XmlDocument m_oSourceTypeXmlDoc = null;
        private string m_oSourceTypeXmlFileName = null;
        /// <summary>
        /// One ';'-separated line per tag in the whole document, whatever is selected. RefreshForm
        /// rebuilds it on each call and Export_Click writes it out.
        /// </summary>
        private StringCollection m_oTagExportStrings = null;
        /// <summary>
        /// Cleared while RefreshForm sets the type combo to a stored type, so
        /// TypeComboBox_SelectedIndexChanged does not wipe the clone's attributes just because a
        /// source is being shown.
        /// </summary>
        private bool m_fUpdateSourceParameterList;
        /// <summary>
        /// True while RefreshForm fills the data source panel, so the TextChanged and
        /// CheckedChanged events raised by that filling do not enable Apply.
        /// </summary>
        private bool m_fUpdatingForm = false;
        public DelegateUpdateTagValue m_DelegateUpdateTagValue;
        /// <summary>
        /// Last tag RefreshForm listed for the selected group. AddNewTagMenuItem copies its
        /// attributes into a new tag. It is cleared whenever the tag list is rebuilt.
        /// </summary>
        private XmlNode m_oLastTag;

        // Defines necessary for minimize animation
        private const int SW_HIDE = 0;
        /// <summary>
        /// ShowWindow command codes. Main passes SW_SHOW when it brings an earlier instance's
        /// window forward.
        /// </summary>
        private const int SW_MAX = 10;
        private const int SW_MAXIMIZE = 3;
        private const int SW_MINIMIZE = 6;
        private const int SW_NORMAL = 1;
        private const int SW_RESTORE = 9;
        private const int SW_SHOW = 5;
        private const int SW_SHOWDEFAULT = 10;
        private const int SW_SHOWMAXIMIZED = 3;
        private const int SW_SHOWMINIMIZED = 2;
        private const int SW_SHOWMINNOACTIVE = 7;
        private const int SW_SHOWNA = 8;
        private const int SW_SHOWNOACTIVATE = 4;
        private const int SW_SHOWNORMAL = 1;
        /// <summary>
        /// Upper bound in bytes for an address range in ABSDataAddressValid.
        /// </summary>
        private const int MAX_ABS_DATA_SIZE = 2048;

        // Private struct used for communication with DLL
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            /// <summary>
            /// Field order must stay left, top, right, bottom so the sequential layout matches the
            /// native rectangle the user32 calls fill.
            /// </summary>
            public int left;
            public int top;
            public int right;
            public int bottom;

            /// <summary>
            /// Formats the edges, e.g. left 0, top 0, right 10, bottom 5 gives "Left :0,Top
            /// :0,Right :10,Bottom :5".
            /// </summary>
            public override string ToString()
            {
                return "Left :" + left.ToString() + ",Top :" + top.ToString() + ",Right :" +
                    right.ToString() + ",Bottom :" + bottom.ToString();
            }
        }

        #region unmanaged functions decleration
        // Function to make the main window visible
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        static extern
            bool ShowWindow(System.IntPtr hWnd, int nCmdShow);

        // this function displays the main window
        [DllImport("User32.dll", CharSet = CharSet.Auto)]
        static extern
            bool UpdateWindow(System.IntPtr hWnd);

        // Check if window is visible
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern
            bool IsIconic(IntPtr hWnd);

        // Finds if there exists already a copy of this application running.
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr FindWindowEx(IntPtr hwndParent, IntPtr hwndChildAfter, [MarshalAs(UnmanagedType.LPTStr)] string lpszClass, [MarshalAs(UnmanagedType.LPTStr)] string lpszWindow);

        // this function displays the animated form
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern
            bool DrawAnimatedRects(IntPtr hwnd, int idAni, ref RECT lprcFrom, ref RECT lprcTo);

        // get the rectnagle of the main application window
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern bool GetWindowRect(IntPtr hwnd, ref RECT lpRect);
        #endregion

        #region Recent files
        // See http://msdn2.microsoft.com/en-us/library/ms537177.aspx
        [DllImport("shell32.dll", CharSet = CharSet.Ansi)]
        public static extern void SHAddToRecentDocs(ShellAddToRecentDocsFlags flag, string path);

        // See http://msdn2.microsoft.com/en-us/library/bb762203.aspx
        [DllImport("shell32.dll")]
        public static extern void SHAddToRecentDocs(ShellAddToRecentDocsFlags flag, IntPtr pidl);

        // See http://msdn2.microsoft.com/en-us/library/bb762203(VS.85).aspx
        public enum ShellAddToRecentDocsFlags : int
        {
            /// <summary>
            /// Path (2) tells the shell the second argument is an ANSI path string, which matches
            /// the CharSet.Ansi marshalling of the string overload. Pidl (1) goes with the IntPtr
            /// overload.
            /// </summary>
            Pidl = 0x001,
            Path = 0x002,
        }

        // Add a recently loaded document to the Windows recently used doc list (e.g. on the windows taskbar)
        public static void AddToRecentDocs(string path)
        {
            // Adds the project file to the shell's recent documents. Called after a successful
            // open or Save As, next to the MRU list update.
            SHAddToRecentDocs(ShellAddToRecentDocsFlags.Path, path);
        }
        #endregion

        /// <summary>
        /// InitializeComponent must run first because everything below uses its controls. The
        /// monitor object and this form are linked both ways before the client is taken from it. An
        /// automatic connect is tried only if the service is already running.
        /// </summary>
        public MainForm(MonitorModify anMonitorModify)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // The window-state helper gets this form as its parent and a registry path to work
            // under.
            m_oWindowState = new PersistWindowState();
            m_oWindowState.Parent = this;
            m_oWindowState.RegistryPath = @"Software\HMS\Evvedex OPC Server";

            // Bound once here. Callers outside the form reach UpdateTagValue through this public
            // delegate.
            m_DelegateUpdateTagValue = new DelegateUpdateTagValue(UpdateTagValue);

            try
            {
                // If SetMainForm or reading OpcClient throws, the message is shown and
                // construction carries on.
                m_oMonitorModify = anMonitorModify;
                m_oMonitorModify.SetMainForm(this);
                m_oOpcClient = m_oMonitorModify.OpcClient;
            }
            catch (Exception oException)
            {
                MessageBox.Show(oException.ToString());
            }

            m_oEvvedexOPCService = new ServiceController("Evvedex OPC Server");
            try
            {
                // Refresh must come before Status. Any failure here, such as the service not being
                // installed, is swallowed so the configurator still opens without a server.
                m_oEvvedexOPCService.Refresh();
                if (m_oEvvedexOPCService.Status == ServiceControllerStatus.Running)
                    this.m_oOpcClient.Connect();
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// lIndex is the row index registered with m_oOpcClient.AddItem in RefreshForm, so it
        /// matches a tag list row. An index past the end is ignored, because the list may have been
        /// rebuilt shorter since the client last reported.
        /// </summary>
        public void UpdateTagValue(int lIndex, string oValue, string oStatus)
        {
            if (m_oTagList.Items.Count > lIndex)
            {
                // Write-only rows have nothing to read, so their value and status cells are
                // blanked instead.
                if (m_oTagList.Items[lIndex].SubItems[TAG_ACCESS_RIGHTS_COLUMNE_NO].Text != WRITE_ONLY)
                {
                    if (m_oHexadecimalDisplayMenuItem.Checked)
                    {
                        string _oHexaDecimalValue;
                        try
                        {
                            // Hex display only applies to decimal integers. For example "255"
                            // shows as "0xff" and "-1" as "0xffffffffffffffff". A value such as
                            // "1.5" makes Convert throw and is shown unchanged.
                            _oHexaDecimalValue = "0x" + Convert.ToString(Convert.ToInt64(oValue, 10), 16);
                        }
                        catch (Exception)
                        {
                            _oHexaDecimalValue = oValue;
                        }
                        m_oTagList.Items[lIndex].SubItems[TAG_VALUE_COLUMNE_NO].Text = _oHexaDecimalValue;
                    }
                    else
                        m_oTagList.Items[lIndex].SubItems[TAG_VALUE_COLUMNE_NO].Text = oValue;

                    // Status is written as received, hex mode or not.
                    m_oTagList.Items[lIndex].SubItems[TAG_STATUS_COLUMNE_NO].Text = oStatus;

                }
                else
                {
                    m_oTagList.Items[lIndex].SubItems[TAG_VALUE_COLUMNE_NO].Text = "";
                    m_oTagList.Items[lIndex].SubItems[TAG_STATUS_COLUMNE_NO].Text = "";
                }
            }
        }

        /// <summary>
        /// Shows the about box modally and returns when it closes.
        /// </summary>
        private void AboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AboutBoxClass _oAboutBox = new AboutBoxClass();
            _oAboutBox.ShowDialog();
        }

        /// <summary>
        /// Checks a tag address typed into the Address column. "" is accepted. Otherwise the first
        /// character must be the out or in area code and the second picks the element kind. Any
        /// parse error, missing part or short string throws inside the try and returns false, so
        /// this never throws. All ranges are checked against MAX_ABS_DATA_SIZE bytes.
        /// </summary>
        private bool ABSDataAddressValid(String oAddress)
        {
            try
            {
                if (oAddress == "")
                    return true;
                // ABS IO
                oAddress = oAddress.ToUpper();
                // Uppercasing first means area and type codes typed in lower case also match.
                if (!((oAddress[0] == ABSIOAddress.AREA_OUT) || (oAddress[0] == ABSIOAddress.AREA_IN)))
                    return false;
                // The BSTR exclusion keeps a string address out of this branch even if its first
                // letter equals the UI1 code. One-byte elements: with "offset_count", offset+count
                // must not exceed 2048; a bare offset must not exceed 2047.
                if ((oAddress[1] == ABSIOAddress.DATA_TYPE_UI1) && !oAddress.Substring(1).StartsWith(DATA_TYPE_BSTR))
                {
                    if (oAddress.IndexOf('_') > -1)
                    {
                        if ((Convert.ToInt32(oAddress.Substring(2).Split('_')[0]) +
                            Convert.ToInt32(oAddress.Substring(2).Split('_')[1]))
                            > MAX_ABS_DATA_SIZE)
                            return false;
                    }
                    else if ((Convert.ToInt32(oAddress.Substring(2))) > (MAX_ABS_DATA_SIZE - 1))
                        return false;
                    return true;
                }
                // Two-byte elements: a bare offset of 2046 passes and 2047 fails. With a count,
                // 2000_24 gives 2000+48=2048 and passes, while 2000_25 gives 2050 and fails.
                if (oAddress[1] == ABSIOAddress.DATA_TYPE_UI2)
                {
                    if (oAddress.IndexOf('_') > -1)
                    {
                        if ((Convert.ToInt32(oAddress.Substring(2).Split('_')[0]) +
                             Convert.ToInt32(oAddress.Substring(2).Split('_')[1]) * 2)
                            > MAX_ABS_DATA_SIZE)
                            return false;
                    }
                    else if ((Convert.ToInt32(oAddress.Substring(2))) > (MAX_ABS_DATA_SIZE - 2))
                        return false;
                    return true;
                }
                // Four-byte elements: a bare offset up to 2044 passes. With a count, 2000_12 gives
                // 2000+48=2048 and passes, while 2000_13 gives 2052 and fails.
                if (oAddress[1] == ABSIOAddress.DATA_TYPE_UI4)
                {
                    if (oAddress.IndexOf('_') > -1)
                    {
                        if ((Convert.ToInt32(oAddress.Substring(2).Split('_')[0]) +
                             Convert.ToInt32(oAddress.Substring(2).Split('_')[1]) * 4)
                            > MAX_ABS_DATA_SIZE)
                            return false;
                    }
                    else if ((Convert.ToInt32(oAddress.Substring(2))) > (MAX_ABS_DATA_SIZE - 4))
                        return false;
                    return true;
                }
                // Same four-byte limits as the UI4 branch.
                if (oAddress[1] == ABSIOAddress.DATA_TYPE_R4)
                {
                    if (oAddress.IndexOf('_') > -1)
                    {
                        if ((Convert.ToInt32(oAddress.Substring(2).Split('_')[0]) +
                             Convert.ToInt32(oAddress.Substring(2).Split('_')[1]) * 4)
                            > MAX_ABS_DATA_SIZE)
                            return false;
                    }
                    else if ((Convert.ToInt32(oAddress.Substring(2))) > (MAX_ABS_DATA_SIZE - 4))
                        return false;
                    return true;
                }
                // String address: the BSTR code follows the area character, then "offset_length",
                // and offset+length must not exceed 2048. Without an underscore the [1] index
                // throws, so the catch returns false.
                if (oAddress.Substring(1, 4) == DATA_TYPE_BSTR)
                {
                    if ((Convert.ToInt32(oAddress.Substring(5).Split('_')[0]) +
                        Convert.ToInt32(oAddress.Substring(5).Split('_')[1]))
                        > MAX_ABS_DATA_SIZE)
                        return false;
                }
                else
                {
                    // Any other second character takes this last form, "offset_n" with offset at
                    // most 2047 and n at most 7. A missing underscore again fails through the
                    // catch.
                    String[] oaAddress = oAddress.Substring(2).Split('_');
                    if ((Convert.ToInt32(oaAddress[0]) > (MAX_ABS_DATA_SIZE - 1)) || (Convert.ToInt32(oaAddress[1]) > 7))
                        return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Appends one line per tag below the group at oNavigator, recursing into subgroups with
        /// the path extended by '.'. Each line is the dotted group path, a tab, then the eight
        /// attributes in m_aoTagAttributes order separated by tabs, which is the nine-field layout
        /// AddTags reads. Lines are joined with "\r\n" and there is no trailing break.
        /// </summary>
        private void AddDescendantTags(XPathNavigator oNavigator, string oTagGroupPath, ref string oTabbedText)
        {
            // The caller starts with " ", which trims to empty, so the selected group's own name
            // becomes the first segment. For group A holding tag T and subgroup B holding U the
            // lines start "A\tT" and "A.B\tU". The namespace root has no Name, so its path stays "
            // " and AddTags trims that back to nothing.
            if (oTagGroupPath.Trim() != "")
                oTagGroupPath += "." + oNavigator.GetAttribute(TAG_NAME, "");
            else if (oNavigator.GetAttribute(TAG_NAME, "") != "")
                oTagGroupPath = oNavigator.GetAttribute(TAG_NAME, "");

            if (oNavigator.HasChildren)
            {
                // Tags come first, then subgroups, so on paste a group's tags are added before its
                // subgroups.
                XPathNodeIterator oTagNodeItt = oNavigator.SelectChildren(TAG, "");
                while (oTagNodeItt.MoveNext())
                {
                    if (oTabbedText != "")
                        oTabbedText += "\r\n";
                    oTabbedText += oTagGroupPath + "\t";
                    for (int iCount = 0; iCount < m_aoTagAttributes.Length; iCount++)
                    {
                        if (oTagNodeItt.Current.GetAttribute(m_aoTagAttributes[iCount], "") != null)
                            oTabbedText += oTagNodeItt.Current.GetAttribute(m_aoTagAttributes[iCount], "");
                        if (iCount != m_aoTagAttributes.Length - 1)
                            oTabbedText += "\t";
                    }
                }
                XPathNodeIterator oTagGroupNodeItt = oNavigator.SelectChildren(TAG_GROUP, "");
                while (oTagGroupNodeItt.MoveNext())
                {
                    AddDescendantTags(oTagGroupNodeItt.Current, oTagGroupPath, ref oTabbedText);
                }
            }
            else
            {
                // A group with no children at all still gets a line holding only its path, so an
                // empty group is recreated on paste. AddTags creates its groups but adds no tag
                // for it.
                if (oTabbedText != "")
                    oTabbedText += "\r\n";
                oTabbedText += oTagGroupPath;
            }
        }

        /// <summary>
        /// Routes Insert and the Edit menu's Add to whichever pane has focus. In the tree, the
        /// context strip that RefreshForm attached says whether a tag group or a data source area
        /// is selected. With neither pane focused nothing happens.
        /// </summary>
        private void AddMenuItem_Click(object sender, EventArgs e)
        {
            if (m_oTagList.ContainsFocus == true)
                AddNewTagMenuItem_Click(sender, e);
            else
            {
                if (m_oConfigTree.ContainsFocus == true)
                {
                    if (m_oConfigTree.ContextMenuStrip == m_oTagGroupContextMenuStrip)
                        AddNewTagGroupMenuItem_Click(sender, e);
                    else
                        AddNewDataSourceMenuItem_Click(sender, e);

                }
            }
        }

        /// <summary>
        /// Adds a data source named from the default-name resource plus the lowest free number. It
        /// creates SourceConfig under the root element first if the configuration has none, then
        /// saves, marks the project changed and rebuilds the tree.
        /// </summary>
        private void AddNewDataSourceMenuItem_Click(object sender, EventArgs e)
        {
            XPathNavigator oNavigator;
            XmlNode oConfigNode;
            bool fSourceNameIsUnique;
            int iDataSourceNumber = 1;

            if (m_oConfigXmlDoc != null)
            {
                oNavigator = m_oConfigXmlDoc.CreateNavigator();
                oNavigator.MoveToRoot();
                // NewConfig writes no SourceConfig element, so the first data source added creates
                // it.
                if (oNavigator.MoveToFollowing("SourceConfig", "") == false)
                {
                    oNavigator.MoveToFollowing("EvvedexOPC", "");
                    XmlElement oSourceConfigXmlElement = m_oConfigXmlDoc.CreateElement("SourceConfig");
                    oConfigNode = ((IHasXmlNode)oNavigator).GetNode();
                    oConfigNode.AppendChild(oSourceConfigXmlElement);
                    oNavigator.MoveToFollowing("SourceConfig", "");
                }
               
                oConfigNode = ((IHasXmlNode)oNavigator).GetNode();
                if (oConfigNode.HasChildNodes)
                {
                    fSourceNameIsUnique = false;
                    // The scan restarts from the first child after each increment, so the final
                    // number clashes with no child. The test is Contains rather than equality, so
                    // an existing name that merely contains the candidate, such as "... 12" for
                    // candidate "... 1", also moves the number on.
                    while (!fSourceNameIsUnique)
                    {
                        fSourceNameIsUnique = true;
                        for (int index = 0; index < oConfigNode.ChildNodes.Count; index++)
                        {
                            if (oConfigNode.ChildNodes[index].Attributes.GetNamedItem(TAG_NAME).Value.ToString().Contains(
                                MelmeVia.Properties.Resources.NewDataSourceDefaultName + " " + iDataSourceNumber))
                            {
                                fSourceNameIsUnique = false;
                                iDataSourceNumber++;
                                break;
                            }
                        }
                    }
                }

                XmlElement oNewSourceXmlElement = m_oConfigXmlDoc.CreateElement(TAG_DATA_SOURCE);
                oNewSourceXmlElement.SetAttribute(TAG_NAME, MelmeVia.Properties.Resources.NewDataSourceDefaultName + " " + iDataSourceNumber);
                oNewSourceXmlElement.SetAttribute("Description", "");

                oConfigNode = ((IHasXmlNode)oNavigator).GetNode();
                oConfigNode.AppendChild(oNewSourceXmlElement);

                // Saved to the working file at once, like other tree edits. The full tree rebuild
                // makes the new source appear under the configuration root.
                m_oConfigXmlDoc.Save(this.m_oConfigXmlFileName);
                this.m_fConfigChanged = true;
                RefreshForm(true, true);
            }
        }

        /// <summary>
        /// Adds a child group to the group behind the selected tree node. The name number is
        /// checked against every TagGroup anywhere in the document, not only against siblings. With
        /// no node selected a name is still worked out, but nothing is added.
        /// </summary>
        private void AddNewTagGroupMenuItem_Click(object sender, EventArgs e)
        {
            XPathNavigator oNavigator;
            XmlNode oTagGroupXmlNode;
            XmlNode oConfigNode;
            bool fTagGroupNameIsUnique;
            int iTagGroupNumber = 1;

            if (m_oConfigXmlDoc != null)
            {
                oNavigator = m_oConfigXmlDoc.CreateNavigator();

                // Make sure search genereats a unique Name. 
                fTagGroupNameIsUnique = false;
                while (!fTagGroupNameIsUnique)
                {
                    fTagGroupNameIsUnique = true;
                    oNavigator.MoveToRoot();
                    while (oNavigator.MoveToFollowing(TAG_GROUP, ""))
                    {
                        oConfigNode = ((IHasXmlNode)oNavigator).GetNode();
                        if (oConfigNode.Attributes.GetNamedItem(TAG_NAME).Value.ToString().Contains(
                            MelmeVia.Properties.Resources.NewTagGroupDefaultName + " " + iTagGroupNumber))
                        {
                            fTagGroupNameIsUnique = false;
                            iTagGroupNumber++;
                            break;
                        }
                    }
                }

                XmlElement oNewTagGroupXmlElement = m_oConfigXmlDoc.CreateElement(TAG_GROUP);
                oNewTagGroupXmlElement.SetAttribute(TAG_NAME, MelmeVia.Properties.Resources.NewTagGroupDefaultName + " " + iTagGroupNumber);
                if (m_oConfigTree.SelectedNode != null)
                {
                    // The tree node's Tag holds the XmlNode of its group, which is where the new
                    // element goes.
                    oTagGroupXmlNode = ((XmlNode)m_oConfigTree.SelectedNode.Tag).AppendChild(oNewTagGroupXmlElement);
                    m_oConfigXmlDoc.Save(this.m_oConfigXmlFileName);
                    this.m_fConfigChanged = true;
                    string oNewTagGroupName = MelmeVia.Properties.Resources.NewTagGroupDefaultName + " " + iTagGroupNumber;
                    // Only the new tree node is added, not a full rebuild. Selecting it raises
                    // AfterSelect before the next line sets its Tag; the handlers reached from
                    // there find tags by the node's text path, not by Tag.
                    m_oConfigTree.SelectedNode = m_oConfigTree.SelectedNode.Nodes.Add(
                        oNewTagGroupName,
                        oNewTagGroupName
                        );
                    m_oConfigTree.SelectedNode.Tag = oTagGroupXmlNode;
                }
                RefreshForm(false, true);
            }
        }

        /// <summary>
        /// Adds a tag to the selected group with the lowest free default-name number among that
        /// group's children. If a tag was listed before, its attributes are copied and its address
        /// is moved to the next free one; otherwise fixed defaults are used. The list is then
        /// rebuilt and the new row is found by name, selected and scrolled into view.
        /// </summary>
        private void AddNewTagMenuItem_Click(object sender, EventArgs e)
        {
            bool fTagNameIsUnique; 
            int iTagNumber = 1;
            XmlNode oSelectedTagGroupNode = null;

            if (m_oConfigTree.SelectedNode != null)
            {
                oSelectedTagGroupNode = (XmlNode)m_oConfigTree.SelectedNode.Tag;
            }
            if (m_oConfigXmlDoc != null)
            {
                // Make sure search genereats a unique Name. 
                if ((oSelectedTagGroupNode != null) && (oSelectedTagGroupNode.HasChildNodes))
                {
                    fTagNameIsUnique = false;
                    while (!fTagNameIsUnique)
                    {
                        fTagNameIsUnique = true;
                        for (int index = 0; index < oSelectedTagGroupNode.ChildNodes.Count; index++)
                        {
                            if (oSelectedTagGroupNode.ChildNodes[index].Attributes.GetNamedItem(TAG_NAME).Value.ToString().Contains(
                                MelmeVia.Properties.Resources.NewTagDefaultName + " " + iTagNumber))
                            {
                                fTagNameIsUnique = false;
                                iTagNumber++;
                                break;
                            }
                        }
                    }
                }

                // m_oLastTag is the last tag RefreshForm listed for this group, so consecutive new
                // tags repeat its settings and take rising addresses.
                if (m_oLastTag != null)
                {
                    // Store the attributes in the last tag in a string array
                    string[] aoAttributes = new string[m_aoTagAttributes.Length];
                    for (int iCount = 0; iCount < m_aoTagAttributes.Length; iCount++)
                    {
                        if (m_oLastTag.Attributes.GetNamedItem(m_aoTagAttributes[iCount], "") != null)
                            aoAttributes[iCount] = m_oLastTag.Attributes.GetNamedItem(m_aoTagAttributes[iCount], "").Value;
                        else
                            aoAttributes[iCount] = "";
                    }

                    // Add the copied tag
                    AddTag(oSelectedTagGroupNode,
                        MelmeVia.Properties.Resources.NewTagDefaultName + " " + iTagNumber,
                        aoAttributes[TAG_DATA_SOURCE_COLUMNE_NO],
                        GetNextFreeAddress(aoAttributes[TAG_PATH_COLUMNE_NO], aoAttributes[TAG_DATA_SOURCE_COLUMNE_NO], oSelectedTagGroupNode),
                        aoAttributes[TAG_DATA_TYPE_COLUMNE_NO],
                        aoAttributes[TAG_ACCESS_RIGHTS_COLUMNE_NO],
                        aoAttributes[TAG_SWAP_COLUMNE_NO],
                        aoAttributes[TAG_EXPRESSION_COLUMNE_NO],
                        aoAttributes[TAG_OFFLINE_ACTION_COLUMNE_NO]);

                }
                else
                {
                    AddTag(oSelectedTagGroupNode,
                        MelmeVia.Properties.Resources.NewTagDefaultName + " " + iTagNumber,
                        "",
                        "QB000",
                        DATA_TYPE_DEFAULT,
                        READ_WRITE,
                        SWAP_OFF,
                        "",
                        OFFLINE_ACTION_CONTINUE);
                }
                RefreshForm(false, true);

                for (int index = 0; index < m_oTagList.Items.Count; index++)
                {
                    if (m_oTagList.Items[index].Text == MelmeVia.Properties.Resources.NewTagDefaultName + " " + iTagNumber)
                    {
                        m_oTagList.Items[index].EnsureVisible();
                        m_oTagList.Items[index].Selected = true;
                        m_oTagList.Items[index].Focused = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a Tag element with all eight attributes, so every tag written through here
        /// carries each one, empty or not. With a null group the tag goes straight under TagConfig,
        /// which is created under the root element if missing. Saves and marks the project changed
        /// but does not refresh; callers do that.
        /// </summary>
        private void AddTag(XmlNode oTagGroup, string oName, string oDataSource, string oPath, string oDataType, string oAccessRights, string oSwap, string oExpression, string oOfflineAction)
        {
            XPathNavigator oNavigator;
            XmlNode oNode;
            XmlElement oNewTagXmlElement = m_oConfigXmlDoc.CreateElement(TAG);

            oNewTagXmlElement.SetAttribute(TAG_NAME, oName);
            oNewTagXmlElement.SetAttribute(TAG_DATA_SOURCE, oDataSource);
            oNewTagXmlElement.SetAttribute(TAG_PATH, oPath);
            oNewTagXmlElement.SetAttribute(TAG_DATA_TYPE, oDataType);
            oNewTagXmlElement.SetAttribute(TAG_ACCESS_RIGHTS, oAccessRights);
            oNewTagXmlElement.SetAttribute(TAG_SWAP, oSwap);
            oNewTagXmlElement.SetAttribute(TAG_EXPRESSION, oExpression);
            oNewTagXmlElement.SetAttribute(TAG_OFFLINE_ACTION, oOfflineAction);

            if (oTagGroup != null)
            {
                oTagGroup.AppendChild(oNewTagXmlElement);
            }
            else
            {
                oNavigator = m_oConfigXmlDoc.CreateNavigator();
                oNavigator.MoveToRoot();
                oNavigator.MoveToFollowing("EvvedexOPC", "");
                if (oNavigator.MoveToFollowing("TagConfig", "") == false)
                {
                    XmlElement oTagConfig = m_oConfigXmlDoc.CreateElement("TagConfig");
                    oNode = ((IHasXmlNode)oNavigator).GetNode();
                    oNode.AppendChild(oTagConfig);
                    oNavigator.MoveToFollowing("TagConfig", "");
                }
                oNode = ((IHasXmlNode)oNavigator).GetNode();
                oNode.AppendChild(oNewTagXmlElement);
            }
            m_oConfigXmlDoc.Save(m_oConfigXmlFileName);
            this.m_fConfigChanged = true;
        }

        /// <summary>
        /// Adds tags described by text lines to the group behind oAddToTreeNode. Each line holds a
        /// dotted group path, the tag name and seven attributes, split on cSeparator. Tab is used
        /// for the clipboard and ';' for import. Groups on the path are created or reused in the
        /// XML and in the tree, unless fIgnoreTagGroups puts every tag straight into the target
        /// group.
        /// </summary>
        private void AddTags(TreeNode oAddToTreeNode, bool fIgnoreTagGroups, string oTags, char cSeparator)
        {
            int iTagNumber;
            string[] aoSplittedTags;
            string[] aoTagPath;
            XmlElement oTagGroup;
            XPathNavigator oTagConfigNavigator;
            string oTagText = "";
            TreeNode oTreeNode;
            XmlNode oSelectedTagGroupNode = (XmlNode)oAddToTreeNode.Tag;
            oTreeNode = oAddToTreeNode;
            try
            {
                // Make sure names are unique
                string[] aoLines = oTags.Split('\n');
                for (int iLineCount = 0; iLineCount < aoLines.Length; iLineCount++)
                {
                    // The trim strips the '\r' left by splitting "\r\n" text on '\n', so lines
                    // from clipboard copies and imported files split the same way.
                    aoSplittedTags = aoLines[iLineCount].Trim('\r', ' ').Split(cSeparator);
                    string[] aoSplittedTagPath = aoSplittedTags[0].Trim().Split('.');
                    int iNameNumber = 1; // Adds 1,2,3,... unil a free name is found.
                    if (aoSplittedTagPath[0] != "")
                    {
                        string nameToCheck = aoSplittedTagPath[0];
                        while (true)
                        {
                            if (IsNameUnique(nameToCheck, oSelectedTagGroupNode.CreateNavigator()) == "")
                            {
                                string oNewName = "";
                                aoSplittedTagPath[0] = nameToCheck;
                                foreach (string oPathPart in aoSplittedTagPath)
                                {
                                    oNewName += oPathPart + ".";
                                }
                                oNewName.Remove(oNewName.Length - 2);
                                // Only the part before the first separator is replaced; the fields
                                // after it are kept as they were.
                                if (aoLines[iLineCount].IndexOf(cSeparator) > 0)
                                {
                                    aoLines[iLineCount] = (oNewName + aoLines[iLineCount].Substring(aoLines[iLineCount].IndexOf(cSeparator)));
                                }
                                else
                                    aoLines[iLineCount] = (oNewName);
                                break;
                            }
                            else
                            {
                                if (iNameNumber == 1)
                                    nameToCheck = (aoSplittedTagPath[0] + " - Copy");
                                else
                                    nameToCheck = (aoSplittedTagPath[0] + " - Copy (" + iNameNumber.ToString() + ")");
                                iNameNumber++;
                            }
                        }
                    }
                }

                // Second pass: for each line a navigator starts at the target group and walks down
                // the path, creating or entering one group per segment. The tree node follows the
                // same path.
                for (int iLineCount = 0; iLineCount < aoLines.Length; iLineCount++)
                {
                    aoSplittedTags = aoLines[iLineCount].Trim('\r', ' ').Split(cSeparator);
                    aoTagPath = aoSplittedTags[0].Trim().Split('.');
                    oTagConfigNavigator = oSelectedTagGroupNode.CreateNavigator();
                    oTreeNode = oAddToTreeNode;
                    // Add tag groups

                    if (!fIgnoreTagGroups)
                    {
                        for (int i = 0; i < aoTagPath.Length; i++)
                        {
                            oTagText = aoTagPath[i];
                            // Empty segments are skipped, whether they come from a blank path
                            // field (" " trims to "") or from a trailing dot.
                            if (oTagText != "")
                            {
                                // IsNameUnique leaves the navigator on the current group, so it
                                // can either append the new group here or step down to the
                                // existing child below.
                                if (IsNameUnique(oTagText, oTagConfigNavigator) == "")
                                {
                                    oTagGroup = m_oConfigXmlDoc.CreateElement(TAG_GROUP);
                                    oTagGroup.SetAttribute(TAG_NAME, oTagText);
                                    XmlNode oNode = ((IHasXmlNode)oTagConfigNavigator).GetNode();
                                    oNode = oNode.AppendChild(oTagGroup);
                                    oTagConfigNavigator = oNode.CreateNavigator();
                                }
                                else
                                {
                                    oTagConfigNavigator.MoveToFirstChild();
                                    while (oTagText != oTagConfigNavigator.GetAttribute(TAG_NAME, ""))
                                    {
                                        oTagConfigNavigator.MoveToNext();
                                    }
                                }
                                // Tree children are looked up by key. RefreshForm and this method
                                // add group nodes with key and text both equal to the group name,
                                // so the existing node is reused instead of duplicated.
                                if (oTreeNode.Nodes[oTagText] != null)
                                    oTreeNode = oTreeNode.Nodes[oTagText];
                                else
                                {
                                    oTreeNode = oTreeNode.Nodes.Add(oTagText, oTagText);
                                    oTreeNode.Tag = ((IHasXmlNode)oTagConfigNavigator).GetNode();
                                }
                            }
                        }
                    }

                    // Lines with only a path field, such as empty-group lines from
                    // AddDescendantTags or the blank last line of a file ending in a newline,
                    // create groups but no tag. A line with two to eight fields throws on the
                    // attribute indexing below. The catch shows the message, and lines handled
                    // before it stay added.
                    if (aoSplittedTags.Length > 1)
                    {
                        iTagNumber = 2;
                        oTagText = aoSplittedTags[1]; // Add 1,2,3,... unil a free name is found.
                        // Name clashes with a tag or group in the destination go "T", "T - Copy",
                        // "T - Copy (2)", "T - Copy (3)", because iTagNumber starts at 2 and only
                        // rises after the first " - Copy".
                        while (true)
                        {
                            // Add tag
                            if (IsNameUnique(oTagText, oTagConfigNavigator) == "")
                            {
                                // Field 2 is the data source and field 3 the address. The address
                                // is moved past those already used by that source in the group the
                                // tag is added to.
                                AddTag(((IHasXmlNode)oTagConfigNavigator).GetNode(),
                                    oTagText,
                                    aoSplittedTags[2], // Tag attributes
                                    GetNextFreeAddress(aoSplittedTags[3], aoSplittedTags[2], ((IHasXmlNode)oTagConfigNavigator).GetNode()),
                                    aoSplittedTags[4],
                                    aoSplittedTags[5],
                                    aoSplittedTags[6],
                                    aoSplittedTags[7],
                                    aoSplittedTags[8]);
                                break;
                            }
                            else
                            {
                                if (oTagText == aoSplittedTags[1]){
                                    oTagText = (aoSplittedTags[1] + " - Copy");
                                }
                                else{
                                    oTagText = (aoSplittedTags[1] + " - Copy (" + iTagNumber + ")");
                                    iTagNumber++;
                                }
                            }
                        }
                    }
                }
                // Groups created without a following tag are only written to the working file by
                // this save.
                m_oConfigXmlDoc.Save(m_oConfigXmlFileName);
            }
            catch (Exception oException)
            {
                MessageBox.Show(oException.Message);
            }
        }

        /// <summary>
        /// The button applies at once without asking, unlike the calls made when the selection
        /// changes or the window closes.
        /// </summary>
        private void ApplyDataSourceButton_Click(object sender, EventArgs e)
        {
            ApplyDataSourceSettings(false);
        }
        /// <summary>
        /// Open request from the recent-files list. If the file fails to open or is rejected, it is
        /// removed from that list and a message is shown.
        /// </summary>
        public void OpenMRUFile(string oFileName)
        {
            try
            {
                OpenConfigFile(oFileName);
            }
            catch
            {
                m_oMRUManager.Remove(oFileName);
                MessageBox.Show("Error opening " + oFileName + ". Not a correct Evvedex OPC Server XML file.", Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Commits the data source clone to the document, retargets tags that used the old name,
        /// saves, renames the tree node and asks the server to restart the source. The enabled
        /// state of the Apply button is the pending-edit flag, so callers can call this
        /// unconditionally. If the user declines, the edit is dropped when RefreshForm re-clones
        /// the node and disables Apply.
        /// </summary>
        private void ApplyDataSourceSettings(bool fAskToSave)
        {
            if (!m_oApplyDataSourceButton.Enabled)
                return;
            if (fAskToSave)
            {
                // Verifying data
                if (MessageBox.Show("Apply changes to \"" + this.m_oSourceNameTextBox.Text + "\" Data source?", Application.ProductName, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation) != DialogResult.Yes)
                    return;
            }

            // Update XML data
            if (m_oConfigXmlDoc != null)
            {
                // Cleared before the XML work, so the edit counts as applied from here on, and a
                // later call, such as the one from AfterSelect, returns at once.
                m_oApplyDataSourceButton.Enabled = false;
                // Change name of source node
                if (m_oDataSourceXMLNode.Attributes.GetNamedItem(TAG_NAME) != null)
                    m_oDataSourceXMLNode.Attributes.GetNamedItem(TAG_NAME).Value = m_oSourceNameTextBox.Text;
                else
                {
                    XmlAttribute oSourceNameAttribute;
                    oSourceNameAttribute = m_oConfigXmlDoc.CreateAttribute(TAG_NAME);
                    oSourceNameAttribute.Value = m_oSourceNameTextBox.Text;
                    m_oDataSourceXMLNode.Attributes.Append(oSourceNameAttribute);
                }
                // The previous name is also stored on the source as an OldName attribute, next to
                // the new Name.
                if (m_oDataSourceXMLNode.Attributes.GetNamedItem("OldName") != null)
                    m_oDataSourceXMLNode.Attributes.GetNamedItem("OldName").Value = m_oOldDataSourceName;
                else
                {
                    XmlAttribute oSourceOldNameAttribute;
                    oSourceOldNameAttribute = m_oConfigXmlDoc.CreateAttribute("OldName");
                    oSourceOldNameAttribute.Value = m_oOldDataSourceName;
                    m_oDataSourceXMLNode.Attributes.Append(oSourceOldNameAttribute);
                }

                // Update source name
                XPathNavigator oNavigator = m_oConfigXmlDoc.CreateNavigator();
                oNavigator.MoveToRoot();
                XmlNode oTagNode;
                // Every Tag in the whole document, in any group, that referred to the old name is
                // pointed at the new one. With the name unchanged, this rewrites the same value.
                while (oNavigator.MoveToFollowing(TAG, ""))
                {
                    oTagNode = ((IHasXmlNode)oNavigator).GetNode();
                    if (oTagNode.Attributes.GetNamedItem(TAG_DATA_SOURCE) != null)
                    {
                        if (oTagNode.Attributes.GetNamedItem(TAG_DATA_SOURCE).Value.ToString() == m_oOldDataSourceName)
                        {
                            oTagNode.Attributes.GetNamedItem(TAG_DATA_SOURCE).Value = m_oDataSourceXMLNode.Attributes.GetNamedItem(TAG_NAME).Value;
                        }
                    }
                }
                // Update data source node
                //apply settings for enabling datasource
                if (m_oDataSourceXMLNode.Attributes.GetNamedItem("Enabled") == null)
                {
                    XmlAttribute oSourceEnabledAttribute;
                    oSourceEnabledAttribute = m_oConfigXmlDoc.CreateAttribute("Enabled");
                    oSourceEnabledAttribute.Value = "0";
                    m_oDataSourceXMLNode.Attributes.Append(oSourceEnabledAttribute);
                }
                if (m_oDataSourceEnabledCheckBox.Checked)
                {
                    m_oDataSourceXMLNode.Attributes.GetNamedItem("Enabled").Value = "1";
                }
                else
                {
                    m_oDataSourceXMLNode.Attributes.GetNamedItem("Enabled").Value = "0";
                }

                if (m_oDataSourceXMLNode.Attributes.GetNamedItem("Description") != null)
                    m_oDataSourceXMLNode.Attributes.GetNamedItem("Description").Value = m_oDescriptionTextBox.Text;
                else
                {
                    XmlAttribute oSourceDescriptionAttribute;
                    oSourceDescriptionAttribute = m_oConfigXmlDoc.CreateAttribute("Description");
                    oSourceDescriptionAttribute.Value = m_oDescriptionTextBox.Text;
                    m_oDataSourceXMLNode.Attributes.Append(oSourceDescriptionAttribute);
                }
                string oAttributeName;
                // Each parameter row's Tag holds the attribute name set by
                // RefreshSourceParameterList, either the element name or a ChildItemName, and
                // SubItems[1] holds its value.
                foreach (ListViewItem oListItem in this.oSourceParameterList.Items)
                {
                    oAttributeName = oListItem.Tag.ToString();
                    if (m_oDataSourceXMLNode.Attributes.GetNamedItem(oAttributeName) != null)
                        m_oDataSourceXMLNode.Attributes.GetNamedItem(oAttributeName).Value = oListItem.SubItems[1].Text;
                    else
                    {
                        XmlAttribute oSourceParameterAttribute;
                        oSourceParameterAttribute = m_oConfigXmlDoc.CreateAttribute(oAttributeName);
                        oSourceParameterAttribute.Value = oListItem.SubItems[1].Text;
                        m_oDataSourceXMLNode.Attributes.Append(oSourceParameterAttribute);
                    }
                }
                // ReplaceChild puts the clone into the document in place of the original. The
                // original is then detached, so m_oSelectedXmlNode must point at the clone or
                // later deletes would miss.
                m_oSelectedXmlNode.ParentNode.ReplaceChild(m_oDataSourceXMLNode, m_oSelectedXmlNode);
                m_oSelectedXmlNode = m_oDataSourceXMLNode;
                m_oConfigXmlDoc.Save(this.m_oConfigXmlFileName);
                this.m_fConfigChanged = true;
                // Only the direct children of the configuration root, which are the data source
                // nodes, are renamed. The tag list is not touched here.
                foreach (TreeNode tagTreeSubNode in m_oConfigTree.Nodes[0].Nodes)
                {
                    if (tagTreeSubNode.Text == m_oOldDataSourceName)
                        tagTreeSubNode.Text = this.m_oSourceNameTextBox.Text;
                }
                // The tags and the tree now carry the new name, so it is the reference for the
                // next rename, whether or not the server is told below.
                m_oOldDataSourceName = this.m_oSourceNameTextBox.Text;
            }

            // Restart source in server
            try
            {
                // When the service is running but the client is not connected, the user may choose
                // to connect so the restart below can be sent. Failures while asking the service
                // are ignored.
                m_oEvvedexOPCService.Refresh();
                if (!m_oOpcClient.IsConnected() && m_oEvvedexOPCService.Status == ServiceControllerStatus.Running &&
                MessageBox.Show("The Evvedex OPC Server is running but the Configurator is not connected.\n"
                                 + "Do you want to connect to the server to be able to Apply the new settings?", "Evvedex OPC Server", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    m_oOpcClient.Connect();
            }
            catch (Exception)
            { }

            // Writing "1" to "RestartDataSource.<name>" asks the server to restart that source.
            if (m_oOpcClient.IsConnected())
                if (m_oOpcClient.WriteItem("RestartDataSource." + m_oSourceNameTextBox.Text, "1"))
                {
                    m_oOldDataSourceName = m_oSourceNameTextBox.Text;
                }
        }

        /// <summary>
        /// The tag-group context menu stays disabled for the whole label edit. AfterLabelEdit turns
        /// it back on whatever the outcome.
        /// </summary>
        private void ConfigTree_BeforeLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            m_oTagGroupContextMenuStrip.Enabled = false;
        }

        /// <summary>
        /// Committed edits are already in the working file, so reloading it drops only the
        /// uncommitted copy. The pending flag is cleared first, so the tree rebuild does not offer
        /// to apply what is being dropped.
        /// </summary>
        private void CancelDataSourceButton_Click(object sender, EventArgs e)
        {
            m_oApplyDataSourceButton.Enabled = false;
            // Load refills the same XmlDocument object, so XmlNodes held by tree nodes, list rows
            // and m_oSelectedXmlNode belong to the old content until RefreshForm(true, true)
            // rebuilds them.
            m_oConfigXmlDoc.Load(m_oConfigXmlFileName);
            RefreshForm(true, true);
        }

        /// <summary>
        /// Commits a tag group rename from the tree to the document. e.Label is null when the edit
        /// was cancelled, and a label equal to the old text is skipped; otherwise the group would
        /// clash with itself in the sibling check. A clash cancels the edit, and the message says
        /// whether it hit a tag or something else.
        /// </summary>
        private void ConfigTree_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {            
            XmlNode oSelectedConfigNode = null;
            if (m_oConfigTree.SelectedNode != null)
            {
                oSelectedConfigNode = (XmlNode)m_oConfigTree.SelectedNode.Tag;
            }
            
            m_oTagGroupContextMenuStrip.Enabled = true;
            if ((e.Label != null) && (e.Node.Text != e.Label) && (oSelectedConfigNode != null) &&
                (oSelectedConfigNode.Attributes.GetNamedItem(TAG_NAME) != null))
            {
                // The search runs over the parent's children, so a group name must differ from
                // every sibling group and tag. Names in other groups may repeat.
                string _oIsNameUnique = IsNameUnique(e.Label, oSelectedConfigNode.ParentNode.CreateNavigator());
                if (_oIsNameUnique == "")
                {
                    oSelectedConfigNode.Attributes.GetNamedItem(TAG_NAME).Value = e.Label;
                    m_oConfigXmlDoc.Save(m_oConfigXmlFileName);
                    this.m_fConfigChanged = true;
                    return;
                }
                else if (_oIsNameUnique == TAG)
                {
                    MessageBox.Show("The name is already used as a Tag", "Evvedex OPC Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.CancelEdit = true;
                    return;
                }
                else
                {
                    MessageBox.Show("The name is already used", "Evvedex OPC Server", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    e.CancelEdit = true;
                    return;
                }
            }
        }

        

        /// <summary>
        /// Offers to apply pending data source edits before RefreshForm runs. RefreshForm re-clones
        /// the newly selected source and disables Apply, so doing it the other way round would
        /// silently drop the edits. It then sets cut, copy, delete and paste for the selected kind
        /// of node.
        /// </summary>
        private void ConfigTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            ApplyDataSourceSettings(true);
            RefreshForm(false, true);

            if (m_oConfigTree.SelectedNode != null)
            {

                // The namespace root can be copied, cut or deleted only when it has groups or tags
                // of its own; the tag count comes from the list just rebuilt. Any node whose
                // parent is not the configuration root is a tag group. A data source can only be
                // deleted, and the configuration root allows none of these.
                if (((m_oConfigTree.SelectedNode.Text == SERVER_NAMESPACE) && ((m_oConfigTree.SelectedNode.Nodes.Count > 0) || (m_oTagList.Items.Count > 0))) ||
                    (m_oConfigTree.SelectedNode.Parent != null && m_oConfigTree.SelectedNode.Parent.Text != SERVER_CONFIGURATION))
                {
                    EnableCopyMenuItems(true);
                    EnableCutMenuItems(true);
                    EnableDeleteMenuItems(true);
                }
                else if (m_oConfigTree.SelectedNode.Parent != null && m_oConfigTree.SelectedNode.Parent.Text == SERVER_CONFIGURATION)
                {
                    EnableCopyMenuItems(false);
                    EnableCutMenuItems(false);
                    EnableDeleteMenuItems(true);
                }
                else
                {
                    EnableCopyMenuItems(false);
                    EnableCutMenuItems(false);
                    EnableDeleteMenuItems(false);
                }

                // Paste targets are the namespace root and tag groups, and only while the
                // clipboard holds text.
                if ((m_oConfigTree.SelectedNode.Text == SERVER_NAMESPACE) ||
                    (m_oConfigTree.SelectedNode.Parent != null) && (m_oConfigTree.SelectedNode.Parent.Text != SERVER_CONFIGURATION))
                {
                    // Paste
                    if (Clipboard.ContainsText())
                    {
                        EnablePasteMenuItems(true);
                    }
                    else
                    {
                        EnablePasteMenuItems(false);
                    }
                }
                else
                {
                    EnablePasteMenuItems(false);
                }
            }
            else
            {
                // Cut copy and paste
                EnableCopyMenuItems(false);
                EnableCutMenuItems(false);
                EnableDeleteMenuItems(false);
                EnablePasteMenuItems(false);
            }
        }

        /// <summary>
        /// Repeats the AfterSelect rules whenever the tree gains focus. TagList_Enter drives the
        /// same shared menu items from the tag selection, so they must be set again when focus
        /// comes back.
        /// </summary>
        private void ConfigTree_Enter(object sender, EventArgs e)
        {
            if (m_oConfigTree.SelectedNode != null)
            {
                // Copy
                if ((m_oConfigTree.SelectedNode.Text == SERVER_NAMESPACE) &&
                     ((m_oConfigTree.SelectedNode.Nodes.Count > 0) || (m_oTagList.Items.Count > 0)) ||
                    (m_oConfigTree.SelectedNode.Parent != null) && (m_oConfigTree.SelectedNode.Parent.Text != SERVER_CONFIGURATION))
                {
                    EnableCopyMenuItems(true);
                    EnableCutMenuItems(true);
                    EnableDeleteMenuItems(true);
                }
                else if (m_oConfigTree.SelectedNode.Parent != null && m_oConfigTree.SelectedNode.Parent.Text == SERVER_CONFIGURATION)
                {
                    EnableCopyMenuItems(false);
                    EnableCutMenuItems(false);
                    EnableDeleteMenuItems(true);
                }
                else
                {
                    EnableCopyMenuItems(false);
                    EnableCutMenuItems(false);
                    EnableDeleteMenuItems(false);
                }

                // Paste
                if ((m_oConfigTree.SelectedNode.Text == SERVER_NAMESPACE) ||
                    (m_oConfigTree.SelectedNode.Parent != null) && (m_oConfigTree.SelectedNode.Parent.Text != SERVER_CONFIGURATION))
                {
                    if (Clipboard.ContainsText())
                    {
                        EnablePasteMenuItems(true);
                    }
                    else
                    {
                        EnablePasteMenuItems(false);
                    }
                }
                else
                {
                    EnablePasteMenuItems(false);
                }
            }
            else
            {
                // Cut copy and paste
                EnableCopyMenuItems(false);
                EnableCutMenuItems(false);
                EnableDeleteMenuItems(false);
                EnablePasteMenuItems(false);
            }
        }

        

        /// <summary>
        /// A right click first selects the node under the pointer, which raises AfterSelect, so the
        /// context menu that follows acts on that node.
        /// </summary>
        private void ConfigTree_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                TreeNode oTreeNode = m_oConfigTree.GetNodeAt(e.Location);
                if (oTreeNode != null)
                    m_oConfigTree.SelectedNode = oTreeNode;
            }
        }

        /// <summary>
        /// Connects on request from the status bar's drop-down.
        /// </summary>
        private void ConnectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_oOpcClient.Connect();
        }

        /// <summary>
        /// Copy covers tags and tag groups only; data sources have no copy.
        /// </summary>
        private void CopyMenuItem_Click(object sender, EventArgs e)
        {
            if (m_oTagList.ContainsFocus == true)
                CopyTagMenuItem_Click(sender, e);
            else
            {
                if (m_oConfigTree.ContainsFocus == true)
                {
                    if (m_oConfigTree.ContextMenuStrip == m_oTagGroupContextMenuStrip)
                        CopyTagGroupMenuItem_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// Copies the selected tags as tab-separated lines joined by "\r\n". Each line opens with "
        /// \t", an empty group path, so pasted tags land directly in the target group. Missing
        /// attributes become empty fields, which keeps the nine positions AddTags expects.
        /// </summary>
        private void CopyTagMenuItem_Click(object sender, EventArgs e)
        {
            string oText = "";
            if (m_oTagList.SelectedItems.Count > 0)
            {
                XmlNode oNode;
                for (int index = 0; index < m_oTagList.SelectedItems.Count; index++)
                {
                    oNode = (XmlNode)m_oTagList.SelectedItems[index].Tag;
                    oText += " \t";
                    for (int iCount = 0; iCount < m_aoTagAttributes.Length; iCount++)
                    {
                        if (oNode.Attributes.GetNamedItem(m_aoTagAttributes[iCount], "") != null)
                            oText += oNode.Attributes.GetNamedItem(m_aoTagAttributes[iCount], "").Value;
                        if (iCount != m_aoTagAttributes.Length - 1)
                            oText += "\t";
                    }

                    if (index != (m_oTagList.SelectedItems.Count - 1))
                        oText += "\r\n";
                }
                DataObject oDataObject = new DataObject();
                oDataObject.SetText(oText);
                // Passing true keeps the text on the clipboard after the application exits.
                Clipboard.SetDataObject(oDataObject, true);
                EnablePasteMenuItems(true);
            }
        }
        /// <summary>
        /// Copies the selected group, with its subgroups and their tags, as lines from
        /// AddDescendantTags. The clipboard is left untouched when nothing was collected.
        /// </summary>
        private void CopyTagGroupMenuItem_Click(object sender, EventArgs e)
        {
            XmlNode oSelectedTagGroupNode = null;

            if (m_oConfigTree.SelectedNode != null)
            {
                oSelectedTagGroupNode = (XmlNode)m_oConfigTree.SelectedNode.Tag;
            }
            if (oSelectedTagGroupNode != null)
            {
                // Add all tags in tree
                string oText = "";
                XPathNavigator oNavigator;
                string oTagGroupPath = " ";
                oNavigator = oSelectedTagGroupNode.CreateNavigator();
                AddDescendantTags(oNavigator, oTagGroupPath, ref oText);

                if (oText != "")
                {
                    DataObject oDataObject = new DataObject();
                    oDataObject.SetText(oText);
                    Clipboard.SetDataObject(oDataObject, true);
                    EnablePasteMenuItems(true);
                }
            }
        }
        /// <summary>
        /// Cut covers tags and tag groups only, chosen by the pane that has focus.
        /// </summary>
        private void CutMenuItem_Click(object sender, EventArgs e)
        {
            if (m_oTagList.ContainsFocus == true)
                CutTagMenuItem_Click(sender, e);
            else
            {
                if (m_oConfigTree.ContainsFocus == true)
                {
                    if (m_oConfigTree.ContextMenuStrip == m_oTagGroupContextMenuStrip)
                        CutTagGroupMenuItem_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// Copy must run first so the clipboard holds the tags before they are removed. There is no
        /// confirmation here, unlike Delete.
        /// </summary>
        private void CutTagMenuItem_Click(object sender, EventArgs e)
        {
            CopyTagMenuItem_Click(sender, e);
            DeleteSelectedTags();
        }
        /// <summary>
        /// Copies the group to the clipboard, then removes it. For the namespace root every child
        /// is cleared instead. The change is saved and the tree rebuilt.
        /// </summary>
        private void CutTagGroupMenuItem_Click(object sender, EventArgs e)
        {
            XmlNode oSelectedTagGroupNode = null;

            if (m_oConfigTree.SelectedNode != null)
            {
                oSelectedTagGroupNode = (XmlNode)m_oConfigTree.SelectedNode.Tag;
            }
            if (oSelectedTagGroupNode != null)
            {
                CopyTagGroupMenuItem_Click(sender, e);

                if (m_oConfigTree.SelectedNode.Text != SERVER_NAMESPACE)
                {
                    oSelectedTagGroupNode.ParentNode.RemoveChild(oSelectedTagGroupNode);
                    m_oConfigTree.SelectedNode.Remove();

                }
                else
                {
                    // Delete all from Server Namespace
                    oSelectedTagGroupNode.RemoveAll();
                    EnableCopyMenuItems(false);
                    EnableCutMenuItems(false);
                    EnableDeleteMenuItems(false);
                    if (Clipboard.ContainsText())
                    {
                        EnablePasteMenuItems(true);
                    }
                    else
                    {
                        EnablePasteMenuItems(false);
                    }
                }
                m_oConfigXmlDoc.Save(m_oConfigXmlFileName);
                this.m_fConfigChanged = true;
                RefreshForm(true, true);
            }
        }

        /// <summary>
        /// Wired in InitializeComponent to the name, description and type TextChanged events and to
        /// the Enabled CheckedChanged event. Enabling Apply is how a pending edit is recorded.
        /// </summary>
        private void DataSourceSettingsChanged(object sender, EventArgs e)
        {
            if (this.m_fUpdatingForm == false)
                m_oApplyDataSourceButton.Enabled = true;
        }

        /// <summary>
        /// Deletes the selected data source's original node from SourceConfig after confirmation.
        /// Tags whose DataSource matched the name the source had when selected get an empty
        /// DataSource instead of being deleted. The restart request then uses the name still in the
        /// name box.
        /// </summary>
        private void DeleteDataSourceMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Do you really want to delete this Data source?", "Evvedex OPC Server", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
            {
                XPathNavigator oNavigator = m_oConfigXmlDoc.CreateNavigator();
                oNavigator.MoveToRoot();
                XPathNavigator oTagNavigator;
                oNavigator.MoveToFollowing("SourceConfig", "");
                XmlNode oConfigNode = ((IHasXmlNode)oNavigator).GetNode();
                oConfigNode.RemoveChild(m_oSelectedXmlNode);
                oTagNavigator = m_oConfigXmlDoc.CreateNavigator();
                oTagNavigator.MoveToRoot();
                XmlNode oTagNode;
                while (oTagNavigator.MoveToFollowing(TAG, ""))
                {
                    oTagNode = ((IHasXmlNode)oTagNavigator).GetNode();
                    if (oTagNode.Attributes.GetNamedItem(TAG_DATA_SOURCE) != null)
                    {
                        if (oTagNode.Attributes.GetNamedItem(TAG_DATA_SOURCE).Value.ToString() == m_oOldDataSourceName)
                        {
                            oTagNode.Attributes.GetNamedItem(TAG_DATA_SOURCE).Value = "";
                        }
                    }
                }
                m_oConfigXmlDoc.Save(m_oConfigXmlFileName);
                this.m_fConfigChanged = true;

                // Restart source in server
                try
                {
                    m_oEvvedexOPCService.Refresh();
                    if (!m_oOpcClient.IsConnected() && m_oEvvedexOPCService.Status == ServiceControllerStatus.Running &&
                    MessageBox.Show("The Evvedex OPC Server is running but the Configurator is not connected.\n"
                                     + "Do you want to connect to the server to be able to Apply the new settings?", "Evvedex OPC Server", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        m_oOpcClient.Connect();
                }
                catch (Exception)
                { }

                if (m_oOpcClient.IsConnected())
                    if (m_oOpcClient.WriteItem("RestartDataSource." + m_oSourceNameTextBox.Text, "1"))
                    {
                        m_oOldDataSourceName = m_oSourceNameTextBox.Text;
                    }
                RefreshForm(true, true);
            }
        }

        /// <summary>
        /// Delete acts on the focused pane: tags in the list, or in the tree a group or a data
        /// source depending on the attached context strip.
        /// </summary>
        private void DeleteMenuItem_Click(object sender, EventArgs e)
        {
            if (m_oTagList.ContainsFocus == true)
                DeleteTag_Click(sender, e);
            else
            {
                if (m_oConfigTree.ContainsFocus == true)
                {
                    if (m_oConfigTree.ContextMenuStrip == m_oTagGroupContextMenuStrip)
                        DeleteTagGroupMenuItem_Click(sender, e);
                    else
                        DeleteDataSourceMenuItem_Click(sender, e);
                }
            }
        }

        /// <summary>
        /// Assumes at least one selected row; DeleteTag_Click checks this before calling. After the
        /// rebuild the selection is restored by position. With five rows and rows 3 and 4 deleted,
        /// index 3 is past the three rows left, so row 2, the last, is selected.
        /// </summary>
        private void DeleteSelectedTags()
        {
            int iIndex = m_oTagList.SelectedItems[0].Index;
            foreach (ListViewItem oSelectedItem in m_oTagList.SelectedItems)
            {
                ((XmlNode)oSelectedItem.Tag).ParentNode.RemoveChild(((XmlNode)oSelectedItem.Tag));
            }
            m_oConfigXmlDoc.Save(m_oConfigXmlFileName);
            this.m_fConfigChanged = true;
            RefreshForm(false, true);
            if (m_oTagList.Items.Count > 0)
            {
                if (iIndex >= m_oTagList.Items.Count)
                {
                    m_oTagList.Items[m_oTagList.Items.Count - 1].Selected = true;
                    m_oTagList.Items[m_oTagList.Items.Count - 1].Focused = true;
                }
                else
                {
                    m_oTagList.Items[iIndex].Selected = true;
                    m_oTagList.Items[iIndex].Focused = true;
                }
            }
            else
            {
                EnableCopyMenuItems(false);
                EnableCutMenuItems(false);
                EnableDeleteMenuItems(false);
                if (Clipboard.ContainsText())
                {
                    EnablePasteMenuItems(true);
                }
                else
                {
                    EnablePasteMenuItems(false);

                }

            }
        }

        /// <summary>
        /// Asks once for the whole selection.
        /// </summary>
        private void DeleteTag_Click(object sender, EventArgs e)
        {
            if (m_oTagList.SelectedItems.Count > 0)
                if(MessageBox.Show("Do you really want to delete this tag(s)?", "Evvedex OPC Server", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    DeleteSelectedTags();
                }
        }

        /// <summary>
        /// A group other than the namespace root is removed from the document and the tree after
        /// confirmation, without a rebuild. The namespace root is cleared instead and the tree
        /// rebuilt.
        /// </summary>
        private void DeleteTagGroupMenuItem_Click(object sender, EventArgs e)
        {
            XmlNode oSelectedTagGroupNode = null;

            if (m_oConfigTree.SelectedNode != null)
            {
                oSelectedTagGroupNode = (XmlNode)m_oConfigTree.SelectedNode.Tag;
            }
            if (oSelectedTagGroupNode != null)
            {
                if (m_oConfigTree.SelectedNode.Text != SERVER_NAMESPACE)
                {
                    if (MessageBox.Show("Are you sure you want to delete the tag group '" + m_oConfigTree.SelectedNode.Text + "'?", 
                        "Confirm", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        oSelectedTagGroupNode.ParentNode.RemoveChild(oSelectedTagGroupNode);
                        m_oConfigTree.SelectedNode.Remove();
                        m_oConfigXmlDoc.Save(m_oConfigXmlFileName);
                        this.m_fConfigChanged = true;
                    }
                }
                else if (MessageBox.Show("Are you sure you want to clear the Server Namespace?", "Confirm",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                // Delete all from Server Namespace
                oSelectedTagGroupNode.RemoveAll();
                m_oConfigXmlDoc.Save(m_oConfigXmlFileName);
                RefreshForm(true, true);
                this.m_fConfigChanged = true;
                EnableCopyMenuItems(false);
                EnableCutMenuItems(false);
                EnableDeleteMenuItems(false);
                }
            }
        }

        private void DisconnectToolStripMenuItem_Click(object sender, EventArgs e)
        {
            m_oOpcClient.Disconnect();
        }

        /// <summary>
        /// Each of these four helpers sets one action across the tag-group context menu, the tag
        /// context menu, the Edit menu and the toolbar, so all places stay alike.
        /// </summary>
        private void EnableCopyMenuItems(bool fEnable)
        {
            m_oCopyTagGroupMenuItem.Enabled = fEnable;
            m_oCopyTagMenuItem.Enabled = fEnable;
            m_oCopyMenuItem.Enabled = fEnable;
            m_oCopyToolStripButton.Enabled = fEnable;
        }

        private void EnableCutMenuItems(bool fEnable)
        {
            m_oCutTagGroupMenuItem.Enabled = fEnable;
            m_oCutTagMenuItem.Enabled = fEnable;
            m_oCutMenuItem.Enabled = fEnable;
            m_oCutToolStripButton.Enabled = fEnable;
        }

        private void EnableDeleteMenuItems(bool fEnable)
        {
            m_oDeleteTagGroupMenuItem.Enabled = fEnable;
            m_oDeleteTagMenuItem.Enabled = fEnable;
            m_oDeleteMenuItem.Enabled = fEnable;
            m_oDeleteToolStripButton.Enabled = fEnable;
        }

        /// <summary>
        /// The paste state is also remembered for MainForm_Activated.
        /// </summary>
        private void EnablePasteMenuItems(bool fEnable)
        {
            m_fPasteEnabled = fEnable;
            m_oPasteTagGrouptMenuItem.Enabled = fEnable;
            m_oPasteTagMenuItem.Enabled = fEnable;
            m_oPasteMenuItem.Enabled = fEnable;
            m_oPasteToolStripButton.Enabled = fEnable;
        }

        /// <summary>
        /// Close raises FormClosing, which offers to apply and to save.
        /// </summary>
        private void ExitMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Writes the export lines from the last RefreshForm, one line per tag across the whole
        /// document, ';'-separated in the same nine-field layout Import_Click reads back.
        /// </summary>
        private void Export_Click(object sender, EventArgs e)
        {
            SaveFileDialog oDialog = new SaveFileDialog();
            oDialog.Filter = "Comma Separated Text files (*.csv)|*.csv|All files (*.*)|*.*";
            if (oDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    TextWriter oTextWriter = new StreamWriter(oDialog.FileName);
                    foreach (var oString in m_oTagExportStrings)
                    {
                        oTextWriter.Write(oString);
                        oTextWriter.Write(oTextWriter.NewLine);
                    }
                    oTextWriter.Close();
                }
                catch (Exception oException)
                {
                    MessageBox.Show(oException.Message);
                }
            }
        }

        /// <summary>
        /// Returns an attribute of the first DataSource element whose Name equals oDataSource. When
        /// none matches, MoveToFollowing leaves the navigator on the last DataSource it passed, so
        /// the name is checked again before reading, and "" is returned. A missing attribute also
        /// gives "".
        /// </summary>
        private string GetDataSourceAttribute(string oDataSource, string oAttribute)
        {
            XPathNavigator oNavigator = m_oConfigXmlDoc.CreateNavigator();
            oNavigator.MoveToRoot();
            while (oNavigator.MoveToFollowing(TAG_DATA_SOURCE, ""))
            {
                if (oNavigator.GetAttribute(TAG_NAME, "") == oDataSource)
                    break;
            }
            if (oNavigator.GetAttribute(TAG_NAME, "") == oDataSource)
            {
                return oNavigator.GetAttribute(oAttribute, "");
            }
            return "";
        }
        
        /// <summary>
        /// Joins the parts with dots, e.g. ["A", "B"] gives "A.B". An empty collection gives "".
        /// </summary>
        private string GetGroupPath(StringCollection oInPath)
        {
            string oRetValue = "";
            for (int _iCount = 0; _iCount < oInPath.Count; _iCount++)
            {
                if (_iCount < oInPath.Count - 1)
                {
                    oRetValue += oInPath[_iCount] + ".";
                }
                else
                {
                    oRetValue += oInPath[_iCount];
                }
            }
            return oRetValue;
        }

        /// <summary>
        /// Returns oBaseAddressString with its offset moved past every address already used in the
        /// same area by tags of oDataSource in oTagGroup. The area's size limit is the
        /// source's InIOLength for Q and OutIOLength for any other area. A missing or non-numeric
        /// length counts as 0.
        /// </summary>
        private string GetNextFreeAddress(string oBaseAddressString, string oDataSource, XmlNode oTagGroup)
        {
            int iMaxAdress;
            // -1 means no address is in use, so the base offset stays unless it runs past the
            // limit.
            int iLastAddressInUse = -1;
            ABSIOAddress oBaseABSIOAddress = new ABSIOAddress(oBaseAddressString);
            ABSIOAddress oIteratingAbsIoAddress = new ABSIOAddress("");

            // Get data source area size
            try
            {
                if (oBaseABSIOAddress.Area == ABSIOAddress.AREA_OUT)
                    iMaxAdress = Convert.ToInt32(GetDataSourceAttribute(oDataSource, ABS_DATASOURCE_TO_NETWORK_SIZE));
                else
                    iMaxAdress = Convert.ToInt32(GetDataSourceAttribute(oDataSource, ABS_DATASOURCE_FROM_NETWORK_SIZE));
            }
            catch
            {
                iMaxAdress = 0;
            }

            // Only direct Tag children of the group count; tags in subgroups and in other groups
            // are ignored.
            XPathNodeIterator oIter = oTagGroup.CreateNavigator().SelectChildren(TAG, "");
            // Iterate through tags, find tags with matching data source and higher path address
            foreach (XPathNavigator oTag in oIter)
            {
                if (oTag.GetAttribute(TAG_DATA_SOURCE, "") == oDataSource)
                {
                    // Last byte in use is Offset+Size-1. Tags at offset 0 size 4 and offset 4 size
                    // 2 give 5. A base at offset 2 size 2 ends at 3, which is not above 5, so it
                    // moves to offset 6.
                    oIteratingAbsIoAddress.Set(oTag.GetAttribute(TAG_PATH, ""));
                    if (oIteratingAbsIoAddress.Area == oBaseABSIOAddress.Area)
                        if ((oIteratingAbsIoAddress.Offset + oIteratingAbsIoAddress.Size - 1) > iLastAddressInUse)
                            iLastAddressInUse = oIteratingAbsIoAddress.Offset + oIteratingAbsIoAddress.Size - 1;
                }
            }

            // Calculate the next free address
            if ((oBaseABSIOAddress.Offset + oBaseABSIOAddress.Size - 1) <= iLastAddressInUse)
                oBaseABSIOAddress.Offset = iLastAddressInUse + 1;
            // When the moved range would end past the limit, the offset resets to 0. In the
            // example above, a limit of 7 gives 6+2=8, so offset 0. A limit of 0 from a missing
            // attribute resets any address of positive size.
            if ((oBaseABSIOAddress.Offset + oBaseABSIOAddress.Size) > iMaxAdress)
                oBaseABSIOAddress.Offset = 0;
            // The return address higher than all others and if the new Address plus the size of it is less then the Data source allowes.
            // If not, return the bit address 0 of the address.
            return oBaseABSIOAddress.ToString();
        }

        /// <summary>
        /// Opens the help file at the configuration topic.
        /// </summary>
        private void HelpMenuItem_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Help.ShowHelp(this, "Evvedex OPC Server.chm", "Configuration.htm");
        }

        /// <summary>
        /// Flips the hexadecimal flag and stores it for the current user as "true" or "false", the
        /// strings MainForm_Load compares against, creating the key if needed. Values already shown
        /// are not reformatted; the next UpdateTagValue call uses the new setting.
        /// </summary>
        private void HexadecimalDisplayMenuItem_Click(object sender, EventArgs e)
        {
            m_oHexadecimalDisplayMenuItem.Checked = !m_oHexadecimalDisplayMenuItem.Checked;

            RegistryKey regSubKey = Registry.CurrentUser.OpenSubKey("Software\\HMS\\Evvedex OPC Server", true);

            if (regSubKey == null)
            {
                regSubKey = Registry.CurrentUser.CreateSubKey("Software\\HMS\\Evvedex OPC Server");

            }

            if (m_oHexadecimalDisplayMenuItem.Checked)
            {
                regSubKey.SetValue("HexaDecimalDisplay", "true");
                
            }
            else
            {
                regSubKey.SetValue("HexaDecimalDisplay", "false");
            }
        }

        /// <summary>
        /// Imports a ';'-separated file into the namespace root with its group paths kept, then
        /// rebuilds the tag list. Any failure is shown as a message.
        /// </summary>
        private void Import_Click(object sender, EventArgs e)
        {
            OpenFileDialog oDialog = new OpenFileDialog();
            oDialog.Filter = "Comma Separated Text files (*.csv)|*.csv|All files (*.*)|*.*";
            if (oDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    StreamReader oStreamReader;
                    string oTags;
                    oStreamReader = new StreamReader(oDialog.FileName);
                    oTags = oStreamReader.ReadToEnd();
                    char cSeparator = ';';
                    AddTags(m_oConfigTree.Nodes[1], false, oTags, cSeparator);
                    oStreamReader.Close();
                    RefreshForm(false, true);

                }
                catch (Exception oException)
                {
                    MessageBox.Show(oException.Message);
                }
            }
        }

        /// <summary>
        /// Returns "" when no direct child of the navigator's node has a Name attribute equal to
        /// oName. Otherwise it returns that child's element name, such as "Tag" or "TagGroup", so
        /// callers can word their message. Either way the navigator ends back on the node it
        /// started on, which AddTags relies on when it steps down next.
        /// </summary>
        private string IsNameUnique(string oName, XPathNavigator oSearchLevelNavigator)
        {
            if (oSearchLevelNavigator.MoveToFirstChild())
            {
                do
                {
                    string name = oSearchLevelNavigator.Name;
                    string oNodeName = oSearchLevelNavigator.GetAttribute(TAG_NAME, "");
                    if (oNodeName == oName)
                    {
                        oSearchLevelNavigator.MoveToParent();
                        return name;
                    }
                } while (oSearchLevelNavigator.MoveToNext());
                oSearchLevelNavigator.MoveToParent();
            }
            return "";
        }

        /// <summary>
        /// Reads the advanced-sources flag from the options file and loads the matching type
        /// definition file into the type combo. A missing or unreadable flag means the basic file.
        /// It runs at load and again after the options dialog, so a changed flag swaps the list.
        /// </summary>
        private void LoadDataSourceTypeFile()
        {
            XmlDocument oHmsOptionsFile = new XmlDocument();
            string oEvvedexOptionsFile = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\HMS\\Evvedex OPC Server\\EvvedexOPCOptions.xml";
            try
            {
                oHmsOptionsFile.Load(oEvvedexOptionsFile);
                XPathNavigator optionNavigator = oHmsOptionsFile.CreateNavigator();
                optionNavigator.MoveToFollowing("AdvancedDataSources", "");
                m_fAdvancedDataSources = Boolean.Parse(optionNavigator.Value);
            }
            catch (Exception)
            {
                m_fAdvancedDataSources = false;
            }
            if (m_fAdvancedDataSources)
                m_oSourceTypeXmlFileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\HMS\\Evvedex OPC Server\\DataSourcesAdvanced.xml";
            else
                m_oSourceTypeXmlFileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\HMS\\Evvedex OPC Server\\DataSourcesBasic.xml";
            m_oSourceTypeXmlDoc = new XmlDocument();
            try
            {
                m_oSourceTypeXmlDoc.Load(m_oSourceTypeXmlFileName);

                XPathNavigator oDataSourceTypesNavigator = m_oSourceTypeXmlDoc.CreateNavigator();
                // The first move goes from the document root to the top element, the second to the
                // first type definition. Each sibling's Name attribute becomes a combo item.
                oDataSourceTypesNavigator.MoveToFirstChild();
                oDataSourceTypesNavigator.MoveToFirstChild();
                m_oSourceTypeComboBox.Items.Clear();
                do
                {
                    if (oDataSourceTypesNavigator.GetAttribute(TAG_NAME, "") != null)
                    {
                        m_oSourceTypeComboBox.Items.Add(oDataSourceTypesNavigator.GetAttribute(TAG_NAME, ""));
                    }
                } while (oDataSourceTypesNavigator.MoveToNext());
            }
            catch (Exception)
            {
                // Without a type definition file the window shows the message and closes.
                MessageBox.Show("No Data Source file found, re-install Evvedex OPC Server and try agin", "Evvedex OPC Server", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                this.Close();
            }
        }

        private void MainForm_Activated(object sender, EventArgs e)
        {
            // Reapplies the paste state last set through EnablePasteMenuItems whenever the window
            // is activated.
            EnablePasteMenuItems(m_fPasteEnabled);
        }

        /// <summary>
        /// Applies pending data source edits after asking, then offers to save a changed project.
        /// Yes saves, going through Save As for an untitled project. Cancel keeps the window open.
        /// No closes without touching the project file, though the working file already holds the
        /// edits. A Save As dialog cancelled from here does not stop the close.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            ApplyDataSourceSettings(true);
            if (this.m_fConfigChanged == true)
            {
                switch (MessageBox.Show("Do you want to save the changes to " + this.m_oOpenFileName + "?", Application.ProductName, System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Exclamation))
                {
                    case DialogResult.Yes:
                        {
                            if (m_oOpenFileName == MelmeVia.Properties.Resources.UntitledProjectName)
                                this.SaveAsMenuItem_Click(null, null);
                            else
                                this.SaveMenuItem_Click(null, null);
                            break;
                        }
                    case DialogResult.Cancel:
                        {
                            e.Cancel = true;
                            return;
                        }
                }
            }
        }

        /// <summary>
        /// Startup order matters: the MRU list, hex flag and type file are set up before any
        /// configuration is opened. The configuration is chosen in this order: the first
        /// command-line argument, else the most recent file, else the existing working file as
        /// untitled, else a new configuration. Failures fall back through the working file to a new
        /// one.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            m_fUpdateSourceParameterList = true;
            m_fPasteEnabled = false;
            // Only direct children of the form are set; nested controls follow through the ambient
            // font unless they set their own.
            foreach (Control oControl in this.Controls)
            {
                oControl.Font = SystemFonts.MessageBoxFont;
            }
            m_oMRUManager = new MRUManager();
            m_oMRUManager.Initialize(this, this.m_oRecentFilesMenuItem, @"Software\HMS\Evvedex OPC Server");
            m_oHexadecimalDisplayMenuItem.Checked = false;
            RegistryKey regSubKey = Registry.CurrentUser.OpenSubKey("Software\\HMS\\Evvedex OPC Server", true);

            if (regSubKey != null)
            {
                if (regSubKey.GetValue("HexaDecimalDisplay") != null)
                    if (regSubKey.GetValue("HexaDecimalDisplay").ToString() == "true")
                    {
                        m_oHexadecimalDisplayMenuItem.Checked = true;
                    }

            }

            LoadDataSourceTypeFile();

            this.m_oConfigXmlFileName = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + "\\HMS\\Evvedex OPC Server\\EvvedexOPC.xml";
            this.m_oConfigXmlDoc = new XmlDocument();
            // Count command line arguments
            string oFileName = "";
            try
            {
                // Index 0 is the program path, so index 1 is the first real argument. Main has
                // already handled the service arguments and returned, so here any argument is a
                // file path.
                if (Environment.GetCommandLineArgs().Length > 1)
                {
                    oFileName = Environment.GetCommandLineArgs()[1];
                    OpenConfigFile(oFileName);
                }
                else if (m_oMRUManager.GetRecentFile(0) != null)
                {
                    oFileName = m_oMRUManager.GetRecentFile(0);
                    OpenConfigFile(oFileName);
                }
                else if (File.Exists(this.m_oConfigXmlFileName))
                {
                    // Only the working file is loaded, so m_oOpenFileName stays null. The save
                    // paths treat null like untitled.
                    this.m_oConfigXmlDoc.Load(this.m_oConfigXmlFileName);

                    this.Text = Application.ProductName + " - " + MelmeVia.Properties.Resources.UntitledProjectName;
                }
                else
                    NewConfig();
            }
            catch
            {
                // When a named file failed, the working file is tried next, and only if that also
                // fails is a clean configuration created.
                if (oFileName != "")
                {
                    MessageBox.Show(oFileName + " could not be opened. Current server configuration is loaded.", Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    try
                    {
                        this.m_oConfigXmlDoc.Load(this.m_oConfigXmlFileName);
                        this.Text = Application.ProductName + " - " + MelmeVia.Properties.Resources.UntitledProjectName;
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Current server configuration file could not be opened. A clean configuration is created", Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        NewConfig();
                    }
                }
                else
                {
                    MessageBox.Show("Error opening configuration file. A clean configuration is created", Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    NewConfig();
                }
            }

            // Nothing is selected yet, so this rebuilds the tree and leaves both right-hand panes
            // hidden until a node is chosen.
            this.RefreshForm(true, true);

            // Both panes fill the same area; RefreshForm makes only one of them visible at a time.
            this.m_oTagList.Dock = DockStyle.Fill;
            this.m_oDataSourcePanel.Dock = DockStyle.Fill;
            this.oSourceParameterList.HideComboAfterSelChange = true;
        }

        /// <summary>
        /// The Checked state of the toolbar button and the menu item, kept equal here and in
        /// StatusUpdateTimer_Tick, is the monitoring flag. A start that fails leaves both unchecked
        /// with the red image. Stopping rebuilds the list, which clears the value and status cells
        /// and re-registers the items.
        /// </summary>
        private void MonitorMenuItem_Click(object sender, EventArgs e)
        {
            if (!m_oMonitorToolStripButton.Checked && !m_oMonitorMenuItem.Checked)
            {
                if (m_oMonitorModify.StartMonitorThread())
                {
                    this.m_oMonitorToolStripButton.Image = MelmeVia.Properties.Resources.nav_refresh_green;
                    this.m_oMonitorToolStripButton.Checked = true;
                    this.m_oMonitorMenuItem.Image = MelmeVia.Properties.Resources.nav_refresh_green;
                    this.m_oMonitorMenuItem.Checked = true;
                }
                else
                {
                    this.m_oMonitorToolStripButton.Image = MelmeVia.Properties.Resources.nav_refresh_red;
                    this.m_oMonitorToolStripButton.Checked = false;
                    this.m_oMonitorMenuItem.Image = MelmeVia.Properties.Resources.nav_refresh_red;
                    this.m_oMonitorMenuItem.Checked = false;
                }
            }
            else
            {
                m_oMonitorModify.StopMonitorThread();
                RefreshForm(false, true);
                this.m_oMonitorToolStripButton.Image = MelmeVia.Properties.Resources.nav_refresh_red;
                this.m_oMonitorToolStripButton.Checked = false;
                this.m_oMonitorMenuItem.Image = MelmeVia.Properties.Resources.nav_refresh_red;
                this.m_oMonitorMenuItem.Checked = false;
            }
        }

        /// <summary>
        /// Writes a minimal configuration holding the root element and an empty TagConfig to the
        /// working file, creating its folder if needed, then loads it and marks the project
        /// untitled. Data sources start absent; AddNewDataSourceMenuItem creates SourceConfig on
        /// demand.
        /// </summary>
        private void NewConfig()
        {
            try
            {
                if (!Directory.Exists(Path.GetDirectoryName(this.m_oConfigXmlFileName)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(this.m_oConfigXmlFileName));
                }
                XmlTextWriter oXmlWriter = new XmlTextWriter(this.m_oConfigXmlFileName, System.Text.Encoding.UTF8);
                oXmlWriter.Formatting = Formatting.Indented;
                oXmlWriter.WriteProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                oXmlWriter.WriteStartElement("EvvedexOPC");
                oXmlWriter.WriteElementString("TagConfig", "");
                // Close ends the still open root element before the file is loaded back.
                oXmlWriter.Close();
                this.m_oConfigXmlDoc.Load(this.m_oConfigXmlFileName);
                this.Text = Application.ProductName + " - " + MelmeVia.Properties.Resources.UntitledProjectName;
                this.m_oOpenFileName = MelmeVia.Properties.Resources.UntitledProjectName;
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Could not create new config file (EvvedexOPC.xml)", Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// After the usual apply and save prompts, replaces the working file with a blank
        /// configuration and restarts the service so it runs that configuration. The project then
        /// counts as unchanged and the configuration root is selected.
        /// </summary>
        private void NewMenuItem_Click(object sender, EventArgs e)
        {
            ApplyDataSourceSettings(true);
            if (this.m_fConfigChanged == true)
            {
                switch (MessageBox.Show("Do you want to save the changes to " + this.m_oOpenFileName + "?", Application.ProductName, System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Exclamation))
                {
                    case DialogResult.No:
                        {
                            break;
                        }
                    case DialogResult.Yes:
                        {
                            if (m_oOpenFileName == MelmeVia.Properties.Resources.UntitledProjectName)
                                this.SaveAsMenuItem_Click(null, null);
                            else
                                this.SaveMenuItem_Click(null, null);
                            break;
                        }
                    case DialogResult.Cancel: return;
                }
            }

            NewConfig();
            RestartServer();
            this.m_fConfigChanged = false;
            if (m_oConfigTree.Nodes.Count > 0)
                this.m_oConfigTree.SelectedNode = m_oConfigTree.Nodes[0];
            RefreshForm(true, true);

        }

        /// <summary>
        /// Throws when the file has no EvvedexOPC element, and load errors propagate too. Callers
        /// catch both and drop the file from the recent list. On success the file is copied into
        /// the working file and the service is restarted, so the server runs the opened project,
        /// which then counts as saved.
        /// </summary>
        private void OpenConfigFile(string oFileName)
        {
            // Loaded aside, so a rejected file leaves the current configuration in place.
            XmlDocument oConfigXmlDoc = new XmlDocument();
            oConfigXmlDoc.Load(oFileName);
            // Check if it is a valid project setting xml file
            XPathNavigator oNavigator = oConfigXmlDoc.CreateNavigator();
            oNavigator.MoveToRoot();
            // The file is rejected unless it has the EvvedexOPC root element.
            if (oNavigator.MoveToFollowing("EvvedexOPC", "") == false)
                throw new ArgumentException("Not a valid Evvedex OPC Server config file.");
            this.m_oConfigXmlDoc = oConfigXmlDoc;

            // When MoveToFollowing finds no TagConfig the navigator stays on the root element, so
            // the new TagConfig is appended there. The search covers everything after the root
            // start, so a TagConfig at any depth counts as present.
            if (oNavigator.MoveToFollowing("TagConfig", "") == false)
            {
                XmlElement oTagConfig = this.m_oConfigXmlDoc.CreateElement("TagConfig");
                XmlNode oNode = ((IHasXmlNode)oNavigator).GetNode();
                oNode.AppendChild(oTagConfig);
            }

            this.m_oOpenFileName = oFileName;
            // The opened project overwrites the working file before the restart below, so the
            // server picks it up.
            this.m_oConfigXmlDoc.Save(this.m_oConfigXmlFileName);
            this.m_fConfigChanged = false;

            this.m_oMRUManager.Add(this.m_oOpenFileName);
            AddToRecentDocs(this.m_oOpenFileName);


            RestartServer();

            // Selecting the configuration root raises AfterSelect, which already refreshes once
            // before the full rebuild below.
            if (m_oConfigTree.Nodes.Count > 0)
                this.m_oConfigTree.SelectedNode = m_oConfigTree.Nodes[0];

            RefreshForm(true, true);
            this.Text = Application.ProductName + " - " + this.m_oOpenFileName;
        }

        /// <summary>
        /// Same apply and save prompts as NewMenuItem_Click; the null test covers a session that
        /// started from the working file alone. A file that fails to open is dropped from the
        /// recent list.
        /// </summary>
        private void OpenMenuItem_Click(object sender, EventArgs e)
        {
            ApplyDataSourceSettings(true);
            if (this.m_fConfigChanged == true)
            {
                switch (MessageBox.Show("Do you want to save the changes to " + this.m_oOpenFileName + "?", Application.ProductName, System.Windows.Forms.MessageBoxButtons.YesNoCancel, System.Windows.Forms.MessageBoxIcon.Exclamation))
                {
                    case DialogResult.No:
                        {
                            break;
                        }
                    case DialogResult.Yes:
                        {
                            if (m_oOpenFileName == null || m_oOpenFileName == MelmeVia.Properties.Resources.UntitledProjectName)
                                this.SaveAsMenuItem_Click(null, null);
                            else
                                this.SaveMenuItem_Click(null, null);
                            break;
                        }
                    case DialogResult.Cancel: return;
                }
            }

            OpenFileDialog oOpenFileDialog = new OpenFileDialog();
            oOpenFileDialog.Filter = "Evvedex OPC Server config files (*.xml)|*.xml|All files (*.*)|*.*";
            oOpenFileDialog.FilterIndex = 1;
            if (oOpenFileDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    OpenConfigFile(oOpenFileDialog.FileName);
                }
                catch
                {
                    m_oMRUManager.Remove(oOpenFileDialog.FileName);
                    MessageBox.Show("Error opening " + oOpenFileDialog.FileName + ". Not a correct Evvedex OPC Server XML file.", Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }
        }

        /// <summary>
        /// Pending data source edits are applied first. After the dialog the type list is reloaded
        /// because the advanced flag may have changed, and the data source panel is refilled
        /// without rebuilding the tree or the tag list.
        /// </summary>
        private void OptionsMenuItem_Click(object sender, EventArgs e)
        {
            ApplyDataSourceSettings(true);
            OptionsForm oOptionsForm = new OptionsForm();
            oOptionsForm.ShowDialog();
            LoadDataSourceTypeFile();
            RefreshForm(false, false);
        }

        /// <summary>
        /// Pastes clipboard text as tab-separated tag lines into the selected tree node. When the
        /// tag list has focus, group paths are ignored and every tag lands directly in the selected
        /// group.
        /// </summary>
        private void PasteTagMenuItem_Click(object sender, EventArgs e)
        {
            string oTags = Clipboard.GetText();
            char cTabSeparator = '\t';
            AddTags(m_oConfigTree.SelectedNode, m_oTagList.Focused, oTags, cTabSeparator);
            RefreshForm(false, true);
        }

        /// <summary>
        /// Rebuilds the views from m_oConfigXmlDoc for the selected tree node. The flags choose
        /// whether the tree's children and the tag list are rebuilt. The export lines, the data
        /// source binding and the right-hand pane are redone every time. Tags are listed only when
        /// their group path equals the selected node's path below its root.
        /// </summary>
        private void RefreshForm(bool fRefreshConfigTree, bool fRefreshTagList)
        {
            bool fNodeFound;
            string oName, oPath;
            StringCollection oLastPath = new StringCollection();
            StringCollection oSelectedPath = new StringCollection();
            StringCollection oSourceNameCollection = new StringCollection();
            this.Cursor = Cursors.WaitCursor;
            try
            {
                this.m_fUpdatingForm = true;
                m_oTagExportStrings = new StringCollection();
                TreeNode oTreeNode;
                if (m_oConfigTree.SelectedNode != null)
                {
                    // The selected node's path is collected without the root; for the namespace
                    // root it is empty and matches root-level tags, whose group path is also
                    // empty.
                    oPath = m_oConfigTree.SelectedNode.Text;
                    oTreeNode = m_oConfigTree.SelectedNode;
                    while (oTreeNode.Parent != null)
                    {
                        oSelectedPath.Insert(0, oTreeNode.Text);
                        oTreeNode = oTreeNode.Parent;
                    }
                    oName = oTreeNode.Text;
                    m_oSelectedTagGroupPath = GetGroupPath(oSelectedPath);
                }
                else
                {
                    oPath = "";
                    m_oSelectedTagGroupPath = null;
                }
                if (m_oConfigXmlDoc != null)
                {
                    XPathNavigator oNavigator = this.m_oConfigXmlDoc.CreateNavigator();
                    oNavigator.MoveToRoot();
                    // The first move goes from the document root to the top element, the second to
                    // its first section, SourceConfig or TagConfig. The loop below walks the
                    // sections as siblings.
                    fNodeFound = oNavigator.MoveToFirstChild();

                    // Find first config node
                    fNodeFound = oNavigator.MoveToFirstChild();

                    if (fRefreshTagList)
                    {
                        this.m_oTagList.ClearAll();
                        // The OPC client's item list is cleared together with the rows, so item
                        // numbers given to AddItem below stay equal to row indices.
                        this.m_oOpcClient.RemoveAllItems();
                        m_oLastTag = null;
                        this.oWriteValueMenuItem.Enabled = false;
                    }
                    if (fRefreshConfigTree)
                    {
                        // Only the children are cleared; the two root nodes from
                        // InitializeComponent stay.
                        m_oConfigTree.Nodes[0].Nodes.Clear();
                        m_oConfigTree.Nodes[1].Nodes.Clear();
                    }

                    // Add all source names
                    oSourceNameCollection.Clear();

                    // Add all attributes
                    while (fNodeFound)
                    {
                        if (oNavigator.Name == "SourceConfig")
                        {
                            fNodeFound = oNavigator.MoveToFirstChild();
                            if (fNodeFound)
                            {
                                while (fNodeFound)
                                {
                                    if (oNavigator.Name == TAG_DATA_SOURCE)
                                    {
                                        oName = oNavigator.GetAttribute(TAG_NAME, "");
                                        // A data source is bound when its Name equals the selected
                                        // node's text. The panel then edits a deep clone,
                                        // committed only by ApplyDataSourceSettings.
                                        if (oPath == oName)
                                        {
                                            this.m_oSelectedXmlNode = ((IHasXmlNode)oNavigator).GetNode();
                                            this.m_oDataSourceXMLNode = this.m_oSelectedXmlNode.Clone();
                                        }
                                        if (fRefreshConfigTree)
                                            m_oConfigTree.Nodes[0].Nodes.Add(oName, oName);
                                        oSourceNameCollection.Add(oName);
                                    }
                                    fNodeFound = oNavigator.MoveToNext();
                                }
                                // Back on SourceConfig, so the MoveToNext at the end of the outer
                                // loop reaches the next section. With no children the navigator
                                // never moved and that step works the same.
                                fNodeFound = oNavigator.MoveToParent();
                            }
                        }
                        else if (oNavigator.Name == "TagConfig")
                        {
                            // Each pass points the namespace root's Tag at the current TagConfig
                            // element, which is what paste, import and copy on that node use.
                            oTreeNode = m_oConfigTree.Nodes[1];
                            oTreeNode.Tag = ((IHasXmlNode)oNavigator).GetNode();
                            // Find first tag node
                            fNodeFound = oNavigator.MoveToFirstChild();
                            // Depth-first walk with oLastPath as the stack of group names. For
                            // TagConfig holding T1, group A with T2, then T3, the paths seen are
                            // "" for T1, "A" for T2 and "" for T3 again after the climb below. The
                            // walk ends when the climb reaches TagConfig.
                            while (fNodeFound && oNavigator.Name != "TagConfig")
                            {
                                if (oNavigator.Name == TAG_GROUP)
                                {
                                    oLastPath.Add(oNavigator.GetAttribute(TAG_NAME, ""));

                                    if (fRefreshConfigTree)
                                    {
                                        // Group nodes get key and text equal to the group name;
                                        // AddTags looks them up by that key.
                                        oTreeNode = oTreeNode.Nodes.Add(oLastPath[oLastPath.Count - 1], oLastPath[oLastPath.Count - 1]);
                                        oTreeNode.Tag = ((IHasXmlNode)oNavigator).GetNode();
                                    }

                                    // Find tags
                                    fNodeFound = oNavigator.MoveToFirstChild();
                                    // An empty group is left at once: pop its name, step the tree
                                    // back up and go to its next sibling.
                                    if (!fNodeFound)
                                    {
                                        fNodeFound = oNavigator.MoveToNext();
                                        if (oLastPath.Count > 0)
                                            oLastPath.RemoveAt(oLastPath.Count - 1);
                                        if (fRefreshConfigTree)
                                            oTreeNode = oTreeNode.Parent;
                                    }
                                }
                                else if (oNavigator.Name == TAG)
                                {
                                    oName = oNavigator.GetAttribute(TAG_NAME, "");
                                    if (GetGroupPath(oLastPath) == GetGroupPath(oSelectedPath))
                                    {
                                        if (fRefreshTagList)
                                        {
                                            ListViewItem oNewListViewItem = new ListViewItem(oName, 0);
                                            oNewListViewItem.SubItems.Add(oNavigator.GetAttribute(TAG_DATA_SOURCE, ""));
                                            oNewListViewItem.SubItems.Add(oNavigator.GetAttribute(TAG_PATH, ""));

                                            // Data types
                                            oNewListViewItem.SubItems.Add(oNavigator.GetAttribute(TAG_DATA_TYPE, ""));

                                            // Access rights
                                            StringCollection oAccessRights = new StringCollection();
                                            // Tags addressed in the input area are shown read-only
                                            // and offered only R, whatever their AccessRights
                                            // attribute holds. The attribute itself is not changed
                                            // here.
                                            if ((oNewListViewItem.SubItems[TAG_PATH_COLUMNE_NO].Text.Length > 0) && (oNewListViewItem.SubItems[TAG_PATH_COLUMNE_NO].Text.ToUpper()[0] == ABSIOAddress.AREA_IN))
                                            {
                                                oNewListViewItem.SubItems.Add(READ_ONLY);
                                                oAccessRights.AddRange(aoAccessRightsReadOnly);
                                            }
                                            else
                                            {
                                                oNewListViewItem.SubItems.Add(oNavigator.GetAttribute(TAG_ACCESS_RIGHTS, ""));
                                                oAccessRights.AddRange(aoAccessRightsAll);
                                            }

                                            // Swap
                                            StringCollection oSwap = new StringCollection();
                                            oNewListViewItem.SubItems.Add(oNavigator.GetAttribute(TAG_SWAP, ""));
                                            oSwap.AddRange(aoSwapAll);

                                            // Scaling
                                            if (oNavigator.GetAttribute(TAG_EXPRESSION, "") != String.Empty)
                                                oNewListViewItem.SubItems.Add("On");
                                            else
                                                oNewListViewItem.SubItems.Add(SWAP_OFF);

                                            // OfflineAction
                                            oNewListViewItem.SubItems.Add(oNavigator.GetAttribute(TAG_OFFLINE_ACTION, ""));

                                            // Value
                                            oNewListViewItem.SubItems.Add("");

                                            // Status
                                            oNewListViewItem.SubItems.Add("");

                                            
                                            // Add tag
                                            oNewListViewItem.Tag = ((IHasXmlNode)oNavigator).GetNode();
                                            // Each row's Tag is its XmlNode, which copy, delete
                                            // and selection use to reach the tag.
                                            this.m_oTagList.Items.Add(oNewListViewItem);

                                            // Add button cell for ABS IO data source
                                            ABSIOButtonAction buttonAction = new ABSIOButtonAction(m_oConfigXmlDoc, ((IHasXmlNode)oNavigator).GetNode());
                                            this.m_oTagList.AddButtonCell(m_oTagList.Items.Count - 1, TAG_PATH_COLUMNE_NO, buttonAction);
                                            this.m_oTagList.AddComboBoxCell(m_oTagList.Items.Count - 1, TAG_ACCESS_RIGHTS_COLUMNE_NO, oAccessRights);
                                            this.m_oTagList.AddComboBoxCell(m_oTagList.Items.Count - 1, TAG_SWAP_COLUMNE_NO, oSwap);

                                            ScalingButtonAction scalingAction = new ScalingButtonAction(m_oConfigXmlDoc, m_oConfigXmlFileName, ((IHasXmlNode)oNavigator).GetNode());
                                            this.m_oTagList.AddButtonCell(m_oTagList.Items.Count - 1, TAG_EXPRESSION_COLUMNE_NO, scalingAction);

                                            // The OPC item name is the dotted group path, '.', and
                                            // the tag name. TagList_ItemChanged and
                                            // WriteValueMenuItem_Click build the same names.
                                            if (oLastPath.Count > 0)
                                                m_oOpcClient.AddItem(m_oTagList.Items.Count - 1, GetGroupPath(oLastPath) + '.' + oName);
                                            else
                                                m_oOpcClient.AddItem(m_oTagList.Items.Count - 1, oName);

                                            // Save last accessed tag xml node to be able to copy attributes to new nodes
                                            m_oLastTag = ((IHasXmlNode)oNavigator).GetNode();
                                        }
                                    }
                                    // Add tags to export list
                                    string tagPath;
                                    // Root-level tags export with path " ", which AddTags trims
                                    // back to empty on import.
                                    if (oLastPath.Count > 0)
                                        tagPath = GetGroupPath(oLastPath);
                                    else
                                        tagPath = " ";
                                    m_oTagExportStrings.Add(
                                        tagPath + ";" +
                                        oName + ";" +
                                        oNavigator.GetAttribute(TAG_DATA_SOURCE, "") + ";" +
                                        oNavigator.GetAttribute(TAG_PATH, "") + ";" +
                                        oNavigator.GetAttribute(TAG_DATA_TYPE, "") + ";" +
                                        oNavigator.GetAttribute(TAG_ACCESS_RIGHTS, "") + ";" +
                                        oNavigator.GetAttribute(TAG_SWAP, "") + ";" +
                                        oNavigator.GetAttribute(TAG_EXPRESSION, "") + ";" +
                                        oNavigator.GetAttribute(TAG_OFFLINE_ACTION, ""));
                                    fNodeFound = oNavigator.MoveToNext();
                                }
                                else
                                {
                                    fNodeFound = oNavigator.MoveToNext();
                                }
                                // After the last sibling the walk climbs one level at a time,
                                // popping the path and stepping the tree node up, until a parent
                                // has a next sibling or TagConfig is reached.
                                if (fNodeFound == false)
                                {
                                    do
                                    {
                                        fNodeFound = oNavigator.MoveToParent();
                                        if (oLastPath.Count > 0)
                                            oLastPath.RemoveAt(oLastPath.Count - 1);

                                        if (fRefreshConfigTree)
                                            oTreeNode = oTreeNode.Parent;

                                        if (fNodeFound && oNavigator.Name != "TagConfig")
                                        {
                                            fNodeFound = oNavigator.MoveToNext();
                                        }
                                    }
                                    while ((fNodeFound == false) && (oNavigator.Name != "TagConfig"));
                                }
                            }
                        }
                        fNodeFound = oNavigator.MoveToNext();
                    }
                }

                // A data source bound above gets the data source pane. The namespace root or any
                // group gets the tag list with its column editors. The configuration root falls to
                // the final branch and hides both panes.
                if ((this.m_oConfigTree.SelectedNode != null) &&
                    ((this.m_oConfigTree.SelectedNode.Parent != null) || (this.m_oConfigTree.SelectedNode.Text == SERVER_NAMESPACE)))
                {
                    if (this.m_oConfigTree.SelectedNode.Parent != null && this.m_oConfigTree.SelectedNode.Parent.Text == SERVER_CONFIGURATION &&
                        this.m_oSelectedXmlNode != null)
                    {
                        this.m_oDataSourcePanel.Visible = true;
                        this.m_oTagList.Visible = false;
                        this.m_oConfigTree.ContextMenuStrip = m_oServerConfigContextMenuStrip;
                        this.m_oConfigTree.LabelEdit = false;
                        // Filling the name box raises TextChanged, which m_fUpdatingForm keeps
                        // from enabling Apply. The stored name also becomes the reference for a
                        // later rename or delete.
                        this.m_oSourceNameTextBox.Text = this.m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_NAME).Value;
                        m_oOldDataSourceName = m_oSourceNameTextBox.Text;
                        //Enabled
                        if (this.m_oSelectedXmlNode.Attributes.GetNamedItem("Enabled") != null)
                        {
                            if (this.m_oSelectedXmlNode.Attributes.GetNamedItem("Enabled").Value == "1")
                            {
                                this.m_oDataSourceEnabledCheckBox.Checked = true;
                            }
                            else
                            {
                                this.m_oDataSourceEnabledCheckBox.Checked = false;
                            }
                        }
                        else
                        {
                            this.m_oDataSourceEnabledCheckBox.Checked = false;
                        }

                        this.m_oDescriptionTextBox.Text = this.m_oSelectedXmlNode.Attributes.GetNamedItem("Description").Value;

                        if (this.m_oSelectedXmlNode.Attributes.GetNamedItem("SourceTypeName") != null)
                        {
                            // Showing a stored type must not run the type handler, which would
                            // reset the clone's attributes.
                            this.m_fUpdateSourceParameterList = false;
                            this.m_oSourceTypeComboBox.Text = this.m_oSelectedXmlNode.Attributes.GetNamedItem("SourceTypeName").Value;
                            this.m_fUpdateSourceParameterList = true;
                        }
                        else
                        {
                            // A DropDownList combo can only show text that is one of its items, so
                            // a blank item is added for sources without a type.
                            // SourceTypeComboBox_DropDown removes it again.
                            if (!this.m_oSourceTypeComboBox.Items.Contains(""))
                                this.m_oSourceTypeComboBox.Items.Add("");
                            this.m_oSourceTypeComboBox.Text = "";
                        }

                        RefreshSourceParameterList();
                    }
                    else if ((this.m_oConfigTree.SelectedNode.Text == SERVER_NAMESPACE) ||
                            (this.m_oConfigTree.SelectedNode.Parent != null))
                    {
                        this.m_oDataSourcePanel.Visible = false;
                        this.m_oTagList.Visible = true;
                        this.m_oTagList.AddEditableCell(-1, TAG_NAME_COLUMNE_NO);
                        
                        // The data source combo offers the source names collected from
                        // SourceConfig earlier in this same call.
                        this.m_oTagList.AddComboBoxCell(-1, TAG_DATA_SOURCE_COLUMNE_NO, oSourceNameCollection);

                        StringCollection oDataType = new StringCollection();
                        oDataType.AddRange(this.aoDataTypeAll);
                        this.m_oTagList.AddComboBoxCell(-1, TAG_DATA_TYPE_COLUMNE_NO, oDataType);

                        StringCollection oOffileActions = new StringCollection();
                        oOffileActions.AddRange(this.aoOffileActionsAll);
                        this.m_oTagList.AddComboBoxCell(-1, TAG_OFFLINE_ACTION_COLUMNE_NO, oOffileActions);

                        this.m_oConfigTree.ContextMenuStrip = this.m_oTagGroupContextMenuStrip;
                        // Don't enable labeledit on top node
                        if (this.m_oConfigTree.SelectedNode.Text != SERVER_NAMESPACE)
                            m_oConfigTree.LabelEdit = true;
                        else
                            m_oConfigTree.LabelEdit = false;
                    }
                    else
                        this.m_oDataSourcePanel.Visible = false;
                    this.m_oDeleteDataSourceMenuItem.Enabled = true;
                }
                else
                {
                    this.m_oDataSourcePanel.Visible = false;
                    this.m_oTagList.Visible = false;
                    this.m_oConfigTree.LabelEdit = false;
                    this.m_oConfigTree.ContextMenuStrip = m_oServerConfigContextMenuStrip;
                    this.m_oDeleteDataSourceMenuItem.Enabled = false;
                    this.m_oDeleteMenuItem.Enabled = false;
                    this.m_oDeleteToolStripButton.Enabled = false;
                }


                // Any pending data source edit ends here, which is why callers that must keep one
                // call ApplyDataSourceSettings first.
                this.m_oApplyDataSourceButton.Enabled = false;
                this.m_fUpdatingForm = false;
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Rebuilds the parameter rows for the clone's type from the definition file. The type
        /// element must match the clone's SourceType by element name and SourceTypeName by Name
        /// attribute. Visible parameters become rows with a combo, button or text editor. Hidden
        /// ones are copied into the clone with the definition's text as value.
        /// </summary>
        private void RefreshSourceParameterList()
        {
            this.oSourceParameterList.ClearAll();
            XPathNavigator oNavigator = this.m_oSourceTypeXmlDoc.CreateNavigator();
            oNavigator.MoveToRoot();
            oNavigator.MoveToFollowing("DataSources", "");
            oNavigator.MoveToFirstChild();
            if (m_oDataSourceXMLNode.Attributes.GetNamedItem("SourceType") != null
                || m_oDataSourceXMLNode.Attributes.GetNamedItem("SourceTypeName") != null)
            {
                do
                {
                    if (oNavigator.Name == m_oDataSourceXMLNode.Attributes.GetNamedItem("SourceType").Value
                        && oNavigator.GetAttribute(TAG_NAME, "") == m_oDataSourceXMLNode.Attributes.GetNamedItem("SourceTypeName").Value)
                    {
                        // Go to parameter node
                        oNavigator.MoveToFirstChild();
                        string oChildItem;
                        int lInsertRow = 0;
                        while (true)
                        {
                            // Visible must read "TRUE", in any case, for a row to be shown.
                            if (oNavigator.GetAttribute("Visible", "").ToUpper() == "TRUE")
                            {
                                // A ParameterExp row offers its child options' Names. Its Tag is
                                // the ChildItemName attribute, the clone attribute that stores the
                                // choice.
                                if (oNavigator.Name == "ParameterExp")
                                {
                                    // Add the parameter name
                                    this.oSourceParameterList.Items.Add(oNavigator.GetAttribute(TAG_NAME, ""));
                                    this.oSourceParameterList.Items[lInsertRow].Tag = oNavigator.GetAttribute("ChildItemName", "");

                                    // Add values
                                    oNavigator.MoveToFirstChild();
                                    StringCollection oValueCollection = new StringCollection();
                                    do
                                    {
                                        oValueCollection.Add(oNavigator.GetAttribute(TAG_NAME, ""));
                                    }
                                    while (oNavigator.MoveToNext());
                                    oNavigator.MoveToParent();
                                    this.oSourceParameterList.AddComboBoxCell(lInsertRow, 1, oValueCollection);

                                    // Add information about selected value
                                    bool fChildItemFound = false;
                                    try
                                    {
                                        if (m_oDataSourceXMLNode.Attributes.GetNamedItem(oNavigator.GetAttribute("ChildItemName", "")) != null)
                                        {
                                            oChildItem = m_oDataSourceXMLNode.Attributes.GetNamedItem(oNavigator.GetAttribute("ChildItemName", "")).Value;
                                            this.oSourceParameterList.Items[lInsertRow].SubItems.Add(oChildItem);
                                            // Add childitem content
                                            oNavigator.MoveToFirstChild();
                                            do
                                            {
                                                if (oNavigator.GetAttribute(TAG_NAME, "") == oChildItem)
                                                {
                                                    // Go to valid values node
                                                    oNavigator.MoveToFirstChild();
                                                    lInsertRow++;
                                                    fChildItemFound = true;
                                                    break;
                                                }
                                            }
                                            while (oNavigator.MoveToNext());
                                        }
                                        else
                                        {
                                            this.oSourceParameterList.Items[lInsertRow].SubItems.Add("");
                                        }
                                    }
                                    catch { }
                                    // Continue with the parameters of the selected child item
                                    if (fChildItemFound)
                                        continue;
                                    lInsertRow++;
                                }
                                else
                                {
                                    // Add the parameter name
                                    this.oSourceParameterList.Items.Add(oNavigator.GetAttribute(TAG_NAME, ""));
                                    this.oSourceParameterList.Items[lInsertRow].Tag = oNavigator.Name;
                                    // Check if it shall be a combobox
                                    if (oNavigator.GetAttribute("ComboBox", "") != "")
                                    {
                                        int lPositionStart, lPositionEnd;
                                        string oComboString = oNavigator.GetAttribute("ComboBox", "");
                                        StringCollection oComboCollection = new StringCollection();
                                        lPositionStart = 0;
                                        lPositionEnd = oComboString.IndexOf(",");
                                        while (lPositionEnd != -1)
                                        {
                                            oComboCollection.Add(oComboString.Substring(lPositionStart, lPositionEnd - lPositionStart));
                                            lPositionStart = lPositionEnd + 1;
                                            lPositionEnd = oComboString.IndexOf(",", lPositionStart + 1);
                                        }
                                        oComboCollection.Add(oComboString.Substring(lPositionStart));
                                        this.oSourceParameterList.AddComboBoxCell(lInsertRow, 1, oComboCollection);
                                    }
                                        // If the parameter is TransportPathID, add a pathselect button
                                    else if (oNavigator.Name == "TransportPathID")
                                    {
                                        TPSelectionAction oTPButtonAction = new TPSelectionAction();
                                        this.oSourceParameterList.AddButtonCell(lInsertRow, 1, oTPButtonAction);
                                    }
                                    else
                                        // Parameter is editable
                                        this.oSourceParameterList.AddEditableCell(lInsertRow, 1);
                                    // Add the parameter value
                                    if (m_oDataSourceXMLNode.Attributes.GetNamedItem(oNavigator.Name) != null)
                                    {
                                        oChildItem = m_oDataSourceXMLNode.Attributes.GetNamedItem(oNavigator.Name).Value;
                                        this.oSourceParameterList.Items[lInsertRow].SubItems.Add(oChildItem);
                                    }
                                    else
                                    {
                                        // If no value exist use default
                                        // The element's text is the default used when the source
                                        // has no value yet.
                                        this.oSourceParameterList.Items[lInsertRow].SubItems.Add(oNavigator.Value);
                                    }
                                    lInsertRow++;
                                }
                            }
                            else
                            {
                                // Hidden parameters are set from the definition on every rebuild,
                                // so a value stored for them does not survive a refresh.
                                if (m_oDataSourceXMLNode.Attributes.GetNamedItem(oNavigator.Name) != null)
                                    m_oDataSourceXMLNode.Attributes.GetNamedItem(oNavigator.Name).Value = oNavigator.Value;
                                else
                                {
                                    XmlAttribute oParameterAttribute;
                                    oParameterAttribute = m_oConfigXmlDoc.CreateAttribute(oNavigator.Name);
                                    oParameterAttribute.Value = oNavigator.Value;
                                    m_oDataSourceXMLNode.Attributes.Append(oParameterAttribute);
                                }
                            }
                            if (!oNavigator.MoveToNext())
                                break;
                        }
                        oNavigator.MoveToParent();
                    }
                }
                while (oNavigator.MoveToNext());
            }
        }

        /// <summary>
        /// Restarts a running service so it reads the working file, disconnecting the client first
        /// and reconnecting afterwards if it had been connected. Each wait polls every 100 ms for
        /// at most 100 rounds, about 10 seconds. A service that is not running is left alone. Any
        /// failure shows a message.
        /// </summary>
        private void RestartServer()
        {
            bool fConnect = false;
            try
            {
                // Refresh info about service
                m_oEvvedexOPCService.Refresh();
                // Restart server for new settings to take enact
                if (m_oEvvedexOPCService.Status.Equals(ServiceControllerStatus.Running))
                {
                    // Set the wait cursor
                    this.Cursor = Cursors.WaitCursor;

                    if (m_oOpcClient.IsConnected())
                    {
                        fConnect = true; // Server was running and client connected, so we need to reconnect later
                        m_oOpcClient.Disconnect();
                    }

                    // Stop the Evvedex OPC Server
                    m_oEvvedexOPCService.Stop();

                    // Refresh info about service
                    int iCount = 0;
                    while ((m_oEvvedexOPCService.Status != ServiceControllerStatus.Stopped) && iCount < 100)
                    {
                        iCount++;
                        System.Threading.Thread.Sleep(100);
                        m_oEvvedexOPCService.Refresh();
                    }

                    m_oEvvedexOPCService.Start();
                    // Refresh info about service
                    iCount = 0;
                    while ((m_oEvvedexOPCService.Status != ServiceControllerStatus.Running) && iCount < 100)
                    {
                        iCount++;
                        System.Threading.Thread.Sleep(100);
                        m_oEvvedexOPCService.Refresh();
                    }

                    if (fConnect)
                        m_oOpcClient.Connect(); // Reconnect if server was connected

                    // Restore wait cursor
                    this.Cursor = Cursors.Arrow;
                }
            }
            catch (Exception)
            {
                MessageBox.Show(MelmeVia.Properties.Resources.MessageString_FaildToAccessService, Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// The dialog opens on the current project's name and folder. The whole document is written
        /// to the chosen file, which becomes the project and joins the recent lists.
        /// </summary>
        private void SaveAsMenuItem_Click(object sender, EventArgs e)
        {
            SaveFileDialog oSaveFileDialog = new SaveFileDialog();
            oSaveFileDialog.Filter = "Evvedex OPC Server config files (*.xml)|*.xml|All files (*.*)|*.*";
            oSaveFileDialog.FilterIndex = 1;
            oSaveFileDialog.FileName = Path.GetFileName(m_oOpenFileName);
            oSaveFileDialog.InitialDirectory = Path.GetDirectoryName(m_oOpenFileName);
            if (oSaveFileDialog.ShowDialog() == DialogResult.OK)
            {
                this.m_oOpenFileName = oSaveFileDialog.FileName;
                this.m_oConfigXmlDoc.Save(this.m_oOpenFileName);

                this.m_fConfigChanged = false;

                this.m_oMRUManager.Add(this.m_oOpenFileName);
                AddToRecentDocs(this.m_oOpenFileName);

                this.Text = Application.ProductName + " - " + this.m_oOpenFileName;

            }
        }

        /// <summary>
        /// An untitled project, or one started from the working file alone, goes through Save As
        /// instead.
        /// </summary>
        private void SaveMenuItem_Click(object sender, EventArgs e)
        {
            if (this.m_oOpenFileName != null && this.m_oOpenFileName != MelmeVia.Properties.Resources.UntitledProjectName)
            {
                this.m_oConfigXmlDoc.Save(this.m_oOpenFileName);
                this.m_fConfigChanged = false;
            }
            else
                this.SaveAsMenuItem_Click(sender, e);
        }

        /// <summary>
        /// Shows the connection state text on the status bar's connect button.
        /// StatusUpdateTimer_Tick calls it every second.
        /// </summary>
        public void SetServerStatusLabel(string oNewStatusText)
        {
            m_oConnectToolStripSplitButton.Text = oNewStatusText;
        }

        /// <summary>
        /// Writes the edited value into the clone attribute named by the row's Tag, creating the
        /// attribute if missing. The list is rebuilt because choosing a ParameterExp option changes
        /// which rows follow. The edit stays pending until Apply.
        /// </summary>
        private void SourceParameterList_ItemChanged(object sender, CustomListView.ItemChangedArgs ca)
        {
            string oValueName = this.oSourceParameterList.Items[ca.ChangedRow()].Tag.ToString();

            if (m_oDataSourceXMLNode.Attributes.GetNamedItem(oValueName) != null)
                m_oDataSourceXMLNode.Attributes.GetNamedItem(oValueName).Value = ca.Text;
            else
            {
                XmlAttribute oParameterAttribute;
                oParameterAttribute = m_oConfigXmlDoc.CreateAttribute(oValueName);
                oParameterAttribute.Value = ca.Text;
                m_oDataSourceXMLNode.Attributes.Append(oParameterAttribute);
            }
            RefreshSourceParameterList();
            m_oApplyDataSourceButton.Enabled = true;
        }

        /// <summary>
        /// Only the last item is checked because RefreshForm appends the blank placeholder at the
        /// end.
        /// </summary>
        private void SourceTypeComboBox_DropDown(object sender, EventArgs e)
        {
            // If "" is an item, remove it
            if (this.m_oSourceTypeComboBox.Items[this.m_oSourceTypeComboBox.Items.Count-1].ToString() == "")
                this.m_oSourceTypeComboBox.Items.RemoveAt(this.m_oSourceTypeComboBox.Items.Count-1);
        }

        /// <summary>
        /// Runs once a second, starting at form creation. It shows the connection state, stops
        /// monitoring when the connection is lost, and tails the log file into the log list while
        /// that panel is visible.
        /// </summary>
        private void StatusUpdateTimer_Tick(object sender, EventArgs e)
        {
            string oStatusString = m_oOpcClient.GetConnectionState();
            SetServerStatusLabel(oStatusString);
            if (m_oMonitorToolStripButton.Checked || m_oMonitorMenuItem.Checked)
            {
                if (!m_oOpcClient.IsConnected())
                {
                    this.m_oMonitorModify.StopMonitorThread();
                    this.m_oMonitorToolStripButton.Checked = false;
                    this.m_oMonitorToolStripButton.Image = MelmeVia.Properties.Resources.nav_refresh_red;
                    this.m_oMonitorMenuItem.Checked = false;
                    this.m_oMonitorMenuItem.Image = MelmeVia.Properties.Resources.nav_refresh_red;
                    this.RefreshForm(false, true);
                }
            }
            if (m_oLogPanel.Visible)
            {
                try
                {
                    // The file is reopened on each tick with ReadWrite sharing so a writer can
                    // keep it open. As many lines as the list already holds are skipped, and only
                    // new ones are added. Errors are ignored until the next tick.
                    FileStream oLogStream = System.IO.File.Open("C:\\Users\\operator\\Desktop\\OPCLog\\OPCLog_currentA.log", FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                    StreamReader oLogStreamReader = new StreamReader(oLogStream);
                    for (int i = 0; i < this.m_oLogList.Items.Count; i++)
                    {
                        oLogStreamReader.ReadLine();
                    }
                    while (!oLogStreamReader.EndOfStream)
                    {
                        this.m_oLogList.Items.Add(oLogStreamReader.ReadLine());
                    }
                    this.m_oLogList.TopIndex = this.m_oLogList.Items.Count - 1;
                }
                catch
                {
                }
            }   
        }

        /// <summary>
        /// Cut, copy and delete follow the tag selection, and paste follows the clipboard. The
        /// tree's Enter handler sets the same items again when focus returns there.
        /// </summary>
        private void TagList_Enter(object sender, EventArgs e)
        {
            if (m_oTagList.SelectedItems.Count > 0)
            {
                EnableCopyMenuItems(true);
                EnableCutMenuItems(true);
                EnableDeleteMenuItems(true);
            }
            else
            {
                oWriteValueMenuItem.Enabled = false;
                EnableCopyMenuItems(false);
                EnableCutMenuItems(false);
                EnableDeleteMenuItems(false);
            }

            // Cut & Paste
            if (Clipboard.ContainsText() == true)
            {
                EnablePasteMenuItems(true);
            }
            else
            {
                EnablePasteMenuItems(false);
            }
        }

        /// <summary>
        /// Applies one cell edit to the selected tag's XML node. The OPC item is removed under the
        /// old name first and added again afterwards with the row index, since a rename changes the
        /// item name. The change is saved to the working file and marks the project changed.
        /// </summary>
        private void TagList_ItemChanged(object sender, CustomListView.ItemChangedArgs ca)
        {
            if (m_fInTagItemChangedMethod)
                return;
            m_fInTagItemChangedMethod = true;
            try
            {
                if (m_oSelectedTagGroupPath != null && m_oSelectedTagGroupPath != "")
                    m_oOpcClient.RemoveItem(
                        m_oSelectedTagGroupPath + '.' + m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_NAME).Value);
                else
                    m_oOpcClient.RemoveItem(
                        m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_NAME).Value);
                if ((ca.ChangedColumn() == TAG_NAME_COLUMNE_NO) &&
                    (ca.Text != null) &&
                    m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_NAME) != null &&
                    (m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_NAME).Value != ca.Text))
                {
                    // Siblings only, as in the tree's label edit. A clash cancels the edit, and
                    // the message names a group clash.
                    string _oIsNameUnique = IsNameUnique(ca.Text, m_oSelectedXmlNode.ParentNode.CreateNavigator());
                    if (_oIsNameUnique == "")
                    {
                        m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_NAME).Value = ca.Text;
                    }
                    else if (_oIsNameUnique == TAG_GROUP)
                    {
                        ca.CancelEdit = true;
                        MessageBox.Show("The name is already used as a Tag Group", Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    }
                    else
                    {
                        ca.CancelEdit = true;
                        MessageBox.Show("The name is already used", Application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    }
                }
                if ((ca.ChangedColumn() == TAG_DATA_SOURCE_COLUMNE_NO) &&
                    (m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_DATA_SOURCE) != null))
                {
                    m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_DATA_SOURCE).Value = ca.Text;
                }
                if ((ca.ChangedColumn() == TAG_PATH_COLUMNE_NO) &&
                    (m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_PATH) != null))
                {
                    // A valid address also resets the access rights. Input-area addresses become R
                    // with only R offered; any other address becomes RW with the full list, even
                    // if the tag was W before. An invalid address cancels the edit.
                    if (ABSDataAddressValid(ca.Text))
                    {
                        m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_PATH).Value = ca.Text;
                        if ((ca.Text.Length > 0) && (ca.Text.ToUpper()[0] == ABSIOAddress.AREA_IN))
                        {
                            m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_ACCESS_RIGHTS).Value = READ_ONLY;
                            this.m_oTagList.AddComboBoxCell(
                                m_oTagList.SelectedIndices[0],
                                TAG_ACCESS_RIGHTS_COLUMNE_NO,
                                aoAccessRightsReadOnly);
                            this.m_oTagList.SelectedItems[0].SubItems[TAG_ACCESS_RIGHTS_COLUMNE_NO].Text = READ_ONLY;
                        }
                        else
                        {
                            m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_ACCESS_RIGHTS).Value = READ_WRITE;
                            this.m_oTagList.AddComboBoxCell(
                                m_oTagList.SelectedIndices[0],
                                TAG_ACCESS_RIGHTS_COLUMNE_NO,
                                aoAccessRightsAll);
                            this.m_oTagList.SelectedItems[0].SubItems[TAG_ACCESS_RIGHTS_COLUMNE_NO].Text = READ_WRITE;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Invalid Address", Application.ProductName,
                            MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        ca.CancelEdit = true;
                    }
                }
                if ((ca.ChangedColumn() == TAG_DATA_TYPE_COLUMNE_NO) &&
                    (m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_DATA_TYPE) != null))
                {
                    m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_DATA_TYPE).Value = ca.Text;
                }
                if ((ca.ChangedColumn() == TAG_ACCESS_RIGHTS_COLUMNE_NO) &&
                    (m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_ACCESS_RIGHTS) != null))
                { 
                    m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_ACCESS_RIGHTS).Value = ca.Text;
                }
                // Swap is the one column whose attribute is created when missing; the other
                // columns only update an attribute that exists.
                if ((ca.ChangedColumn() == TAG_SWAP_COLUMNE_NO))
                {
                    if (m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_SWAP) != null)
                        m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_SWAP).Value = ca.Text;
                    else 
                    {
                        XmlAttribute oParameterAttribute;
                        oParameterAttribute = m_oConfigXmlDoc.CreateAttribute(TAG_SWAP);
                        oParameterAttribute.Value = ca.Text;
                        m_oSelectedXmlNode.Attributes.Append(oParameterAttribute);
                    }
                }
                if ((ca.ChangedColumn() == TAG_OFFLINE_ACTION_COLUMNE_NO) &&
                    (m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_OFFLINE_ACTION) != null))
                {
                    m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_OFFLINE_ACTION).Value = ca.Text;
                }
                if ((ca.Text == READ_WRITE) || (ca.Text == WRITE_ONLY))
                {
                    // Item 0 of the tag context menu is Write value.
                    m_oTagConfigContextMenuStrip.Items[0].Enabled = true;
                }
                else
                {
                    m_oTagConfigContextMenuStrip.Items[0].Enabled = false;
                }
                m_oConfigXmlDoc.Save(m_oConfigXmlFileName);
                if (m_oSelectedTagGroupPath != null && m_oSelectedTagGroupPath != "")
                    m_oOpcClient.AddItem(ca.ChangedRow(),
                        m_oSelectedTagGroupPath + '.' + m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_NAME).Value);
                else
                    m_oOpcClient.AddItem(ca.ChangedRow(),
                        m_oSelectedXmlNode.Attributes.GetNamedItem(TAG_NAME).Value);
                this.m_fConfigChanged = true;
            }
            finally
            {
                this.m_fInTagItemChangedMethod = false;
                // The guard is cleared first, so the refresh that re-registers the column editors
                // runs outside it. The tag list itself is not rebuilt here.
                RefreshForm(false, false);
            }
        }

        /// <summary>
        /// The first selected row's tag becomes m_oSelectedXmlNode for TagList_ItemChanged. Write
        /// value follows the displayed access rights, so input-area rows shown as R never offer it.
        /// </summary>
        private void TagList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_oTagList.SelectedItems.Count < 1)
            {
                this.m_oSelectedXmlNode = null;
                this.oWriteValueMenuItem.Enabled = false;
                EnableCopyMenuItems(false);
                EnableCutMenuItems(false);
                EnableDeleteMenuItems(false);
            }
            else
            {
                this.m_oSelectedXmlNode = (XmlNode)m_oTagList.SelectedItems[0].Tag;
                if ((m_oTagList.SelectedItems[0].SubItems[TAG_ACCESS_RIGHTS_COLUMNE_NO].Text == READ_WRITE) ||
                    (m_oTagList.SelectedItems[0].SubItems[TAG_ACCESS_RIGHTS_COLUMNE_NO].Text == WRITE_ONLY))
                {
                    this.oWriteValueMenuItem.Enabled = true;
                }
                else
                {
                    this.oWriteValueMenuItem.Enabled = false;
                }
                this.m_oTagConfigContextMenuStrip.Enabled = true;
                EnableCopyMenuItems(true);
                EnableCutMenuItems(true);
                EnableDeleteMenuItems(true);
            }
        }

        /// <summary>
        /// Switching type clears every attribute on the clone, including Name, Description and
        /// Enabled, and sets SourceType to the type's element name and SourceTypeName to its Name.
        /// ApplyDataSourceSettings writes Name, Description and Enabled back from the panel. The
        /// parameter rows are then rebuilt for the new type.
        /// </summary>
        private void TypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!this.m_fUpdateSourceParameterList)
                return;
            XPathNavigator oNavigator = this.m_oSourceTypeXmlDoc.CreateNavigator();
            oNavigator.MoveToFirstChild();
            oNavigator.MoveToFirstChild();
            do
            {
                if (oNavigator.GetAttribute(TAG_NAME, "") == this.m_oSourceTypeComboBox.Text)
                {
                    this.m_oDataSourceXMLNode.Attributes.RemoveAll();
                    XmlAttribute oDataSourceAttribute;
                    oDataSourceAttribute = this.m_oConfigXmlDoc.CreateAttribute("SourceType");
                    oDataSourceAttribute.Value = oNavigator.Name;
                    this.m_oDataSourceXMLNode.Attributes.Append(oDataSourceAttribute);
                    oNavigator.MoveToFirstChild();
                    oDataSourceAttribute = this.m_oConfigXmlDoc.CreateAttribute("SourceTypeName");
                    oDataSourceAttribute.Value = this.m_oSourceTypeComboBox.Text;
                    this.m_oDataSourceXMLNode.Attributes.Append(oDataSourceAttribute);
                }
            }
            while (oNavigator.MoveToNext());
            RefreshSourceParameterList();
            // A new type is a pending edit. The combo's TextChanged says so on Windows, but Mono's
            // ComboBox raises no TextChanged for a choice from the list.
            m_oApplyDataSourceButton.Enabled = true;
        }

        /// <summary>
        /// Writes a value to the selected tag through the OPC client. Text starting with "0x" is
        /// read as an unsigned hexadecimal number and sent as decimal text, so "0x1F" is sent as
        /// "31"; other text is sent as typed. With no tree selection the path is null and nothing
        /// is written. Errors are shown in a message box.
        /// </summary>
        private void WriteValueMenuItem_Click(object sender, EventArgs e)
        {
            string oValueString;
            WriteValueForm oWriteValueForm = new WriteValueForm();
            oWriteValueForm.ShowDialog();
            if (oWriteValueForm.DialogResult == DialogResult.OK)
            {
                try
                {
                    oWriteValueForm.Text.Trim();

                    //Hexadecimal TextToValue
                    if (oWriteValueForm.oValueEdit.Text.ToLower().StartsWith("0x"))
                    {
                        oValueString = Convert.ToUInt64(oWriteValueForm.oValueEdit.Text.Substring(2), 16).ToString();
                    }
                    else
                    {
                        oValueString = oWriteValueForm.oValueEdit.Text;
                    }
                    //end hexadecimal

                    if (m_oSelectedTagGroupPath != null)
                    {
                        // Root-level tags are addressed by name alone; others by group path, '.',
                        // and name.
                        if (m_oSelectedTagGroupPath == "")
                            m_oOpcClient.WriteItem(m_oTagList.SelectedItems[0].Text,oValueString);
                        else
                            m_oOpcClient.WriteItem(m_oSelectedTagGroupPath + '.' + m_oTagList.SelectedItems[0].Text,oValueString);
                    }
                }
                catch (Exception oException)
                {
                    MessageBox.Show(oException.Message, "Error writing value", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                }
            }
            oWriteValueForm.Dispose();
        }

        /// <summary>
        /// Stores this window's handle in the shared memory, under the mutex, so a second instance
        /// started later can find and show this window. It runs again if the handle is recreated,
        /// which keeps the stored handle current. Failure exits the application.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            IntPtr hWnd = this.Handle;
            try
            {
                m_oEvvedexOPCConfigMutex.WaitOne();
                m_oSharedMemory.WriteHandle(hWnd);
                m_oEvvedexOPCConfigMutex.ReleaseMutex();           
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message + "\n\n" + exc.StackTrace + "\n\nApplication Exiting...", "Exception thrown");
                Application.Exit();
            }

        }

        /// <summary>
        /// Returns early for a user without administrator rights and for the service arguments.
        /// Otherwise it enforces one instance per session, initializes the OPC client and runs the
        /// form. Monitoring is stopped and the client terminated once the form has closed.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // Check admin access.
            WindowsIdentity id = WindowsIdentity.GetCurrent();
            WindowsPrincipal p = new WindowsPrincipal(id);
            if (!p.IsInRole(WindowsBuiltInRole.Administrator))
            {
                MessageBox.Show(MelmeVia.Properties.Resources.MessagString_NeedAdminRights, Application.ProductName,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                return;
            }


            int iCount;
            // Handle arguments.
            if (Environment.GetCommandLineArgs().Length > 1)
            {
                // With this argument no window opens. It waits up to about 10 seconds for a
                // pending start, stops a running service, waits up to about 10 seconds for
                // Stopped, then starts it without waiting for Running.
                if (Environment.GetCommandLineArgs()[1] == "RestartServer")
                {
                    ServiceController oEvvedexOPCService;
                    oEvvedexOPCService = new ServiceController("Evvedex OPC Server");
                    try
                    {
                        // Refresh info about service
                        oEvvedexOPCService.Refresh();
                        // Wait until Service is finished starting
                        iCount = 0;
                        while ((oEvvedexOPCService.Status == ServiceControllerStatus.StartPending) && iCount < 100)
                        {
                            System.Threading.Thread.Sleep(100);
                            iCount++;
                            oEvvedexOPCService.Refresh();
                        }
                        if (oEvvedexOPCService.Status == ServiceControllerStatus.Running)
                        {
                            // Stop the Evvedex OPC Server
                            oEvvedexOPCService.Stop();
                            // Refresh info about service
                            oEvvedexOPCService.Refresh();
                        }

                        // Refresh info about service
                        iCount = 0;
                        while ((oEvvedexOPCService.Status != ServiceControllerStatus.Stopped) && iCount < 100)
                        {
                            System.Threading.Thread.Sleep(100);
                            iCount++;
                            oEvvedexOPCService.Refresh();
                        }
                        oEvvedexOPCService.Start();
                        oEvvedexOPCService.Refresh();
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Could not find Evvedex OPC Server service", "Evvedex OPC Server", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    }
                    return;
                }
                else if (Environment.GetCommandLineArgs()[1] == "StopServer")
                {
                    ServiceController oEvvedexOPCService;
                    oEvvedexOPCService = new ServiceController("Evvedex OPC Server");
                    iCount = 0;
                    try
                    {
                        // Wait until service is done starting
                        while ((oEvvedexOPCService.Status == ServiceControllerStatus.StartPending) && iCount < 100)
                        {
                            System.Threading.Thread.Sleep(100);
                            iCount++;
                            // Refresh info about service
                            oEvvedexOPCService.Refresh();
                        }

                        // Stop the Evvedex OPC Server if running
                        if (oEvvedexOPCService.Status.Equals(ServiceControllerStatus.Running))
                        {
                            oEvvedexOPCService.Stop();
                            // Refresh info about service
                            oEvvedexOPCService.Refresh();
                        }
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Could not find Evvedex OPC Server service", "Evvedex OPC Server", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    }
                    return;
                }
            }

            bool instanceNew = false;
            // The "Local\" prefix keeps the mutex within the current session, so instances in
            // other sessions do not block each other. instanceNew tells whether this call created
            // it.
            String instanceName = "Local\\" + Assembly.GetExecutingAssembly().GetName().Name;
            m_oEvvedexOPCConfigMutex = null;
            try
            {
                m_oEvvedexOPCConfigMutex = new Mutex(false, instanceName, out instanceNew);
            }
            catch (Exception exc) 
            {
                MessageBox.Show(exc.Message + "\n\n" + exc.StackTrace + "\n\nApplication Exiting...", "Exception thrown");
                Application.Exit();
            }

            if (instanceNew)
            {
                // No previous instance already running.
                m_oEvvedexOPCConfigMutex.WaitOne();

                // Create link to shared memory to read application handle

                m_oSharedMemory = MemoryMappedFile.CreateMMF("Local\\sharedMemoryAnimatedWindow", MemoryMappedFile.FileAccess.ReadWrite, 8);
                m_oEvvedexOPCConfigMutex.ReleaseMutex();
            } //Mutex should not be owned
            else
            {
                // Find handle of previous instance
                // ABS Configurator is already running.
                IntPtr prevHandle;
                try
                {
                    prevHandle = IntPtr.Zero;
                    m_oEvvedexOPCConfigMutex.WaitOne();
                    // The handle is zero until the first instance has created its window; then
                    // nothing is shown.
                    prevHandle = MemoryMappedFile.ReadHandle("Local\\sharedMemoryAnimatedWindow");
                    m_oEvvedexOPCConfigMutex.ReleaseMutex();   

                    // Use the shared memory value, which was stored when main window was created, to display the previous instance     
                    if (prevHandle != IntPtr.Zero)
                    {
                        ShowWindow(prevHandle, SW_SHOW);
                        UpdateWindow(prevHandle);
                    }
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message + "\n\n" + exc.StackTrace + "\n\nApplication Exiting...", "Exception thrown");
                    GC.KeepAlive(m_oEvvedexOPCConfigMutex); //Stop GC collecting the Mutex object prematurely
                    try
                    {
                        m_oEvvedexOPCConfigMutex.ReleaseMutex();
                    }
                    catch (ApplicationException exc2)
                    {
                        MessageBox.Show(exc2.Message + "\n\n" + exc2.StackTrace, "Exception thrown");
                        System.GC.Collect();
                    }
                }
                // A second instance only brings the first window forward and then exits.
                return; //Exit since this instance is not needed
            }         

            MonitorModify oMonitorModify = new MonitorModify();
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // The OPC client is created and initialized before the form exists. If
                // initialization does not succeed, Main returns without showing a window.
                oMonitorModify.CreateOpcClient();
                OpcClient oOpcClient = oMonitorModify.OpcClient;
                if (!Softing.OPCToolbox.ResultCode.SUCCEEDED(oOpcClient.Initialize()))
                {
                    oOpcClient = null;
                    return;
                }
                oOpcClient.InitializeDaObjects();

                MainForm oMainForm = new MainForm(oMonitorModify);
                Application.Run(oMainForm);
                // Reached once Application.Run returns, that is after the main window has closed.
                oMonitorModify.StopMonitorThread();
                oOpcClient.Terminate();
                oOpcClient = null;
            }
            catch (Exception oException)
            {
                MessageBox.Show(oException.ToString());
            }
        }

		#region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            System.Windows.Forms.TreeNode treeNode1 = new System.Windows.Forms.TreeNode(SERVER_CONFIGURATION);
            System.Windows.Forms.TreeNode treeNode2 = new System.Windows.Forms.TreeNode(SERVER_NAMESPACE);
            System.Windows.Forms.ListViewItem listViewItem1 = new System.Windows.Forms.ListViewItem("Test");
            this.statusStripMain = new System.Windows.Forms.StatusStrip();
            this.m_oConnectToolStripSplitButton = new System.Windows.Forms.ToolStripSplitButton();
            this.m_oConnectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oDisconnectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oServerStateStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_oServerTimeStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_oServerCPUUsageStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.MenuStripMain = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oNewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oOpenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oSaveMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oSaveAsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.m_oImportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oExportTagsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.m_oRecentFilesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.emptyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.m_oExitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oAddMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oCutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oCopyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oPasteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oDeleteMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.m_oOptionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.onlineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oMonitorMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oHelpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_oAboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oConfigTree = new System.Windows.Forms.TreeView();
            this.m_oServerConfigContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.AddNewDataSourceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oDeleteDataSourceMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_oTagConfigContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.oWriteValueMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.m_oAddNewTagMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oCutTagMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oCopyTagMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oPasteTagMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oDeleteTagMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.m_oHexadecimalDisplayMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oDataSourcePanel = new System.Windows.Forms.Panel();
            this.oSourceParameterList = new CustomListView.ListViewEx();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.m_oListViewHightHack = new System.Windows.Forms.ImageList(this.components);
            this.panel5 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.m_oDataSourceEnabledCheckBox = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_oDescriptionTextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.m_oSourceNameTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.m_oSourceTypeComboBox = new System.Windows.Forms.ComboBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.m_oCancelDataSourceButton = new System.Windows.Forms.Button();
            this.m_oApplyDataSourceButton = new System.Windows.Forms.Button();
            this.m_oTagGroupContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.m_oAddNewTagGroupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oCutTagGroupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oCopyTagGroupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oPasteTagGrouptMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oDeleteTagGroupMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.m_oStatusUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMain = new System.Windows.Forms.ToolStrip();
            this.m_oNewToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_oOpenToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_oSaveToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_oSaveAsToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.m_oCutToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_oCopyToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_oPasteToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_oDeleteToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_oImportToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_oExportToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_oMonitorToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.m_oLogPanel = new System.Windows.Forms.Panel();
            this.m_oLogList = new System.Windows.Forms.ListBox();
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.splitter2 = new System.Windows.Forms.Splitter();
            this.m_oTagList = new CustomListView.ListViewEx();
            this.m_oNameColumn = new System.Windows.Forms.ColumnHeader();
            this.m_oDataSourceColumn = new System.Windows.Forms.ColumnHeader();
            this.m_oPathColumn = new System.Windows.Forms.ColumnHeader();
            this.m_oDataTypeColumn = new System.Windows.Forms.ColumnHeader();
            this.m_oAccessRightsColumn = new System.Windows.Forms.ColumnHeader();
            this.m_oSwapColumn = new System.Windows.Forms.ColumnHeader();
            this.m_oScalingColumn = new System.Windows.Forms.ColumnHeader();
            this.m_oOfflineAction = new System.Windows.Forms.ColumnHeader();
            this.m_oValueColumn = new System.Windows.Forms.ColumnHeader();
            this.m_oQualityColumn = new System.Windows.Forms.ColumnHeader();
            this.statusStripMain.SuspendLayout();
            this.MenuStripMain.SuspendLayout();
            this.m_oServerConfigContextMenuStrip.SuspendLayout();
            this.m_oTagConfigContextMenuStrip.SuspendLayout();
            this.m_oDataSourcePanel.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.m_oTagGroupContextMenuStrip.SuspendLayout();
            this.toolStripMain.SuspendLayout();
            this.m_oLogPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStripMain
            // 
            this.statusStripMain.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.statusStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_oConnectToolStripSplitButton,
            this.m_oServerStateStatusLabel,
            this.m_oServerTimeStatusLabel,
            this.m_oServerCPUUsageStatusLabel});
            this.statusStripMain.Location = new System.Drawing.Point(0, 458);
            this.statusStripMain.Name = "statusStripMain";
            this.statusStripMain.Size = new System.Drawing.Size(640, 22);
            this.statusStripMain.TabIndex = 0;
            this.statusStripMain.Text = "statusStrip1";
            // 
            // m_oConnectToolStripSplitButton
            // 
            this.m_oConnectToolStripSplitButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.m_oConnectToolStripSplitButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_oConnectToolStripMenuItem,
            this.m_oDisconnectToolStripMenuItem});
            this.m_oConnectToolStripSplitButton.Image = ((System.Drawing.Image)(resources.GetObject("m_oConnectToolStripSplitButton.Image")));
            this.m_oConnectToolStripSplitButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_oConnectToolStripSplitButton.Name = "m_oConnectToolStripSplitButton";
            this.m_oConnectToolStripSplitButton.Size = new System.Drawing.Size(104, 20);
            this.m_oConnectToolStripSplitButton.Text = "DISCONNECTED";
            // 
            // m_oConnectToolStripMenuItem
            // 
            this.m_oConnectToolStripMenuItem.Name = "m_oConnectToolStripMenuItem";
            this.m_oConnectToolStripMenuItem.Size = new System.Drawing.Size(217, 22);
            this.m_oConnectToolStripMenuItem.Text = "Connect to OPC Server";
            this.m_oConnectToolStripMenuItem.Click += new System.EventHandler(this.ConnectToolStripMenuItem_Click);
            // 
            // m_oDisconnectToolStripMenuItem
            // 
            this.m_oDisconnectToolStripMenuItem.Name = "m_oDisconnectToolStripMenuItem";
            this.m_oDisconnectToolStripMenuItem.Size = new System.Drawing.Size(217, 22);
            this.m_oDisconnectToolStripMenuItem.Text = "Disconnect from OPC Server";
            this.m_oDisconnectToolStripMenuItem.Click += new System.EventHandler(this.DisconnectToolStripMenuItem_Click);
            // 
            // m_oServerStateStatusLabel
            // 
            this.m_oServerStateStatusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.m_oServerStateStatusLabel.Name = "m_oServerStateStatusLabel";
            this.m_oServerStateStatusLabel.Size = new System.Drawing.Size(69, 17);
            this.m_oServerStateStatusLabel.Text = "Server state:";
            this.m_oServerStateStatusLabel.Visible = false;
            // 
            // m_oServerTimeStatusLabel
            // 
            this.m_oServerTimeStatusLabel.Name = "m_oServerTimeStatusLabel";
            this.m_oServerTimeStatusLabel.Size = new System.Drawing.Size(67, 17);
            this.m_oServerTimeStatusLabel.Text = "Server Time:";
            this.m_oServerTimeStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_oServerTimeStatusLabel.Visible = false;
            // 
            // m_oServerCPUUsageStatusLabel
            // 
            this.m_oServerCPUUsageStatusLabel.Name = "m_oServerCPUUsageStatusLabel";
            this.m_oServerCPUUsageStatusLabel.Size = new System.Drawing.Size(100, 17);
            this.m_oServerCPUUsageStatusLabel.Text = "Server CPU Usage:";
            this.m_oServerCPUUsageStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.m_oServerCPUUsageStatusLabel.Visible = false;
            // 
            // MenuStripMain
            // 
            this.MenuStripMain.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MenuStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.onlineToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.MenuStripMain.Location = new System.Drawing.Point(0, 0);
            this.MenuStripMain.Name = "MenuStripMain";
            this.MenuStripMain.Size = new System.Drawing.Size(640, 24);
            this.MenuStripMain.TabIndex = 8;
            this.MenuStripMain.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_oNewToolStripMenuItem,
            this.m_oOpenMenuItem,
            this.m_oSaveMenuItem,
            this.m_oSaveAsMenuItem,
            this.toolStripMenuItem1,
            this.m_oImportMenuItem,
            this.m_oExportTagsMenuItem,
            this.toolStripMenuItem4,
            this.m_oRecentFilesMenuItem,
            this.toolStripMenuItem5,
            this.m_oExitMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // m_oNewToolStripMenuItem
            // 
            this.m_oNewToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oNewToolStripMenuItem.Image")));
            this.m_oNewToolStripMenuItem.Name = "m_oNewToolStripMenuItem";
            this.m_oNewToolStripMenuItem.Size = new System.Drawing.Size(143, 22);
            this.m_oNewToolStripMenuItem.Text = "&New...";
            this.m_oNewToolStripMenuItem.Click += new System.EventHandler(this.NewMenuItem_Click);
            // 
            // m_oOpenMenuItem
            // 
            this.m_oOpenMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oOpenMenuItem.Image")));
            this.m_oOpenMenuItem.Name = "m_oOpenMenuItem";
            this.m_oOpenMenuItem.Size = new System.Drawing.Size(143, 22);
            this.m_oOpenMenuItem.Text = "&Open...";
            this.m_oOpenMenuItem.Click += new System.EventHandler(this.OpenMenuItem_Click);
            // 
            // m_oSaveMenuItem
            // 
            this.m_oSaveMenuItem.Enabled = false;
            this.m_oSaveMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oSaveMenuItem.Image")));
            this.m_oSaveMenuItem.Name = "m_oSaveMenuItem";
            this.m_oSaveMenuItem.Size = new System.Drawing.Size(143, 22);
            this.m_oSaveMenuItem.Text = "&Save...";
            this.m_oSaveMenuItem.Click += new System.EventHandler(this.SaveMenuItem_Click);
            // 
            // m_oSaveAsMenuItem
            // 
            this.m_oSaveAsMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oSaveAsMenuItem.Image")));
            this.m_oSaveAsMenuItem.Name = "m_oSaveAsMenuItem";
            this.m_oSaveAsMenuItem.Size = new System.Drawing.Size(143, 22);
            this.m_oSaveAsMenuItem.Text = "Save &As...";
            this.m_oSaveAsMenuItem.Click += new System.EventHandler(this.SaveAsMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(140, 6);
            // 
            // m_oImportMenuItem
            // 
            this.m_oImportMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oImportMenuItem.Image")));
            this.m_oImportMenuItem.Name = "m_oImportMenuItem";
            this.m_oImportMenuItem.Size = new System.Drawing.Size(143, 22);
            this.m_oImportMenuItem.Text = "&Import Tags...";
            this.m_oImportMenuItem.Click += new System.EventHandler(this.Import_Click);
            // 
            // m_oExportTagsMenuItem
            // 
            this.m_oExportTagsMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oExportTagsMenuItem.Image")));
            this.m_oExportTagsMenuItem.Name = "m_oExportTagsMenuItem";
            this.m_oExportTagsMenuItem.Size = new System.Drawing.Size(143, 22);
            this.m_oExportTagsMenuItem.Text = "E&xport Tags...";
            this.m_oExportTagsMenuItem.Click += new System.EventHandler(this.Export_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(140, 6);
            // 
            // m_oRecentFilesMenuItem
            // 
            this.m_oRecentFilesMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.emptyToolStripMenuItem});
            this.m_oRecentFilesMenuItem.Name = "m_oRecentFilesMenuItem";
            this.m_oRecentFilesMenuItem.Size = new System.Drawing.Size(143, 22);
            this.m_oRecentFilesMenuItem.Text = "Re&cent Files";
            // 
            // emptyToolStripMenuItem
            // 
            this.emptyToolStripMenuItem.Enabled = false;
            this.emptyToolStripMenuItem.Name = "emptyToolStripMenuItem";
            this.emptyToolStripMenuItem.Size = new System.Drawing.Size(121, 22);
            this.emptyToolStripMenuItem.Text = "<Empty>";
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(140, 6);
            // 
            // m_oExitMenuItem
            // 
            this.m_oExitMenuItem.Name = "m_oExitMenuItem";
            this.m_oExitMenuItem.Size = new System.Drawing.Size(143, 22);
            this.m_oExitMenuItem.Text = "E&xit";
            this.m_oExitMenuItem.Click += new System.EventHandler(this.ExitMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_oAddMenuItem,
            this.m_oCutMenuItem,
            this.m_oCopyMenuItem,
            this.m_oPasteMenuItem,
            this.m_oDeleteMenuItem,
            this.toolStripMenuItem8,
            this.m_oOptionsMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            this.editToolStripMenuItem.Text = "&Edit";
            // 
            // m_oAddMenuItem
            // 
            this.m_oAddMenuItem.Name = "m_oAddMenuItem";
            this.m_oAddMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Insert;
            this.m_oAddMenuItem.Size = new System.Drawing.Size(141, 22);
            this.m_oAddMenuItem.Text = "&Add";
            this.m_oAddMenuItem.Click += new System.EventHandler(this.AddMenuItem_Click);
            // 
            // m_oCutMenuItem
            // 
            this.m_oCutMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oCutMenuItem.Image")));
            this.m_oCutMenuItem.Name = "m_oCutMenuItem";
            this.m_oCutMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.m_oCutMenuItem.Size = new System.Drawing.Size(141, 22);
            this.m_oCutMenuItem.Text = "Cu&t";
            this.m_oCutMenuItem.Click += new System.EventHandler(this.CutMenuItem_Click);
            // 
            // m_oCopyMenuItem
            // 
            this.m_oCopyMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oCopyMenuItem.Image")));
            this.m_oCopyMenuItem.Name = "m_oCopyMenuItem";
            this.m_oCopyMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.m_oCopyMenuItem.Size = new System.Drawing.Size(141, 22);
            this.m_oCopyMenuItem.Text = "&Copy";
            this.m_oCopyMenuItem.Click += new System.EventHandler(this.CopyMenuItem_Click);
            // 
            // m_oPasteMenuItem
            // 
            this.m_oPasteMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oPasteMenuItem.Image")));
            this.m_oPasteMenuItem.Name = "m_oPasteMenuItem";
            this.m_oPasteMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.m_oPasteMenuItem.Size = new System.Drawing.Size(141, 22);
            this.m_oPasteMenuItem.Text = "&Paste";
            this.m_oPasteMenuItem.Click += new System.EventHandler(this.PasteTagMenuItem_Click);
            // 
            // m_oDeleteMenuItem
            // 
            this.m_oDeleteMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oDeleteMenuItem.Image")));
            this.m_oDeleteMenuItem.Name = "m_oDeleteMenuItem";
            this.m_oDeleteMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.m_oDeleteMenuItem.Size = new System.Drawing.Size(141, 22);
            this.m_oDeleteMenuItem.Text = "&Delete";
            this.m_oDeleteMenuItem.Click += new System.EventHandler(this.DeleteMenuItem_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(138, 6);
            // 
            // m_oOptionsMenuItem
            // 
            this.m_oOptionsMenuItem.Name = "m_oOptionsMenuItem";
            this.m_oOptionsMenuItem.Size = new System.Drawing.Size(141, 22);
            this.m_oOptionsMenuItem.Text = "&Options";
            this.m_oOptionsMenuItem.Click += new System.EventHandler(this.OptionsMenuItem_Click);
            // 
            // onlineToolStripMenuItem
            // 
            this.onlineToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_oMonitorMenuItem});
            this.onlineToolStripMenuItem.Name = "onlineToolStripMenuItem";
            this.onlineToolStripMenuItem.Size = new System.Drawing.Size(54, 20);
            this.onlineToolStripMenuItem.Text = "&Online";
            // 
            // m_oMonitorMenuItem
            // 
            this.m_oMonitorMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oMonitorMenuItem.Image")));
            this.m_oMonitorMenuItem.Name = "m_oMonitorMenuItem";
            this.m_oMonitorMenuItem.Size = new System.Drawing.Size(174, 22);
            this.m_oMonitorMenuItem.Text = "&Monitor Tag Values";
            this.m_oMonitorMenuItem.Click += new System.EventHandler(this.MonitorMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_oHelpMenuItem,
            this.toolStripSeparator3,
            this.m_oAboutMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(43, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // m_oHelpMenuItem
            // 
            this.m_oHelpMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oHelpMenuItem.Image")));
            this.m_oHelpMenuItem.Name = "m_oHelpMenuItem";
            this.m_oHelpMenuItem.Size = new System.Drawing.Size(106, 22);
            this.m_oHelpMenuItem.Text = "&Help";
            this.m_oHelpMenuItem.Click += new System.EventHandler(this.HelpMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(103, 6);
            // 
            // m_oAboutMenuItem
            // 
            this.m_oAboutMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oAboutMenuItem.Image")));
            this.m_oAboutMenuItem.Name = "m_oAboutMenuItem";
            this.m_oAboutMenuItem.Size = new System.Drawing.Size(106, 22);
            this.m_oAboutMenuItem.Text = "&About";
            this.m_oAboutMenuItem.Click += new System.EventHandler(this.AboutToolStripMenuItem_Click);
            // 
            // m_oConfigTree
            // 
            this.m_oConfigTree.ContextMenuStrip = this.m_oServerConfigContextMenuStrip;
            this.m_oConfigTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_oConfigTree.HideSelection = false;
            this.m_oConfigTree.Location = new System.Drawing.Point(0, 18);
            this.m_oConfigTree.Name = "m_oConfigTree";
            treeNode1.Name = "AliasConfigNode";
            treeNode1.Text = SERVER_CONFIGURATION;
            treeNode2.Name = "AliasConfigNode";
            treeNode2.Text = SERVER_NAMESPACE;
            this.m_oConfigTree.Nodes.AddRange(new System.Windows.Forms.TreeNode[] {
            treeNode1,
            treeNode2});
            this.m_oConfigTree.Size = new System.Drawing.Size(200, 352);
            this.m_oConfigTree.TabIndex = 1;
            this.m_oConfigTree.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ConfigTree_AfterLabelEdit);
            this.m_oConfigTree.Enter += new System.EventHandler(this.ConfigTree_Enter);
            this.m_oConfigTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.ConfigTree_AfterSelect);
            this.m_oConfigTree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ConfigTree_MouseDown);
            this.m_oConfigTree.BeforeLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.ConfigTree_BeforeLabelEdit);
            // 
            // m_oServerConfigContextMenuStrip
            // 
            this.m_oServerConfigContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.AddNewDataSourceMenuItem,
            this.m_oDeleteDataSourceMenuItem});
            this.m_oServerConfigContextMenuStrip.Name = "m_oServerConfigContextMenuStrip";
            this.m_oServerConfigContextMenuStrip.Size = new System.Drawing.Size(212, 48);
            // 
            // AddNewDataSourceMenuItem
            // 
            this.AddNewDataSourceMenuItem.Name = "AddNewDataSourceMenuItem";
            this.AddNewDataSourceMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Insert;
            this.AddNewDataSourceMenuItem.Size = new System.Drawing.Size(211, 22);
            this.AddNewDataSourceMenuItem.Text = "Add New Data Source";
            this.AddNewDataSourceMenuItem.Click += new System.EventHandler(this.AddNewDataSourceMenuItem_Click);
            // 
            // m_oDeleteDataSourceMenuItem
            // 
            this.m_oDeleteDataSourceMenuItem.Image = MelmeVia.Properties.Resources.delete;
            this.m_oDeleteDataSourceMenuItem.Name = "m_oDeleteDataSourceMenuItem";
            this.m_oDeleteDataSourceMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.m_oDeleteDataSourceMenuItem.Size = new System.Drawing.Size(211, 22);
            this.m_oDeleteDataSourceMenuItem.Text = "Delete Data Source";
            this.m_oDeleteDataSourceMenuItem.Click += new System.EventHandler(this.DeleteDataSourceMenuItem_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 92.89773F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 7.102273F));
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(200, 18);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // m_oTagConfigContextMenuStrip
            // 
            this.m_oTagConfigContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.oWriteValueMenuItem,
            this.toolStripMenuItem3,
            this.m_oAddNewTagMenuItem,
            this.m_oCutTagMenuItem,
            this.m_oCopyTagMenuItem,
            this.m_oPasteTagMenuItem,
            this.m_oDeleteTagMenuItem,
            this.toolStripMenuItem2,
            this.m_oHexadecimalDisplayMenuItem});
            this.m_oTagConfigContextMenuStrip.Name = "contextMenuStrip1";
            this.m_oTagConfigContextMenuStrip.Size = new System.Drawing.Size(184, 170);
            // 
            // oWriteValueMenuItem
            // 
            this.oWriteValueMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("oWriteValueMenuItem.Image")));
            this.oWriteValueMenuItem.Name = "oWriteValueMenuItem";
            this.oWriteValueMenuItem.Size = new System.Drawing.Size(183, 22);
            this.oWriteValueMenuItem.Text = "Write value";
            this.oWriteValueMenuItem.Click += new System.EventHandler(this.WriteValueMenuItem_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(180, 6);
            // 
            // m_oAddNewTagMenuItem
            // 
            this.m_oAddNewTagMenuItem.Name = "m_oAddNewTagMenuItem";
            this.m_oAddNewTagMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Insert;
            this.m_oAddNewTagMenuItem.Size = new System.Drawing.Size(183, 22);
            this.m_oAddNewTagMenuItem.Text = "Add new";
            this.m_oAddNewTagMenuItem.Click += new System.EventHandler(this.AddNewTagMenuItem_Click);
            // 
            // m_oCutTagMenuItem
            // 
            this.m_oCutTagMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oCutTagMenuItem.Image")));
            this.m_oCutTagMenuItem.Name = "m_oCutTagMenuItem";
            this.m_oCutTagMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.m_oCutTagMenuItem.Size = new System.Drawing.Size(183, 22);
            this.m_oCutTagMenuItem.Text = "Cut";
            this.m_oCutTagMenuItem.Click += new System.EventHandler(this.CutTagMenuItem_Click);
            // 
            // m_oCopyTagMenuItem
            // 
            this.m_oCopyTagMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oCopyTagMenuItem.Image")));
            this.m_oCopyTagMenuItem.Name = "m_oCopyTagMenuItem";
            this.m_oCopyTagMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.m_oCopyTagMenuItem.Size = new System.Drawing.Size(183, 22);
            this.m_oCopyTagMenuItem.Text = "Copy";
            this.m_oCopyTagMenuItem.Click += new System.EventHandler(this.CopyTagMenuItem_Click);
            // 
            // m_oPasteTagMenuItem
            // 
            this.m_oPasteTagMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oPasteTagMenuItem.Image")));
            this.m_oPasteTagMenuItem.Name = "m_oPasteTagMenuItem";
            this.m_oPasteTagMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.m_oPasteTagMenuItem.Size = new System.Drawing.Size(183, 22);
            this.m_oPasteTagMenuItem.Text = "Paste";
            this.m_oPasteTagMenuItem.Click += new System.EventHandler(this.PasteTagMenuItem_Click);
            // 
            // m_oDeleteTagMenuItem
            // 
            this.m_oDeleteTagMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oDeleteTagMenuItem.Image")));
            this.m_oDeleteTagMenuItem.Name = "m_oDeleteTagMenuItem";
            this.m_oDeleteTagMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.m_oDeleteTagMenuItem.Size = new System.Drawing.Size(183, 22);
            this.m_oDeleteTagMenuItem.Text = "Delete";
            this.m_oDeleteTagMenuItem.Click += new System.EventHandler(this.DeleteTag_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(180, 6);
            // 
            // m_oHexadecimalDisplayMenuItem
            // 
            this.m_oHexadecimalDisplayMenuItem.Name = "m_oHexadecimalDisplayMenuItem";
            this.m_oHexadecimalDisplayMenuItem.Size = new System.Drawing.Size(183, 22);
            this.m_oHexadecimalDisplayMenuItem.Text = "Hexadecimal Display";
            this.m_oHexadecimalDisplayMenuItem.Click += new System.EventHandler(this.HexadecimalDisplayMenuItem_Click);
            // 
            // m_oDataSourcePanel
            // 
            this.m_oDataSourcePanel.Controls.Add(this.oSourceParameterList);
            this.m_oDataSourcePanel.Controls.Add(this.panel5);
            this.m_oDataSourcePanel.Controls.Add(this.panel3);
            this.m_oDataSourcePanel.Controls.Add(this.panel2);
            this.m_oDataSourcePanel.Location = new System.Drawing.Point(209, 49);
            this.m_oDataSourcePanel.Margin = new System.Windows.Forms.Padding(10);
            this.m_oDataSourcePanel.Name = "m_oDataSourcePanel";
            this.m_oDataSourcePanel.Size = new System.Drawing.Size(511, 339);
            this.m_oDataSourcePanel.TabIndex = 16;
            // 
            // oSourceParameterList
            // 
            this.oSourceParameterList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
            this.oSourceParameterList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.oSourceParameterList.FullRowSelect = true;
            this.oSourceParameterList.GridLines = true;
            this.oSourceParameterList.Location = new System.Drawing.Point(6, 148);
            this.oSourceParameterList.Name = "oSourceParameterList";
            this.oSourceParameterList.Size = new System.Drawing.Size(505, 161);
            this.oSourceParameterList.SmallImageList = this.m_oListViewHightHack;
            this.oSourceParameterList.TabIndex = 5;
            this.oSourceParameterList.UseCompatibleStateImageBehavior = false;
            this.oSourceParameterList.View = System.Windows.Forms.View.Details;
            this.oSourceParameterList.ItemChanged += new CustomListView.ListViewEx.ItemChangedHandler(this.SourceParameterList_ItemChanged);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Parameter";
            this.columnHeader1.Width = 146;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 208;
            // 
            // m_oListViewHightHack
            // 
            this.m_oListViewHightHack.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.m_oListViewHightHack.ImageSize = new System.Drawing.Size(1, 20);
            this.m_oListViewHightHack.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // panel5
            // 
            this.panel5.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel5.Location = new System.Drawing.Point(0, 148);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(6, 161);
            this.panel5.TabIndex = 10;
            // 
            // panel3
            // 
            this.panel3.AutoScroll = true;
            this.panel3.Controls.Add(this.m_oDataSourceEnabledCheckBox);
            this.panel3.Controls.Add(this.label4);
            this.panel3.Controls.Add(this.label3);
            this.panel3.Controls.Add(this.m_oDescriptionTextBox);
            this.panel3.Controls.Add(this.label2);
            this.panel3.Controls.Add(this.m_oSourceNameTextBox);
            this.panel3.Controls.Add(this.label1);
            this.panel3.Controls.Add(this.m_oSourceTypeComboBox);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(511, 148);
            this.panel3.TabIndex = 2;
            // 
            // m_oDataSourceEnabledCheckBox
            // 
            this.m_oDataSourceEnabledCheckBox.AutoSize = true;
            this.m_oDataSourceEnabledCheckBox.Location = new System.Drawing.Point(313, 30);
            this.m_oDataSourceEnabledCheckBox.Name = "m_oDataSourceEnabledCheckBox";
            this.m_oDataSourceEnabledCheckBox.Size = new System.Drawing.Size(61, 17);
            this.m_oDataSourceEnabledCheckBox.TabIndex = 2;
            this.m_oDataSourceEnabledCheckBox.Text = "Enable";
            this.m_oDataSourceEnabledCheckBox.UseVisualStyleBackColor = true;
            this.m_oDataSourceEnabledCheckBox.CheckedChanged += new System.EventHandler(this.DataSourceSettingsChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 133);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(66, 13);
            this.label4.TabIndex = 14;
            this.label4.Text = "Parameters:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 93);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(95, 13);
            this.label3.TabIndex = 12;
            this.label3.Text = "Data Source Type";
            // 
            // m_oDescriptionTextBox
            // 
            this.m_oDescriptionTextBox.Location = new System.Drawing.Point(6, 68);
            this.m_oDescriptionTextBox.Name = "m_oDescriptionTextBox";
            this.m_oDescriptionTextBox.Size = new System.Drawing.Size(387, 22);
            this.m_oDescriptionTextBox.TabIndex = 3;
            this.m_oDescriptionTextBox.TextChanged += new System.EventHandler(this.DataSourceSettingsChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 52);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(69, 13);
            this.label2.TabIndex = 10;
            this.label2.Text = "Description:";
            // 
            // m_oSourceNameTextBox
            // 
            this.m_oSourceNameTextBox.Location = new System.Drawing.Point(6, 27);
            this.m_oSourceNameTextBox.Name = "m_oSourceNameTextBox";
            this.m_oSourceNameTextBox.Size = new System.Drawing.Size(288, 22);
            this.m_oSourceNameTextBox.TabIndex = 1;
            this.m_oSourceNameTextBox.TextChanged += new System.EventHandler(this.DataSourceSettingsChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(39, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "Name:";
            // 
            // m_oSourceTypeComboBox
            // 
            this.m_oSourceTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_oSourceTypeComboBox.FormattingEnabled = true;
            this.m_oSourceTypeComboBox.Location = new System.Drawing.Point(6, 109);
            this.m_oSourceTypeComboBox.Name = "m_oSourceTypeComboBox";
            this.m_oSourceTypeComboBox.Size = new System.Drawing.Size(387, 21);
            this.m_oSourceTypeComboBox.TabIndex = 4;
            this.m_oSourceTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.TypeComboBox_SelectedIndexChanged);
            this.m_oSourceTypeComboBox.DropDown += new System.EventHandler(this.SourceTypeComboBox_DropDown);
            this.m_oSourceTypeComboBox.TextChanged += new System.EventHandler(this.DataSourceSettingsChanged);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 309);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(511, 30);
            this.panel2.TabIndex = 7;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.m_oCancelDataSourceButton);
            this.panel4.Controls.Add(this.m_oApplyDataSourceButton);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(230, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(281, 30);
            this.panel4.TabIndex = 1;
            // 
            // m_oCancelDataSourceButton
            // 
            this.m_oCancelDataSourceButton.Location = new System.Drawing.Point(199, 3);
            this.m_oCancelDataSourceButton.Name = "m_oCancelDataSourceButton";
            this.m_oCancelDataSourceButton.Size = new System.Drawing.Size(75, 23);
            this.m_oCancelDataSourceButton.TabIndex = 2;
            this.m_oCancelDataSourceButton.Text = "Cancel";
            this.m_oCancelDataSourceButton.UseVisualStyleBackColor = true;
            this.m_oCancelDataSourceButton.Click += new System.EventHandler(this.CancelDataSourceButton_Click);
            // 
            // m_oApplyDataSourceButton
            // 
            this.m_oApplyDataSourceButton.Enabled = false;
            this.m_oApplyDataSourceButton.Location = new System.Drawing.Point(118, 3);
            this.m_oApplyDataSourceButton.Name = "m_oApplyDataSourceButton";
            this.m_oApplyDataSourceButton.Size = new System.Drawing.Size(75, 23);
            this.m_oApplyDataSourceButton.TabIndex = 1;
            this.m_oApplyDataSourceButton.Text = "Apply";
            this.m_oApplyDataSourceButton.UseVisualStyleBackColor = true;
            this.m_oApplyDataSourceButton.Click += new System.EventHandler(this.ApplyDataSourceButton_Click);
            // 
            // m_oTagGroupContextMenuStrip
            // 
            this.m_oTagGroupContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_oAddNewTagGroupMenuItem,
            this.m_oCutTagGroupMenuItem,
            this.m_oCopyTagGroupMenuItem,
            this.m_oPasteTagGrouptMenuItem,
            this.m_oDeleteTagGroupMenuItem});
            this.m_oTagGroupContextMenuStrip.Name = "m_oServerConfigContextMenuStrip";
            this.m_oTagGroupContextMenuStrip.Size = new System.Drawing.Size(202, 114);
            // 
            // m_oAddNewTagGroupMenuItem
            // 
            this.m_oAddNewTagGroupMenuItem.Name = "m_oAddNewTagGroupMenuItem";
            this.m_oAddNewTagGroupMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Insert;
            this.m_oAddNewTagGroupMenuItem.Size = new System.Drawing.Size(201, 22);
            this.m_oAddNewTagGroupMenuItem.Text = "Add new Tag group";
            this.m_oAddNewTagGroupMenuItem.Click += new System.EventHandler(this.AddNewTagGroupMenuItem_Click);
            // 
            // m_oCutTagGroupMenuItem
            // 
            this.m_oCutTagGroupMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oCutTagGroupMenuItem.Image")));
            this.m_oCutTagGroupMenuItem.Name = "m_oCutTagGroupMenuItem";
            this.m_oCutTagGroupMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.m_oCutTagGroupMenuItem.Size = new System.Drawing.Size(201, 22);
            this.m_oCutTagGroupMenuItem.Text = "Cut";
            this.m_oCutTagGroupMenuItem.Click += new System.EventHandler(this.CutTagGroupMenuItem_Click);
            // 
            // m_oCopyTagGroupMenuItem
            // 
            this.m_oCopyTagGroupMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oCopyTagGroupMenuItem.Image")));
            this.m_oCopyTagGroupMenuItem.Name = "m_oCopyTagGroupMenuItem";
            this.m_oCopyTagGroupMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.m_oCopyTagGroupMenuItem.Size = new System.Drawing.Size(201, 22);
            this.m_oCopyTagGroupMenuItem.Text = "Copy";
            this.m_oCopyTagGroupMenuItem.Click += new System.EventHandler(this.CopyTagGroupMenuItem_Click);
            // 
            // m_oPasteTagGrouptMenuItem
            // 
            this.m_oPasteTagGrouptMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oPasteTagGrouptMenuItem.Image")));
            this.m_oPasteTagGrouptMenuItem.Name = "m_oPasteTagGrouptMenuItem";
            this.m_oPasteTagGrouptMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.V)));
            this.m_oPasteTagGrouptMenuItem.Size = new System.Drawing.Size(201, 22);
            this.m_oPasteTagGrouptMenuItem.Text = "Paste";
            this.m_oPasteTagGrouptMenuItem.Click += new System.EventHandler(this.PasteTagMenuItem_Click);
            // 
            // m_oDeleteTagGroupMenuItem
            // 
            this.m_oDeleteTagGroupMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("m_oDeleteTagGroupMenuItem.Image")));
            this.m_oDeleteTagGroupMenuItem.Name = "m_oDeleteTagGroupMenuItem";
            this.m_oDeleteTagGroupMenuItem.ShortcutKeys = System.Windows.Forms.Keys.Delete;
            this.m_oDeleteTagGroupMenuItem.Size = new System.Drawing.Size(201, 22);
            this.m_oDeleteTagGroupMenuItem.Text = "Delete Tag group";
            this.m_oDeleteTagGroupMenuItem.Click += new System.EventHandler(this.DeleteTagGroupMenuItem_Click);
            // 
            // m_oStatusUpdateTimer
            // 
            this.m_oStatusUpdateTimer.Enabled = true;
            this.m_oStatusUpdateTimer.Interval = 1000;
            this.m_oStatusUpdateTimer.Tick += new System.EventHandler(this.StatusUpdateTimer_Tick);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // toolStripMain
            // 
            this.toolStripMain.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.toolStripMain.ImeMode = System.Windows.Forms.ImeMode.On;
            this.toolStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_oNewToolStripButton,
            this.m_oOpenToolStripButton,
            this.m_oSaveToolStripButton,
            this.m_oSaveAsToolStripButton,
            this.toolStripSeparator4,
            this.m_oCutToolStripButton,
            this.m_oCopyToolStripButton,
            this.m_oPasteToolStripButton,
            this.m_oDeleteToolStripButton,
            this.toolStripSeparator1,
            this.m_oImportToolStripButton,
            this.m_oExportToolStripButton,
            this.toolStripSeparator2,
            this.m_oMonitorToolStripButton});
            this.toolStripMain.Location = new System.Drawing.Point(0, 24);
            this.toolStripMain.Name = "toolStripMain";
            this.toolStripMain.Size = new System.Drawing.Size(640, 25);
            this.toolStripMain.TabIndex = 5;
            this.toolStripMain.Text = "toolStrip1";
            // 
            // m_oNewToolStripButton
            // 
            this.m_oNewToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_oNewToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_oNewToolStripButton.Image")));
            this.m_oNewToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_oNewToolStripButton.Name = "m_oNewToolStripButton";
            this.m_oNewToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_oNewToolStripButton.Text = "New";
            this.m_oNewToolStripButton.Click += new System.EventHandler(this.NewMenuItem_Click);
            // 
            // m_oOpenToolStripButton
            // 
            this.m_oOpenToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_oOpenToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_oOpenToolStripButton.Image")));
            this.m_oOpenToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_oOpenToolStripButton.Name = "m_oOpenToolStripButton";
            this.m_oOpenToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_oOpenToolStripButton.Text = "Open";
            this.m_oOpenToolStripButton.Click += new System.EventHandler(this.OpenMenuItem_Click);
            // 
            // m_oSaveToolStripButton
            // 
            this.m_oSaveToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_oSaveToolStripButton.Enabled = false;
            this.m_oSaveToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_oSaveToolStripButton.Image")));
            this.m_oSaveToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_oSaveToolStripButton.Name = "m_oSaveToolStripButton";
            this.m_oSaveToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_oSaveToolStripButton.Text = "Save";
            this.m_oSaveToolStripButton.Click += new System.EventHandler(this.SaveMenuItem_Click);
            // 
            // m_oSaveAsToolStripButton
            // 
            this.m_oSaveAsToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_oSaveAsToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_oSaveAsToolStripButton.Image")));
            this.m_oSaveAsToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_oSaveAsToolStripButton.Name = "m_oSaveAsToolStripButton";
            this.m_oSaveAsToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_oSaveAsToolStripButton.Text = "Save As";
            this.m_oSaveAsToolStripButton.Click += new System.EventHandler(this.SaveAsMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // m_oCutToolStripButton
            // 
            this.m_oCutToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_oCutToolStripButton.Enabled = false;
            this.m_oCutToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_oCutToolStripButton.Image")));
            this.m_oCutToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_oCutToolStripButton.Name = "m_oCutToolStripButton";
            this.m_oCutToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_oCutToolStripButton.Text = "Cut";
            this.m_oCutToolStripButton.Click += new System.EventHandler(this.CutMenuItem_Click);
            // 
            // m_oCopyToolStripButton
            // 
            this.m_oCopyToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_oCopyToolStripButton.Enabled = false;
            this.m_oCopyToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_oCopyToolStripButton.Image")));
            this.m_oCopyToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_oCopyToolStripButton.Name = "m_oCopyToolStripButton";
            this.m_oCopyToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_oCopyToolStripButton.Text = "Copy";
            this.m_oCopyToolStripButton.Click += new System.EventHandler(this.CopyMenuItem_Click);
            // 
            // m_oPasteToolStripButton
            // 
            this.m_oPasteToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_oPasteToolStripButton.Enabled = false;
            this.m_oPasteToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_oPasteToolStripButton.Image")));
            this.m_oPasteToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_oPasteToolStripButton.Name = "m_oPasteToolStripButton";
            this.m_oPasteToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_oPasteToolStripButton.Text = "Paste";
            this.m_oPasteToolStripButton.Click += new System.EventHandler(this.PasteTagMenuItem_Click);
            // 
            // m_oDeleteToolStripButton
            // 
            this.m_oDeleteToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_oDeleteToolStripButton.Enabled = false;
            this.m_oDeleteToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_oDeleteToolStripButton.Image")));
            this.m_oDeleteToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_oDeleteToolStripButton.Name = "m_oDeleteToolStripButton";
            this.m_oDeleteToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_oDeleteToolStripButton.Text = "Delete";
            this.m_oDeleteToolStripButton.Click += new System.EventHandler(this.DeleteMenuItem_Click);
            // 
            // m_oImportToolStripButton
            // 
            this.m_oImportToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_oImportToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_oImportToolStripButton.Image")));
            this.m_oImportToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_oImportToolStripButton.Name = "m_oImportToolStripButton";
            this.m_oImportToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_oImportToolStripButton.Text = "Import Tags";
            this.m_oImportToolStripButton.Click += new System.EventHandler(this.Import_Click);
            // 
            // m_oExportToolStripButton
            // 
            this.m_oExportToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_oExportToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_oExportToolStripButton.Image")));
            this.m_oExportToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_oExportToolStripButton.Name = "m_oExportToolStripButton";
            this.m_oExportToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_oExportToolStripButton.Text = "Export Tags";
            this.m_oExportToolStripButton.Click += new System.EventHandler(this.Export_Click);
            // 
            // m_oMonitorToolStripButton
            // 
            this.m_oMonitorToolStripButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_oMonitorToolStripButton.Image = ((System.Drawing.Image)(resources.GetObject("m_oMonitorToolStripButton.Image")));
            this.m_oMonitorToolStripButton.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_oMonitorToolStripButton.Name = "m_oMonitorToolStripButton";
            this.m_oMonitorToolStripButton.Size = new System.Drawing.Size(23, 22);
            this.m_oMonitorToolStripButton.Text = "Monitor Tag Values";
            this.m_oMonitorToolStripButton.Click += new System.EventHandler(this.MonitorMenuItem_Click);
            // 
            // m_oLogPanel
            // 
            this.m_oLogPanel.Controls.Add(this.m_oLogList);
            this.m_oLogPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_oLogPanel.Location = new System.Drawing.Point(0, 422);
            this.m_oLogPanel.Name = "m_oLogPanel";
            this.m_oLogPanel.Size = new System.Drawing.Size(640, 36);
            this.m_oLogPanel.TabIndex = 19;
            this.m_oLogPanel.Visible = false;
            // 
            // m_oLogList
            // 
            this.m_oLogList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_oLogList.FormattingEnabled = true;
            this.m_oLogList.Location = new System.Drawing.Point(0, 0);
            this.m_oLogList.Name = "m_oLogList";
            this.m_oLogList.Size = new System.Drawing.Size(640, 30);
            this.m_oLogList.TabIndex = 0;
            // 
            // splitter1
            // 
            this.splitter1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter1.Location = new System.Drawing.Point(0, 419);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(640, 3);
            this.splitter1.TabIndex = 20;
            this.splitter1.TabStop = false;
            this.splitter1.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.m_oConfigTree);
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 49);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 370);
            this.panel1.TabIndex = 1;
            // 
            // splitter2
            // 
            this.splitter2.Location = new System.Drawing.Point(200, 49);
            this.splitter2.Name = "splitter2";
            this.splitter2.Size = new System.Drawing.Size(3, 370);
            this.splitter2.TabIndex = 21;
            this.splitter2.TabStop = false;
            // 
            // m_oTagList
            // 
            this.m_oTagList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_oNameColumn,
            this.m_oDataSourceColumn,
            this.m_oPathColumn,
            this.m_oDataTypeColumn,
            this.m_oAccessRightsColumn,
            this.m_oSwapColumn,
            this.m_oScalingColumn,
            this.m_oOfflineAction,
            this.m_oValueColumn,
            this.m_oQualityColumn});
            this.m_oTagList.ContextMenuStrip = this.m_oTagConfigContextMenuStrip;
            this.m_oTagList.FullRowSelect = true;
            this.m_oTagList.GridLines = true;
            this.m_oTagList.HideSelection = false;
            this.m_oTagList.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            listViewItem1});
            this.m_oTagList.Location = new System.Drawing.Point(218, 394);
            this.m_oTagList.Name = "m_oTagList";
            this.m_oTagList.Size = new System.Drawing.Size(581, 86);
            this.m_oTagList.SmallImageList = this.m_oListViewHightHack;
            this.m_oTagList.TabIndex = 18;
            this.m_oTagList.UseCompatibleStateImageBehavior = false;
            this.m_oTagList.View = System.Windows.Forms.View.Details;
            this.m_oTagList.Visible = false;
            this.m_oTagList.SelectedIndexChanged += new System.EventHandler(this.TagList_SelectedIndexChanged);
            this.m_oTagList.Enter += new System.EventHandler(this.TagList_Enter);
            this.m_oTagList.ItemChanged += new CustomListView.ListViewEx.ItemChangedHandler(this.TagList_ItemChanged);
            // 
            // m_oNameColumn
            // 
            this.m_oNameColumn.Text = "Name";
            this.m_oNameColumn.Width = 144;
            // 
            // m_oDataSourceColumn
            // 
            this.m_oDataSourceColumn.Text = "Data source";
            this.m_oDataSourceColumn.Width = 123;
            // 
            // m_oPathColumn
            // 
            this.m_oPathColumn.Text = "Address";
            this.m_oPathColumn.Width = 80;
            // 
            // m_oDataTypeColumn
            // 
            this.m_oDataTypeColumn.Text = "Data type";
            this.m_oDataTypeColumn.Width = 71;
            // 
            // m_oAccessRightsColumn
            // 
            this.m_oAccessRightsColumn.Text = "R/W";
            this.m_oAccessRightsColumn.Width = 39;
            // 
            // m_oSwapColumn
            // 
            this.m_oSwapColumn.Text = "Swap";
            // 
            // m_oScalingColumn
            // 
            this.m_oScalingColumn.Text = "Scaling";
            this.m_oScalingColumn.Width = 54;
            // 
            // m_oOfflineAction
            // 
            this.m_oOfflineAction.Text = "Offline Action";
            this.m_oOfflineAction.Width = 89;
            // 
            // m_oValueColumn
            // 
            this.m_oValueColumn.Text = "Value";
            this.m_oValueColumn.Width = 67;
            // 
            // m_oQualityColumn
            // 
            this.m_oQualityColumn.Text = "Quality";
            this.m_oQualityColumn.Width = 55;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.m_oTagList);
            this.Controls.Add(this.splitter2);
            this.Controls.Add(this.m_oDataSourcePanel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.m_oLogPanel);
            this.Controls.Add(this.toolStripMain);
            this.Controls.Add(this.statusStripMain);
            this.Controls.Add(this.MenuStripMain);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.MainMenuStrip = this.MenuStripMain;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Evvedex OPC Server Configurator";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Activated += new System.EventHandler(this.MainForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.statusStripMain.ResumeLayout(false);
            this.statusStripMain.PerformLayout();
            this.MenuStripMain.ResumeLayout(false);
            this.MenuStripMain.PerformLayout();
            this.m_oServerConfigContextMenuStrip.ResumeLayout(false);
            this.m_oTagConfigContextMenuStrip.ResumeLayout(false);
            this.m_oDataSourcePanel.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.m_oTagGroupContextMenuStrip.ResumeLayout(false);
            this.toolStripMain.ResumeLayout(false);
            this.toolStripMain.PerformLayout();
            this.m_oLogPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
			#endregion

        #region Action helper classes
        /// <summary>
        /// Button action for a tag's Address cell. It opens the address selection form for the tag;
        /// on OK the form's Text becomes the cell value and success is flagged, otherwise it
        /// returns "" and flags failure.
        /// </summary>
        internal class ABSIOButtonAction : CustomListView.ButtonAction
        {
            XmlDocument m_oXmlDocument;
            XmlNode m_oTag;

            public ABSIOButtonAction(XmlDocument oConfigXmlDoc, XmlNode oTagXmlNode) 
            {
                m_oXmlDocument = oConfigXmlDoc;
                m_oTag = oTagXmlNode;
            }

            public override string OnButtonClick()
            {
                ABSIOSelectionForm _oABSIOSelectionForm = new ABSIOSelectionForm(m_oXmlDocument, m_oTag);
                _oABSIOSelectionForm.ShowDialog();
                if (_oABSIOSelectionForm.DialogResult == DialogResult.OK)
                {
                    m_fActionSucceeded = true;
                    return _oABSIOSelectionForm.Text;
                }
                m_fActionSucceeded = false;
                return "";
            }
        }
        /// <summary>
        /// Button action for a tag's Scaling cell. On OK it saves the whole document to the file
        /// name given at construction, the working file in RefreshForm, then returns the form's
        /// Text as the cell value.
        /// </summary>
        internal class ScalingButtonAction : CustomListView.ButtonAction
        {
            XmlDocument m_oXmlDocument;
            string m_oXmlDocName;
            XmlNode m_oTag;

            public ScalingButtonAction(XmlDocument oConfigXmlDoc, string oXmlDocName, XmlNode oTagXmlNode)
            {
                this.m_oXmlDocument = oConfigXmlDoc;
                this.m_oXmlDocName = oXmlDocName;
                this.m_oTag = oTagXmlNode;
            }

            public override string OnButtonClick()
            {
                ScalingSettingsForm _oScalingSettings = new ScalingSettingsForm(m_oXmlDocument, m_oTag);
                _oScalingSettings.ShowDialog();
                if (_oScalingSettings.DialogResult == DialogResult.OK)
                {
                    m_fActionSucceeded = true;
                    m_oXmlDocument.Save(m_oXmlDocName);
                    return _oScalingSettings.Text;
                }
                m_fActionSucceeded = false;
                return "";
            }
        }
        /// <summary>
        /// Button action for a TransportPathID parameter. It lets the native library show its path
        /// selection and returns the chosen path id as decimal text.
        /// </summary>
        internal class TPSelectionAction : CustomListView.ButtonAction
        {
            /// <summary>
            /// Status codes returned by the native library; these values must match the ones it
            /// returns. Only TP_ERR_NONE counts as success here.
            /// </summary>
            enum ABS_StatusType 
            {
                TP_ERR_NONE =             0,
                TP_ERR_OTHER =            1,
                TP_ERR_WIN_FAIL =         2,
                TP_ERR_MEM_ALLOC =        3,
                TP_ERR_CONFIG =           4,
                TP_ERR_ABORTED =          5,
                TP_ERR_MEM_SIZE =         6,
                TP_ERR_OPEN =             7,
                TP_ERR_NO_HW =            8,
                TP_ERR_VERIFY =           9,
                TP_ERR_NOT_OPEN =        10,
                TP_ERR_INVALID_PATH_ID = 11,
                TP_ERR_NULL_FUNCTION =   12,
                TP_ERR_INIT =            13,
                /* add possible error codes, 0x1000 to 0x1FFF reserved for ABS */
                ABS_ERR_NOT_PARALLEL_PATH = 0x1000,
                ABS_ERR_TIMEOUT           = 0x1001,
                ABS_ERR_PARAMETER         = 0x1002,
                ABS_ERR_UNSUPPORTED       = 0x1003
            } ;
            /// <summary>
            /// Both functions are resolved from the native library on first use.
            /// </summary>
            [DllImport("HMSABS.dll")]
            private static extern unsafe ABS_StatusType ABS_UserSelectPath(uint* plPathId, void** ppxPath);
            [DllImport("HMSABS.dll")]
            private static extern unsafe ABS_StatusType ABS_DestroyPath(void* pxPath);
            /// <summary>
            /// The native call writes through pointers into these two fields, so they live on the
            /// object and are pinned during the call.
            /// </summary>
            uint plPathId;
            unsafe void* ppxPath;

            public override unsafe string OnButtonClick()
            {
                // Starts as a failure code, so success depends only on what the call returns.
                ABS_StatusType result = ABS_StatusType.TP_ERR_INIT;
                // fixed pins both fields so the garbage collector cannot move the object while the
                // native code writes through the pointers.
                fixed (void** unsafePPxPath = &ppxPath)
                {
                    fixed (uint* unsafePlPathId = &plPathId)
                    {
                        result = ABS_UserSelectPath(unsafePlPathId, unsafePPxPath);
                    }
                }
                // An aborted or failed selection leaves the cell unchanged.
                if (result != ABS_StatusType.TP_ERR_NONE)
                {
                    m_fActionSucceeded = false;
                    return "";
                }
                // After a successful selection the returned path object is released at once; only
                // the id is kept.
                ABS_DestroyPath(ppxPath);
                m_fActionSucceeded = true;
                return plPathId.ToString();
            }
        }
        #endregion
    }
}
