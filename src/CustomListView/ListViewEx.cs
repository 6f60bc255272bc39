using System;
using System.Collections;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CustomListView
{
    /// <summary>
    /// A *Ex ListView type which enable inline editing of subitems
    /// </summary>
    public class ListViewEx : ListView
    {
        private const int HACK_CELL_HEIGHT = 20;

        /// <summary>
        /// Special case win32-structure needed for callbacks
        /// </summary>
        internal struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }

        /// <summary>
        /// Some win32-structures needed for scrolling etc
        /// </summary>
        internal class Win32 {
            public const int LVM_GETSUBITEMRECT = (0x1000 + 56);
            public const int LVIR_BOUNDS = 0;

            public const int SB_HORZ              = 0;
            public const int SB_VERT              = 1;
            public const int SB_CTL               = 2;
            public const int SB_BOTH              = 3;

            public const int WM_SIZE              = 0x0005;
            public const int WM_ERASEBKGND        = 0x0014;
            public const int WM_HSCROLL           = 0x0114;
            public const int WM_VSCROLL           = 0x0115;
            public const int WM_MOUSEWHEEL        = 0x020A;

            public const int SB_LINELEFT          = 0;
            public const int SB_LINERIGHT         = 1;
            public const int SB_PAGELEFT          = 2;
            public const int SB_PAGERIGHT         = 3;
            public const int SB_THUMBPOSITION     = 4;
            public const int SB_THUMBTRACK        = 5;
            public const int SB_LEFT              = 6;
            public const int SB_RIGHT             = 7;
            public const int SB_ENDSCROLL         = 8;

            public const int SIF_TRACKPOS         = 0x0010;
            public const int SIF_RANGE            = 0x0001;
            public const int SIF_POS              = 0x0004;
            public const int SIF_PAGE             = 0x0002;
            public const int SIF_ALL              = (SIF_TRACKPOS | SIF_RANGE | SIF_PAGE | SIF_POS);

            [DllImport("user32.dll", EntryPoint="SendMessage", SetLastError=true)]
            public static extern int SendMessage(IntPtr hWnd, int messageID, int wParam, ref RECT lParam);

            [DllImport("user32.dll", EntryPoint="GetScrollInfo", SetLastError=true)]
            public static extern int GetScrollInfo(IntPtr hWnd, int n, ref ScrollInfoStruct lpScrollInfo);

            public struct ScrollInfoStruct {
                public int cbSize;
                public int fMask;
                public int nMin;
                public int nMax;
                public int nPage;
                public int nPos;
                public int nTrackPos;
            }
        }

        /// <summary>
        /// Internal helper-class
        /// </summary>
        internal class SubItem
        {
            public readonly int row;
            public readonly int col;
            public SubItem(int row, int col)
            {
                this.row = row;
                this.col = col;
            }

            // Keys for the same cell are equal, so registering a cell again replaces its entry.
            public override bool Equals(object obj)
            {
                SubItem other = obj as SubItem;
                return other != null && other.row == this.row && other.col == this.col;
            }

            public override int GetHashCode()
            {
                return this.row * 397 ^ this.col;
            }
        }

        /// <summary>
        /// Base class for all our custom subitem controls
        /// </summary>
        internal class ListViewEditControl : Panel
        {
            /// <summary>
            /// Event for text changes, as Control has no TextChanged
            /// </summary>
            public event EventHandler TextChanged;

            /// <summary>
            /// Event dispatcher
            /// </summary>
            protected virtual void OnTextChanged(System.EventArgs e)
            {
                if (TextChanged != null) 
                {
                    EventArgs ea = new EventArgs();
                    TextChanged(this, ea);
                }
            }

            public readonly int row;
            public readonly int col;
            public Point OrigLocation;
            public ListViewEditControl(int row, int col, Point location, Point scroll)
            {
                this.row = row;
                this.col = col;
                this.Location = location;
                // OrigLocation stores the position as if the list were unscrolled. Example: placed
                // at Y 40 while scrolled down 60 pixels, it stores 100, so a later ScrollMove(0,
                // 60) puts it back at 40.
                this.OrigLocation = new Point(location.X + scroll.X, location.Y + scroll.Y);
            }

            public void ScrollMove(int x, int y)
            {
                // The current scroll offset is subtracted from the unscrolled position, so the
                // editor moves opposite to the scroll.
                this.Location = new Point(OrigLocation.X - x, OrigLocation.Y - y);
            }

            public void MoveOrigLocation(int offsetx, int offsety)
            {
                // Shifting the unscrolled position by the same amount the visible location moved
                // keeps the two in step after a column resize.
                OrigLocation.X += offsetx;
                OrigLocation.Y += offsety;
            }

            protected override void OnMove(EventArgs e)
            {
                base.OnMove(e);

                // An editor whose top is closer to the list's top than its own height is hidden,
                // which keeps it from being drawn over the column header area once its row scrolls
                // up.
                if (this.Location.Y < this.Height)
                    this.Hide();
                else
                    this.Show();
            }
        }

        /// <summary>
        /// a simple acually-is-a-panel copntrol implementing an inline textbox control
        /// </summary>
        internal class ListViewTextBox : ListViewEditControl
        {
            protected TextBox EditBox;

            /// <summary>
            /// standard constructor
            /// </summary>
            /// <param name="row">row in the parent listview this control will be placed at</param>
            /// <param name="col">col in the parent listview this control will be placed at</param>
            /// <param name="location">where to place this control, in coordinates relative to the parnet</param>
            public ListViewTextBox(int row, int col, Point location, Point scroll) : base(row, col, location, scroll)
            {
                this.BorderStyle = BorderStyle.None;
                this.Margin = new Padding(0, 0, 0, 0);

                this.EditBox = new TextBox();
                this.Controls.Add(EditBox);
                this.EditBox.Location = new Point(7, 3);
                // The size is set from the panel's current height and width; OnSizeChanged later
                // overwrites it with the panel's real size.
                this.EditBox.Size = new Size(this.Height, this.Width);

                this.EditBox.BorderStyle = BorderStyle.None;
                this.EditBox.KeyDown += new KeyEventHandler(EditBox_KeyDown);
            }

            void EditBox_KeyDown(object sender, KeyEventArgs e)
            {
                this.OnKeyDown(e);
            }

            protected override void OnSizeChanged(EventArgs e)
            {
                base.OnSizeChanged(e);

                this.EditBox.Width = this.Width;
                this.EditBox.Height = this.Height;

            }

            protected override void OnEnter(EventArgs e)
            {
                base.OnEnter(e);

                // the subitem control captures focus, pass it on
                this.EditBox.Focus();
            }

            /// <summary>
            /// simple .Text property, useful for edit-controls
            /// </summary>
            public string Text
            {
                get
                {
                    return this.EditBox.Text;
                }
                set
                {
                    this.EditBox.Text = value;
                }
            }
        }

        /// <summary>
        /// a textbox-type control which pops up a selectlist below,
        /// the selection in which goes back to this control
        /// </summary>
        internal class ListViewCombo : ListViewTextBox
        {
            /// <summary>
            /// inner List box control with it's own window to display our combo-items
            /// </summary>
            internal class ListBoxForm : Form
            {
                public ListBox List;

                public ListBoxForm()
                {
                    this.StartPosition = FormStartPosition.Manual;
                    this.FormBorderStyle = FormBorderStyle.None;

                    List = new ListBox();
                    List.MouseClick += new MouseEventHandler(List_MouseClick);
                    List.KeyDown += new KeyEventHandler(List_KeyDown);
                    this.SizeChanged += new EventHandler(ListBoxForm_SizeChanged);
                    List.BorderStyle = BorderStyle.None;
                    List.IntegralHeight = false;
                    List.Location = new Point(1, 1);
                    this.Controls.Add(List);
                    this.ShowInTaskbar = false;

                    this.BackColor = Color.Black;
                    // Mono's ListBox takes its parent's back colour; the black frame would hide
                    // the entries.
                    List.BackColor = SystemColors.Window;
                }

                void ListBoxForm_SizeChanged(object sender, EventArgs e)
                {
                    List.Height = this.Height - 2;
                    List.Width = this.Width - 2;
                }

                void List_KeyDown(object sender, KeyEventArgs e)
                {
                    if (e.KeyCode == Keys.Enter || (e.Alt && e.KeyCode == Keys.Down))
                    {
                        this.DialogResult = DialogResult.OK;
                        this.Hide();
                    }
                    else if (e.KeyCode == Keys.Escape)
                    {
                        this.DialogResult = DialogResult.Cancel;
                        this.Hide();
                    }
                }

                void List_MouseClick(object sender, MouseEventArgs e)
                {
                    this.DialogResult = DialogResult.OK;
                    this.Hide();
                }
            }

            private ListBoxForm ListBox;

            // the dropdown button
            private Button ComboButton;

            public int CollapsedHeight;

            /// <summary>
            /// standard constructor
            /// </summary>
            /// <param name="row">row in the parent listview this control will be placed at</param>
            /// <param name="col">col in the parent listview this control will be placed at</param>
            /// <param name="location">where to place this control, in coordinates relative to the parnet</param>
            /// <param name="data">list of items the user is able to select from</param>
            public ListViewCombo(int row, int col, Point location, Point scroll, StringCollection data) : base(row, col, location, scroll)
            {
                this.EditBox.Location = new Point(5, 3);

                this.ListBox = new ListBoxForm();
                this.ListBox.Location = this.PointToScreen(new Point(-1,-1)); // a bit to the left
                this.ListBox.Visible = false;
                this.ListBox.VisibleChanged += new EventHandler(ListBox_VisibleChanged);
                this.ListBox.KeyDown += new KeyEventHandler(List_KeyDown);
                this.ListBox.Deactivate += new EventHandler(ListBox_Deactivate);
                this.ListBox.Load += new EventHandler(ListBox_Load);

                this.ComboButton = new Button();
                this.ComboButton.Click += new EventHandler(ComboButton_Click);
                this.ComboButton.Width = this.Height;
                this.ComboButton.Location = new Point(this.Width - ComboButton.Width - 5, 0);
                this.ComboButton.Image = MelmeVia.Properties.Resources.drop_down;
                this.ComboButton.UseVisualStyleBackColor = true;
                this.ComboButton.TabStop = false;
                this.Controls.Add(this.ComboButton);

                this.EditBox.KeyDown += new KeyEventHandler(Edit_KeyDown);
                this.EditBox.KeyPress += new KeyPressEventHandler(Edit_KeyPress);

                this.ComboButton.Show();
                this.SetComboItems(data);
            }

            protected override void Dispose(bool disposing)
            {
                // The drop-down list is a top-level form, not a child control, so it goes with
                // its combo here.
                if (disposing)
                    this.ListBox.Dispose();
                base.Dispose(disposing);
            }

            void ListBox_Load(object sender, EventArgs e)
            {
                // The two extra pixels leave room for the one-pixel black frame around the list.
                this.ListBox.Height = this.ListBox.List.PreferredHeight + 2;

                int width = GetDropDownWidth();
                if (this.Width > width)
                    this.ListBox.Width = this.Width;
                else
                    this.ListBox.Width = width;
            }

            void ListBox_VisibleChanged(object sender, EventArgs e)
            {
                if (this.ListBox.Visible == false)
                {
                    // can do the copyback here if the user
                    //pressed return or a mouse click
                    if (   (this.ListBox.List.SelectedItem != null) 
                        && this.ListBox.DialogResult == DialogResult.OK)
                    {
                        this.EditBox.Text = this.ListBox.List.SelectedItem.ToString();
                    }

                    // OnTextChanged fires on every close, including cancel.
                    this.OnTextChanged(e);
                    this.EditBox.Focus();
                }
            }

            void ListBox_Deactivate(object sender, EventArgs e)
            {
                // A click on the drop-down button deactivates the popup first; leaving it open
                // here lets the button's own click toggle it shut instead of reopening it.
                if (!this.ComboButton.Focused)
                    this.DroppedDown = false;
            }

            public void SetComboItems(StringCollection oNewItems)
            {
                this.ListBox.List.Items.Clear();
                foreach (string item in oNewItems)
                    this.ListBox.List.Items.Add(item);
            }

            public bool DroppedDown
            {
                set
                {
                    if (value)
                    {
                        // as the window is openend as a toplevel window
                        // we have to give it coordinates in absolute scale
                        Point pos = this.PointToScreen(new Point(0, this.CollapsedHeight));

                        // if the window wold open below the visible area
                        // move it so it opens "upward" instead
                        if (Screen.GetBounds(pos).Bottom < pos.Y + this.ListBox.Height)
                            pos.Y -= this.ListBox.Height + this.CollapsedHeight + 1;

                        this.ListBox.Location = pos;
                        this.ListBox.Height = this.ListBox.List.PreferredHeight + 2;

                        int width = GetDropDownWidth();
                        if (this.Width > width)
                            this.ListBox.Width = this.Width;
                        else
                            this.ListBox.Width = width;

                        // The entry matching the current text is pre-selected; text with no match
                        // gives -1, so nothing is selected.
                        this.ListBox.List.SelectedIndex = this.ListBox.List.Items.IndexOf(this.EditBox.Text);

                        this.ListBox.Visible = true;
                    }
                    else
                        this.ListBox.Hide();
                }

                get
                {
                    return this.ListBox.Visible;
                }
            }

            /// <summary>
            /// find the width to use for the dropdown,
            /// normally it will just be the width of the selection control,
            /// but this method wil keep track of the longest item and return
            /// something that is wide enough to hold that one
            /// </summary>
            /// <returns>width in pixels</returns>
            private int GetDropDownWidth()
            {
                // With no items, the popup keeps its current width.
                if (this.ListBox.List.Items.Count == 0)
                    return this.ListBox.Width;

                string biggest = this.ListBox.List.Items[0].ToString();

                foreach (object item in this.ListBox.List.Items)
                    if (biggest.Length < item.ToString().Length)
                        biggest = item.ToString();

                // Only the longest string by character count is measured, which can differ from
                // the widest one when drawn.
                using (Graphics g = this.CreateGraphics())
                    return (int) (g.MeasureString(biggest, this.Font).Width);
            }


            protected override void OnSizeChanged(EventArgs e)
            {
                base.OnSizeChanged(e);
    
                // The plus-two border allowance used elsewhere is left out here; the popup is
                // resized again each time it opens.
                this.ListBox.Height = this.ListBox.List.PreferredHeight;
                this.ListBox.Location = this.PointToScreen(new Point(0, this.CollapsedHeight));

                this.ComboButton.Height = this.CollapsedHeight;
                this.ComboButton.Width = this.CollapsedHeight;
                this.ComboButton.Location = new Point(this.Width - ComboButton.Width,0);
                // The edit box is narrowed by the button width plus a five-pixel margin so the two
                // do not overlap.
                this.EditBox.Width = this.Width - ComboButton.Width - 5;
            }

            void ComboButton_Click(object sender, EventArgs e)
            {
                this.DroppedDown = (this.DroppedDown == false);
            }


            void Edit_KeyDown(object sender, KeyEventArgs e)
            {
                if ((e.KeyCode == Keys.Down) && e.Alt)
                {
                    if (!this.DroppedDown)
                    {
                        this.DroppedDown = true;
                        this.ListBox.Focus();
                    }

                    e.SuppressKeyPress = true;
                }
            }

            void List_KeyDown(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Enter)
                {
                    this.DroppedDown = false;
                    this.Height = this.CollapsedHeight;

                    if (this.ListBox.List.SelectedItem != null)
                    {
                        this.EditBox.Text = this.ListBox.List.SelectedItem.ToString();
                    }

                    this.OnTextChanged(e);
                    this.EditBox.Focus();
                    
                    e.SuppressKeyPress = true;
                }
            }

            void Edit_KeyPress(object sender, KeyPressEventArgs e)
            {
                // Every key press is marked handled, so the combo text can change only by picking
                // from the list.
                e.Handled = true;
            }
        }

        /// <summary>
        /// simple control which displays a textbox with a button next to it
        /// the button in turn can implement whatever functionality wanted,
        /// as it gets passed - to the constructor - a class mplementing ButtonAction(), 
        /// whichs OnButtonClick then will be executed in a delegate-style manner
        /// </summary>
        internal class ListViewButton : ListViewTextBox
        {
            // ..and it's button
            private Button BrowseButton;

            public ButtonAction m_ButtonAction;

            /// <summary>
            /// standard constructor
            /// </summary>
            /// <param name="row">row in the parent listview this control will be placed at</param>
            /// <param name="col">col in the parent listview this control will be placed at</param>
            /// <param name="location">where to place this control, in coordinates relative to the parnet</param>
            public ListViewButton(int row, int col, Point location, Point scroll) : base(row, col, location, scroll)
            {
                this.EditBox.Location = new Point(5, 3);

                this.BrowseButton = new Button();
                this.BrowseButton.Click += new EventHandler(BrowseButton_Click);
                this.BrowseButton.Width = this.Height;
                this.BrowseButton.Location = new Point(this.Width - BrowseButton.Width - 5, 0);
                this.BrowseButton.Image = MelmeVia.Properties.Resources.ellipse;
                this.BrowseButton.UseVisualStyleBackColor = true;
                this.Controls.Add(this.BrowseButton);

                this.BrowseButton.Show();
            }

            protected override void OnSizeChanged(EventArgs e)
            {
                base.OnSizeChanged(e);

                this.BrowseButton.Height = this.Height;
                this.BrowseButton.Width = this.Height;
                this.EditBox.Width = this.Width - BrowseButton.Width - 5;
                this.BrowseButton.Location = new Point(this.Width - BrowseButton.Width, 0);
            }

            private void BrowseButton_Click(object sender, EventArgs e)
            {
                try
                {
                    string line;
                    // The action must be set before the button is clicked; an exception from it,
                    // or a null action, is traced and ignored.
                    line = m_ButtonAction.OnButtonClick();

                    // The text changes and the change is reported only when the action says it
                    // succeeded.
                    if (this.m_ButtonAction.ActionSucceeded)
                    {
                        this.EditBox.Text = line;
                        this.OnTextChanged(e);
                        this.EditBox.Focus();
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.ToString());
                }
            }
        }
 
        /// <summary>
        /// Delegate declaration for ItemChanged, enables sending info about which item changed in the *Ex-listview
        /// </summary>
        public delegate void ItemChangedHandler(object sender, ItemChangedArgs ca);

        /// <summary>
        /// Construct an empty  *Ex ListView
        /// </summary>
        public ListViewEx() : base()
        {
            // set it to -1 so no value in focus by default
            this.currentColumn = -1;

            // reduces flicker between the listview and the overlayed controls during 
            // resize ops, without doing this it also gave wierd hangups occasionally, drawn controls would vanish
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            // enable notify message recieving below
            this.SetStyle(ControlStyles.EnableNotifyMessage, true);
        }

        /// <summary>
        /// Adds behaviour to catch scroll messages and move the editcontrols accordingly
        /// </summary>
        /// <param name="m">incoming winmessage</param>
        protected override void WndProc(ref Message m)
        {
            // The base handler runs first so the control has already scrolled or resized before
            // the scroll positions are read; reading them earlier would place editors one step
            // behind.
            base.WndProc(ref m);

            if (m.Msg == Win32.WM_HSCROLL || m.Msg == Win32.WM_VSCROLL || m.Msg == Win32.WM_SIZE || m.Msg == Win32.WM_MOUSEWHEEL)
            {
                int hpos,vpos;

                Win32.ScrollInfoStruct s = new Win32.ScrollInfoStruct();
                s.fMask = Win32.SIF_ALL;
                s.cbSize = Marshal.SizeOf(s);
                Win32.GetScrollInfo(m.HWnd, Win32.SB_HORZ, ref s);
                hpos = s.nPos;

                s.fMask = Win32.SIF_ALL;
                s.cbSize = Marshal.SizeOf(s);
                Win32.GetScrollInfo(m.HWnd, Win32.SB_VERT, ref s);
                // The vertical scroll position is counted in rows, not pixels, so it is multiplied
                // by the row height cached from the selected item. Example: position 3 with
                // 20-pixel rows gives an offset of 60.
                vpos = s.nPos * this.selectedItemHeight;

                foreach (Control c in this.Controls)
                {
                    // Every child control is cast to the edit-control base type, so only inline
                    // editors may be added to this list's Controls collection; any other child
                    // throws here.
                    ListViewEditControl lvc = (ListViewEditControl)c;
                    lvc.ScrollMove(hpos,vpos);
                }
            }
        }


        /// <summary>
        /// use win-IPC to get a subitems rect. 
        /// <seealso cref="http://support.microsoft.com/?scid=kb%3Ben-us%3B183258&x=15&y=16"/>
        /// </summary>
        /// <param name="item">the parent item</param>
        /// <param name="subItemIndex">subitems idx number in the above item</param>
        /// <returns>a rect with the absoulte coordinates of the subitem</returns>
        private RECT GetSubItemRect(ListViewItem item, int subItemIndex)
        {
            RECT r = new RECT();

            // Row and col are reset first so that a failed lookup leaves both at -1; callers read
            // these fields after the call.
            this.row = -1;
            this.col = -1;

            if (item != null)
            {
                // set top according to calling convention of
                // LVM_GETSUBITEMRECT
                r.top = subItemIndex + 1; 
                r.left = Win32.LVIR_BOUNDS;

                try
                {
                    int result = 
                        // .Handle is needed as win-32 doesnt know about c#s native Handle, but know Thandle LOL
                        Win32.SendMessage(this.Handle,
                        // message to send, LVM_GETSUBITEMRECT , LVM_FIRST + 56
                        Win32.LVM_GETSUBITEMRECT,
                        // which item to select
                        item.Index,
                        // ref on our rect, eitherway will return that struct
                        ref r);

                    if (result != 0)
                    {
                        this.row = item.Index;
                        // Col is stored as one more than the index passed in, so calling with i -
                        // 1 makes col equal to column i.
                        this.col = subItemIndex + 1;
                    }
                    else
                        throw new System.ComponentModel.Win32Exception();
                }
                catch (Win32Exception ex)
                {
                    Trace.WriteLine(String.Format("Exception while getting subitem rect, {0}", ex.Message));
                }
            }

            return r;
        }

        /// <summary>
        /// use win-IPC to get a subitems rect.  i know - "double code" is nasty - but as
        /// this call passes a ref on an already defined struct, it cant be easily 
        /// wrapped up into a sharedly call...
        /// 
        /// <seealso cref="http://support.microsoft.com/?scid=kb%3Ben-us%3B183258&x=15&y=16"/>
        /// </summary>
        /// <param name="clickPoint">a point from the parent *Ex listview, usually recieved in an WinMouse-event</param>
        /// <returns>a rect with the absoulte coordinates of the subitem which contians the given point</returns>
        private RECT GetSubItemRect(Point clickPoint)
        {
            RECT r = new RECT();

            this.row = -1;
            this.col = -1;

            // try get subitem
            ListViewItem item = this.GetItemAt(clickPoint.X, clickPoint.Y);

            if (item != null)
            {
                // loop over columsn, ugly, but works....
                for (int i = 0; i < Columns.Count; i++)
                {
                    // set top according to calling convention of
                    // LVM_GETSUBITEMRECT
                    r.top = i + 1; 
                    r.left = Win32.LVIR_BOUNDS;

                    try
                    {
                        int result = 
                            // .Handle is needed as win-32 doesnt know about c#s native Handle, but know Thandle LOL
                            Win32.SendMessage(this.Handle,
                            // message to send, LVM_GETSUBITEMRECT , LVM_FIRST + 56
                            Win32.LVM_GETSUBITEMRECT,

                            // which item
                            item.Index,
                            // ref on our rect, eitherway will return that struct
                            ref r);

                        // if found subitem
                        if (result != 0)
                        {
                            // leftmost subitem special case
                            if (clickPoint.X  < r.left)
                            {
                                this.row = item.Index;
                                this.col = 0;
                                break;
                            }
                            else if (    (clickPoint.X >= r.left)
                                && (clickPoint.X <= r.right))
                            {
                                this.row = item.Index;
                                this.col = i + 1;
                                break;
                            }
                        }
                        else
                            throw new System.ComponentModel.Win32Exception();
                    }
                    catch (Win32Exception ex)
                    {
                        Trace.WriteLine(String.Format("Exception while getting subitem rect, {0}", ex.Message));
                    }
                }
            }

            return r;
        }

        /// <summary>
        /// Event implementing "TextChanged" type behaviour.
        /// </summary>
        public event ItemChangedHandler ItemChanged;

        /// <summary>
        /// control if a subitem should always contain the full subitems collection. note that
        /// this only is useful when adding cells with contents
        /// </summary>
        public bool AddSubItem
        {
            set
            {
                this.addSubItem = value;
            }
        }

        private bool addSubItem;

        /// <summary>
        /// control if a combobox gets hidden and the subitem control changed
        /// after a selection happens
        /// </summary>
        public bool HideComboAfterSelChange
        {
            set
            {
                this.hideComboAfterSelChange = value;
            }
        }

        private bool hideComboAfterSelChange;

        private bool hideButtonAfterSelChange;
        /// <summary>
        /// control if a Combo button gets hidden and the subitem control changed
        /// after a selection happens
        /// </summary>
        public bool HideButtonAfterSelChange
        {
            set
            {
                this.hideButtonAfterSelChange = value;
            }
        }

        /// <summary>
        /// row of insert point for adding new subitems
        /// </summary>
        private int row = -1;

        /// <summary>
        /// col of insert point for adding new subitems - no subitem
        /// can inhabit column 0
        /// </summary>
        private int col = -1;

        /// <summary>
        /// a collection of all custom cells - either collections of strings
        /// to use for dropdown lists or whatever other type wanted for cells
        /// which have buttons
        /// </summary>
        private Hashtable customCells = new Hashtable();

        /// <summary>
        /// control (or subitem-custom-control) with focus before next refresh occurs - used
        /// for restoring focus
        /// </summary>
        private int currentColumn;

        /// <summary>
        /// Add a normal text input box to the list item - by default, all subitems will use this
        /// type of control
        /// </summary>
        /// <param name="row">row</param>
        /// <param name="col">col</param>
        public void AddEditableCell(int row, int col)
        {
            // A second call for the same cell replaces its entry; a null value means a plain text
            // box.
            this.customCells[new SubItem(row, col)] = null;
        }

        /// <summary>
        /// Add a subitem control where the selectable output resembles a combo box
        /// </summary>
        /// <param name="row">row</param>
        /// <param name="col">col</param>
        /// <param name="data">text strings to use as the selection list</param>
        public void AddComboBoxCell(int row, int col, StringCollection data)
        {
            // Any existing entry matching this cell, including a wildcard entry, is removed first
            // so the combo data takes its place.
            SubItem key = GetKey(new SubItem(row, col));
            if (key != null)
                this.customCells.Remove(key);

            this.customCells[new SubItem(row, col)] = data;
        }

        /// <summary>
        /// Add a subitem control which resembles a combo box
        /// </summary>
        /// <param name="row">row</param>
        /// <param name="col">col</param>
        /// <param name="data">a string array which will be the items in the select list.
        /// can probably be passed as a single staring but never tested....</param>
        public void AddComboBoxCell(int row, int col, string[] data)
        {
            try
            {
                StringCollection sc = new StringCollection();
                sc.AddRange(data);
                AddComboBoxCell(row, col, sc);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Add a text input box with a button next to it
        /// </summary>
        /// <param name="row">row</param>
        /// <param name="col">col</param>
        /// <param name="oButtonAction">A class which implements ButtonAction and will be
        /// called when the apropirate button is pressed,  typcial implementations are File Open dlgs etc</param>
        public void AddButtonCell(int row, int col, ButtonAction oButtonAction)
        {
            this.customCells[new SubItem(row, col)] = oButtonAction;
        }

        /// <summary>
        /// Clear all items and any associated data from the listview
        /// </summary>
        public void ClearAll()
        {
            // Editors are disposed before the items so no editor is left pointing at a row that no
            // longer exists.
            while (this.Controls.Count > 0)
                this.Controls[0].Dispose();
            this.Items.Clear();
            this.customCells.Clear();
        }

        /// <summary>
        /// Revert a subiem back to normal behaviour, clear any underlaying data
        /// </summary>
        /// <param name="row">row</param>
        /// <param name="col">col</param>
        public void ClearCell(int row, int col)
        {
            // This removes the first matching key, which may be a wildcard covering more cells
            // than the one given.
            SubItem key = GetKey(new SubItem(row, col));
            if (key != null)
                this.customCells.Remove(key);

            // The subitem's text is cleared only when it exists, so a row with fewer subitems than
            // col is left as it is; the later columns keep their places.
            if (this.Items[row].SubItems.Count > col)
                this.Items[row].SubItems[col].Text = "";
        }
        
        private int selectedItemHeight = HACK_CELL_HEIGHT;

        /// <summary>
        /// Displays a subitem control - either an inline property-sheet-like list of valid entries to pick from,
        /// or an entirely normal drop-down list selectable thingy
        /// </summary>
        /// <param name="row">row</param>
        /// <param name="col">col</param>
        /// <param name="location">where - in client coordinates -  to place the control</param>
        /// <param name="sz">size of the control being placed</param>
        private void ShowComboBox(int row, int col, Point location, Size sz, StringCollection data)
        {
            try
            {
                int hpos,vpos;

                Win32.ScrollInfoStruct s = new Win32.ScrollInfoStruct();
                s.fMask = Win32.SIF_ALL;
                s.cbSize = Marshal.SizeOf(s);
                Win32.GetScrollInfo(this.Handle, Win32.SB_HORZ, ref s);
                hpos = s.nPos;

                s.fMask = Win32.SIF_ALL;
                s.cbSize = Marshal.SizeOf(s);
                Win32.GetScrollInfo(this.Handle, Win32.SB_VERT, ref s);
                vpos = s.nPos * this.selectedItemHeight;

                // The current scroll offset is passed in so the editor can compute its unscrolled
                // position.
                ListViewCombo textbox = new ListViewCombo(row, col, location, new Point(hpos,vpos), data);

                textbox.Visible = false;
                // CollapsedHeight must be set before Size, because OnSizeChanged uses it to size
                // the drop-down button and place the list.
                textbox.CollapsedHeight = sz.Height;
                textbox.Size = sz;

                // eventhandler to recieve text change        
                textbox.TextChanged += new EventHandler(comboBox_TextChanged);
                textbox.KeyDown += new KeyEventHandler(TextBox_KeyDown);
                textbox.Enter += new EventHandler(ComboBox_Enter);
                // An index out of range here, such as a row with too few subitems, is swallowed by
                // the catch below and no editor is shown.
                textbox.Text = Items[row].SubItems[col].Text;
                textbox.Show();
                // Added once shown: Mono stacks a child above the list's own item window only
                // when it is added with a visible window.
                this.Controls.Add(textbox);
            }
            catch (ArgumentOutOfRangeException){}
        }

        /// <summary>
        /// Displays a subitem control - an inline property-sheet-like text input box
        /// </summary>
        /// <param name="row">row</param>
        /// <param name="col">col</param>
        /// <param name="location">where - in client coordinates -  to place the control</param>
        /// <param name="sz">size of the control being placed</param>
        private void ShowTextBox(int row, int col, Point location, Size sz)
        {
            try
            {
                int hpos,vpos;

                Win32.ScrollInfoStruct s = new Win32.ScrollInfoStruct();
                s.fMask = Win32.SIF_ALL;
                s.cbSize = Marshal.SizeOf(s);
                Win32.GetScrollInfo(this.Handle, Win32.SB_HORZ, ref s);
                hpos = s.nPos;

                s.fMask = Win32.SIF_ALL;
                s.cbSize = Marshal.SizeOf(s);
                Win32.GetScrollInfo(this.Handle, Win32.SB_VERT, ref s);
                vpos = s.nPos * this.selectedItemHeight;

                ListViewTextBox textbox = new ListViewTextBox(row, col, location, new Point(hpos,vpos));
                textbox.Visible = false;

                textbox.Leave += new EventHandler(TextBox_Leave);
                textbox.KeyDown += new KeyEventHandler(TextBox_KeyDown);
                textbox.Enter += new EventHandler(TextBox_Enter);

                textbox.Size = sz;
                textbox.Text = Items[row].SubItems[col].Text;
                textbox.Show();
                // Added once shown, as in ShowComboBox.
                this.Controls.Add(textbox);
            }
            catch (ArgumentOutOfRangeException) {}
        }

        /// <summary>
        /// Displays a text input box with a button next to it
        /// </summary>
        /// <param name="row">row</param>
        /// <param name="col">col</param>
        /// <param name="location">where - in client coordinates -  to place the control</param>
        /// <param name="sz">size of the control being placed</param>
        private void ShowButton(int row, int col, Point location, Size sz, ButtonAction oButtonAction)
        {
            try
            {
                int hpos,vpos;

                Win32.ScrollInfoStruct s = new Win32.ScrollInfoStruct();
                s.fMask = Win32.SIF_ALL;
                s.cbSize = Marshal.SizeOf(s);
                Win32.GetScrollInfo(this.Handle, Win32.SB_HORZ, ref s);
                hpos = s.nPos;

                s.fMask = Win32.SIF_ALL;
                s.cbSize = Marshal.SizeOf(s);
                Win32.GetScrollInfo(this.Handle, Win32.SB_VERT, ref s);
                vpos = s.nPos * this.selectedItemHeight;

                ListViewButton button = new ListViewButton(row, col, location, new Point(hpos,vpos));
                button.Visible = false;
                // The text is cleared first and is filled from the subitem only after the size is
                // set.
                button.Text = "";
                button.m_ButtonAction = oButtonAction;

                // A text change from the browse button goes through the same commit path as
                // leaving the cell.
                button.TextChanged += new EventHandler(TextBox_Leave);
                button.Leave += new EventHandler(TextBox_Leave);
                button.KeyDown += new KeyEventHandler(TextBox_KeyDown);
                button.Enter += new EventHandler(TextBox_Enter);

                button.Size = sz;
                button.Location = location;
                button.Text = Items[row].SubItems[col].Text;
                button.Show();
                // Added once shown, as in ShowComboBox.
                this.Controls.Add(button);
            }
            catch (ArgumentOutOfRangeException) { }
        }

        // ensuer a specific number of subitems are present in an item
        void ValidateAndAddSubItems()
        {
            try
            {
                // Subitems are padded with empty strings up to the column count only when
                // AddSubItem is set, so the editors' reads of SubItems[col] do not go out of
                // range.
                while (this.Items[row].SubItems.Count < this.Columns.Count && this.addSubItem)
                    this.Items[row].SubItems.Add("");
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// wrapper to find the hashdata for the index to use, as the index is "special case" for
        /// negative values 
        /// 
        /// doesnt just look up the key value prop as sometimes the index passed will be a subset of
        /// the index contained in the hashtable, example: unsetting singular cells in an area of entirely custom cells
        /// </summary>
        /// <param name="cell">index to find</param>
        /// <returns>kinda proper index</returns>
        private SubItem GetKey(SubItem cell)
        {
            // Keys are matched in hashtable order, so when a cell is covered by both an exact key
            // and a row or column wildcard, whichever is enumerated first wins.
            try
            {
                foreach (SubItem c in this.customCells.Keys)
                {
                    // if row and col matches, return it
                    if (c.row == cell.row && c.col == cell.col)
                        return c;

                    // just column matches
                    if (c.row == -1 && c.col == cell.col)
                        return c;

                    //  just row matches
                    if (c.row == cell.row && c.col == -1)
                        return c;

                    // rows and colum passed is -1
                    if (c.row == -1 && c.col == -1)	
                        return c;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

            return null;
        }

        /// <summary>
        /// Callback which refreshes cached control data like combo item lists
        /// </summary>
        private void UpdateCustomContols()
        {
            // Index 0 is read before the try block, so calling this with no selected item throws
            // to the caller.
            ListViewItem item = this.SelectedItems[0];

            try
            {
                if (item != null)
                    for (int i = 0; i < this.Columns.Count; i++)
                    {
                        SubItem key = GetKey(new SubItem(row, i));
                        if (key != null && this.customCells[key] != null)
                        {
                            // The type is compared by its simple name, so the data stored for a
                            // combo cell must be a StringCollection itself.
                            if (this.customCells[key].GetType().Name == "StringCollection")
                            {
                                ListViewCombo tb = (ListViewCombo)GetEditControl(i);
                                tb.SetComboItems((StringCollection)this.customCells[key]);
                                tb.Text = item.SubItems[i].Text;

                            }
                            else
                            {
                                ListViewButton tb = (ListViewButton)GetEditControl(i);
                                tb.m_ButtonAction = (ButtonAction)this.customCells[key];
                            }
                        }
                    }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// The editor shown for a column of the selected row; columns without one are skipped in
        /// Controls, so an editor's place there need not be its column.
        /// </summary>
        private ListViewEditControl GetEditControl(int col)
        {
            foreach (ListViewEditControl c in this.Controls)
                if (c.col == col)
                    return c;
            return null;
        }

        private void UpdateCustomControlPositions()
        {
            // Editors exist only while exactly one item is selected, so there is nothing to move
            // otherwise.
            if (this.SelectedItems.Count != 1)
                return;

            ListViewItem parent = SelectedItems[0];

            if (parent != null)
                foreach (Control c in this.Controls)
                {
                    ListViewEditControl tb = (ListViewEditControl)c;

                    // Passing col - 1 asks for the rect of subitem col.
                    RECT subItem = GetSubItemRect(parent, tb.col - 1);

                    // The first column gets its full width; other columns lose one pixel, matching
                    // the sizing used when the editors were created.
                    Size sz = new Size(Columns[tb.col].Width - (tb.col == 0 ? 0 : 1), tb.Height);
                    Point loc = new Point((tb.col == 0 ? subItem.left : subItem.left + 1), (subItem.top));

                    tb.MoveOrigLocation(loc.X - tb.Location.X, loc.Y - tb.Location.Y);
                    tb.Location = loc; 
                    tb.Size = sz;
                }
        }

        protected override void OnColumnWidthChanged(ColumnWidthChangedEventArgs e)
        {
            base.OnColumnWidthChanged(e);
            this.UpdateCustomControlPositions();
        }


        /// <summary>
        /// Updating during the drag as well as after it keeps the editors aligned while a column
        /// edge is moved.
        /// </summary>
        protected override void OnColumnWidthChanging(ColumnWidthChangingEventArgs e)
        {
            base.OnColumnWidthChanging(e);
            this.UpdateCustomControlPositions();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            // A mouse click clears the remembered column, so the next selection change does not
            // send focus back into an editor.
            this.currentColumn = -1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // As on Windows, a right click takes focus from an editor to the list, so the context
            // menu that the editor turned off is turned back on before it opens.
            if (e.Button == MouseButtons.Right)
                this.Focus();
        }

        protected override void OnNotifyMessage(Message m)
        {
            // Background erase messages are not passed on, which keeps the list from flickering
            // under its editors.
            if (m.Msg != Win32.WM_ERASEBKGND)
                base.OnNotifyMessage(m);
        }

        /// <summary>
        /// Called when the selection in the Listview changes. Will calculate thepossible inline control placement,
        /// height/widths etc - and call the appropirate control-creation code
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);

            // Any selection other than a single item disposes all editors and returns focus to the
            // list.
            if (this.SelectedItems.Count != 1)
            {
                while (this.Controls.Count > 0)
                    this.Controls[0].Dispose();
                this.Focus();
                return;
            }

            ListViewItem item = this.SelectedItems[0];

            try
            {
                if (item != null)
                {
                    // The row height is cached here and later turns scroll positions, which are
                    // counted in rows, into pixels.
                    this.selectedItemHeight = item.Bounds.Height;

                    for (int i = 0; i < Columns.Count; i++)
                    {
                        // Passing i - 1 makes the message ask for subitem i, and it leaves
                        // this.row and this.col set to the selected row and column i, which the
                        // lines below read.
                        RECT r = GetSubItemRect(item, i - 1);

                        // The lookup uses the row set by the GetSubItemRect call just above.
                        SubItem key = GetKey(new SubItem(row, i));
                        if (key != null)
                        {
                            // Columns[col] is the column that GetSubItemRect just recorded, which
                            // equals i on success; columns after the first lose one pixel so the
                            // grid line stays visible.
                            Size sz = new Size(Columns[col].Width - (i == 0 ? 0 : 1), Items[row].Bounds.Height - 1);
                            // For the first column the rect starts at the row's left edge; other
                            // columns are moved one pixel right past the grid line.
                            Point pt = new Point((i == 0 ? r.left : r.left + 1), r.top);

                            this.ValidateAndAddSubItems();

                            if (this.customCells[key] == null)
                                this.ShowTextBox(row, i, pt, sz);
                            else if (this.customCells[key].GetType().Name == "StringCollection")
                                this.ShowComboBox(row, i, pt, sz, (StringCollection)this.customCells[key]);
                            else
                                this.ShowButton(row, i, pt, sz, (ButtonAction)this.customCells[key]);
                        }
                    }

                    // restore focus to prev.column
                    foreach (Control c in this.Controls)
                    {
                        ListViewEditControl ctrl = (ListViewEditControl)c;
                        if (ctrl.col == this.currentColumn)
                            ctrl.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// capture the enter key which otherwise goes to the inline subitem controls
        /// to let the main window accept the Return key
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            try
            {
                // When the list gains focus, the first editor takes it, so keyboard input goes
                // straight to an inline cell.
                if (this.SelectedItems.Count > 0 && this.Controls.Count > 0)
                    this.Controls[0].Focus();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Simell dispatcher for TextChanged behaviour missing in the inlined controls
        /// </summary>
        private void TextBox_Leave(object sender, System.EventArgs e)
        {
          try
          {              
              // The context menu is turned off while an editor has focus and turned back on here
              // when focus leaves.
              if (this.ContextMenuStrip != null)
                this.ContextMenuStrip.Enabled = true;

              ListViewTextBox textbox = (ListViewTextBox)sender;

              // only bubble up the event if the value actually have changed
              if (textbox.Text != this.Items[textbox.row].SubItems[textbox.col].Text 
                && textbox.row != -1 && textbox.col != -1)
              {
                  // create and populate event args
                  ItemChangedArgs ca = new ItemChangedArgs(textbox.row, textbox.col);
                  ca.CancelEdit = false;
                  ca.Text = textbox.Text;

                  // fire the event
                  if (this.ItemChanged != null)
                      this.ItemChanged(this, ca);

                  // if the changes werent enduringly rejected, commit them to the subitem
                  if (! ca.CancelEdit)
                  {
                    this.Items[textbox.row].SubItems[textbox.col].Text = textbox.Text;

                    // update any jr cached items which could be effected by this change
                    UpdateCustomContols();
                  }
                  else
                  {
                    // undo the edit
                    textbox.Text = this.Items[textbox.row].SubItems[textbox.col].Text;

                    textbox.Focus();
                  }
              }
          }
          catch (Exception ex)
          {
              Trace.WriteLine(ex.ToString());
          }
        }

        /// <summary>
        /// add specific handling to enable going up and down inline cells with the keyboard
        /// </summary>
        private void TextBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            try
            {
                // (changed h) dont eat ctrl-up or shut0down or whatever the combinations coudl be...
                if (e.Modifiers == 0)
                     if (e.KeyCode == Keys.Enter)
                        SendKeys.Send("{DOWN}");

                    else if (e.KeyCode == Keys.Up)
                    {
                        // Focus moves to the list before the arrow key is sent, so the key changes
                        // the selected row rather than the text in the editor.
                        this.Focus();
                        SendKeys.Send("{UP}");
                    }
                    else if (e.KeyCode == Keys.Down)
                    {
                        this.Focus();
                        SendKeys.Send("{DOWN}");
                    }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        private void ComboBox_Enter(object sender, System.EventArgs e)
        {
            this.currentColumn = ((ListViewEditControl) sender).col;
        }

        /// <summary>        
        /// restore right click context menu when leaving inline edit controls
        /// </summary>
        private void TextBox_Enter(object sender, System.EventArgs e)
        {
            try
            {
                this.currentColumn = ((ListViewEditControl)sender).col;

                if (this.ContextMenuStrip != null)
                    this.ContextMenuStrip.Enabled = false;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// simple dispatcher for the button click event
        /// </summary>
        private void Button_Click(object sender, System.EventArgs e)
        {
            try
            {
                ListViewButton lvb = (ListViewButton)sender;

                // This handler is not wired to any control shown; the browse button uses its own
                // click handler.
                string line = lvb.m_ButtonAction.OnButtonClick();
                if (lvb.m_ButtonAction.ActionSucceeded &&
                    lvb.row != -1 && lvb.col != -1)
                {
                    this.Items[lvb.row].SubItems[lvb.col].Text = line;

                    // The subitem is written before the event fires, so CancelEdit set by a
                    // handler has no effect here.
                    ItemChangedArgs ca = new ItemChangedArgs(lvb.row, lvb.col);
                    ca.Text = line;
                    this.ItemChanged(this, ca);
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Simple dispatcher
        /// </summary>
        private void comboBox_TextChanged(object sender, System.EventArgs e)
        {
          try
          {              
              ListViewCombo textbox = (ListViewCombo)sender;

              // only bubble up the event if the value actually have changed
              if (textbox.row != -1 && textbox.col != -1)
              {
                  // create and populate event args
                  ItemChangedArgs ca = new ItemChangedArgs(textbox.row, textbox.col);
                  ca.CancelEdit = false;
                  ca.Text = textbox.Text;

                  // fire the event
                  if (this.ItemChanged != null)
                      this.ItemChanged(this, ca);

                  // if the changes werent enduringly rejected, commit them to the subitem
                  if (! ca.CancelEdit)
                  {
                        this.Items[textbox.row].SubItems[textbox.col].Text = textbox.Text;

                    // update any jr cached items which could be effected by this change
                    UpdateCustomContols();
                  }
                  else
                  {
                        // undo the changes
                        textbox.Text = this.Items[textbox.row].SubItems[textbox.col].Text;
                        textbox.Focus();
                  }
              }
          }
          catch (Exception ex)
          {
              Trace.WriteLine(ex.ToString());
          }
        }
    }
}
