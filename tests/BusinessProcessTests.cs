/*
 * Drives the business-process window through its buttons and dialogs, then checks both the grids
 * and the database rows behind them. AddEI queues handlers for the EI dialog and its nested ILF
 * and DET dialogs before clicking the button that opens it, so each dialog has its answer ready
 * when it appears. The first test builds two processes and gives each its own EIs. The second puts
 * two EIs with the same name under one process and checks that counts, ILF lists and DETs stay
 * with the right one.
 */
using System.Linq;
using System.Windows.Forms;
using FPAnalysisTool;
using Xunit;

public class BusinessProcessTests
{
    /// <summary>
    /// Adds one EI under the process selected in the list. The ILFs are picked by name in the order
    /// given, and the DETs are named "&lt;name&gt; DET 0" up to "&lt;name&gt; DET dets-1", names
    /// that later asserts rely on.
    /// </summary>
    static void AddEI(BusinessProcessList list, string name, string[] ilfs, int dets)
    {
        Gui.When<EIsForm>(form =>
        {
            Gui.Type(form, "textBoxName", name);
            // The EI is saved before any ILF or DET is attached to it.
            Gui.Click(form, "buttonSaveEI");
            foreach (string ilf in ilfs)
            {
                Gui.When<SelectILFScreen>(s => { Gui.Pick(s, "listBox1", ilf); Gui.Click(s, "buttonAdd"); });
                Gui.Click(form, "buttonAddILFs");
            }
            for (int i = 0; i < dets; i++)
            {
                string det = name + " DET " + i;
                Gui.When<EIDETForm>(d => { Gui.Type(d, "textBoxName", det); Gui.Click(d, "buttonSave"); });
                Gui.Click(form, "buttonAddDET");
            }
            Gui.Click(form, "buttonClose");
        });
        Gui.Click(list, "buttonAddEI");
    }

    [Fact]
    public void EachBusinessProcessHoldsItsOwnWeighedEIs()
    {
        Fresh.Database();
        Db.Execute("INSERT INTO ILF (Name, Description, FPCount) VALUES ('Customer', '', 7), ('Order', '', 7)");
        Gui.Run(() =>
        {
            var main = new Form1();
            main.Show();
            Gui.Click(main, "buttonBusinessProcesses");
            var list = main.MdiChildren.OfType<BusinessProcessList>().Single();

            // With the name box still empty, adding a process is not allowed.
            Assert.False(Gui.Enabled(list, "buttonAddBusinessProcess"));
            Gui.Type(list, "textBoxName", "Order entry");
            Gui.Click(list, "buttonAddBusinessProcess");
            Gui.Type(list, "textBoxName", "Billing");
            Gui.Click(list, "buttonAddBusinessProcess");
            Assert.Equal(new[] { "Order entry", "Billing" }, Gui.Column(list, "dataGridBusinessProcesses", "Name"));

            // 5 DETs updating 2 ILFs give 4.
            Gui.Select(list, "dataGridBusinessProcesses", 0);
            AddEI(list, "Create order", new[] { "Customer", "Order" }, 5);
            Assert.Equal(new[] { "4" }, Gui.Column(list, "dataGridEIs", "FPCount"));

            // Billing has no EIs yet, so switching to it must empty the EI grid.
            Gui.Select(list, "dataGridBusinessProcesses", 1);
            Assert.Empty(Gui.Column(list, "dataGridEIs", "Name"));
            AddEI(list, "Send invoice", new[] { "Customer" }, 1);
            Assert.Equal(new[] { "Send invoice" }, Gui.Column(list, "dataGridEIs", "Name"));
            Gui.Select(list, "dataGridBusinessProcesses", 0);
            Assert.Equal(new[] { "Create order" }, Gui.Column(list, "dataGridEIs", "Name"));

            string[] detsAfterRename = null;
            // Edits the EI that is still selected for "Order entry" and renames its second DET.
            // The DET names are read inside the dialog after a refresh and checked once the dialog
            // has closed.
            Gui.When<EIsForm>(form =>
            {
                Gui.Select(form, "dataGridDETs", 1);
                Gui.When<EIDETForm>(d => { Gui.Type(d, "textBoxName", "Delivery date"); Gui.Click(d, "buttonSave"); });
                Gui.Click(form, "buttonEditDET");
                Gui.Click(form, "buttonRefreshDETs");
                detsAfterRename = Gui.Column(form, "dataGridDETs", "Name");
                Gui.Click(form, "buttonClose");
            });
            Gui.Click(list, "buttonEditEI");
            Assert.Equal(new[] { "Create order DET 0", "Delivery date", "Create order DET 2", "Create order DET 3", "Create order DET 4" },
                detsAfterRename);

            // Deletes Billing's only EI. The process is selected again after the refresh before
            // its EI grid is read, and the one ExternalInput row left is "Create order".
            Gui.Select(list, "dataGridBusinessProcesses", 1);
            Gui.Click(list, "buttonDeleteEI");
            Gui.Click(list, "buttonRefresh");
            Gui.Select(list, "dataGridBusinessProcesses", 1);
            Assert.Empty(Gui.Column(list, "dataGridEIs", "Name"));
            Assert.Equal(1L, Db.Value("SELECT COUNT(*) FROM ExternalInput"));
        });
    }

