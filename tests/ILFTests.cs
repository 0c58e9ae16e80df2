/*
 * Drives the ILF list and its dialog against a fresh database. It checks the stored point counts,
 * that DETs are kept under their own ILF, that delete goes by the selected row, and that the main
 * window's buttons depend on whether any ILF exists. Every dialog is scripted with Gui.When before
 * the click that opens it. A scripted dialog that is not saved is closed by hand so that the
 * opening click can return.
 */
using System.Linq;
using System.Windows.Forms;
using FPAnalysisTool;
using Xunit;

public class ILFTests
{
    /// <summary>
    /// Adds an ILF through the list's Add ILF, with the given numbers of DETs and RETs.
    /// </summary>
    static void AddILF(ILFList list, string name, int dets, int rets)
    {
        Gui.When<ILFsForm>(form =>
        {
            Gui.Type(form, "textBoxName", name);
            // Apply stores the ILF before any DET or RET is added; after an Apply the database
            // refuses, the DET button stays disabled, as the last test checks.
            Gui.Click(form, "buttonApply");
            for (int i = 0; i < dets; i++)
            {
                string det = name + " DET " + i;
                Gui.When<ILFDETForm>(d => { Gui.Type(d, "textBoxName", det); Gui.Click(d, "buttonSave"); });
                Gui.Click(form, "buttonAddDET");
            }
            for (int i = 0; i < rets; i++)
            {
                string ret = name + " RET " + i;
                Gui.When<ILFRETForm>(r => { Gui.Type(r, "textBoxName", ret); Gui.Click(r, "buttonSave"); });
                Gui.Click(form, "buttonAddRET");
            }
            // Save asks for confirmation in a message box, and Yes lets it write the count.
            Gui.WhenMessageBox("Yes");
            Gui.Click(form, "buttonSave");
        });
        Gui.Click(list, "buttonAddILF");
    }

    [Fact]
    public void AddedILFsAreWeighedAndTheMainButtonsFollowThem()
    {
        Fresh.Database();
        Gui.Run(() =>
        {
            var main = new Form1();
            main.Show();
            var list = main.MdiChildren.OfType<ILFList>().Single();

            AddILF(list, "Customer", 2, 6);
            // 2 DETs and 6 RETs fall in the lowest DET band with 6 or more RETs, which is worth 10
            // points.
            Assert.Equal(new[] { "10" }, Gui.Column(list, "dataGridILFs", "FPCount"));
            Assert.True(Gui.Enabled(main, "buttonEQs"));

            AddILF(list, "Order", 3, 1);
            Assert.Equal(new[] { "Customer", "Order" }, Gui.Column(list, "dataGridILFs", "Name"));
            // 3 DETs and 1 RET weigh 7.
            Assert.Equal(new[] { "10", "7" }, Gui.Column(list, "dataGridILFs", "FPCount"));
            // DETs are tied to their ILF through Owner, which holds the ILF's ID.
            Assert.Equal(2L, Db.Value("SELECT COUNT(*) FROM ILFDET WHERE Owner = (SELECT ILFID FROM ILF WHERE Name = 'Customer')"));

            Gui.Select(list, "dataGridILFs", 1);
            Gui.Click(list, "buttonDeleteILF");
            Gui.Click(list, "buttonRefresh");
            Assert.Equal(new[] { "Customer" }, Gui.Column(list, "dataGridILFs", "Name"));
            // With one ILF left, the buttons stay enabled.
            Assert.True(Gui.Enabled(main, "buttonEQs"));

            Gui.Select(list, "dataGridILFs", 0);
            Gui.Click(list, "buttonDeleteILF");
            // Deleting the last ILF disables the buttons that need one, without the test calling
            // CheckILFCount.
            Assert.False(Gui.Enabled(main, "buttonBusinessProcesses"));
            Assert.False(Gui.Enabled(main, "buttonEOs"));
            Assert.False(Gui.Enabled(main, "buttonEQs"));
        });
    }

    [Fact]
    public void AnsweringNoLeavesTheILFDialogOpenWithNothingCounted()
    {
        Fresh.Database();
        Gui.Run(() =>
        {
            var main = new Form1();
            main.Show();
            var list = main.MdiChildren.OfType<ILFList>().Single();
            bool stayedOpen = false;
            object countAfterNo = null;

            Gui.When<ILFsForm>(form =>
            {
                Gui.Type(form, "textBoxName", "Customer");
                Gui.Click(form, "buttonApply");
                Gui.When<ILFDETForm>(d => { Gui.Type(d, "textBoxName", "Id"); Gui.Click(d, "buttonSave"); });
                Gui.Click(form, "buttonAddDET");
                // No cancels the save: the dialog stays visible and the ILF row keeps a null
                // FPCount.
                Gui.WhenMessageBox("No");
                Gui.Click(form, "buttonSave");
                stayedOpen = form.Visible;
                countAfterNo = Db.Value("SELECT FPCount FROM ILF");
                // Closing the dialog by hand lets the Add ILF click return; if it were left open,
                // Gui.Run would give up after 60 seconds.
                form.Close();
            });
            Gui.Click(list, "buttonAddILF");

            Assert.True(stayedOpen);
            Assert.Equal(System.DBNull.Value, countAfterNo);
        });
    }

    [Fact]
    public void ILFsSharingANameKeepTheirOwnDETsAndAFailedSaveUnlocksNothing()
    {
        Fresh.Database();
        Gui.Run(() =>
        {
            var main = new Form1();
            main.Show();
            var list = main.MdiChildren.OfType<ILFList>().Single();

            // 2 DETs and 6 RETs give 10; 1 DET and no RET give 7.
            AddILF(list, "Customer", 2, 6);
            AddILF(list, "Customer", 1, 0);
            Assert.Equal(new[] { "10", "7" }, Gui.Column(list, "dataGridILFs", "FPCount"));
            // The second Customer, which has ID 2 in the fresh database, owns only its own single
            // DET and none of the first one's two.
            Assert.Equal(1L, Db.Value("SELECT COUNT(*) FROM ILFDET WHERE Owner = 2"));

            // Delete takes the selected one of the two, and the grid drops it at once.
            Gui.Select(list, "dataGridILFs", 1);
            Gui.Click(list, "buttonDeleteILF");
            Assert.Equal(new[] { "10" }, Gui.Column(list, "dataGridILFs", "FPCount"));
            // The row that remains is ID 1, so the delete went by the selected row and not by the
            // shared name.
            Assert.Equal(1L, Db.Value("SELECT ILFID FROM ILF"));

            // An insert the database refuses is reported, and DETs and RETs stay locked.
            int shown = Gui.MessageBoxesAnswered;
            bool detsOffered = true;
            Gui.When<ILFsForm>(form =>
            {
                Gui.Type(form, "textBoxName", "Order");
                // With the table renamed away, Apply fails and shows a message box, which the
                // script answers with OK.
                Db.Execute("ALTER TABLE ILF RENAME TO ILFAside");
                Gui.WhenMessageBox("OK");
                Gui.Click(form, "buttonApply");
                // Read before the table is renamed back and the dialog closed.
                detsOffered = Gui.Enabled(form, "buttonAddDET");
                Db.Execute("ALTER TABLE ILFAside RENAME TO ILF");
                form.Close();
            });
            Gui.Click(list, "buttonAddILF");
            Assert.Equal(shown + 1, Gui.MessageBoxesAnswered);
            Assert.False(detsOffered);
            Assert.Equal(1L, Db.Value("SELECT COUNT(*) FROM ILF"));
        });
    }
}
