using System;
using System.Data;
using System.Data.OleDb;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Utilities;
using Constants;

namespace FPAnalysisTool
{
	public class EOForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textBoxDescription;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Button buttonAddILFs;
		private System.Windows.Forms.Button buttonOK;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Button buttonAddDET;
		private System.Windows.Forms.Button buttonApply;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.ToolTip toolTipAddILFs;

		private string m_strILFIDs = "";  // these are the IDs of the ILFs that are selected for this EO.  There may be more than one, separated by commas.
		
		private string m_strEIFIDs = "";  // These are the IDs of the EIFs that are selected for this EO.  There may be more than one, separated by commas.
		private Button buttonAddEIFs;
		private DataGrid dataGridEIFs;
		private DataGrid dataGridILFs;
		private DataGrid dataGridDETs;
		private Button buttonRemoveEIF;
		private Button buttonRemoveILF;
		private Button buttonRefresh;
		private Button buttonDeleteDET;
		private Button buttonEditDET;
		private Button buttonRefreshEIFs;
		private Button buttonRefreshILFs;
		private int m_nEOID = -1;
		private int m_nEOIDForEdit = -1;

		private bool m_bBeingEdited = false;

		/// <summary>
		/// This flag indicates whether the data has been saved to disk yet.  If not,
		/// then the buttons to add ILFs and DETs should be disabled until the save
		/// operation occurs.
		/// </summary>
		private bool m_bSaved = false;

		/// <summary>
		/// Read-only property to expose the EO ID.
		/// </summary>
		public int EOID
		{
			get
			{
				return this.m_nEOID;
			}
		}

		/// <summary>
		/// See Form1, mentioned below.
		/// </summary>
		private Form1 mainFormRef = null;

		/// <summary>
		/// This arraylist maintains the internal IDs of the ILFs that have already been associated
		/// with this EO.
		/// </summary>
		private ArrayList ILFsSelected = new ArrayList();

		/// <summary>
		/// This arraylist maintains the internal IDs of the EIFs that have already been associated
		/// with this EO.
		/// </summary>
		private ArrayList EIFsSelected = new ArrayList();

		/// <summary>
		/// This screen has two uses:  it can be used when creating a new EO for the
		/// first time, and it can be used when editing an existing EO.
		/// </summary>
		/// <param name="refToMainForm">Reference to the startup screen, which
		/// is useful when we need to refresh a grid on it and for getting the current file
		/// from which we opened.</param>
		/// <param name="bBeingEdited">Are we going to use this form to edit
		/// an existing EO?</param>
		/// <param name="IDForEdit">ID of the EO that is being edited.</param>
		public EOForm(Form1 refToMainForm, bool bBeingEdited, int IDForEdit)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.mainFormRef = refToMainForm;

			this.m_bBeingEdited = bBeingEdited;
			
			if (bBeingEdited)
			{
				this.m_nEOIDForEdit = IDForEdit;
			}

