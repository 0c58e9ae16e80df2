using System.Windows.Forms;
using FPAnalysisTool;

/// <summary>
/// Fills the EQ and EO dialogs, which share their layout: save the new record, pick its ILFs and
/// EIFs, add its DETs, then close.
/// </summary>
public static class ReferencingDialogs
{
    public static void Fill<TDetForm>(Form form, string name, string[] ilfs, string[] eifs, int dets) where TDetForm : Form
    {
        Gui.Type(form, "textBoxName", name);
        Gui.Click(form, "buttonApply");
        foreach (string ilf in ilfs)
        {
            Gui.When<SelectILFScreen>(s => { Gui.Pick(s, "listBox1", ilf); Gui.Click(s, "buttonAdd"); });
            Gui.Click(form, "buttonAddILFs");
        }
        foreach (string eif in eifs)
        {
            Gui.When<SelectEIFScreen>(s => { Gui.Pick(s, "listBox1", eif); Gui.Click(s, "buttonAdd"); });
            Gui.Click(form, "buttonAddEIFs");
        }
        for (int i = 0; i < dets; i++)
        {
            string det = name + " DET " + i;
            Gui.When<TDetForm>(d => { Gui.Type(d, "textBoxName", det); Gui.Click(d, "buttonSave"); });
            Gui.Click(form, "buttonAddDET");
        }
        Gui.Click(form, "buttonOK");
    }
}
