/*
 * Fills every function table and the GSC table directly, opens the calculation form and checks
 * each total and the adjusted count. It then adds an ILF and recalculates.
 */
using System.Linq;
using System.Windows.Forms;
using FPAnalysisTool;
using Xunit;

public class FPCalculationTests
{
    static string Box(Form form, string name)
    {
        return Gui.Find<TextBox>(form, name).Text;
    }

    [Fact]
    public void TheCountAddsTheFunctionsAndAdjustsThemByTheRatedGSCs()
    {
        Fresh.Database();
        Db.Execute("INSERT INTO ILF (Name, FPCount) VALUES ('Customer', 10), ('Order', 7)");
        Db.Execute("INSERT INTO EIF (Name, FPCount) VALUES ('Rates', 5)");
        Db.Execute("INSERT INTO ExternalInput (Name, FPCount) VALUES ('Create order', 4)");
        Db.Execute("INSERT INTO ExternalOutputs (Name, FPCount) VALUES ('Invoice', 4)");
        Db.Execute("INSERT INTO ExternalInquiries (Name, FPCount) VALUES ('Balance', 3)");
        // The GSC saved with no rating holds -1 and adds nothing to the degree of influence.
        Db.Execute("INSERT INTO GSC (Name, Influence) VALUES ('Data communications', 3), ('Performance', 5), ('Reusability', -1)");
        Gui.Run(() =>
        {
            var main = new Form1();
            main.Show();
            Gui.Click(main, "buttonCalculateFPs");
            var form = main.MdiChildren.OfType<FPCalculationForm>().Single();

            var shown = new[] { "textBoxILFs", "textBoxEIFs", "textBoxEIs", "textBoxEOs", "textBoxEQs",
                "textBoxUnadjusted", "textBoxDegreeOfInfluence" }.Select(b => Box(form, b));
            // ILFs are 10 + 7 = 17, unadjusted is 17 + 5 + 4 + 4 + 3 = 33, and influence is 3 + 5
            // = 8.
            Assert.Equal(new[] { "17", "5", "4", "4", "3", "33", "8" }, shown);
            // 0.65 + 0.01 × 8 = 0.73.
            Assert.Equal(0.73m, decimal.Parse(Box(form, "textBoxVAF")));
            // 33 × 0.73 = 24.09.
            Assert.Equal(24.09m, decimal.Parse(Box(form, "textBoxAdjusted")));

            Db.Execute("INSERT INTO ILF (Name, FPCount) VALUES ('Product', 7)");
            Gui.Click(main, "buttonILFs");
            // The same form is checked again. It now shows ILFs 17 + 7 = 24, unadjusted 40, and
            // adjusted 40 × 0.73 = 29.2.
            Gui.Click(main, "buttonCalculateFPs");
            Assert.Equal("24", Box(form, "textBoxILFs"));
            Assert.Equal("40", Box(form, "textBoxUnadjusted"));
            Assert.Equal(29.2m, decimal.Parse(Box(form, "textBoxAdjusted")));
        });
    }
}