			// disable some buttons until data is saved to disk
			buttonAddILFs.Enabled = false;
			buttonApply.Enabled = false;
			buttonAddDET.Enabled = false;
			buttonAddEIFs.Enabled = false;
			
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.buttonAddILFs = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonAddDET = new System.Windows.Forms.Button();
            this.buttonApply = new System.Windows.Forms.Button();
            this.statusBar1 = new System.Windows.Forms.StatusBar();
            this.toolTipAddILFs = new System.Windows.Forms.ToolTip(this.components);
            this.buttonAddEIFs = new System.Windows.Forms.Button();
            this.dataGridEIFs = new System.Windows.Forms.DataGrid();
            this.dataGridILFs = new System.Windows.Forms.DataGrid();
            this.dataGridDETs = new System.Windows.Forms.DataGrid();
            this.buttonRemoveEIF = new System.Windows.Forms.Button();
            this.buttonRemoveILF = new System.Windows.Forms.Button();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonDeleteDET = new System.Windows.Forms.Button();
            this.buttonEditDET = new System.Windows.Forms.Button();
            this.buttonRefreshEIFs = new System.Windows.Forms.Button();
            this.buttonRefreshILFs = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridEIFs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridILFs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridDETs)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Location = new System.Drawing.Point(120, 40);
            this.textBoxDescription.MaxLength = 255;
            this.textBoxDescription.Multiline = true;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Size = new System.Drawing.Size(240, 88);
            this.textBoxDescription.TabIndex = 1;
            this.textBoxDescription.Text = "";
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 40);
            this.label1.Name = "label1";
            this.label1.TabIndex = 2;
            this.label1.Text = "Description:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 8);
            this.label2.Name = "label2";
            this.label2.TabIndex = 3;
            this.label2.Text = "Name:";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(120, 8);
            this.textBoxName.MaxLength = 25;
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.TabIndex = 4;
            this.textBoxName.Text = "";
            this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
            // 
            // buttonAddILFs
            // 
            this.buttonAddILFs.Location = new System.Drawing.Point(368, 304);
            this.buttonAddILFs.Name = "buttonAddILFs";
            this.buttonAddILFs.Size = new System.Drawing.Size(72, 23);
            this.buttonAddILFs.TabIndex = 6;
            this.buttonAddILFs.Text = "Add ILF";
            this.buttonAddILFs.Click += new System.EventHandler(this.buttonAddILFs_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(96, 336);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(96, 23);
            this.buttonOK.TabIndex = 7;
            this.buttonOK.Text = "Close";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonAddDET
            // 
            this.buttonAddDET.Location = new System.Drawing.Point(368, 136);
            this.buttonAddDET.Name = "buttonAddDET";
            this.buttonAddDET.Size = new System.Drawing.Size(72, 23);
            this.buttonAddDET.TabIndex = 9;
            this.buttonAddDET.Text = "Add DET";
            this.buttonAddDET.Click += new System.EventHandler(this.buttonAddDET_Click);
            // 
            // buttonApply
            // 
            this.buttonApply.Location = new System.Drawing.Point(8, 336);
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.Size = new System.Drawing.Size(80, 23);
            this.buttonApply.TabIndex = 10;
            this.buttonApply.Text = "Save this EO";
            this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
            // 
            // statusBar1
            // 
            this.statusBar1.Location = new System.Drawing.Point(0, 368);
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(728, 22);
            this.statusBar1.SizingGrip = false;
            this.statusBar1.TabIndex = 11;
            this.statusBar1.Text = "Click \"Save this EO\" to add the EO.";
            // 
            // toolTipAddILFs
            // 
            this.toolTipAddILFs.ShowAlways = true;
            // 
            // buttonAddEIFs
            // 
            this.buttonAddEIFs.Location = new System.Drawing.Point(8, 304);
            this.buttonAddEIFs.Name = "buttonAddEIFs";
            this.buttonAddEIFs.Size = new System.Drawing.Size(80, 23);
            this.buttonAddEIFs.TabIndex = 14;
            this.buttonAddEIFs.Text = "Add EIF";
            this.buttonAddEIFs.Click += new System.EventHandler(this.buttonAddEIFs_Click);
            // 
            // dataGridEIFs
            // 
            this.dataGridEIFs.AllowSorting = false;
            this.dataGridEIFs.CaptionText = "EIFs This EQ References";
            this.dataGridEIFs.DataMember = "";
            this.dataGridEIFs.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridEIFs.Location = new System.Drawing.Point(8, 176);
            this.dataGridEIFs.Name = "dataGridEIFs";
            this.dataGridEIFs.ReadOnly = true;
            this.dataGridEIFs.Size = new System.Drawing.Size(352, 120);
            this.dataGridEIFs.TabIndex = 20;
            // 
            // dataGridILFs
            // 
            this.dataGridILFs.AllowSorting = false;
            this.dataGridILFs.CaptionText = "ILFs This EQ References";
            this.dataGridILFs.DataMember = "";
            this.dataGridILFs.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridILFs.Location = new System.Drawing.Point(368, 176);
            this.dataGridILFs.Name = "dataGridILFs";
            this.dataGridILFs.ReadOnly = true;
            this.dataGridILFs.Size = new System.Drawing.Size(352, 120);
            this.dataGridILFs.TabIndex = 19;
            // 
            // dataGridDETs
            // 
            this.dataGridDETs.AllowSorting = false;
            this.dataGridDETs.CaptionText = "DETs for This EQ";
            this.dataGridDETs.DataMember = "";
            this.dataGridDETs.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridDETs.Location = new System.Drawing.Point(368, 11);
            this.dataGridDETs.Name = "dataGridDETs";
            this.dataGridDETs.ReadOnly = true;
            this.dataGridDETs.Size = new System.Drawing.Size(352, 112);
            this.dataGridDETs.TabIndex = 18;
            // 
            // buttonRemoveEIF
            // 
            this.buttonRemoveEIF.Location = new System.Drawing.Point(104, 304);
            this.buttonRemoveEIF.Name = "buttonRemoveEIF";
            this.buttonRemoveEIF.Size = new System.Drawing.Size(80, 23);
            this.buttonRemoveEIF.TabIndex = 21;
            this.buttonRemoveEIF.Text = "Remove EIF";
            this.buttonRemoveEIF.Click += new System.EventHandler(this.buttonRemoveEIF_Click);
            // 
            // buttonRemoveILF
            // 
            this.buttonRemoveILF.Location = new System.Drawing.Point(456, 304);
            this.buttonRemoveILF.Name = "buttonRemoveILF";
            this.buttonRemoveILF.Size = new System.Drawing.Size(80, 23);
            this.buttonRemoveILF.TabIndex = 22;
            this.buttonRemoveILF.Text = "Remove ILF";
            this.buttonRemoveILF.Click += new System.EventHandler(this.buttonRemoveILF_Click);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Location = new System.Drawing.Point(608, 136);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.Size = new System.Drawing.Size(56, 23);
            this.buttonRefresh.TabIndex = 25;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // buttonDeleteDET
            // 
            this.buttonDeleteDET.Location = new System.Drawing.Point(528, 136);
            this.buttonDeleteDET.Name = "buttonDeleteDET";
            this.buttonDeleteDET.Size = new System.Drawing.Size(72, 23);
            this.buttonDeleteDET.TabIndex = 24;
            this.buttonDeleteDET.Text = "Delete DET";
            this.buttonDeleteDET.Click += new System.EventHandler(this.buttonDeleteDET_Click);
            // 
            // buttonEditDET
            // 
            this.buttonEditDET.Location = new System.Drawing.Point(456, 136);
            this.buttonEditDET.Name = "buttonEditDET";
            this.buttonEditDET.Size = new System.Drawing.Size(64, 23);
            this.buttonEditDET.TabIndex = 23;
            this.buttonEditDET.Text = "Edit DET";
            this.buttonEditDET.Click += new System.EventHandler(this.buttonEditDET_Click);
            // 
            // buttonRefreshEIFs
            // 
            this.buttonRefreshEIFs.Location = new System.Drawing.Point(200, 304);
            this.buttonRefreshEIFs.Name = "buttonRefreshEIFs";
            this.buttonRefreshEIFs.TabIndex = 26;
            this.buttonRefreshEIFs.Text = "Refresh";
            this.buttonRefreshEIFs.Click += new System.EventHandler(this.buttonRefreshEIFs_Click);
            // 
            // buttonRefreshILFs
            // 
            this.buttonRefreshILFs.Location = new System.Drawing.Point(552, 304);
            this.buttonRefreshILFs.Name = "buttonRefreshILFs";
            this.buttonRefreshILFs.Size = new System.Drawing.Size(80, 23);
            this.buttonRefreshILFs.TabIndex = 27;
            this.buttonRefreshILFs.Text = "Refresh";
            this.buttonRefreshILFs.Click += new System.EventHandler(this.buttonRefreshILFs_Click);
            // 
            // EOForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(728, 390);
            this.ControlBox = false;
            this.Controls.Add(this.buttonRefreshILFs);
            this.Controls.Add(this.buttonRefreshEIFs);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.buttonDeleteDET);
            this.Controls.Add(this.buttonEditDET);
            this.Controls.Add(this.buttonRemoveILF);
            this.Controls.Add(this.buttonRemoveEIF);
            this.Controls.Add(this.dataGridEIFs);
            this.Controls.Add(this.dataGridILFs);
            this.Controls.Add(this.dataGridDETs);
            this.Controls.Add(this.buttonAddEIFs);
            this.Controls.Add(this.statusBar1);
            this.Controls.Add(this.buttonApply);
            this.Controls.Add(this.buttonAddDET);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonAddILFs);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBoxDescription);
            this.Name = "EOForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "New External Output";
            this.Load += new System.EventHandler(this.EOForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridEIFs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridILFs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridDETs)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion

		private void label1_Click(object sender, System.EventArgs e)
		{
		
		}

		private void buttonAddILFs_Click(object sender, System.EventArgs e)
		{
			DBConnectionUtilities connUtil = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

			// get the ILF.
			SelectILFScreen ilfScreen = null;

			bool bContinue = true;
			while (bContinue)
			{
				ilfScreen = new SelectILFScreen();
				ilfScreen.ShowDialog();

				// An empty IndexOfILFToAdd means the selection screen was closed without a choice.
				// That ends the loop and skips the update below.
				if (ilfScreen.IndexOfILFToAdd.Length > 0)
				{
					// Picking an ILF that is already listed reopens the selection screen instead
					// of adding a duplicate ID to the list.
					if (this.ILFsSelected.Contains(ilfScreen.IndexOfILFToAdd))
					{
						MessageBox.Show(this, "This ILF is already selected.", "Select Other ILF");
						continue;
					}

					bContinue = false;
				}
				else
				{
					bContinue = false;
				}
			}

			// if they actually selected an ILF...
			int nILFCount = ILFsSelected.Count;
			if (ilfScreen.IndexOfILFToAdd.Length > 0)
			{
				// add it to the IDs of FPs for this EO.
				ILFsSelected.Add(ilfScreen.IndexOfILFToAdd);

				nILFCount++;

				// A comma is added only between entries. For example, "" plus 3 gives "3", and
				// then plus 7 gives "3,7".
				if (nILFCount > 1)
					m_strILFIDs += ",";

				m_strILFIDs += ilfScreen.IndexOfILFToAdd;

				// The EO row is located by its ID, so an unsaved rename in the name box, or
				// another EO of the same name, does not change where the list is stored.
				string strSql = "UPDATE ExternalOutputs SET " + "ContributingILFs = ?" +
					" WHERE (" + "EOID = " + (this.m_bBeingEdited ? this.m_nEOIDForEdit : this.m_nEOID) + ")";

				OleDbCommand command = new OleDbCommand(strSql);

				// OLE DB binds "?" placeholders by position, not by name, so these must be added
				// in the same order as the placeholders in the SQL.
				command.Parameters.AddWithValue("@ContributingILFs", m_strILFIDs);

				command.Connection = connUtil.GetOpenedConnection();

				command.ExecuteNonQuery();

                // DETs can be added only after the EO row exists. Adding an ILF shows that it
                // does.
                buttonAddDET.Enabled = true;
			}
		}

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			OleDbCommand command = null;
			
			// The form has no control box, so this button is the only way out; until the EO has
			// been saved once, there is no row to count, and the dialog just closes.
			if (!m_bSaved)
			{
				Close();
				return;
			}

			try
			{
				DBConnectionUtilities connUtil = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

				string strSql = "SELECT * FROM ExternalOutputs";

				string whereClause = " WHERE (" + "EOID = " + (this.m_bBeingEdited ? this.m_nEOIDForEdit : this.m_nEOID) + ")";

				strSql = strSql + whereClause;

				OleDbDataAdapter dataAdapter = new OleDbDataAdapter(strSql, connUtil.GetOpenedConnection());

				DataSet dataSet = new DataSet();

				dataAdapter.Fill(dataSet, "ExternalOutputs");

				// The row is found by its ID, not by the name box, which in edit mode may hold an
				// unsaved rename. It supplies the EOID used for the EODET lookup and the FPCount
				// update.
				m_nEOID = Convert.ToInt32(dataSet.Tables["ExternalOutputs"].Rows[0]["EOID"].ToString());

				string strILFIDs = dataSet.Tables["ExternalOutputs"].Rows[0]["ContributingILFs"].ToString();

				char[] charDelimiters = {','};

				string[] strILFIDElements = strILFIDs.Split(charDelimiters, StringSplitOptions.RemoveEmptyEntries);

				// The item-reference count is the number of non-empty comma-separated entries. For
				// example, ILFs "3,7" and EIFs "12" give 2 + 1 = 3, and ILFs "3" and EIFs "" give 1.
				int nTotalItemRefs = strILFIDElements.Length;

				string strEIFIDs = dataSet.Tables["ExternalOutputs"].Rows[0]["ContributingEIFs"].ToString();

				string[] strEIFIDElements = strEIFIDs.Split(charDelimiters, StringSplitOptions.RemoveEmptyEntries);

				nTotalItemRefs += strEIFIDElements.Length;

				// now we need to get the count of expected DETs and the actual number of DETs so far.
				strSql = "SELECT * FROM EODET";

				whereClause = " WHERE (" + "Owner = " + m_nEOID + ")";

				strSql = strSql + whereClause;

				dataAdapter = new OleDbDataAdapter(strSql, connUtil.GetOpenedConnection());

				dataSet = new DataSet();

				dataAdapter.Fill(dataSet, "EODET");

				int nDETCount = dataSet.Tables["EODET"].Rows.Count;

				// now calculate the number of expected FPs.
				int nFPCount = Utilities.UtilitiesForEOs.GetNumberOfFPs(nDETCount, nTotalItemRefs);

				// now update the FP count
				string strEOSql = "UPDATE ExternalOutputs SET " + "FPCount = " + nFPCount.ToString();

				string strEOWhere = " WHERE (" + "EOID = " + m_nEOID + ")";

				strEOSql = strEOSql + strEOWhere;

				command = new OleDbCommand(strEOSql);

				command.Connection = connUtil.GetOpenedConnection();

				command.ExecuteNonQuery();
			}
			catch (OleDbException oleErr)
			{
				MessageBox.Show(this, oleErr.Message, "FP Count Not Updated");
				return;
			}
			finally
			{
				// Runs on success and after a reported OleDbException alike, so the dialog closes
				// even when the FP count could not be recalculated.
				Close();
			}
		}

		private void buttonAddDET_Click(object sender, System.EventArgs e)
		{
			DBConnectionUtilities connUtil = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

			string strSql = "SELECT EOID FROM ExternalOutputs";

			// By ID, as in the other handlers: the name box may hold an unsaved rename.
			string whereClause = " WHERE (" + "EOID = " + (this.m_bBeingEdited ? this.m_nEOIDForEdit : this.m_nEOID) + ")";

			strSql = strSql + whereClause;

			OleDbDataAdapter dataAdapter = new OleDbDataAdapter(strSql, connUtil.GetOpenedConnection());

			DataSet dataSet = new DataSet();

			dataAdapter.Fill(dataSet, "ExternalOutputs");

			int nEOID = Convert.ToInt32(dataSet.Tables["ExternalOutputs"].Rows[0]["EOID"].ToString());

			EODETForm detForm = new EODETForm(nEOID, false, "", "");
			detForm.ShowDialog();
		}

		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			DBConnectionUtilities connUtil = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

			if (!m_bBeingEdited)
			{
				// The insert stores the ILF and EIF lists as they are at this point. Later
				// additions rewrite those columns one at a time.
				string strSql = "INSERT INTO ExternalOutputs (" + "Name, " + 
					"Description, " + "ContributingILFs, " + "ContributingEIFs" + ") Values(" +
					"?" + Constants.StringConstants.columnValueDelimiter +
					"?" + Constants.StringConstants.columnValueDelimiter +
					"?" + Constants.StringConstants.columnValueDelimiter +
					"?" + ")";

				// Create insert command
				OleDbCommand command = new OleDbCommand(strSql);

				// These four parameters must follow the column order of the INSERT, because OLE DB
				// placeholders are positional.
				command.Parameters.AddWithValue("@Name", this.textBoxName.Text);
				command.Parameters.AddWithValue("@Description", this.textBoxDescription.Text);
				command.Parameters.AddWithValue("@ContributingILFs", this.m_strILFIDs);
				command.Parameters.AddWithValue("@ContributingEIFs", this.m_strEIFIDs);

				// set the connection of the command
				command.Connection = connUtil.GetOpenedConnection();
        
				command.ExecuteNonQuery();

				// Marking the form saved makes Close count the FPs, and the Add buttons become
				// usable. Name and description are then frozen; the row's ID is read back below.
				this.m_bSaved = true;

				this.buttonAddILFs.Enabled = true;
				this.buttonAddEIFs.Enabled = true;
				((Button)sender).Enabled = false;
				this.textBoxName.Enabled = false;
				this.textBoxDescription.Enabled = false;

				// get the ID of the EO so that we can reference it when the user clicks the Add ... buttons.
				// With several EOs of this name, the newest is the one just inserted.
				string strIDSql = "SELECT EOID FROM ExternalOutputs" + " WHERE Name = ?" + " ORDER BY EOID DESC";

				OleDbDataAdapter dataAdapter = new OleDbDataAdapter(strIDSql, connUtil.GetOpenedConnection());

				dataAdapter.SelectCommand.Parameters.AddWithValue("@Name", this.textBoxName.Text);

				DataSet dataSet = new DataSet();

				dataAdapter.Fill(dataSet, "ExternalOutputs");

				if (dataSet.Tables["ExternalOutputs"].Rows.Count > 0)
				{
					// The ID is kept so that DET edits, refreshes and deletes can refer to a new
					// EO by m_nEOID. When editing, m_nEOIDForEdit is used instead.
					m_nEOID = Convert.ToInt32(dataSet.Tables["ExternalOutputs"].Rows[0][0].ToString());
				}
			}
			else
			{
				// update
				string strSql = "UPDATE ExternalOutputs ";
				strSql += "SET Name = ?" +
					Constants.StringConstants.columnValueDelimiter +
					"Description = ? ";

				// When editing, the row is keyed by EOID, so the name can change here without
				// losing the row.
				strSql += "WHERE EOID = " + this.m_nEOIDForEdit;

				OleDbCommand command = new OleDbCommand(strSql);

				// The order must match "Name = ?" and then "Description = ?".
				command.Parameters.AddWithValue("@Name", this.textBoxName.Text);
				command.Parameters.AddWithValue("@Description", this.textBoxDescription.Text);

				command.Connection = connUtil.GetOpenedConnection();

				command.ExecuteNonQuery();
			}
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void EOForm_Load(object sender, System.EventArgs e)
		{
			DBConnectionUtilities connUtil = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

			if (m_bBeingEdited)
			{
				// An existing EO already has a row, so every Add button is usable right away and
				// Close will recalculate its FP count.
				this.m_bSaved = true;

				this.buttonAddILFs.Enabled = true;
				this.buttonAddEIFs.Enabled = true;
				this.buttonAddDET.Enabled = true;

				this.Text = "Edit External Output";

				string strSql = "SELECT Name, Description, ContributingILFs, ContributingEIFs FROM ExternalOutputs ";
				string whereClause = "WHERE EOID = " + this.m_nEOIDForEdit;

				OleDbDataAdapter dataAdapter = new OleDbDataAdapter(strSql + whereClause,
					connUtil.GetOpenedConnection());

				DataSet dataSet = new DataSet();

				dataAdapter.Fill(dataSet, "ExternalOutputs");

				string strName = dataSet.Tables["ExternalOutputs"].Rows[0]["Name"].ToString();
				string strDescription = dataSet.Tables["ExternalOutputs"].Rows[0]["Description"].ToString();

				this.m_strILFIDs = dataSet.Tables["ExternalOutputs"].Rows[0]["ContributingILFs"].ToString();
				this.m_strEIFIDs = dataSet.Tables["ExternalOutputs"].Rows[0]["ContributingEIFs"].ToString();

				// connect the data grid
				strSql = "SELECT Name, Description FROM EODET ";
				whereClause = "WHERE Owner = " + this.m_nEOIDForEdit;

				dataAdapter = new OleDbDataAdapter(strSql + whereClause,
					connUtil.GetOpenedConnection());

				dataSet = new DataSet();

				dataAdapter.Fill(dataSet, "EODET");

				this.dataGridDETs.DataSource =
					dataSet.Tables["EODET"].DefaultView;

				// next, we need to populate the ILF grid through the ContributingILFs column.
				char[] charDelimiters = {','};

				string[] strILFIDElements = m_strILFIDs.Split(charDelimiters);

				// if the string was empty, then split() returns an array with one empty element.
				if (m_strILFIDs.Equals(string.Empty))
				{
					// we don't need to do anything
				}
				else
				{
					foreach (string strCurrID in strILFIDElements)
					{
						// The IDs are seeded from the stored list so the duplicate check in the
						// Add handlers covers entries saved in earlier sessions.
						this.ILFsSelected.Add(strCurrID);
					}

				
					try
					{
						strSql = "SELECT Name, Description FROM ILF";
						whereClause = " WHERE ILFID IN (";
						for (int nLoop=0; nLoop < strILFIDElements.Length; ++nLoop)
						{
							if (nLoop > 0)
								whereClause = whereClause + ",";

							// Each ID goes through Convert.ToInt32 before being placed in the IN
							// list, so only integers are concatenated into the SQL.
							whereClause = whereClause + Convert.ToInt32(strILFIDElements[nLoop]);
						}
					
						whereClause = whereClause + ")";
            
						strSql = strSql + whereClause;

						dataAdapter = new OleDbDataAdapter(strSql, connUtil.GetOpenedConnection());

						dataSet = new DataSet();

						dataAdapter.Fill(dataSet, "ILF");

						this.dataGridILFs.DataSource =
							dataSet.Tables["ILF"].DefaultView;
					}
					catch (OleDbException oleErr)
					{
						MessageBox.Show(this, oleErr.Message, "ILFs Not Loaded");
					}
				}
				
				{
					string[] strEIFIDElements = m_strEIFIDs.Split(charDelimiters);

					// if the string was empty, then split() returns an array with one empty element.
					if (m_strEIFIDs.Equals(string.Empty))
					{
						// we don't need to do anything
					}
					else
					{
						foreach (string strCurrID in strEIFIDElements)
						{
							this.EIFsSelected.Add(strCurrID);
						}

				
						try
						{
							strSql = "SELECT Name, Description FROM EIF";
							whereClause = " WHERE EIFID IN (";
							for (int nLoop=0; nLoop < strEIFIDElements.Length; ++nLoop)
							{
								if (nLoop > 0)
									whereClause = whereClause + ",";

								whereClause = whereClause + Convert.ToInt32(strEIFIDElements[nLoop]);
							}
					
							whereClause = whereClause + ")";
            
							strSql = strSql + whereClause;

							dataAdapter = new OleDbDataAdapter(strSql, connUtil.GetOpenedConnection());

							dataSet = new DataSet();

							dataAdapter.Fill(dataSet, "EIF");

							this.dataGridEIFs.DataSource =
								dataSet.Tables["EIF"].DefaultView;
						}
						catch (OleDbException oleErr)
						{
							MessageBox.Show(this, oleErr.Message, "EIFs Not Loaded");
						}
					}

					// The text boxes are filled after the grids. Setting the name also fires
					// TextChanged, which enables Save.
					this.textBoxName.Text = strName;
					this.textBoxDescription.Text = strDescription;
				}
			}
		}

		private void buttonAddEIFs_Click(object sender, System.EventArgs e)
		{
			DBConnectionUtilities connUtil = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

			// get the EIF.
			SelectEIFScreen eifScreen = null;

			bool bContinue = true;
			while (bContinue)
			{
				eifScreen = new SelectEIFScreen();
				eifScreen.ShowDialog();

				if (eifScreen.IndexOfEIFToAdd.Length > 0)
				{
					if (this.EIFsSelected.Contains(eifScreen.IndexOfEIFToAdd))
					{
						MessageBox.Show(this, "This EIF is already selected.", "Select Other EIF");
						continue;
					}

					bContinue = false;
				}
				else
				{
					bContinue = false;
				}
			}

			// if they actually selected an EIF...
			int nEIFCount = EIFsSelected.Count;
			if (eifScreen.IndexOfEIFToAdd.Length > 0)
			{
				// add it to the IDs of FPs for this EO.
				EIFsSelected.Add(eifScreen.IndexOfEIFToAdd);

				nEIFCount++;

				if (nEIFCount > 1)
					m_strEIFIDs += ",";

				m_strEIFIDs += eifScreen.IndexOfEIFToAdd;

				string strSql = "UPDATE ExternalOutputs SET " + "ContributingEIFs = ?" +
					" WHERE (" + "EOID = " + (this.m_bBeingEdited ? this.m_nEOIDForEdit : this.m_nEOID) + ")";

				OleDbCommand command = new OleDbCommand(strSql);

				command.Parameters.AddWithValue("@ContributingEIFs", m_strEIFIDs);

				command.Connection = connUtil.GetOpenedConnection();

				command.ExecuteNonQuery();
			}
		}

		private void buttonRemoveEIF_Click(object sender, EventArgs e)
		{
			char[] charDelimiters = {','};

			ArrayList CopyOfEIFs = new ArrayList();
			// The list is rebuilt from the stored string rather than from EIFsSelected, so the two
			// are kept in step by the assignment further down.
			string[] AllEIFIDs = this.m_strEIFIDs.Split(charDelimiters);

			// copy the prospects
			foreach (string tmp in AllEIFIDs)
			{
				CopyOfEIFs.Add(tmp);
			}
			
			DataGrid.HitTestInfo hitTest = null;

			Point cellCoord;

			try
			{
				cellCoord = this.dataGridEIFs.GetCurrentCellBounds().Location;

				hitTest = this.dataGridEIFs.HitTest(cellCoord.X, cellCoord.Y);
			
				// A negative row or column means no cell is current, so nothing is removed.
				if (hitTest.Row < 0 || hitTest.Column < 0)
				{
					return;
				}
			}
			catch (IndexOutOfRangeException)
			{
				return;
			}

            DataView view = (DataView)dataGridEIFs.DataSource;

			// Grid sorting is off, so the grid row index matches the row order of the underlying
			// table. Column 0 is Name.
			object oValue = view.DataViewManager.DataSet.Tables["EIF"].Rows[hitTest.Row].ItemArray[0];

			DBConnectionUtilities connUtil = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
			string strIDSql = "SELECT EIFID from EIF WHERE Name = ?";

			OleDbDataAdapter dataAdapter = new OleDbDataAdapter(strIDSql, connUtil.GetOpenedConnection());

			dataAdapter.SelectCommand.Parameters.AddWithValue("@Name", oValue.ToString());

			DataSet dataSet = new DataSet();

			dataAdapter.Fill(dataSet, "EIF");
			
			// The ID is looked up by EIF name, and the first match is used.
			int nID = Convert.ToInt32(dataSet.Tables["EIF"].Rows[0][0]);

			// remove the value from the array
			if (CopyOfEIFs.Contains(nID.ToString ()))
			{
				CopyOfEIFs.Remove(nID.ToString());
				// The array shrinks by one to hold the remaining IDs. For example, "3,7,9" minus 7
				// leaves {"3","9"}.
				AllEIFIDs = new string [AllEIFIDs.Length - 1];
				CopyOfEIFs.CopyTo (AllEIFIDs, 0);

				// create the string of IDs to pass in the SQL command.
				this.m_strEIFIDs = "";
				int nNumItems = 0;
				foreach (object nObj in CopyOfEIFs)
				{
					nNumItems++;

					this.m_strEIFIDs += nObj.ToString();

					// add a comma if we need to.
					if (CopyOfEIFs.Count > nNumItems)
						this.m_strEIFIDs += ",";
				}

				// save to EIFsSelected as well.
				this.EIFsSelected = CopyOfEIFs;

				// fire an update command to save the new list of EIFIDs
				// create the command
				try
				{
					// The grid is not reloaded here; Refresh shows the change.
					string strSql = "UPDATE ExternalOutputs SET " + "ContributingEIFs = ?" +
						" WHERE (" + "EOID = " + (this.m_bBeingEdited ? this.m_nEOIDForEdit : this.m_nEOID) + ")";

					OleDbCommand command = new OleDbCommand(strSql);

					command.Parameters.AddWithValue("@ContributingEIFs", this.m_strEIFIDs);

					command.Connection = connUtil.GetOpenedConnection();

					command.ExecuteNonQuery();
				}
				catch (OleDbException)
				{
				}
			}
		}

		private void buttonRefreshEIFs_Click(object sender, EventArgs e)
		{
			DBConnectionUtilities connUtil = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

			try
			{
				char[] charDelimiters = {','};

				string[] strEIFIDElements = m_strEIFIDs.Split(charDelimiters);

				// if the string was empty, then split() returns an array with one empty element.
				if (m_strEIFIDs.Equals(string.Empty))
				{
					// erase the data grid.				
					this.dataGridEIFs.DataSource = null;
				}
				else
				{
					string strSql = "SELECT Name, Description FROM EIF";
					string whereClause = " WHERE EIFID IN (";
					for (int nLoop=0; nLoop < strEIFIDElements.Length; ++nLoop)
					{
						if (nLoop > 0)
							whereClause = whereClause + ",";

						whereClause = whereClause + Convert.ToInt32(strEIFIDElements[nLoop]);
					}
					
					whereClause = whereClause + ")";
	
					strSql = strSql + whereClause;

					OleDbDataAdapter dataAdapter = new OleDbDataAdapter(strSql, connUtil.GetOpenedConnection());

					DataSet dataSet = new DataSet();

					dataAdapter.Fill(dataSet, "EIF");

					this.dataGridEIFs.DataSource =
						dataSet.Tables["EIF"].DefaultView;
				}
			}
			catch (OleDbException)
			{
			}
		}

		private void buttonRemoveILF_Click(object sender, EventArgs e)
		{
			char[] charDelimiters = {','};

			ArrayList CopyOfILFs = new ArrayList();
			string[] AllILFIDs = this.m_strILFIDs.Split(charDelimiters);

			// copy the prospects
			foreach (string tmp in AllILFIDs)
			{
				CopyOfILFs.Add(tmp);
			}
			
			DataGrid.HitTestInfo hitTest = null;

			Point cellCoord;

			try
			{
				cellCoord = this.dataGridILFs.GetCurrentCellBounds().Location;

				hitTest = this.dataGridILFs.HitTest(cellCoord.X, cellCoord.Y);
			
				if (hitTest.Row < 0 || hitTest.Column < 0)
				{
					return;
				}
			}
			catch (IndexOutOfRangeException)
			{
				return;
			}

            DataView view = (DataView)dataGridILFs.DataSource;

			object oValue = view.DataViewManager.DataSet.Tables["ILF"].Rows[hitTest.Row].ItemArray[0];

			DBConnectionUtilities connUtil = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
			string strIDSql = "SELECT ILFID from ILF WHERE Name = ?";

			OleDbDataAdapter dataAdapter = new OleDbDataAdapter(strIDSql, connUtil.GetOpenedConnection());

			dataAdapter.SelectCommand.Parameters.AddWithValue("@Name", oValue.ToString());

			DataSet dataSet = new DataSet();

			dataAdapter.Fill(dataSet, "ILF");
			
			// The ILF ID is resolved by name, taking the first matching row.
			int nID = Convert.ToInt32(dataSet.Tables["ILF"].Rows[0][0]);

			// remove the value from the array
			if (CopyOfILFs.Contains(nID.ToString ()))
			{
				CopyOfILFs.Remove(nID.ToString());
				// For example, "4,5" minus 4 leaves a one-element array {"5"}.
				AllILFIDs = new string [AllILFIDs.Length - 1];
				CopyOfILFs.CopyTo (AllILFIDs, 0);

				// create the string of IDs to pass in the SQL command.
				this.m_strILFIDs = "";
				int nNumItems = 0;
				foreach (object nObj in CopyOfILFs)
				{
					nNumItems++;

					this.m_strILFIDs += nObj.ToString();

					// add a comma if we need to.
					if (CopyOfILFs.Count > nNumItems)
						this.m_strILFIDs += ",";
				}

				// save to ILFsSelected as well.
				this.ILFsSelected = CopyOfILFs;

				// fire an update command to save the new list of ILFIDs
				// create the command
				try
				{
					string strSql = "UPDATE ExternalOutputs SET " + "ContributingILFs = ?" +
						" WHERE (" + "EOID = " + (this.m_bBeingEdited ? this.m_nEOIDForEdit : this.m_nEOID) + ")";

					OleDbCommand command = new OleDbCommand(strSql);

					command.Parameters.AddWithValue("@ContributingILFs", this.m_strILFIDs);

					command.Connection = connUtil.GetOpenedConnection();

					command.ExecuteNonQuery();
				}
				catch (OleDbException)
				{
				}
			}
		}

		private void buttonRefreshILFs_Click(object sender, EventArgs e)
		{
			DBConnectionUtilities connUtil = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

			try
			{
				char[] charDelimiters = {','};

				string[] strILFIDElements = m_strILFIDs.Split(charDelimiters);

				// if the string was empty, then split() returns an array with one empty element.
				if (m_strILFIDs.Equals(string.Empty))
				{
					// erase the data grid.				
					this.dataGridILFs.DataSource = null;
				}
				else
				{
					string strSql = "SELECT Name, Description FROM ILF";
					string whereClause = " WHERE ILFID IN (";
					for (int nLoop=0; nLoop < strILFIDElements.Length; ++nLoop)
					{
						if (nLoop > 0)
							whereClause = whereClause + ",";

						whereClause = whereClause + Convert.ToInt32(strILFIDElements[nLoop]);
					}
					
					whereClause = whereClause + ")";
					
					strSql = strSql + whereClause;

					OleDbDataAdapter dataAdapter = new OleDbDataAdapter(strSql,
						connUtil.GetOpenedConnection());

					DataSet dataSet = new DataSet();

					dataAdapter.Fill(dataSet, "ILF");

					this.dataGridILFs.DataSource =
						dataSet.Tables["ILF"].DefaultView;
				}
			}
			catch (OleDbException)
			{
			}
		}

		private void buttonEditDET_Click(object sender, EventArgs e)
		{
			DBConnectionUtilities connUtil = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

			DataGrid.HitTestInfo hitTest = null;

			Point cellCoord;

			try
			{
				cellCoord = this.dataGridDETs.GetCurrentCellBounds().Location;

				hitTest = this.dataGridDETs.HitTest(cellCoord.X, cellCoord.Y);
			
				if (hitTest.Row < 0 || hitTest.Column < 0)
				{
					return;
				}
			}
			catch (IndexOutOfRangeException)
			{
				return;
			}

            DataView view = (DataView)dataGridDETs.DataSource;

			// Columns 0 and 1 are Name and Description, matching the SELECT used to fill the DET
			// grid.
			object oValue = view.DataViewManager.DataSet.Tables["EODET"].Rows[hitTest.Row].ItemArray[0];
			object oValue2 = view.DataViewManager.DataSet.Tables["EODET"].Rows[hitTest.Row].ItemArray[1];

			// A new EO has no edit ID, so the EOID captured at save time is used.
			EODETForm detForm = new EODETForm(m_bBeingEdited ? m_nEOIDForEdit : m_nEOID, true, oValue.ToString(), oValue2.ToString());
			detForm.ShowDialog();
		}

		private void textBoxName_TextChanged(object sender, System.EventArgs e)
		{
			// Save requires a non-empty name, because the new row's ID is read back by its name.
			if (this.textBoxName.Text.Length > 0)
			{
				this.buttonApply.Enabled = true;
			}
			else
			{
				this.buttonApply.Enabled = false;
			}
		}

		private void buttonRefresh_Click(object sender, EventArgs e)
		{
			DBConnectionUtilities connUtil = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

			// connect the data grid
			string strSql = "SELECT Name, Description FROM EODET ";
			// An edited EO uses the ID it was opened with, and a new EO uses the ID read back
			// after insert.
			string whereClause = "WHERE Owner = " + (this.m_bBeingEdited ? this.m_nEOIDForEdit : this.m_nEOID);

			OleDbDataAdapter dataAdapter = new OleDbDataAdapter(strSql + whereClause,
				connUtil.GetOpenedConnection());

			DataSet dataSet = new DataSet();

			dataAdapter.Fill(dataSet, "EODET");

			this.dataGridDETs.DataSource =
				dataSet.Tables["EODET"].DefaultView;
		}

		private void buttonDeleteDET_Click(object sender, EventArgs e)
		{
			DBConnectionUtilities connUtil = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

			DataGrid.HitTestInfo hitTest = null;

			Point cellCoord;

			try
			{
				cellCoord = this.dataGridDETs.GetCurrentCellBounds().Location;

				hitTest = this.dataGridDETs.HitTest(cellCoord.X, cellCoord.Y);
			
				if (hitTest.Row < 0 || hitTest.Column < 0)
				{
					return;
				}
			}
			catch (IndexOutOfRangeException)
			{
				return;
			}

            DataView view = (DataView)dataGridDETs.DataSource;

			object oValue = view.DataViewManager.DataSet.Tables["EODET"].Rows[hitTest.Row].ItemArray[0];

			// DETs are matched by name within this owner, so two DETs of the same EO with the same
			// name are deleted together. The grid is not reloaded afterwards.
			string strSql = "DELETE FROM EODET WHERE Name = ?" +
				" AND Owner = " + (this.m_bBeingEdited ? this.m_nEOIDForEdit : this.m_nEOID);
			
			OleDbCommand command = new OleDbCommand(strSql);

			// The name is the only "?" parameter. The owner is an int concatenated into the SQL.
			command.Parameters.AddWithValue("@Name", oValue.ToString());

			command.Connection = connUtil.GetOpenedConnection();

			command.ExecuteNonQuery();
		}

	}
}
