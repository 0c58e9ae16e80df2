/*
 * Adds EIFs through the EIF list and its DET and RET dialogs and checks their weights. It then
 * opens an EQ dialog to see which EIFs it offers and what it stores. AddEIF queues answers for the
 * DET and RET dialogs and the confirmation box before each click that opens them.
 */
using System.Linq;
using System.Windows.Forms;
using FPAnalysisTool;
using Xunit;

public class EIFTests
{
    static void AddEIF(EIFList list, string name, int dets, int rets)
    {
        Gui.When<EIFsForm>(form =>
        {
            Gui.Type(form, "textBoxName", name);
            // Apply comes before the DETs and RETs, whose rows carry the EIF's ID as Owner, as the
            // RET count below checks.
            Gui.Click(form, "buttonApply");
            for (int i = 0; i < dets; i++)
            {
                string det = name + " DET " + i;
                Gui.When<EIFDETForm>(d => { Gui.Type(d, "textBoxName", det); Gui.Click(d, "buttonSave"); });
                Gui.Click(form, "buttonAddDET");
            }
            for (int i = 0; i < rets; i++)
            {
                string ret = name + " RET " + i;
                Gui.When<EIFRETForm>(r => { Gui.Type(r, "textBoxName", ret); Gui.Click(r, "buttonSave"); });
                Gui.Click(form, "buttonAddRET");
            }
            Gui.WhenMessageBox("Yes");
            Gui.Click(form, "buttonSave");
        });
        Gui.Click(list, "buttonAddEIF");
    }

    [Fact]
    public void AddedEIFsAreWeighedAndOfferedToTheEQDialog()
    {
        Fresh.Database();
        Db.Execute("INSERT INTO ILF (Name, Description, FPCount) VALUES ('Customer', '', 7)");
        Gui.Run(() =>
        {
            var main = new Form1();
            main.Show();
            Gui.Click(main, "buttonEIFs");
            var list = main.MdiChildren.OfType<EIFList>().Single();

            // 6 RETs with 2 DETs rate average, which gives 7. 1 RET with 3 DETs rates low, which
            // gives 5.
            AddEIF(list, "Rates", 2, 6);
            AddEIF(list, "Holidays", 3, 1);
            Assert.Equal(new[] { "Rates", "Holidays" }, Gui.Column(list, "dataGridEIFs", "Name"));
            Assert.Equal(new[] { "7", "5" }, Gui.Column(list, "dataGridEIFs", "FPCount"));
            Assert.Equal(6L, Db.Value("SELECT COUNT(*) FROM EIFRET WHERE Owner = (SELECT EIFID FROM EIF WHERE Name = 'Rates')"));

            string[] offered = null;
            var eqForm = new EQForm(main, false, -1);
            eqForm.Show();
            Gui.Type(eqForm, "textBoxName", "Balance");
            // The EQ is saved with Apply before any file is picked, so its ExternalInquiries row
            // already exists when the empty lists are checked.
            Gui.Click(eqForm, "buttonApply");
            // A pick list closed with its close box, not Add, adds nothing.
            Gui.When<SelectEIFScreen>(s => s.Close());
            Gui.Click(eqForm, "buttonAddEIFs");
            Gui.When<SelectILFScreen>(s => s.Close());
            Gui.Click(eqForm, "buttonAddILFs");
            Assert.Equal(new object[] { "", "" }, Db.Query("SELECT ContributingILFs, ContributingEIFs FROM ExternalInquiries").Rows[0].ItemArray);
            Gui.When<SelectEIFScreen>(s =>
            {
                var box = Gui.Find<ListBox>(s, "listBox1");
                // The items are read as the list box shows them, through GetItemText, which gives
                // the EIF names in the order they were added.
                offered = box.Items.Cast<object>().Select(box.GetItemText).ToArray();
                Gui.Pick(s, "listBox1", "Holidays");
                Gui.Click(s, "buttonAdd");
            });
            Gui.Click(eqForm, "buttonAddEIFs");
            Assert.Equal(new[] { "Rates", "Holidays" }, offered);
            // Holidays is EIF 2, so the stored list holds its ID alone.
            Assert.Equal("2", Db.Value("SELECT ContributingEIFs FROM ExternalInquiries WHERE Name = 'Balance'"));

            Gui.Select(list, "dataGridEIFs", 0);
            // Deleting Rates drops it from the grid at once, and a refresh from the database shows
            // the same.
            Gui.Click(list, "buttonDeleteEIF");
            Assert.Equal(new[] { "Holidays" }, Gui.Column(list, "dataGridEIFs", "Name"));
            Gui.Click(list, "buttonRefresh");
            Assert.Equal(new[] { "Holidays" }, Gui.Column(list, "dataGridEIFs", "Name"));
        });
    }
}
