/*
 * Adds EOs through the EO list, answering the EO dialog with ReferencingDialogs.Fill and EODETForm
 * for the DETs. It then checks the counts, DET renames and which of two EOs with the same name an
 * edit or a delete reaches. The first test renames a DET of the second EO. The second test closes
 * an unsaved EO, then edits and deletes the second of two EOs named Invoice.
 */
using System.Linq;
using System.Windows.Forms;
using FPAnalysisTool;
using Xunit;

public class EOTests
{
    /// <summary>
    /// The handler is queued before the click that opens the EO dialog.
    /// </summary>
    static void AddEO(EOList list, string name, string[] ilfs, string[] eifs, int dets)
    {
        Gui.When<EOForm>(form => ReferencingDialogs.Fill<EODETForm>(form, name, ilfs, eifs, dets));
        Gui.Click(list, "buttonAddEO");
    }

    [Fact]
    public void EOsAreWeighedByTheirDETsAndFilesAndTheirDETsCanBeRenamed()
    {
        Fresh.Database();
        Db.Execute("INSERT INTO ILF (Name, Description, FPCount) VALUES ('Customer', '', 7), ('Order', '', 7), ('Product', '', 7)");
        Db.Execute("INSERT INTO EIF (Name, Description, FPCount) VALUES ('Rates', '', 5)");
        Gui.Run(() =>
        {
            var main = new Form1();
            main.Show();
            Gui.Click(main, "buttonEOs");
            var list = main.MdiChildren.OfType<EOList>().Single();

            // One ILF and no EIF is one file reference: 6 DETs and 0-1 references give 4.
            AddEO(list, "Invoice", new[] { "Customer" }, new string[0], 6);
            // Three ILFs and one EIF are four references: 6 DETs and 4 or more give 7.
            AddEO(list, "Statement", new[] { "Customer", "Order", "Product" }, new[] { "Rates" }, 6);
            Assert.Equal(new[] { "4", "7" }, Gui.Column(list, "dataGridEOs", "FPCount"));

            string[] detsAfterRename = null;
            Gui.Select(list, "dataGridEOs", 1);
            Gui.When<EOForm>(form =>
            {
                // The DET grid is refreshed before row 2 is selected and again after the rename,
                // so the names read are those after the rename.
                Gui.Click(form, "buttonRefresh");
                Gui.Select(form, "dataGridDETs", 2);
                Gui.When<EODETForm>(d => { Gui.Type(d, "textBoxName", "Balance due"); Gui.Click(d, "buttonSave"); });
                Gui.Click(form, "buttonEditDET");
                Gui.Click(form, "buttonRefresh");
                detsAfterRename = Gui.Column(form, "dataGridDETs", "Name");
                Gui.Click(form, "buttonOK");
            });
            Gui.Click(list, "buttonEditEO");

            Assert.Equal(new[] { "Statement DET 0", "Statement DET 1", "Balance due", "Statement DET 3", "Statement DET 4", "Statement DET 5" },
                detsAfterRename);
            // Invoice has no DET named "Balance due", so the rename reached only Statement.
            Assert.Equal(0L, Db.Value("SELECT COUNT(*) FROM EODET WHERE Name = 'Balance due' AND Owner = (SELECT EOID FROM ExternalOutputs WHERE Name = 'Invoice')"));
        });
    }

    [Fact]
    public void EOsSharingANameAreKeptApartAndAnEditCountsWhatItWasGiven()
    {
        Fresh.Database();
        Db.Execute("INSERT INTO ILF (Name, Description, FPCount) VALUES ('Customer', '', 7), ('Order', '', 7), ('Product', '', 7)");
        Db.Execute("INSERT INTO EIF (Name, Description, FPCount) VALUES ('Rates', '', 5)");
        Gui.Run(() =>
        {
            var main = new Form1();
            main.Show();
            Gui.Click(main, "buttonEOs");
            var list = main.MdiChildren.OfType<EOList>().Single();

            // Close on a new, unsaved EO leaves without adding one.
            bool closedUnsaved = false;
            // closedUnsaved records that OK hid the form; Close then ends it.
            Gui.When<EOForm>(form => { Gui.Click(form, "buttonOK"); closedUnsaved = !form.Visible; form.Close(); });
            Gui.Click(list, "buttonAddEO");
            Assert.True(closedUnsaved);
            Assert.Equal(0L, Db.Value("SELECT COUNT(*) FROM ExternalOutputs"));

            // 6 DETs: one reference gives 4, three give 5.
            AddEO(list, "Invoice", new[] { "Customer" }, new string[0], 6);
            // Two ILFs and one EIF make three references.
            AddEO(list, "Invoice", new[] { "Customer", "Order" }, new[] { "Rates" }, 6);
            Assert.Equal(new[] { "4", "5" }, Gui.Column(list, "dataGridEOs", "FPCount"));
            // The second EO has ID 2 and owns its own six DETs.
            Assert.Equal(6L, Db.Value("SELECT COUNT(*) FROM EODET WHERE Owner = 2"));

            // The second EO, renamed in the box but not saved, gets a fourth reference: 7.
            Gui.Select(list, "dataGridEOs", 1);
            Gui.When<EOForm>(form =>
            {
                Gui.Type(form, "textBoxName", "Statement");
                // Adding Product makes three ILFs plus Rates, which is four references with 6
                // DETs.
                Gui.When<SelectILFScreen>(p => { Gui.Pick(p, "listBox1", "Product"); Gui.Click(p, "buttonAdd"); });
                Gui.Click(form, "buttonAddILFs");
                Gui.Click(form, "buttonOK");
            });
            Gui.Click(list, "buttonEditEO");
            Assert.Equal(new[] { "4", "7" }, Gui.Column(list, "dataGridEOs", "FPCount"));
            // The first EO keeps only ILF 1 and no EIF.
            Assert.Equal(new object[] { "1", "" }, Db.Query("SELECT ContributingILFs, ContributingEIFs FROM ExternalOutputs WHERE EOID = 1").Rows[0].ItemArray);
            // Customer, Order and Product are ILFs 1, 2 and 3.
            Assert.Equal("1,2,3", Db.Value("SELECT ContributingILFs FROM ExternalOutputs WHERE EOID = 2"));

            // Delete takes the selected one of the two, and the grid drops it at once.
            Gui.Select(list, "dataGridEOs", 1);
            Gui.Click(list, "buttonDeleteEO");
            Assert.Equal(new[] { "4" }, Gui.Column(list, "dataGridEOs", "FPCount"));
            // Only EO 1, the first Invoice, is left.
            Assert.Equal(1L, Db.Value("SELECT EOID FROM ExternalOutputs"));
        });
    }
}