    [Fact]
    public void EIsThatShareANameKeepTheirOwnFilesDETsAndCounts()
    {
        Fresh.Database();
        // Customer, Order and Product get IDs 1, 2 and 3, the numbers in the UpdatingILFIDs
        // strings checked at the end.
        Db.Execute("INSERT INTO ILF (Name, Description, FPCount) VALUES ('Customer', '', 7), ('Order', '', 7), ('Product', '', 7)");
        Db.Execute("INSERT INTO BusinessProcess (Name, Description) VALUES ('Order entry', '')");
        Gui.Run(() =>
        {
            var main = new Form1();
            main.Show();
            Gui.Click(main, "buttonBusinessProcesses");
            var list = main.MdiChildren.OfType<BusinessProcessList>().Single();
            Gui.Select(list, "dataGridBusinessProcesses", 0);

            // 1 DET and 1 ILF give 3; 5 DETs and 3 ILFs give 6.
            AddEI(list, "Take customer's order", new[] { "Customer" }, 1);
            // Same name as the first EI, with the ILFs picked out of ID order: 2, 3, then 1.
            AddEI(list, "Take customer's order", new[] { "Order", "Product", "Customer" }, 5);
            Assert.Equal(new[] { "3", "6" }, Gui.Column(list, "dataGridEIs", "FPCount"));
            // The second EI has ExternalInputID 2, and all five of its DETs point to it, none to
            // the first EI.
            Assert.Equal(5L, Db.Value("SELECT COUNT(*) FROM EIDET WHERE Owner = 2"));

            // The second EI, renamed in the box but not saved, loses Customer: 5 DETs and 2 ILFs give 4.
            Gui.Select(list, "dataGridEIs", 1);
            Gui.When<EIsForm>(form =>
            {
                Gui.Type(form, "textBoxName", "Take order");
                // Row 0 here is Customer, since what remains after removing it is "2,3".
                Gui.Select(form, "dataGridILFs", 0);
                Gui.Click(form, "buttonRemoveILF");
                Gui.Click(form, "buttonClose");
            });
            Gui.Click(list, "buttonEditEI");
            Assert.Equal(new object[] { "1", 3L }, Db.Query("SELECT UpdatingILFIDs, FPCount FROM ExternalInput WHERE ExternalInputID = 1").Rows[0].ItemArray);
            // The unsaved name is not stored, but the ILF removal and the recomputed count are.
            Assert.Equal(new object[] { "Take customer's order", "2,3", 4L }, Db.Query("SELECT Name, UpdatingILFIDs, FPCount FROM ExternalInput WHERE ExternalInputID = 2").Rows[0].ItemArray);
        });
    }
}
