/*
 * Starts the application from a reset state and checks what a first start produces: a single
 * source type "ABS IO" in the combo box, the two fixed tree roots, an Untitled title, and a
 * working file holding only an empty TagConfig under the EvvedexOPC root.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using NUnit.Framework;

namespace MelmeVia.Tests
{
    [TestFixture]
    public class StartTests
    {
        [Test]
        public void StartListsTheTypesAndWritesAnEmptyWorkingConfiguration()
        {
            // Reset clears whatever earlier tests left behind, so the start sees no recent file
            // and no saved configuration.
            Program.Reset();
            MainForm oMainForm = Program.Start();
            try
            {
                ComboBox oTypes = Program.Get<ComboBox>(oMainForm, "m_oSourceTypeComboBox");
                CollectionAssert.AreEqual(new object[] { "ABS IO" }, oTypes.Items);
                TreeView oTree = Program.Get<TreeView>(oMainForm, "m_oConfigTree");
                Assert.AreEqual("Server Configuration", oTree.Nodes[0].Text);
                Assert.AreEqual("Server Namespace", oTree.Nodes[1].Text);
                Assert.AreEqual(Application.ProductName + " - Untitled", oMainForm.Text);

                XmlDocument oWorkingFile = new XmlDocument();
                // The file on disk, not the form, is checked, since Start must write the working
                // file itself.
                oWorkingFile.Load(Program.WorkingFile);
                Assert.AreEqual("EvvedexOPC", oWorkingFile.DocumentElement.Name);
                Assert.AreEqual(1, oWorkingFile.DocumentElement.ChildNodes.Count);
                Assert.AreEqual("TagConfig", oWorkingFile.DocumentElement.FirstChild.Name);
                Assert.IsFalse(oWorkingFile.DocumentElement.FirstChild.HasChildNodes);
            }
            finally
            {
                // Closing in finally keeps a failed assertion from leaving a live window for later
                // tests.
                Program.Close(oMainForm);
            }
        }
    }
}
