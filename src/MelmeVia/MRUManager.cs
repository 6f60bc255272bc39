using System;
using System.Collections.Specialized;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MelmeVia
{
    /// <summary>
    /// Keeps the most recently used project files, newest first, as the values File0, File1, ...
    /// of the "MRU" key under the registry path given to Initialize, and lists them in the Recent
    /// Files submenu. A click on an entry hands its path to the owner's OpenMRUFile.
    /// </summary>
    public class MRUManager
    {
        private IMRUClient m_oOwner;
        private ToolStripMenuItem m_oRecentFilesMenuItem;
        /// <summary>
        /// The designer's disabled "&lt;Empty&gt;" item, shown while the list is empty.
        /// </summary>
        private ToolStripItem m_oEmptyMenuItem;
        private string m_oRegistryPath;
        private StringCollection m_oRecentFiles = new StringCollection();

        public void Initialize(IMRUClient oOwner, ToolStripMenuItem oRecentFilesMenuItem, string oRegistryPath)
        {
            this.m_oOwner = oOwner;
            this.m_oRecentFilesMenuItem = oRecentFilesMenuItem;
            this.m_oRegistryPath = oRegistryPath + "\\MRU";
            if (oRecentFilesMenuItem.DropDownItems.Count > 0)
                this.m_oEmptyMenuItem = oRecentFilesMenuItem.DropDownItems[0];

            RegistryKey oKey = Registry.CurrentUser.OpenSubKey(this.m_oRegistryPath);
            if (oKey != null)
            {
                for (int iCount = 0; oKey.GetValue("File" + iCount) != null; iCount++)
                {
                    this.m_oRecentFiles.Add(oKey.GetValue("File" + iCount).ToString());
                }
                oKey.Close();
            }
            this.RefreshMenu();
        }

        /// <summary>
        /// Puts the path first; an entry already in the list moves up instead of being repeated.
        /// </summary>
        public void Add(string oFileName)
        {
            this.m_oRecentFiles.Remove(oFileName);
            this.m_oRecentFiles.Insert(0, oFileName);
            this.Save();
        }

        public void Remove(string oFileName)
        {
            this.m_oRecentFiles.Remove(oFileName);
            this.Save();
        }

        /// <summary>
        /// Index 0 is the newest entry; null when the list is shorter.
        /// </summary>
        public string GetRecentFile(int iIndex)
        {
            if (iIndex < this.m_oRecentFiles.Count)
                return this.m_oRecentFiles[iIndex];
            return null;
        }

        private void Save()
        {
            Registry.CurrentUser.DeleteSubKey(this.m_oRegistryPath, false);
            RegistryKey oKey = Registry.CurrentUser.CreateSubKey(this.m_oRegistryPath);
            for (int iCount = 0; iCount < this.m_oRecentFiles.Count; iCount++)
            {
                oKey.SetValue("File" + iCount, this.m_oRecentFiles[iCount]);
            }
            oKey.Close();
            this.RefreshMenu();
        }

        private void RefreshMenu()
        {
            this.m_oRecentFilesMenuItem.DropDownItems.Clear();
            if (this.m_oRecentFiles.Count == 0)
            {
                if (this.m_oEmptyMenuItem != null)
                    this.m_oRecentFilesMenuItem.DropDownItems.Add(this.m_oEmptyMenuItem);
                return;
            }
            for (int iCount = 0; iCount < this.m_oRecentFiles.Count; iCount++)
            {
                ToolStripMenuItem oItem = new ToolStripMenuItem(this.m_oRecentFiles[iCount]);
                oItem.Tag = this.m_oRecentFiles[iCount];
                oItem.Click += new EventHandler(this.RecentFileMenuItem_Click);
                this.m_oRecentFilesMenuItem.DropDownItems.Add(oItem);
            }
        }

        private void RecentFileMenuItem_Click(object sender, EventArgs e)
        {
            this.m_oOwner.OpenMRUFile((string)((ToolStripItem)sender).Tag);
        }
    }
}
