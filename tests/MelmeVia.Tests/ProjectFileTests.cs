/*
 * Drives the main form through its project-file paths: opening, refusing a foreign file, starting
 * from the most recent file, the recent-files list, new, save, export, import and exit. Each test
 * reaches private members by name through Program.Call, Program.Get and Program.Click, then checks
 * the window title, the tree and the XML that WorkingFile() returns. Opening copies the project
 * into the working file, so most tests open Program.PROJECT first and read results from the
 * working file, not from the project on disk. MRUManager keeps recent files under
 * Program.REGISTRY_PATH, which is how they outlive a restart.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using NUnit.Framework;

namespace MelmeVia.Tests
{
    [TestFixture]
    public class ProjectFileTests : MainFormFixture
    {
        public ProjectFileTests() : base(false)
        {
        }

        /// <summary>
        /// Feeds import text to the form without the file dialog: AddTags parses it with ';' as the
        /// column separator into the namespace root (Tree.Nodes[1]), then RefreshForm rebuilds the
        /// view so tree assertions see the new nodes.
        /// </summary>
        private void Import(string oText)
        {
            // As Import_Click does with the chosen file's text.
            Program.Call(m_oMainForm, "AddTags", Tree.Nodes[1], false, oText, ';');
            Program.Call(m_oMainForm, "RefreshForm", false, true);
        }

        [Test]
        public void OpenCopiesTheProjectIntoTheWorkingFileAndShowsIt()
        {
            // Program.PROJECT gives two sources (Press, Oven), a Line1 group holding Motors, and
            // four tags in all, which the counts below rely on.
            string oProject = Program.WriteFile("project.xml", Program.PROJECT);
            Program.Call(m_oMainForm, "OpenConfigFile", oProject);

            // The title carries the full path of the opened project, not just its file name.
            Assert.AreEqual(Application.ProductName + " - " + oProject, m_oMainForm.Text);
            Assert.AreEqual("Press", Tree.Nodes[0].Nodes[0].Text);
            Assert.AreEqual("Oven", Tree.Nodes[0].Nodes[1].Text);
            Assert.AreEqual("Motors", Tree.Nodes[1].Nodes["Line1"].Nodes[0].Text);
            Assert.AreEqual(4, WorkingFile().SelectNodes("//Tag").Count);
            // Opening also pushes the path to the top of the recent-files list, so index 0 is this
            // project.
            Assert.AreEqual(oProject, Program.Get<MRUManager>(m_oMainForm, "m_oMRUManager").GetRecentFile(0));
            // A freshly opened project counts as unchanged, so Save starts disabled.
            Assert.IsFalse(Program.Get<ToolStripMenuItem>(m_oMainForm, "m_oSaveMenuItem").Enabled);
        }

        [Test]
        public void OpenRefusesAFileWithoutTheEvvedexOPCRootAndKeepsTheConfiguration()
        {
            Program.Call(m_oMainForm, "OpenConfigFile", Program.WriteFile("project.xml", Program.PROJECT));
            string oOther = Program.WriteFile("other.xml", "<Other><TagConfig/></Other>");

            // A root other than EvvedexOPC raises ArgumentException before the working file is
            // touched.
            Assert.Throws<ArgumentException>(delegate { Program.Call(m_oMainForm, "OpenConfigFile", oOther); });

            // The earlier project is still in place: its root survives, and a forced refresh still
            // finds both sources.
            Assert.AreEqual("EvvedexOPC", WorkingFile().DocumentElement.Name);
            Program.Call(m_oMainForm, "RefreshForm", true, true);
            Assert.AreEqual(2, Tree.Nodes[0].Nodes.Count);
        }

        [Test]
        public void OpenAddsTagConfigToAProjectThatLacksIt()
        {
            // This file has sources but no TagConfig element; opening must create one so tag
            // commands have somewhere to write.
            Program.Call(m_oMainForm, "OpenConfigFile", Program.WriteFile("sources.xml",
                "<EvvedexOPC><SourceConfig><DataSource Name=\"Press\" Description=\"\" /></SourceConfig></EvvedexOPC>"));

            Assert.IsNotNull(WorkingFile().SelectSingleNode("/EvvedexOPC/TagConfig"));
        }

        [Test]
        public void StartOpensTheMostRecentFile()
        {
            string oProject = Program.WriteFile("project.xml", Program.PROJECT);
            Program.Call(m_oMainForm, "OpenConfigFile", oProject);
            // Closing the form and deleting the working file means the only place the tags can
            // come back from is the project file named in the recent-files list.
            Program.Close(m_oMainForm);
            File.Delete(Program.WorkingFile);

            m_oMainForm = Program.Start();

            Assert.AreEqual(Application.ProductName + " - " + oProject, m_oMainForm.Text);
            Assert.AreEqual(4, WorkingFile().SelectNodes("//Tag").Count);
        }

        [Test]
        public void RecentFilesKeepNewestFirstWithoutDuplicatesAcrossARestart()
        {
            // The menu starts with the same "<Empty>" placeholder the form uses; adding the first
            // file replaces it.
            ToolStripMenuItem oRecentFiles = new ToolStripMenuItem();
            oRecentFiles.DropDownItems.Add("<Empty>");
            MRUManager oMRUManager = new MRUManager();
            oMRUManager.Initialize(m_oMainForm, oRecentFiles, Program.REGISTRY_PATH);
            oMRUManager.Add("a.xml");
            oMRUManager.Add("b.xml");
            // Adding a.xml again moves it to the front instead of listing it twice, giving a.xml,
            // b.xml newest first.
            oMRUManager.Add("a.xml");
            Assert.AreEqual(new string[] { "a.xml", "b.xml" }, new string[] {
                oRecentFiles.DropDownItems[0].Text, oRecentFiles.DropDownItems[1].Text });

            // A second manager on a new menu but the same registry path stands in for a restart:
            // it must read both entries back in the same order.
            oRecentFiles = new ToolStripMenuItem();
            oRecentFiles.DropDownItems.Add("<Empty>");
            MRUManager oRestarted = new MRUManager();
            oRestarted.Initialize(m_oMainForm, oRecentFiles, Program.REGISTRY_PATH);
            Assert.AreEqual("a.xml", oRestarted.GetRecentFile(0));
            Assert.AreEqual("b.xml", oRestarted.GetRecentFile(1));
            // Asking past the end of the list gives null rather than throwing.
            Assert.IsNull(oRestarted.GetRecentFile(2));

            oRestarted.Remove("a.xml");
            oRestarted.Remove("b.xml");
            // Removing every entry brings the "<Empty>" placeholder back as the only item.
            Assert.AreEqual(1, oRecentFiles.DropDownItems.Count);
            Assert.AreEqual("<Empty>", oRecentFiles.DropDownItems[0].Text);
        }

        [Test]
        public void RecentFileClickOpensIt()
        {
            string oProject = Program.WriteFile("project.xml", Program.PROJECT);
            // Adding the path makes it the first drop-down item, so clicking item 0 opens it.
            Program.Get<MRUManager>(m_oMainForm, "m_oMRUManager").Add(oProject);

            Program.Get<ToolStripMenuItem>(m_oMainForm, "m_oRecentFilesMenuItem").DropDownItems[0].PerformClick();

            Assert.AreEqual(Application.ProductName + " - " + oProject, m_oMainForm.Text);
        }

        [Test]
        public void NewWritesAnEmptyUntitledConfiguration()
        {
            Program.Call(m_oMainForm, "OpenConfigFile", Program.WriteFile("project.xml", Program.PROJECT));

            Program.Click(m_oMainForm, "NewMenuItem_Click");

            Assert.AreEqual(Application.ProductName + " - Untitled", m_oMainForm.Text);
            // New leaves the EvvedexOPC root holding only an empty TagConfig; the sources of the
            // open project are gone too, as the zero node count shows.
            Assert.AreEqual("<TagConfig />", WorkingFile().DocumentElement.InnerXml);
            Assert.AreEqual(0, Tree.Nodes[0].Nodes.Count + Tree.Nodes[1].Nodes.Count);
        }

        [Test]
        public void SaveWritesTheProjectFileAndClearsTheChangedState()
        {
            string oProject = Program.WriteFile("project.xml", Program.PROJECT);
            Program.Call(m_oMainForm, "OpenConfigFile", oProject);
            Tree.SelectedNode = Tree.Nodes[1];
            // Adding a group marks the project changed, which is what enables Save.
            Program.Click(m_oMainForm, "AddNewTagGroupMenuItem_Click");
            Assert.IsTrue(Program.Get<ToolStripMenuItem>(m_oMainForm, "m_oSaveMenuItem").Enabled);

            Program.Click(m_oMainForm, "SaveMenuItem_Click");

            XmlDocument oSaved = new XmlDocument();
            // Reading the project path, not the working file, checks that Save copies the working
            // file back to where it was opened from.
            oSaved.Load(oProject);
            Assert.IsNotNull(oSaved.SelectSingleNode("//TagGroup[@Name='Tag group 1']"));
            Assert.IsFalse(Program.Get<ToolStripMenuItem>(m_oMainForm, "m_oSaveMenuItem").Enabled);
        }

        [Test]
        public void ExportThenNewThenImportBringsTheGroupsAndTagsBack()
        {
            Program.Call(m_oMainForm, "OpenConfigFile", Program.WriteFile("project.xml", Program.PROJECT));
            // m_oTagExportStrings holds one line per tag; joined with CRLF it matches what Import
            // reads back.
            string oExported = string.Join("\r\n", System.Linq.Enumerable.ToArray(
                System.Linq.Enumerable.Cast<string>(Program.Get<System.Collections.Specialized.StringCollection>(m_oMainForm, "m_oTagExportStrings"))));
            // Columns are group path with '.' between levels, tag name, source, address, data
            // type, rights, swap, expression and offline action.
            StringAssert.Contains("Line1.Motors;Speed;Press;QW010;UI2;RW;Byte;ScaleLinear(0,0,0,4095,100,1);Freeze", oExported);
            // A root-level tag exports a single space as its group column.
            StringAssert.Contains(" ;Alarm;Oven;I000_3;BOOL;R;Off;;Continue", oExported);

            Program.Click(m_oMainForm, "NewMenuItem_Click");
            // Importing after New checks that nested groups, every column and the root-level tag
            // come back from the text alone.
            Import(oExported);

            XmlNode oSpeed = WorkingFile().SelectSingleNode("/EvvedexOPC/TagConfig/TagGroup[@Name='Line1']/TagGroup[@Name='Motors']/Tag[@Name='Speed']");
            Assert.AreEqual("Press", oSpeed.Attributes["DataSource"].Value);
            Assert.AreEqual("Byte", oSpeed.Attributes["Swap"].Value);
            Assert.AreEqual("ScaleLinear(0,0,0,4095,100,1)", oSpeed.Attributes["Expression"].Value);
            Assert.AreEqual("Freeze", oSpeed.Attributes["OfflineAction"].Value);
            // The blank group column puts Alarm straight under TagConfig.
            Assert.IsNotNull(WorkingFile().SelectSingleNode("/EvvedexOPC/TagConfig/Tag[@Name='Alarm' and @Path='I000_3']"));
            Assert.IsNotNull(Tree.Nodes[1].Nodes["Line1"].Nodes["Motors"]);
        }

        [Test]
        public void ImportAfterOpenGoesIntoTheOpenedProjectWhateverNodeIsSelected()
        {
            Program.Call(m_oMainForm, "OpenConfigFile", Program.WriteFile("project.xml", Program.PROJECT));
            // Selecting a source node in the configuration tree must not redirect the import:
            // Import always targets Tree.Nodes[1].
            Tree.SelectedNode = Tree.Nodes[0].Nodes[0];

            Import("Line2;Valve;Press;QB003;UI1;RW;Off;;Continue\nLine2;Gate;Press;QB003;UI1;RW;Off;;Continue\n");

            XmlNodeList oTags = WorkingFile().SelectNodes("/EvvedexOPC/TagConfig/TagGroup[@Name='Line2']/Tag");
            Assert.AreEqual(2, oTags.Count);
            Assert.AreEqual("QB003", oTags[0].Attributes["Path"].Value);
            // The second tag moves past the first one's address in its own group.
            Assert.AreEqual("QB004", oTags[1].Attributes["Path"].Value);
        }

        [Test]
        public void ImportRenamesAGroupOrTagThatAlreadyExists()
        {
            // Each pass brings a Line1 group and a root Top tag that already exist after the first
            // pass, so later passes must rename rather than merge.
            Import("Line1;Pump;;QB000;UI1;RW;Off;;Continue\n ;Top;;QB000;UI1;RW;Off;;Continue\n");
            Import("Line1;Pump;;QB000;UI1;RW;Off;;Continue\n ;Top;;QB000;UI1;RW;Off;;Continue\n");
            Import("Line1;Pump;;QB000;UI1;RW;Off;;Continue\n ;Top;;QB000;UI1;RW;Off;;Continue\n");

            XmlNode oTagConfig = WorkingFile().SelectSingleNode("/EvvedexOPC/TagConfig");
            CollectionAssert.AreEqual(new string[] { "Line1", "Line1 - Copy", "Line1 - Copy (2)" },
                Names(oTagConfig.SelectNodes("TagGroup")));
            CollectionAssert.AreEqual(new string[] { "Top", "Top - Copy", "Top - Copy (2)" },
                Names(oTagConfig.SelectNodes("Tag")));
            // The third Line1 keeps its own content: its Pump lives inside the renamed group.
            Assert.AreEqual("Pump", oTagConfig.SelectSingleNode("TagGroup[@Name='Line1 - Copy (2)']/Tag/@Name").Value);
        }

        [Test]
        public void ExitWithNothingUnsavedClosesTheWindow()
        {
            // Nothing was changed since start, so Exit closes without asking to save.
            Program.Click(m_oMainForm, "ExitMenuItem_Click");

            Assert.IsFalse(m_oMainForm.Visible);
        }
    }
}
