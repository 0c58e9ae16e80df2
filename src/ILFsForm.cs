namespace FPAnalysisTool
{
	/// <summary>
	/// Summary description for ILFsForm.
	/// </summary>
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Data.OleDb;
	using System.Windows.Forms;
	using Utilities;
	using Constants;
	using System.Data;
	using System.Data.SqlClient;

    /// <summary>
    /// Form for adding a ILF
    /// </summary>
	public class ILFsForm : Form
	{
		private const string FPAT_CONN_STRING = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb";

		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox textBoxDescription;
		private bool bIlfAdded = false;

        
		public bool IsILFAdded
		{
			get { return bIlfAdded; }
		}

		private System.Windows.Forms.Button buttonAddDET;
		private System.Windows.Forms.Button buttonApply;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonAddRET;
		private System.Windows.Forms.StatusBar statusBar1;

        private System.ComponentModel.Container components = null;
		private System.Windows.Forms.DataGrid dataGridDETs;
		private System.Windows.Forms.DataGrid dataGridRETs;

        /// <summary>
        /// Constructor for the ILF
        /// </summary>
        public ILFsForm()
        {
            //
            // Required for Windows Form Designer support
            //
			InitializeComponent();

			// These stay disabled until buttonApply_Click has tried to insert the ILF. DETs and
			// RETs need an ILF ID to attach to.
			buttonSave.Enabled = false;
			buttonAddDET.Enabled = false;
			buttonAddRET.Enabled = false;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.textBoxDescription = new System.Windows.Forms.TextBox();
			this.buttonAddDET = new System.Windows.Forms.Button();
			this.buttonApply = new System.Windows.Forms.Button();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonAddRET = new System.Windows.Forms.Button();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.dataGridDETs = new System.Windows.Forms.DataGrid();
			this.dataGridRETs = new System.Windows.Forms.DataGrid();
			((System.ComponentModel.ISupportInitialize)(this.dataGridDETs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridRETs)).BeginInit();
			this.SuspendLayout();
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(88, 8);
			this.textBoxName.MaxLength = 25;
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.TabIndex = 14;
			this.textBoxName.Text = "";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 23);
			this.label2.TabIndex = 13;
			this.label2.Text = "Name:";
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 40);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 23);
			this.label1.TabIndex = 12;
			this.label1.Text = "Description:";
			// 
			// textBoxDescription
			// 
			this.textBoxDescription.Location = new System.Drawing.Point(88, 40);
			this.textBoxDescription.MaxLength = 255;
			this.textBoxDescription.Multiline = true;
			this.textBoxDescription.Name = "textBoxDescription";
			this.textBoxDescription.Size = new System.Drawing.Size(288, 48);
			this.textBoxDescription.TabIndex = 11;
			this.textBoxDescription.Text = "";
			// 
			// buttonAddDET
			// 
			this.buttonAddDET.Location = new System.Drawing.Point(8, 232);
			this.buttonAddDET.Name = "buttonAddDET";
			this.buttonAddDET.TabIndex = 19;
			this.buttonAddDET.Text = "Add DET";
			this.buttonAddDET.Click += new System.EventHandler(this.buttonAddDET_Click);
			// 
			// buttonApply
			// 
			this.buttonApply.Location = new System.Drawing.Point(192, 432);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(80, 23);
			this.buttonApply.TabIndex = 22;
			this.buttonApply.Text = "Save this ILF";
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// buttonSave
			// 
			this.buttonSave.Location = new System.Drawing.Point(280, 432);
			this.buttonSave.Name = "buttonSave";
			this.buttonSave.Size = new System.Drawing.Size(96, 23);
			this.buttonSave.TabIndex = 20;
			this.buttonSave.Text = "Save And Close";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonAddRET
			// 
			this.buttonAddRET.Location = new System.Drawing.Point(8, 392);
			this.buttonAddRET.Name = "buttonAddRET";
			this.buttonAddRET.TabIndex = 23;
			this.buttonAddRET.Text = "Add RET";
			this.buttonAddRET.Click += new System.EventHandler(this.buttonAddRET_Click);
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 463);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(384, 22);
			this.statusBar1.SizingGrip = false;
			this.statusBar1.TabIndex = 24;
			this.statusBar1.Text = "Click \"Save this ILF\" to add the ILF.";
			// 
			// dataGridDETs
			// 
			this.dataGridDETs.AllowSorting = false;
			this.dataGridDETs.CaptionText = "DETs";
			this.dataGridDETs.DataMember = "";
			this.dataGridDETs.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridDETs.Location = new System.Drawing.Point(8, 104);
			this.dataGridDETs.Name = "dataGridDETs";
			this.dataGridDETs.ReadOnly = true;
			this.dataGridDETs.Size = new System.Drawing.Size(368, 120);
			this.dataGridDETs.TabIndex = 25;
			// 
			// dataGridRETs
			// 
			this.dataGridRETs.AllowSorting = false;
			this.dataGridRETs.CaptionText = "RETs";
			this.dataGridRETs.DataMember = "";
			this.dataGridRETs.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridRETs.Location = new System.Drawing.Point(8, 264);
			this.dataGridRETs.Name = "dataGridRETs";
			this.dataGridRETs.ReadOnly = true;
			this.dataGridRETs.Size = new System.Drawing.Size(368, 120);
			this.dataGridRETs.TabIndex = 26;
			// 
			// ILFsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(384, 485);
			this.Controls.Add(this.dataGridRETs);
			this.Controls.Add(this.dataGridDETs);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.buttonAddRET);
			this.Controls.Add(this.buttonApply);
			this.Controls.Add(this.buttonSave);
			this.Controls.Add(this.buttonAddDET);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.textBoxDescription);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Name = "ILFsForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "New Internal Logical File";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.ILFsForm_Closing);
			this.Load += new System.EventHandler(this.ILFsForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridDETs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridRETs)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

        /// <summary>
        /// Click to add new DET to ILF
        /// </summary>
		private void buttonAddDET_Click(object sender, System.EventArgs e)
		{
            // Both the lookup and the saved DET depend on the name still matching the row inserted
            // by createILF. The name box is disabled after saving, so it cannot drift.
            int _ILFId = getILFId(); //we need ILFId, so we know where to save our DET

			ILFDETForm theDETForm = new ILFDETForm(_ILFId);
			// The dialog is modal, so the grid is refilled only after the DET form closes.
			theDETForm.ShowDialog();
			theDETForm.Dispose();

            // A new DataSet is built on each call, and the grid shows only what is stored for this
            // owner.
            fillGridDETs(_ILFId);
		}

        /// <summary>
        /// Cancel button
        /// </summary>
		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// This handler is not wired to any control in InitializeComponent.
			Close();
		}

        /// <summary>
        /// Saves the ILF into the database
        /// </summary>
		private void buttonApply_Click(object sender, System.EventArgs e)
		{
            // Only once the insert has worked are the name and description boxes locked and the
            // DET and RET buttons unlocked. An OleDbException is shown, and the form stays as it
            // was, so the ILF can be saved again.
            try
            {
                createILF();

                buttonApply.Enabled = false;
                statusBar1.Text = "Click 'Save' to save and close.";
                buttonSave.Enabled = true;
                buttonAddDET.Enabled = true;
                buttonAddRET.Enabled = true;

                // IsILFAdded reports this flag to the caller, once the insert has succeeded.
                bIlfAdded = true;
                // Once saved, the name is locked because later lookups find the ILF by name.
                textBoxName.Enabled = false;
                textBoxDescription.Enabled = false;
            }
            catch (OleDbException exp)
            {
                MessageBox.Show(this, exp.Message, "ILF Not Saved");
            }
        }
		
        /// <summary>
        /// Add RET to the ILF
        /// </summary>
		private void buttonAddRET_Click(object sender, System.EventArgs e)
		{
            int ILFID = getILFId(); //we need ILFId, so we know where to save our RET

            ILFRETForm theRETForm = new ILFRETForm(ILFID);
			// As with DETs, the grid is refreshed only after the modal dialog returns.
			theRETForm.ShowDialog();
			theRETForm.Dispose();

            fillGridRETs(ILFID);
		}

        /// <summary>
        /// When Save and Close is clicked
        /// </summary>
		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			DialogResult dbRslt = MessageBox.Show(this, "Have you added all the DETs and RETs for this ILF?", "Add DETs and RETs", MessageBoxButtons.YesNoCancel); 
			OleDbCommand command = null;
			DBConnectionUtilities dbCU = new DBConnectionUtilities(FPAT_CONN_STRING);
			
			// No and Cancel both leave the form open with nothing written.
			if (dbRslt.Equals(DialogResult.Yes))
			{
				try
				{
					string strQuery = "SELECT * FROM ILF" + " WHERE (" + "Name = ?" + ")" + " ORDER BY ILFID DESC";
					OleDbCommand selectCommand = new OleDbCommand(strQuery, dbCU.GetOpenedConnection());
					// OLE DB binds "?" placeholders by position, so the "@Name" label is ignored.
					// Parameters must be added in the order their placeholders appear.
					selectCommand.Parameters.AddWithValue("@Name", textBoxName.Text);
					OleDbDataAdapter dadapter = new OleDbDataAdapter (selectCommand);
					DataSet dsILF = new DataSet();
					dadapter.Fill(dsILF, "ILF");
					// Rows[0] throws IndexOutOfRangeException when no ILF has this name, and that
					// exception is not caught here. If several rows share the name, the newest,
					// which this form inserted, is used.
					int ILFID = Convert.ToInt32(dsILF.Tables["ILF"].Rows[0]["ILFID"].ToString());

					// ILFID is an int taken from the database, so concatenating it into the SQL is
					// limited to digits and a sign.
					strQuery = "SELECT * FROM ILFDET" + " WHERE (" + "Owner = " + ILFID + ")";
					dadapter = new OleDbDataAdapter (strQuery, dbCU.GetOpenedConnection());
					dsILF = new DataSet();
					dadapter.Fill(dsILF, "ILFDET");
					int NofDETs = dsILF.Tables["ILFDET"].Rows.Count;

					strQuery = "SELECT * FROM ILFRET" + " WHERE (" + "Owner = " + ILFID + ")";
					dadapter = new OleDbDataAdapter (strQuery, dbCU.GetOpenedConnection());
					dsILF = new DataSet();
					dadapter.Fill(dsILF, "ILFRET");
					int NofRETs = dsILF.Tables["ILFRET"].Rows.Count;

					// Only the numbers of DET and RET rows owned by this ILF feed the count, for
					// example 12 DETs and 2 RETs. The DET and RET contents play no part.
					int NofFPs = UtilitiesForILFs.GetNumberOfFPs(NofDETs, NofRETs);

					string strSetCommand = "UPDATE ILF SET ";
					string strSetFields = "FPCount = " + NofFPs.ToString();
					string strWhere = " WHERE (" + "ILFID = " + ILFID + ")";
					strSetCommand = strSetCommand + strSetFields + strWhere;
					command = new OleDbCommand(strSetCommand);
					command.Connection = dbCU.GetOpenedConnection();
					command.ExecuteNonQuery();
				}
				catch (OleDbException)
				{
				}
				finally
				{
					//Close the Form.
					this.Close();
				}
			}
		}

		private void ILFsForm_Load(object sender, System.EventArgs e)
		{
		}

        /// <summary>
        /// When closing ILF form, ILF is updated (FPCount updated)
        /// </summary>
		private void ILFsForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
            // This runs on every close, including the one started by Save And Close, so FPCount is
            // recalculated a second time there. It also runs when the user closes before the ILF
            // was ever saved.
            updateILF();
		}

        /// <summary>
        /// Create new ILF in the database
        /// </summary>
        private void createILF()
        {
            DBConnectionUtilities dBConnectionUtilities =
              new DBConnectionUtilities(FPAT_CONN_STRING);


            string query = "INSERT INTO ILF (Name, Description) Values(?, ?)";

            OleDbCommand command = new OleDbCommand(query);
            command.Connection = dBConnectionUtilities.GetOpenedConnection();
            // Name first, then Description, matching the order of the "?" placeholders.
            command.Parameters.AddWithValue("@Name", textBoxName.Text);
            command.Parameters.AddWithValue("@Description", textBoxDescription.Text);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// Update FPCount
        /// </summary>
        private void updateILF()
        {
            DBConnectionUtilities dBConnectionUtilities =
             new DBConnectionUtilities(FPAT_CONN_STRING);

            try
            {
                OleDbDataAdapter oleDbDataAdapter;

                string strQuery = "SELECT * FROM ILF" + " WHERE (" + "Name = ?" + ")" + " ORDER BY ILFID DESC";
                OleDbCommand selectCommand = new OleDbCommand(strQuery, dBConnectionUtilities.GetOpenedConnection());
                selectCommand.Parameters.AddWithValue("@Name", textBoxName.Text);
                oleDbDataAdapter = new OleDbDataAdapter(selectCommand);
                DataSet dataSet = new DataSet();
                oleDbDataAdapter.Fill(dataSet, "ILF");

                //ID of the ILF we just inserted, -1 if there is none
                int ILFID = -1;
                // With no matching row the ID stays -1. The DET and RET counts then come from rows
                // owned by -1, and the UPDATE matches no ILF row.
                if (dataSet.Tables["ILF"].Rows.Count > 0)
                {
                    ILFID = Convert.ToInt32(dataSet.Tables["ILF"].Rows[0]["ILFID"].ToString());
                }

                int NofDETs;
                int NofRETs;

                //It retrieves all records with the specific ILFID which fits in a DataSet and then it counts number of records in the DataSet. In the end it collects all the 
                // DETs and RETs of a ILF
                strQuery = "SELECT * FROM ILFDET" + " WHERE (" + "Owner = " + ILFID + ")";
                oleDbDataAdapter = new OleDbDataAdapter(strQuery, dBConnectionUtilities.GetOpenedConnection());
                dataSet = new DataSet();
                oleDbDataAdapter.Fill(dataSet, "ILFDET");
                NofDETs = dataSet.Tables["ILFDET"].Rows.Count;

                strQuery = "SELECT * FROM ILFRET" + " WHERE (" + "Owner = " + ILFID + ")";
                oleDbDataAdapter = new OleDbDataAdapter(strQuery, dBConnectionUtilities.GetOpenedConnection());
                dataSet = new DataSet();
                oleDbDataAdapter.Fill(dataSet, "ILFRET");
                NofRETs = dataSet.Tables["ILFRET"].Rows.Count;


                //We count the number of FPs, and update FPCount
                int NofFPs = UtilitiesForILFs.GetNumberOfFPs(NofDETs, NofRETs);

                string strSetCommand = "UPDATE ILF SET ";
                string strSetFields = "FPCount = " + NofFPs.ToString();
                string strWhere = " WHERE (" + "ILFID = " + ILFID + ")";
                strSetCommand = strSetCommand + strSetFields + strWhere;

                OleDbCommand command = new OleDbCommand(strSetCommand);
                command.Connection = dBConnectionUtilities.GetOpenedConnection();
                command.ExecuteNonQuery();
            }
            catch (OleDbException)
            {

            }
        }

        /// <summary>
        /// Fill DET grid in ILF form
        /// </summary>
        private void fillGridDETs(int ILFId)
        {
            DBConnectionUtilities dBConnectionUtilities =
             new DBConnectionUtilities(FPAT_CONN_STRING);

            string strQuery =
                        "SELECT Name, Description FROM ILFDET " + " WHERE (" + "Owner = " + ILFId + ")";

            OleDbDataAdapter oleDbDataAdapter = new OleDbDataAdapter(strQuery, dBConnectionUtilities.GetOpenedConnection());
            DataSet dataSet = new DataSet();
            oleDbDataAdapter.Fill(dataSet, "ILFDET");
            // The grid is read-only with sorting turned off, so this view is display-only.
            DataView aDataViewDET = dataSet.Tables["ILFDET"].DefaultView;
            dataGridDETs.DataSource = aDataViewDET;

        }

        /// <summary>
        /// Fill RET grid in ILF form
        /// </summary>
        private void fillGridRETs(int ILFId)
        {
            DBConnectionUtilities dBConnectionUtilities =
              new DBConnectionUtilities(FPAT_CONN_STRING);

            string strQuery =
                       "SELECT Name, Description FROM ILFRET " + " WHERE (" + "Owner = " + ILFId + ")";

            OleDbDataAdapter oleDbDataAdapter = new OleDbDataAdapter(strQuery, dBConnectionUtilities.GetOpenedConnection());
            DataSet dataSet = new DataSet();
            oleDbDataAdapter.Fill(dataSet, "ILFRET");
            DataView aDataViewRET = dataSet.Tables["ILFRET"].DefaultView;
            dataGridRETs.DataSource = aDataViewRET;
        }

        /// <summary>
        /// Get the ILF Id
        /// </summary>
        private int getILFId()
        {
            DBConnectionUtilities dBConnectionUtilities =
              new DBConnectionUtilities(FPAT_CONN_STRING);
            
            string strQuery =
                        "SELECT ILFID FROM ILF" +
                        " WHERE (" + "Name = ?" + ")" + " ORDER BY ILFID DESC";

            OleDbCommand selectCommand = new OleDbCommand(strQuery, dBConnectionUtilities.GetOpenedConnection());
            selectCommand.Parameters.AddWithValue("@Name", textBoxName.Text);
            OleDbDataAdapter oleDbDataAdapter = new OleDbDataAdapter(selectCommand);
            DataSet dataSet = new DataSet();
            oleDbDataAdapter.Fill(dataSet, "ILF");
            // Add DET and Add RET are only enabled once the insert in buttonApply_Click has worked,
            // so a row of this name exists; of several, the newest is the one this form inserted.
            return Convert.ToInt32(dataSet.Tables["ILF"].Rows[0]["ILFID"].ToString());
        }
	}
	
}
