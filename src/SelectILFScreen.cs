/*
 * Same picker pattern for the ILF table. Rows are copied into ILFData items and bound by Name and
 * ID. The selection handler keeps the selected ILFID as text, and IndexOfILFToAdd returns it only
 * after Add ends the dialog with OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

namespace FPAnalysisTool {
    /// <summary>
    /// Binding reads Name and ID as properties, so they are what the list shows and what
    /// SelectedValue returns. The constructor fills the public fields directly.
    /// </summary>
    public struct ILFData {
        public int ilfID;
        public string name;
        public string description;

        public string Name {
            get {
                return name;
            }
        }
        public int ID {
            get {
                return ilfID;
            }
        }
    }
    /// <summary>
    /// Summary description for SelectILFScreen.
    /// </summary>
    public class SelectILFScreen : System.Windows.Forms.Form {
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// The chosen ILFID as a string. It is empty unless the dialog ended with Add after an int
        /// value was selected.
        /// </summary>
        public string IndexOfILFToAdd {
            get {
                // Only Add ends the dialog with OK; Cancel and the window's close box leave
                // nothing chosen.
                return DialogResult == DialogResult.OK ? m_strIndexOfILFToAdd : "";
            }
        }

        public SelectILFScreen() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            ILFData tmpData;
            string strSQLStmt = "";
            Utilities.DBConnectionUtilities dbConnUtilities = new Utilities.DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

            strSQLStmt = "SELECT * FROM ILF";

            OleDbDataAdapter dbAdapter = new OleDbDataAdapter(strSQLStmt, dbConnUtilities.GetOpenedConnection());
            DataSet dbDataSet = new DataSet();
            dbAdapter.Fill(dbDataSet, "ILF");
            dbConnUtilities.GetOpenedConnection().Close();

            for (int i = 0; i < dbDataSet.Tables["ILF"].Rows.Count; i++) {
                tmpData = new ILFData();
                // ILFID is converted from its text. A null column becomes empty text, which, like
                // any non-numeric value, makes Convert.ToInt32 throw, so the form fails to
                // construct.
                tmpData.ilfID = Convert.ToInt32(dbDataSet.Tables["ILF"].Rows[i]["ILFID"].ToString());
                tmpData.name = dbDataSet.Tables["ILF"].Rows[i]["Name"].ToString();
                tmpData.description = dbDataSet.Tables["ILF"].Rows[i]["Description"].ToString();
                listOfILFs.Add(tmpData);
            }
                // The list is bound even when there are no rows. In that case it stays empty,
                // SelectedValue is null, and the handler's int test leaves the stored ID empty.
                listBox1.DataSource = listOfILFs;
                // Once ValueMember is set, the first item's ID becomes the selected value, so
                // pressing Add without a click returns the first ILF.
                listBox1.DisplayMember = "Name";
                listBox1.ValueMember = "ID";
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Collections.ArrayList listOfILFs = new ArrayList();
        private string m_strIndexOfILFToAdd = "";

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.buttonAdd = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listBox1
            // 
            this.listBox1.Location = new System.Drawing.Point(8, 8);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(208, 56);
            this.listBox1.TabIndex = 0;
            this.listBox1.SelectedValueChanged += new System.EventHandler(this.listBox1_SelectedValueChanged);
            // 
            // buttonAdd
            // 
            this.buttonAdd.Location = new System.Drawing.Point(8, 72);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.TabIndex = 1;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(96, 72);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // SelectILFScreen
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(224, 102);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.listBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectILFScreen";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Select ILF";
            this.ResumeLayout(false);

        }
        #endregion


        #region Button Event Handlers
        private void buttonCancel_Click(object sender, System.EventArgs e) {
            // Clearing the stored ID is a second guard, since IndexOfILFToAdd already returns
            // empty unless the result is OK.
            m_strIndexOfILFToAdd = "";
            this.Close();
        }

        private void buttonAdd_Click(object sender, System.EventArgs e) {
            // Setting OK is what lets IndexOfILFToAdd return the stored ID, and Close then ends
            // the dialog.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion

        private void listBox1_SelectedValueChanged(object sender, System.EventArgs e) {
            // Before ValueMember is set, SelectedValue is the ILFData item, and with no ILFs it is
            // null. Only int IDs are stored.
            if (listBox1.SelectedValue is int) {
                m_strIndexOfILFToAdd = listBox1.SelectedValue.ToString();
            }
        }
    }
}
