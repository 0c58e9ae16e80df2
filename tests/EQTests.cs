/*
 * Adds EQs through the EQ list with ReferencingDialogs.Fill and EQDETForm. It checks their
 * weights, that an edit opens the selected EQ, that a DET rename stays with one EQ, and that a
 * delete removes the selected row.
 */
using System.Linq;
using System.Windows.Forms;
using FPAnalysisTool;
using Xunit;

public class EQTests
{
    /// <summary>
    /// The handler is queued before the click that opens the EQ dialog.
    /// </summary>
    static void AddEQ(EQList list, string name, string[] ilfs, string[] eifs, int dets)
    {
        Gui.When<EQForm>(form => ReferencingDialogs.Fill<EQDETForm>(form, name, ilfs, eifs, dets));
        Gui.Click(list, "buttonAddEQ");
    }

    [Fact]
    public void EQsAreWeighedByTheirDETsAndTheFilesTheyRead()
    {
        Fresh.Database();
        Db.Execute("INSERT INTO ILF (Name, Description, FPCount) VALUES ('Customer', '', 7), ('Order', '', 7)");
        Db.Execute("INSERT INTO EIF (Name, Description, FPCount) VALUES ('Rates', '', 5)");
        Gui.Run(() =>
        {
            var main = new Form1();
            main.Show();
            Gui.Click(main, "buttonEQs");
            var list = main.MdiChildren.OfType<EQList>().Single();

            // One ILF and no EIF is one file reference: 7 DETs and 0-1 references give 3.
            AddEQ(list, "Balance", new[] { "Customer" }, new string[0], 7);
            // Two ILFs and one EIF are three references: 6 DETs and 2-3 references give 4.
            AddEQ(list, "History", new[] { "Customer", "Order" }, new[] { "Rates" }, 6);
            Assert.Equal(new[] { "Balance", "History" }, Gui.Column(list, "dataGridEQs", "Name"));
            Assert.Equal(new[] { "3", "4" }, Gui.Column(list, "dataGridEQs", "FPCount"));

            string edited = null;
            Gui.Select(list, "dataGridEQs", 1);
            // The name box is read as the dialog opens, which shows which EQ the edit reached.
            Gui.When<EQForm>(form => { edited = Gui.Find<TextBox>(form, "textBoxName").Text; Gui.Click(form, "buttonOK"); });
            Gui.Click(list, "buttonEditEQ");
            Assert.Equal("History", edited);

            // History is still selected, so it is the one deleted; the refresh then shows what is
            // stored.
            Gui.Click(list, "buttonDeleteEQ");
            Gui.Click(list, "buttonRefresh");
            Assert.Equal(new[] { "Balance" }, Gui.Column(list, "dataGridEQs", "Name"));
        });
    }

    [Fact]
    public void EQsAndDETsSharingANameAreKeptApart()
    {
        Fresh.Database();
        Db.Execute("INSERT INTO ILF (Name, Description, FPCount) VALUES ('Customer', '', 7), ('Order', '', 7)");
        Gui.Run(() =>
        {
            var main = new Form1();
            main.Show();
            Gui.Click(main, "buttonEQs");
            var list = main.MdiChildren.OfType<EQList>().Single();

            // 2 DETs and 1 reference give 3; 6 DETs and 2 references give 4. Both have a DET "Balance DET 0".
            AddEQ(list, "Balance", new[] { "Customer" }, new string[0], 2);
            // Same name as the first EQ, and its two ILFs make two references.
            AddEQ(list, "Balance", new[] { "Customer", "Order" }, new string[0], 6);
            Assert.Equal(new[] { "3", "4" }, Gui.Column(list, "dataGridEQs", "FPCount"));

            string[] detsAfterRename = null;
            Gui.Select(list, "dataGridEQs", 1);
            Gui.When<EQForm>(form =>
            {
                // Row 0 is this EQ's own "Balance DET 0".
                Gui.Select(form, "dataGridDETs", 0);
                Gui.When<EQDETForm>(d => { Gui.Type(d, "textBoxName", "Amount"); Gui.Click(d, "buttonSave"); });
                Gui.Click(form, "buttonEditDET");
                Gui.Click(form, "buttonRefresh");
                detsAfterRename = Gui.Column(form, "dataGridDETs", "Name");
                Gui.Click(form, "buttonOK");
            });
            Gui.Click(list, "buttonEditEQ");
            Assert.Equal("Amount", detsAfterRename[0]);
            // The first EQ, Owner 1, keeps both of its DET names.
            Assert.Equal(new object[] { "Balance DET 0", "Balance DET 1" }, Db.Query("SELECT Name FROM EQDET WHERE Owner = 1").Rows.Cast<System.Data.DataRow>().Select(r => r[0]).ToArray());

            // Delete takes the selected one of the two, and the grid drops it at once.
            Gui.Select(list, "dataGridEQs", 1);
            Gui.Click(list, "buttonDeleteEQ");
            Assert.Equal(new[] { "3" }, Gui.Column(list, "dataGridEQs", "FPCount"));
            // Only EQ 1 remains.
            Assert.Equal(1L, Db.Value("SELECT EQID FROM ExternalInquiries"));
        });
    }
}
