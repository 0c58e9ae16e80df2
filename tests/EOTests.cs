using System.Linq;
using System.Windows.Forms;
using FPAnalysisTool;
using Xunit;

public class EOTests
{
    static void AddEO(EOList list, string name, string[] ilfs, string[] eifs, int dets)
    {
        Gui.When<EOForm>(form => ReferencingDialogs.Fill<EODETForm>(form, name, ilfs, eifs, dets));
        Gui.Click(list, "buttonAddEQ");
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
            Assert.Equal(0L, Db.Value("SELECT COUNT(*) FROM EODET WHERE Name = 'Balance due' AND Owner = (SELECT EOID FROM ExternalOutputs WHERE Name = 'Invoice')"));
        });
    }
}
