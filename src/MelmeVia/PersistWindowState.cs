using System;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MelmeVia
{
    /// <summary>
    /// Restores the parent form's position, size and window state from the current user's
    /// registry when the form loads, and stores them there when it closes.
    /// </summary>
    public class PersistWindowState
    {
        private Form m_oParent;
        private string m_oRegistryPath;

        public Form Parent
        {
            get { return this.m_oParent; }
            set
            {
                this.m_oParent = value;
                this.m_oParent.Load += new EventHandler(this.Parent_Load);
                this.m_oParent.FormClosed += new FormClosedEventHandler(this.Parent_FormClosed);
            }
        }

        public string RegistryPath
        {
            get { return this.m_oRegistryPath; }
            set { this.m_oRegistryPath = value; }
        }

        private void Parent_Load(object sender, EventArgs e)
        {
            RegistryKey oKey = Registry.CurrentUser.OpenSubKey(this.m_oRegistryPath);
            if (oKey == null)
                return;
            if (oKey.GetValue("Left") != null)
            {
                this.m_oParent.StartPosition = FormStartPosition.Manual;
                this.m_oParent.Location = new System.Drawing.Point((int)oKey.GetValue("Left"), (int)oKey.GetValue("Top"));
                this.m_oParent.Size = new System.Drawing.Size((int)oKey.GetValue("Width"), (int)oKey.GetValue("Height"));
                this.m_oParent.WindowState = (FormWindowState)(int)oKey.GetValue("WindowState");
            }
            oKey.Close();
        }

        /// <summary>
        /// The bounds are kept from the last normal state, so a maximized window comes back
        /// maximized over its old normal bounds; a minimized one comes back normal.
        /// </summary>
        private void Parent_FormClosed(object sender, FormClosedEventArgs e)
        {
            RegistryKey oKey = Registry.CurrentUser.CreateSubKey(this.m_oRegistryPath);
            if (this.m_oParent.WindowState == FormWindowState.Normal)
            {
                oKey.SetValue("Left", this.m_oParent.Left);
                oKey.SetValue("Top", this.m_oParent.Top);
                oKey.SetValue("Width", this.m_oParent.Width);
                oKey.SetValue("Height", this.m_oParent.Height);
            }
            if (this.m_oParent.WindowState != FormWindowState.Minimized)
                oKey.SetValue("WindowState", (int)this.m_oParent.WindowState);
            oKey.Close();
        }
    }
}
