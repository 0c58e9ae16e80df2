/*
 * Provides a dialog that creates or edits one External Input row in the Jet database, together
 * with the ILFs it maintains and its DETs. In create mode the user types a name and saves, which
 * inserts the row and reads back its ID; only then do the ILF controls unlock. In edit mode, Load
 * reads the existing row and fills both grids. Chosen ILF IDs are held as a comma-separated string
 * in m_strUpdatingILFIDs, mirrored in ILFsSelected, and written to the UpdatingILFIDs column as
 * they change. DETs are created and changed through EIDETForm. When a saved dialog closes, it
 * stores a function point count computed from the stored ILF and DET counts.
 */
namespace FPAnalysisTool
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.Data.OleDb;

	/// <summary>
	/// Modal dialog with no control box, whose CancelButton is buttonClose. Closing therefore goes
	/// through that button or Esc, and both end in EIsForm_Closing.
	/// </summary>
	public class EIsForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textBoxDescription;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Button buttonAddILFs;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buttonAddDET;
		/// <summary>
		/// Used only in the INSERT, where it is concatenated into the SQL text as the
		/// BusinessProcessID value.
		/// </summary>
		private int m_nBusinessProcessId;
		private System.Windows.Forms.ToolTip toolTipAddILFs;
		private System.Windows.Forms.DataGrid dataGridILFs;
		private System.Windows.Forms.Button buttonSaveEI;
		private System.Windows.Forms.DataGrid dataGridDETs;
		private System.Windows.Forms.Button buttonEditDET;
		private System.Windows.Forms.Button buttonRefreshILFs;
		private System.Windows.Forms.Button buttonRefreshDETs;
		private System.Windows.Forms.Button buttonDeleteDET;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Button buttonRemoveILF;

		/// <summary>
		/// Stays -1 until the input is saved, when its ID is read back. Closing a saved dialog
		/// reads it again from the input's row.
		/// </summary>
		public int EIID
		{
			get
			{
				return m_nEIID;
			}
		}

		/// <summary>
		/// Comma-separated ILF IDs with no spaces, such as "3,7". An empty string means no ILF is
		/// chosen. Each query that reads this list converts every piece with Convert.ToInt32 before
		/// placing it in an IN clause.
		/// </summary>
		private string m_strUpdatingILFIDs = "";

		private int m_nEIID = -1;
		/// <summary>
		/// Key of the row being edited, and -1 in create mode. Handlers use this key in edit mode
		/// and m_nEIID otherwise. In edit mode m_nEIID stays -1 until EIsForm_Closing reads it.
		/// </summary>
		private int m_nEIIDForEdit = -1;

		private Form1 mainFormRef = null;

		/// <summary>
		/// String IDs that mirror m_strUpdatingILFIDs. They are read only by the duplicate check in
		/// buttonAddILFs_Click.
		/// </summary>
		private System.Collections.ArrayList ILFsSelected = new System.Collections.ArrayList();

		private bool m_bBeingEdited = false;
		/// <summary>
		/// True once a table row exists for this input: from Load in edit mode, or after the
		/// INSERT. It gates the UpdatingILFIDs write when an ILF is added and the FP count on
		/// closing.
		/// </summary>
		private bool m_bSaved = false;
		/// <summary>
		/// ID is kept only when bBeingEdited is true. In create mode the key comes from
		/// buttonSaveEI_Click instead.
		/// </summary>
		public EIsForm(int businessProcessId, Form1 refToMainForm, bool bBeingEdited, int ID)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			m_nBusinessProcessId = businessProcessId;
			mainFormRef = refToMainForm;
			m_bBeingEdited = bBeingEdited;
			if (bBeingEdited)
			{
				m_nEIIDForEdit = ID;
			}
			// These three buttons start disabled. Typing a name enables Save. Saving, or Load in
			// edit mode, enables Add ILF. Adding an ILF, or Load in edit mode, enables Add DET.
			buttonAddDET.Enabled = false;
			buttonAddILFs.Enabled = false;
			buttonSaveEI.Enabled = false;

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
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
			this.buttonAddDET = new System.Windows.Forms.Button();
			this.toolTipAddILFs = new System.Windows.Forms.ToolTip(this.components);
			this.dataGridILFs = new System.Windows.Forms.DataGrid();
			this.buttonSaveEI = new System.Windows.Forms.Button();
			this.dataGridDETs = new System.Windows.Forms.DataGrid();
			this.buttonEditDET = new System.Windows.Forms.Button();
			this.buttonDeleteDET = new System.Windows.Forms.Button();
			this.buttonRefreshILFs = new System.Windows.Forms.Button();
			this.buttonRefreshDETs = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonRemoveILF = new System.Windows.Forms.Button();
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
			this.textBoxDescription.Size = new System.Drawing.Size(192, 40);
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
			this.buttonAddILFs.Location = new System.Drawing.Point(8, 216);
			this.buttonAddILFs.Name = "buttonAddILFs";
			this.buttonAddILFs.Size = new System.Drawing.Size(72, 23);
			this.buttonAddILFs.TabIndex = 6;
			this.buttonAddILFs.Text = "Add an ILF";
			this.buttonAddILFs.Click += new System.EventHandler(this.buttonAddILFs_Click);
			// 
			// buttonAddDET
			// 
			this.buttonAddDET.Location = new System.Drawing.Point(448, 216);
			this.buttonAddDET.Name = "buttonAddDET";
			this.buttonAddDET.Size = new System.Drawing.Size(72, 23);
			this.buttonAddDET.TabIndex = 9;
			this.buttonAddDET.Text = "Add DET";
			this.buttonAddDET.Click += new System.EventHandler(this.buttonAddDET_Click);
			// 
			// toolTipAddILFs
			// 
			this.toolTipAddILFs.ShowAlways = true;
			// 
			// dataGridILFs
			// 
			this.dataGridILFs.AllowSorting = false;
			this.dataGridILFs.CaptionText = "ILFs this EI Maintains";
			this.dataGridILFs.DataMember = "";
			this.dataGridILFs.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridILFs.Location = new System.Drawing.Point(8, 88);
			this.dataGridILFs.Name = "dataGridILFs";
			this.dataGridILFs.ReadOnly = true;
			this.dataGridILFs.Size = new System.Drawing.Size(392, 120);
			this.dataGridILFs.TabIndex = 10;
			// 
			// buttonSaveEI
			// 
			this.buttonSaveEI.Location = new System.Drawing.Point(8, 256);
			this.buttonSaveEI.Name = "buttonSaveEI";
			this.buttonSaveEI.Size = new System.Drawing.Size(72, 23);
			this.buttonSaveEI.TabIndex = 11;
			this.buttonSaveEI.Text = "Save EI";
			this.buttonSaveEI.Click += new System.EventHandler(this.buttonSaveEI_Click);
			// 
			// dataGridDETs
			// 
			this.dataGridDETs.AllowSorting = false;
			this.dataGridDETs.CaptionText = "DETs for this External Input";
			this.dataGridDETs.DataMember = "";
			this.dataGridDETs.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridDETs.Location = new System.Drawing.Point(416, 88);
			this.dataGridDETs.Name = "dataGridDETs";
			this.dataGridDETs.ReadOnly = true;
			this.dataGridDETs.Size = new System.Drawing.Size(376, 120);
			this.dataGridDETs.TabIndex = 12;
			// 
			// buttonEditDET
			// 
			this.buttonEditDET.Location = new System.Drawing.Point(536, 216);
			this.buttonEditDET.Name = "buttonEditDET";
			this.buttonEditDET.TabIndex = 13;
			this.buttonEditDET.Text = "Edit DET";
			this.buttonEditDET.Click += new System.EventHandler(this.buttonEditDET_Click);
			// 
			// buttonDeleteDET
			// 
			this.buttonDeleteDET.Location = new System.Drawing.Point(624, 216);
			this.buttonDeleteDET.Name = "buttonDeleteDET";
			this.buttonDeleteDET.TabIndex = 14;
			this.buttonDeleteDET.Text = "Delete DET";
			this.buttonDeleteDET.Click += new System.EventHandler(this.buttonDeleteDET_Click);
			// 
			// buttonRefreshILFs
			// 
			this.buttonRefreshILFs.Location = new System.Drawing.Point(200, 216);
			this.buttonRefreshILFs.Name = "buttonRefreshILFs";
			this.buttonRefreshILFs.TabIndex = 15;
			this.buttonRefreshILFs.Text = "Refresh";
			this.buttonRefreshILFs.Click += new System.EventHandler(this.buttonRefreshILFs_Click);
			// 
			// buttonRefreshDETs
			// 
			this.buttonRefreshDETs.Location = new System.Drawing.Point(712, 216);
			this.buttonRefreshDETs.Name = "buttonRefreshDETs";
			this.buttonRefreshDETs.TabIndex = 16;
			this.buttonRefreshDETs.Text = "Refresh";
			this.buttonRefreshDETs.Click += new System.EventHandler(this.buttonRefreshDETs_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.CausesValidation = false;
			this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonClose.Location = new System.Drawing.Point(712, 256);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.TabIndex = 17;
			this.buttonClose.Text = "Close";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// buttonRemoveILF
			// 
			this.buttonRemoveILF.Location = new System.Drawing.Point(104, 216);
			this.buttonRemoveILF.Name = "buttonRemoveILF";
			this.buttonRemoveILF.TabIndex = 18;
			this.buttonRemoveILF.Text = "Remove ILF";
			this.buttonRemoveILF.Click += new System.EventHandler(this.buttonRemoveILF_Click);
			// 
			// EIsForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonClose;
			this.ClientSize = new System.Drawing.Size(800, 286);
			this.ControlBox = false;
			this.Controls.Add(this.buttonRemoveILF);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonRefreshDETs);
			this.Controls.Add(this.buttonRefreshILFs);
			this.Controls.Add(this.buttonDeleteDET);
			this.Controls.Add(this.buttonEditDET);
			this.Controls.Add(this.dataGridDETs);
			this.Controls.Add(this.buttonSaveEI);
			this.Controls.Add(this.dataGridILFs);
			this.Controls.Add(this.buttonAddDET);
			this.Controls.Add(this.buttonAddILFs);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.textBoxDescription);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EIsForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "External Input";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.EIsForm_Closing);
			this.Load += new System.EventHandler(this.EIsForm_Load);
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
			Utilities.DBConnectionUtilities dbConnectionUtilities = new Utilities.DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
			SelectILFScreen selectILFScreen = null;
			// Reopens the picker while the chosen ID is already in ILFsSelected. An empty
			// IndexOfILFToAdd, meaning nothing was picked, or a new ID ends the loop.
			do
			{
				selectILFScreen = new SelectILFScreen();
				selectILFScreen.ShowDialog();
				if (selectILFScreen.IndexOfILFToAdd.Length > 0 && ILFsSelected.Contains(selectILFScreen.IndexOfILFToAdd))
					MessageBox.Show(this, "This ILF is already selected.", "Select Other ILF");
				else break;
			}while(true);
			// Only a non-empty pick changes state. For example, a list of "3" plus a pick of "7"
			// gives "3,7".
			if (selectILFScreen.IndexOfILFToAdd.Length > 0)
			{
				ILFsSelected.Add(selectILFScreen.IndexOfILFToAdd);
				if (m_strUpdatingILFIDs.Length > 0)
					m_strUpdatingILFIDs += ",";
				m_strUpdatingILFIDs += selectILFScreen.IndexOfILFToAdd;
				buttonAddDET.Enabled = true;
				// The column is written only once a row exists. Before the first save, the list
				// goes into the table with the INSERT in buttonSaveEI_Click.
				if (m_bSaved)
				{
					try
					{
						string strSQL = "UPDATE ExternalInput SET ";
						string strAssgmt1 = "UpdatingILFIDs = ?";
						string strFilter = " WHERE (";
						// The row is matched by its ID, so inputs that share a name, or an
						// unsaved rename in the name box, leave other rows alone.
						strFilter += "ExternalInputID = " + (m_bBeingEdited? m_nEIIDForEdit:m_nEIID) + ")";
						strSQL += strAssgmt1 + strFilter;
						OleDbCommand strUpdateCmd = new OleDbCommand(strSQL);
						// The OLE DB provider binds parameters by position, not by name, so this
						// value fills the single ? in the SET clause.
						strUpdateCmd.Parameters.Add(new OleDbParameter("UpdatingILFIDs", m_strUpdatingILFIDs));
						strUpdateCmd.Connection = dbConnectionUtilities.GetOpenedConnection();
						strUpdateCmd.ExecuteNonQuery();
					}
					catch(OleDbException)
					{
					}
				}
			}
			// The grid reload also runs when nothing was picked, which just redisplays the current
			// list. An empty list returns early and leaves the grid as it was.
			try
			{
				char[] charsToSplitForILFIDs = new char[] { ',' };
				string[] strILFIDsToUpdate = m_strUpdatingILFIDs.Split(charsToSplitForILFIDs);
				if (m_strUpdatingILFIDs.Equals(String.Empty))
					return;
				String strSQLForILFs = "SELECT Name, Description FROM ILF";
				String strExprForILFs = " WHERE ILFID IN (";
				// Builds the IN list from the pieces. For example, "3,7" gives " WHERE ILFID IN
				// (3,7)". Each piece passes through Convert.ToInt32, so only numbers are spliced
				// into the SQL text.
				for (int i = 0; i < strILFIDsToUpdate.Length; i++)
				{
					if (i>0)
						strExprForILFs += ",";
					strExprForILFs
						+= Convert.ToInt32(strILFIDsToUpdate[i]);
				}
				strExprForILFs += ")";
				strSQLForILFs += strExprForILFs;
				OleDbDataAdapter ildaForILFsTable =
					new OleDbDataAdapter(strSQLForILFs,
					dbConnectionUtilities.GetOpenedConnection());
				DataSet dataSetILFsTable = new DataSet();
				ildaForILFsTable.Fill(dataSetILFsTable, "ILF");
				String strNameOfILF = dataSetILFsTable.Tables["ILF"].Rows[0]["Name"].ToString();
				dataGridILFs.DataSource = dataSetILFsTable.Tables["ILF"].DefaultView;
			}
			catch (OleDbException)
			{
			}
		}

		private void buttonAddDET_Click(object sender, System.EventArgs e)
		{
			Utilities.DBConnectionUtilities dbConnectionUtilities = new Utilities.DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
			// Passing false with empty name and description opens EIDETForm for a new DET owned by
			// this input's key. The DET grid is not reloaded afterwards; the DET Refresh button
			// does that.
			EIDETForm edfForm = new EIDETForm(m_bBeingEdited? m_nEIIDForEdit:m_nEIID, false, "", "");
			edfForm.ShowDialog();
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Apart from the tooltip, all work here is for edit mode. It reads the row by
		/// m_nEIIDForEdit and takes Rows[0], so that row must exist.
		/// </summary>
		private void EIsForm_Load(object sender, System.EventArgs e)
		{
			toolTipAddILFs.SetToolTip(this,
				"Add at least one ILF that this EI maintains.");
			Utilities.DBConnectionUtilities dbConnectionUtilities = new Utilities.DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
			if (m_bBeingEdited)
			{
				// The row already exists, so ILF changes write straight through and closing
				// recomputes FPCount.
				m_bSaved = true;
				buttonAddILFs.Enabled = true;
			    buttonAddDET.Enabled = true;
				this.Text = "Edit External Input";
				String strSQLForEI = "SELECT Name, Description, UpdatingILFIDs FROM ExternalInput ";
				String strExprForEI = "WHERE ExternalInputID = " +
					m_nEIIDForEdit;
				OleDbDataAdapter ildaForEI =
					new OleDbDataAdapter(strSQLForEI+strExprForEI,
					dbConnectionUtilities.GetOpenedConnection());
				DataSet dataSetEITable = new DataSet();
				ildaForEI.Fill(dataSetEITable, "ExternalInput");
				String strNameOfEI = dataSetEITable.Tables["ExternalInput"].Rows[0]["Name"].ToString();
				String strDescOfEI = dataSetEITable.Tables["ExternalInput"].Rows[0]["Description"].ToString();
				// The stored ID list is loaded before anything is mirrored into ILFsSelected, so
				// the duplicate check and later removals start from the saved state.
				m_strUpdatingILFIDs = dataSetEITable.Tables["ExternalInput"].Rows[0]["UpdatingILFIDs"].ToString();
				strSQLForEI = "SELECT Name, Description FROM EIDET ";
				strExprForEI = "WHERE Owner = " +
					m_nEIIDForEdit;
				ildaForEI =
					new OleDbDataAdapter(strSQLForEI+strExprForEI,
					dbConnectionUtilities.GetOpenedConnection());
				dataSetEITable = new DataSet();
				ildaForEI.Fill(dataSetEITable, "EIDET");
				dataGridDETs.DataSource = dataSetEITable.Tables["EIDET"].DefaultView;
				char[] charsToSplitForILFIDs = new char[] { ',' };
				string[] strILFIDsToUpdate = m_strUpdatingILFIDs.Split(charsToSplitForILFIDs);
				// An empty stored list skips both the mirroring and the ILF query, leaving the ILF
				// grid unbound.
				if (!m_strUpdatingILFIDs.Equals(String.Empty))
				{
					foreach (string strILFID in strILFIDsToUpdate)
					{
						ILFsSelected.Add(strILFID);
					}
					try
					{
						
						String strSQLForILFs = "SELECT Name, Description FROM ILF";
						String strExprForILFs = " WHERE ILFID IN (";
						for (int i = 0; i < strILFIDsToUpdate.Length; i++)
						{
							if (i>0)
								strExprForILFs += ",";
							strExprForILFs
								+= Convert.ToInt32(strILFIDsToUpdate[i]);
						}
						strExprForILFs += ")";
						strSQLForILFs += strExprForILFs;
						OleDbDataAdapter ildaForILFsTable =
							new OleDbDataAdapter(strSQLForILFs,
							dbConnectionUtilities.GetOpenedConnection());
						dataSetEITable = new DataSet();
						ildaForILFsTable.Fill(dataSetEITable, "ILF");
						dataGridILFs.DataSource = dataSetEITable.Tables["ILF"].DefaultView;
					}
					catch (OleDbException)
					{
					}
				}
				// Setting the name fires textBoxName_TextChanged, which enables Save for a
				// non-empty name.
				textBoxName.Text = strNameOfEI;
				textBoxDescription.Text = strDescOfEI;
			}
		}

		/// <summary>
		/// Skipped when no row was ever saved. Otherwise FPCount is recomputed from what the
		/// database holds, not from the form's lists. Any OleDbException is swallowed and the form
		/// still closes, because e.Cancel is never set.
		/// </summary>
		private void EIsForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (!m_bSaved)
				return;
			try
			{
				Utilities.DBConnectionUtilities dbConnectionUtilities = new Utilities.DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
				OleDbCommand strUpdateCmd = null;
				string strSQL = "SELECT * FROM ExternalInput";
				string strExpr = " WHERE (";
				strExpr += "ExternalInputID = " + (m_bBeingEdited? m_nEIIDForEdit:m_nEIID) + ")";
				strSQL += strExpr;
				OleDbDataAdapter oledbdaFPsTable = new OleDbDataAdapter(strSQL,
					dbConnectionUtilities.GetOpenedConnection());
				DataSet dsFPsTable = new DataSet();
				oledbdaFPsTable.Fill(dsFPsTable, "ExternalInput");
				// The row is read by its ID, not by the name box, which may hold an unsaved
				// rename.
				m_nEIID = Convert.ToInt32(dsFPsTable.Tables["ExternalInput"].Rows[0]["ExternalInputID"].ToString());

				// The ILF count comes from the stored column, so it reflects every add and remove
				// written earlier.
				string strUpdatingILFIDs = dsFPsTable.Tables["ExternalInput"].Rows[0]["UpdatingILFIDs"].ToString();
				
				char[] charsToSplitForILFIDs = new char[] { ',' };
				string[] strILFIDsToUpdate = strUpdatingILFIDs.Split(charsToSplitForILFIDs);
				
				// The count is the number of comma-separated pieces; for example, "3,7,9" gives 3.
				int nNofUILFs = strILFIDsToUpdate.Length;

				strSQL = "SELECT * FROM EIDET";
				strExpr = " WHERE (";
				strExpr += "Owner = " + m_nEIID +")";
				strSQL += strExpr;
				oledbdaFPsTable = new OleDbDataAdapter(strSQL,
					dbConnectionUtilities.GetOpenedConnection());
				dsFPsTable = new DataSet();
				oledbdaFPsTable.Fill(dsFPsTable, "EIDET");

				// DETs are counted as the EIDET rows whose Owner is this input's key, so DETs
				// added or deleted through EIDETForm and the delete button are included.
				int nNofDETs =
					dsFPsTable.Tables["EIDET"].Rows.Count;

				// Argument order is the DET count first, then the ILF count.
				int nNofFPs =
					Utilities.UtilitiesForEIs.GetNumberOfFPs(nNofDETs, nNofUILFs);
				
				string strSQLForUpdate1 = "UPDATE ExternalInput SET ";
				string strAssgmt = "FPCount = " + nNofFPs.ToString();
				strExpr = " WHERE (";
				strExpr += "ExternalInputID = " + m_nEIID + ")";
				strSQLForUpdate1 += strAssgmt + strExpr;
				strUpdateCmd = new OleDbCommand(strSQLForUpdate1);
				strUpdateCmd.Connection = dbConnectionUtilities.GetOpenedConnection();
				strUpdateCmd.ExecuteNonQuery();
			}
			catch (OleDbException)
			{
			}
		}

		private void textBoxName_TextChanged(object sender, System.EventArgs e)
		{
			// Save is offered only while a name is present, because the new row's ID is read back
			// by its name.
			if (textBoxName.Text.Length > 0)
			{
				buttonSaveEI.Enabled = true;
			}
			else
			{
				buttonSaveEI.Enabled = false;
			}
		}

		/// <summary>
		/// Create mode inserts a new row. Edit mode updates only name and description, because the
		/// ILF list is written by the add and remove handlers.
		/// </summary>
		private void buttonSaveEI_Click(object sender, System.EventArgs e)
		{
			Utilities.DBConnectionUtilities dbConnectionUtilities = new Utilities.DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
			if (!m_bBeingEdited)
			{
				// Three ? markers stand for name, description and ID list, joined by
				// columnValueDelimiter, and the business process ID is appended as a number.
				string strSQL = "INSERT INTO ExternalInput (Name, Description, UpdatingILFIDs, BusinessProcessID) Values("
					+ "?" + Constants.StringConstants.columnValueDelimiter
					+ "?" + Constants.StringConstants.columnValueDelimiter
					+ "?" + Constants.StringConstants.columnValueDelimiter
					+ m_nBusinessProcessId
					+ ")";
				OleDbCommand strInsertCmd
					= new OleDbCommand(strSQL);
				// These must be added in the same order as the ? markers, because OLE DB ignores
				// the parameter names.
				strInsertCmd.Parameters.AddWithValue("@Name", textBoxName.Text);
				strInsertCmd.Parameters.AddWithValue("@Description", textBoxDescription.Text);
				strInsertCmd.Parameters.AddWithValue("@UpdatingILFIDs", m_strUpdatingILFIDs);
				strInsertCmd.Connection = dbConnectionUtilities.GetOpenedConnection();
				strInsertCmd.ExecuteNonQuery();
				// After insert, name and description are locked. The new row's ID is read back
				// by this name below, and later updates and the closing lookup use that ID.
				m_bSaved = true;
				buttonAddILFs.Enabled = true;
				((Button)sender).Enabled = false;
				textBoxName.Enabled = false;
				textBoxDescription.Enabled = false;

				// The INSERT does not return the new key, so it is read back by name. With several
				// rows of the same name, the newest, which is the one just inserted, is used.
				string strSQLToGetEIID = "SELECT ExternalInputID FROM ExternalInput WHERE Name = ?" 
											+ " ORDER BY ExternalInputID DESC";

				OleDbDataAdapter oledbdaFPsTable = new OleDbDataAdapter(strSQLToGetEIID,
					dbConnectionUtilities.GetOpenedConnection());
				oledbdaFPsTable.SelectCommand.Parameters.AddWithValue("@Name", textBoxName.Text);
				DataSet dsFPsTable = new DataSet();
				oledbdaFPsTable.Fill(dsFPsTable, "ExternalInput");
				// If no row matches, m_nEIID stays -1, and later handlers then target a key that
				// matches no row.
				if (dsFPsTable.Tables["ExternalInput"].Rows.Count > 0)
				{
					m_nEIID =
						Convert.ToInt32(dsFPsTable.Tables["ExternalInput"].Rows[0]["ExternalInputID"].ToString());
				}
			}
			else
			{
				// In edit mode Save stays enabled and the text boxes stay editable, so each click
				// overwrites name and description again.
				string strSQLForUpdate1 = "UPDATE ExternalInput ";
				string strSQLForUpdate2 = "SET Name = ?"
					+ Constants.StringConstants.columnValueDelimiter
					+ "Description = ?";
				// strSQLForUpdate2 ends without a space, so this text is concatenated directly
				// onto the description marker.
				String strExpr = "WHERE ExternalInputID = " +
					m_nEIIDForEdit;
				strSQLForUpdate1 += strSQLForUpdate2 + strExpr;
				OleDbCommand strUpdateCmd = new OleDbCommand(strSQLForUpdate1);
				strUpdateCmd.Parameters.AddWithValue("@Name", textBoxName.Text);
				strUpdateCmd.Parameters.AddWithValue("@Description", textBoxDescription.Text);
				strUpdateCmd.Connection = dbConnectionUtilities.GetOpenedConnection();
				strUpdateCmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Rebuilds the ILF grid from m_strUpdatingILFIDs, using the same IN query as
		/// buttonAddILFs_Click. This is how removals made by buttonRemoveILF_Click become visible.
		/// </summary>
		private void buttonRefreshILFs_Click(object sender, System.EventArgs e)
		{
			Utilities.DBConnectionUtilities dbConnectionUtilities = new Utilities.DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
			try
			{
				char[] charsToSplitForILFIDs = new char[] { ',' };
				string[] strILFIDsToUpdate = m_strUpdatingILFIDs.Split(charsToSplitForILFIDs);
				// An empty list clears the grid, so the last removed ILF no longer shows.
				if (m_strUpdatingILFIDs.Equals(String.Empty))
				{
					dataGridILFs.DataSource = null;
					return;
				}
				String strSQLForILFs = "SELECT Name, Description FROM ILF";
				String strExprForILFs = " WHERE ILFID IN (";
				for (int i = 0; i < strILFIDsToUpdate.Length; i++)
				{
					if (i>0)
						strExprForILFs += ",";
					strExprForILFs
						+= Convert.ToInt32(strILFIDsToUpdate[i]);
				}
				strExprForILFs += ")";
				strSQLForILFs += strExprForILFs;
				OleDbDataAdapter ildaForILFsTable =
					new OleDbDataAdapter(strSQLForILFs,
					dbConnectionUtilities.GetOpenedConnection());
				DataSet dataSetILFsTable = new DataSet();
				ildaForILFsTable.Fill(dataSetILFsTable, "ILF");
				dataGridILFs.DataSource = dataSetILFsTable.Tables["ILF"].DefaultView;
			}
			catch (OleDbException)
			{
			}
		}

		/// <summary>
		/// Reloads the DETs owned by the current key. In create mode before a save, that key is -1
		/// and the grid comes back empty.
		/// </summary>
		private void buttonRefreshDETs_Click(object sender, System.EventArgs e)
		{
			Utilities.DBConnectionUtilities dbConnectionUtilities = new Utilities.DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
			string strSQL = "SELECT Name, Description FROM EIDET ";
			string strExpr = "WHERE Owner = " +
					(m_bBeingEdited? m_nEIIDForEdit:m_nEIID);
			OleDbDataAdapter ildaForEIDETTable =
				new OleDbDataAdapter(strSQL+strExpr,
				dbConnectionUtilities.GetOpenedConnection());
			DataSet dataSetEIDETTable = new DataSet();
			ildaForEIDETTable.Fill(dataSetEIDETTable, "EIDET");
			dataGridDETs.DataSource = dataSetEIDETTable.Tables["EIDET"].DefaultView;
		}

		/// <summary>
		/// The selected row is found from the current cell: its bounds are hit-tested at their
		/// top-left corner. A negative row or column, or an IndexOutOfRangeException, means nothing
		/// is selected.
		/// </summary>
		private void buttonDeleteDET_Click(object sender, System.EventArgs e)
		{
			Utilities.DBConnectionUtilities dbConnectionUtilities = new Utilities.DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
			System.Windows.Forms.DataGrid.HitTestInfo hti = null;
			System.Drawing.Point nextPoint;
			try
			{
				Rectangle rect = dataGridDETs.GetCurrentCellBounds();
				nextPoint = rect.Location;
				hti = dataGridDETs.HitTest(nextPoint.X, nextPoint.Y);
				if ((hti.Row < 0) || (hti.Column < 0))
				{
					return;
				}
			}
			catch (IndexOutOfRangeException)
			{
				return;
			}
			DataView dvwSelectedRow =
				(DataView) dataGridDETs.DataSource;
			// hti.Row indexes the table rows directly. This holds because AllowSorting is false
			// and the default view is neither sorted nor filtered, so view order equals table
			// order. Item 0 is Name, per the SELECT.
			Object objContentOfColumn = dvwSelectedRow.DataViewManager.DataSet.Tables["EIDET"].Rows[hti.Row].ItemArray[0];
			// The delete matches by name within this owner, so every DET of that name under this
			// input is removed. The grid is not refreshed afterwards.
			String strDeleteCmd
				= "DELETE FROM EIDET WHERE Name = ?"
				+ " AND Owner = "
				+ (m_bBeingEdited? m_nEIIDForEdit:m_nEIID);
			OleDbCommand strDeleteCmdStmt
				= new OleDbCommand(strDeleteCmd);
			strDeleteCmdStmt.Parameters.AddWithValue("@Name", objContentOfColumn.ToString());
			strDeleteCmdStmt.Connection = dbConnectionUtilities.GetOpenedConnection();
			strDeleteCmdStmt.ExecuteNonQuery();
		}

		/// <summary>
		/// Close raises EIsForm_Closing, where the FP count is stored.
		/// </summary>
		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Removes the selected ILF from the list and writes the new list back. The ILF grid keeps
		/// showing the removed row until Refresh is clicked.
		/// </summary>
		private void buttonRemoveILF_Click(object sender, System.EventArgs e)
		{
			char[] charsToSplitForILFIDs = new char[] { ',' };
			ArrayList prevILFsSelected = new ArrayList();
			string[] strILFIDsToUpdate = m_strUpdatingILFIDs.Split(charsToSplitForILFIDs);
			foreach(string strILFID in strILFIDsToUpdate)
			{
				prevILFsSelected.Add(strILFID);
			}

			System.Windows.Forms.DataGrid.HitTestInfo hti = null;
			System.Drawing.Point nextPoint;
			try
			{
				// Uses the same current-cell hit test as buttonDeleteDET_Click to find the
				// selected row. No selection returns with the list unchanged.
				Rectangle rect = dataGridILFs.GetCurrentCellBounds();
				nextPoint = rect.Location;
				hti = dataGridILFs.HitTest(nextPoint.X, nextPoint.Y);
				if ((hti.Row < 0) || (hti.Column < 0))
				{
					return;
				}
			}
			catch (IndexOutOfRangeException)
			{
				return;
			}
			DataView dvwSelectedILF =
				(DataView) dataGridILFs.DataSource;
			// Only the ILF name is shown in the grid, so the ID has to be looked up by that name.
			Object objContentOfColumn = dvwSelectedILF.DataViewManager.DataSet.Tables["ILF"].Rows[hti.Row].ItemArray[0];
			Utilities.DBConnectionUtilities dbConnectionUtilities = new Utilities.DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
			string strSQL = "SELECT ILFID from ILF WHERE Name = ?";
			OleDbDataAdapter oledbdaILFsTable = new OleDbDataAdapter(strSQL,
				dbConnectionUtilities.GetOpenedConnection());
			oledbdaILFsTable.SelectCommand.Parameters.AddWithValue("@Name", objContentOfColumn.ToString());
			DataSet dsILFsTable = new DataSet();
			oledbdaILFsTable.Fill(dsILFsTable, "ILF");
			// The ID is taken from the first row the name query returns.
			int nILFID =
				Convert.ToInt32(dsILFsTable.Tables["ILF"].Rows[0][0]);
			// If that ID is not in the list, nothing changes and nothing is written.
			if (prevILFsSelected.Contains(nILFID.ToString()))
			{
				prevILFsSelected.Remove(nILFID.ToString());
				strILFIDsToUpdate = new string[strILFIDsToUpdate.Length-1];
				prevILFsSelected.CopyTo(strILFIDsToUpdate);
				// Rebuilds the string from the remaining items; for example, removing "7" from
				// "3,7,9" gives "3,9". A comma is added only while more items follow, so there is
				// no trailing comma.
				m_strUpdatingILFIDs = "";
				int nNofUILFsSelected = 0;
				foreach(Object objNextSelectedILF in prevILFsSelected)
				{
					nNofUILFsSelected++;
					m_strUpdatingILFIDs += objNextSelectedILF.ToString();
					if (prevILFsSelected.Count > nNofUILFsSelected)
						m_strUpdatingILFIDs += ",";
				}
				// Replacing ILFsSelected lets the removed ILF be picked again in
				// buttonAddILFs_Click.
				this.ILFsSelected = prevILFsSelected;
				// The update runs even before the first save. With no saved row yet (ID -1) it
				// affects no rows.
				try
				{
					string strSQLForUpdate1 = "UPDATE ExternalInput SET ";
					string strAssgmt1 = "UpdatingILFIDs = ?";
					string strFilter = " WHERE (";
					strFilter += "ExternalInputID = " + (m_bBeingEdited? m_nEIIDForEdit:m_nEIID) + ")";
					strSQLForUpdate1 += strAssgmt1 + strFilter;
					OleDbCommand strUpdateCmd = new OleDbCommand(strSQLForUpdate1);
					strUpdateCmd.Parameters.Add(new OleDbParameter("UpdatingILFIDs", m_strUpdatingILFIDs));
					strUpdateCmd.Connection = dbConnectionUtilities.GetOpenedConnection();
					strUpdateCmd.ExecuteNonQuery();
				}
				catch(OleDbException)
				{
				}
			}
		}

		/// <summary>
		/// Uses the same row selection as buttonDeleteDET_Click and passes the row's name and
		/// description with true, so EIDETForm opens on that existing DET. The grid is not reloaded
		/// afterwards.
		/// </summary>
		private void buttonEditDET_Click(object sender, System.EventArgs e)
		{
			Utilities.DBConnectionUtilities dbConnectionUtilities = new Utilities.DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
			System.Windows.Forms.DataGrid.HitTestInfo hti = null;
			System.Drawing.Point nextPoint;
			try
			{
				Rectangle rect = dataGridDETs.GetCurrentCellBounds();
				nextPoint = rect.Location;
				hti = dataGridDETs.HitTest(nextPoint.X, nextPoint.Y);
				if ((hti.Row < 0) || (hti.Column < 0))
				{
					return;
				}
			}
			catch (IndexOutOfRangeException)
			{
				return;
			}
			DataView dvwSelectedRow =
				(DataView) dataGridDETs.DataSource;
			Object objContentOfColumn = dvwSelectedRow.DataViewManager.DataSet.Tables["EIDET"].Rows[hti.Row].ItemArray[0];
			Object objContentOfColumn1 = dvwSelectedRow.DataViewManager.DataSet.Tables["EIDET"].Rows[hti.Row].ItemArray[1];
			EIDETForm edfForm = new EIDETForm(m_bBeingEdited? m_nEIIDForEdit:m_nEIID, true,
				objContentOfColumn.ToString(),
				objContentOfColumn1.ToString());
			edfForm.ShowDialog();
		}
	}
}
