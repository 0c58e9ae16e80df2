/*
 * Modal picker that lists every row of the EIF table by name and returns the chosen EIFID as text.
 * The constructor reads the table into EIFData items and binds them to the list box. The selection
 * handler stores the selected ID, and IndexOfEIFToAdd returns it only when Add has set the dialog
 * result to OK.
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
    /// One EIF row for the list box. Binding looks up DisplayMember and ValueMember as properties,
    /// not fields, so Name and ID are what the list box shows and returns.
    /// </summary>
    public struct EIFData{
        public int EIFID;
        public string name;
        public string description;

        public string Name {
            get{
                return name;
            }
        }
        public int ID {
            get {
                return EIFID;
            }
        }
    }

    /// <summary>
    /// Summary description for SelectEIFScreen.
    /// </summary>
    public class SelectEIFScreen : System.Windows.Forms.Form {
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.Button buttonAdd;
        private System.Windows.Forms.Button buttonCancel;
      
        /// <summary>
        /// The chosen EIFID as a string. It is empty unless the dialog ended with Add after an int
        /// value was selected.
        /// </summary>
        public string IndexOfEIFToAdd {
            get {
                // Only Add ends the dialog with OK; Cancel and the window's close box leave
                // nothing chosen.
                return DialogResult == DialogResult.OK ? m_strIndexOfEIFToAdd : "";
            }
        }

        public SelectEIFScreen() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            EIFData tmpData;
            string strSQLStmt = "";
            Utilities.DBConnectionUtilities dbConnUtilities = new Utilities.DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

            strSQLStmt = "SELECT * FROM EIF";

            OleDbDataAdapter dbAdapter = new OleDbDataAdapter(strSQLStmt, dbConnUtilities.GetOpenedConnection());
            DataSet dbDataSet = new DataSet();
            dbAdapter.Fill(dbDataSet, "EIF");
            dbConnUtilities.GetOpenedConnection().Close();
            
            for(int i=0;i<dbDataSet.Tables["EIF"].Rows.Count;i++){
                tmpData = new EIFData();
                // EIFID is converted from its text. A null column gives empty text, which, like
                // any non-numeric value, makes Convert.ToInt32 throw, so the form fails to
                // construct.
                tmpData.EIFID = Convert.ToInt32(dbDataSet.Tables["EIF"].Rows[i]["EIFID"].ToString());
                tmpData.name = dbDataSet.Tables["EIF"].Rows[i]["Name"].ToString();
                tmpData.description = dbDataSet.Tables["EIF"].Rows[i]["Description"].ToString();
                listOfEIFs.Add(tmpData);
            }
            // With no rows the list box is left unbound and has no item to select, so
            // IndexOfEIFToAdd stays empty.
            if(dbDataSet.Tables["EIF"].Rows.Count>0){
                listBox1.DataSource = listOfEIFs; 
                // Binding selects the first item, and once ValueMember is set its ID becomes the
                // selected value. Pressing Add without a click therefore returns the first EIF's
                // ID.
                listBox1.DisplayMember = "Name";
                listBox1.ValueMember = "ID";
            }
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
        private System.Collections.ArrayList listOfEIFs = new ArrayList();
        private string m_strIndexOfEIFToAdd = "";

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
            this.buttonAdd.Location = new System.Drawing.Point(8, 80);
            this.buttonAdd.Name = "buttonAdd";
            this.buttonAdd.TabIndex = 1;
            this.buttonAdd.Text = "Add";
            this.buttonAdd.Click += new System.EventHandler(this.buttonAdd_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(96, 80);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // SelectEIFScreen
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(224, 110);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonAdd);
            this.Controls.Add(this.listBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectEIFScreen";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Select EIF";
            this.ResumeLayout(false);

        }
        #endregion


        #region Button Event Handlers
        private void buttonCancel_Click(object sender, System.EventArgs e) {
            // Clearing the stored ID is a second guard, since the getter already returns empty
            // unless the result is OK.
            m_strIndexOfEIFToAdd = "";
            this.Close();
        }

        private void buttonAdd_Click(object sender, System.EventArgs e) {
            // The getter checks DialogResult, so setting OK here is what makes the stored ID
            // visible to the caller.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #endregion

        private void listBox1_SelectedValueChanged(object sender, System.EventArgs e) {
            // Before ValueMember is set, SelectedValue is the EIFData item itself, which is not an
            // int, so it is skipped. Later int IDs are stored as text; for example, ID 7 becomes
            // "7".
            if(listBox1.SelectedValue.GetType() == typeof(int)){
                m_strIndexOfEIFToAdd = listBox1.SelectedValue.ToString();
            }
        }
    }
}
