using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using Utilities;

namespace FPAnalysisTool
{
	/// <summary>
	/// Summary description for EQForm.
	/// </summary>
	public class EQForm : System.Windows.Forms.Form
	{
		#region Private member variables
		private System.Windows.Forms.TextBox textBoxDescription;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.Button buttonAddILFs;
		private System.Windows.Forms.Button buttonOK;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Comma-separated lists of ILF and EIF IDs, such as "3,7". They mirror the
		/// ContributingILFs and ContributingEIFs columns.
		/// </summary>
		private string m_strILFIDs = "";
		private string m_strEIFIDs = "";
		private System.Windows.Forms.Button buttonAddDET;
		private System.Windows.Forms.Button buttonApply;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.ToolTip toolTipAddILFs;
		private System.Windows.Forms.Button buttonAddEIFs;
		private System.Windows.Forms.DataGrid dataGridDETs;
		/// <summary>
		/// Stays -1 until the new EQ has been saved and its ID read back.
		/// </summary>
		private int m_nEQID = -1;
		private System.Windows.Forms.DataGrid dataGridILFs;
		private System.Windows.Forms.DataGrid dataGridEIFs;
		private System.Windows.Forms.Button buttonEditDET;
		private System.Windows.Forms.Button buttonDeleteDET;
		private System.Windows.Forms.Button buttonRefresh;
		// for the edit mode...
		private int m_nEQIDForEdit = -1;
		private System.Windows.Forms.Button buttonRefreshEIFs;
		private System.Windows.Forms.Button buttonRefreshILFs;
		private System.Windows.Forms.Button buttonRemoveEIF;
		private System.Windows.Forms.Button buttonRemoveILF;
		private Form1 mainFormRef = null;
		/// <summary>
		/// The ID strings already referenced, used to reject duplicate picks.
		/// </summary>
		ArrayList ILFsSelected = new ArrayList();
		ArrayList EIFsSelected = new ArrayList();
		/// <summary>
		/// True when an existing EQ was passed in; m_nEQIDForEdit then holds its ID.
		/// </summary>
		private bool m_bBeingEdited = false;
		private bool m_bSaved = false;

		public int EQID
		{
			get
			{
				return m_nEQID;
			}
		}

		/// <summary>
		/// With bBeingEdited true, IDForEdit must be an existing EQID. The Add and Save buttons
		/// start disabled: Save turns on once a name is typed, and the Add buttons once a record
		/// exists.
		/// </summary>
		public EQForm(Form1 refToMainForm, bool bBeingEdited, int IDForEdit)
		{
            //Note: IDForEdit is the EQID
			InitializeComponent();
            this.mainFormRef = refToMainForm;
            this.m_bBeingEdited = bBeingEdited;
            if(bBeingEdited == true)
            {
                // set the ID for the edit reference
                this.m_nEQIDForEdit = IDForEdit;
            }
            buttonAddILFs.Enabled = false;
            buttonApply.Enabled = false;
            buttonAddDET.Enabled = false;
            buttonAddEIFs.Enabled = false;
		}//end constructor

        #endregion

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
			this.dataGridDETs = new System.Windows.Forms.DataGrid();
			this.dataGridILFs = new System.Windows.Forms.DataGrid();
			this.dataGridEIFs = new System.Windows.Forms.DataGrid();
			this.buttonEditDET = new System.Windows.Forms.Button();
			this.buttonDeleteDET = new System.Windows.Forms.Button();
			this.buttonRefresh = new System.Windows.Forms.Button();
			this.buttonRefreshEIFs = new System.Windows.Forms.Button();
			this.buttonRefreshILFs = new System.Windows.Forms.Button();
			this.buttonRemoveEIF = new System.Windows.Forms.Button();
			this.buttonRemoveILF = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGridDETs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridILFs)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridEIFs)).BeginInit();
			this.SuspendLayout();
			// 
			// textBoxDescription
			// 
			this.textBoxDescription.Location = new System.Drawing.Point(120, 40);
			this.textBoxDescription.MaxLength = 255;
			this.textBoxDescription.Multiline = true;
			this.textBoxDescription.Name = "textBoxDescription";
			this.textBoxDescription.Size = new System.Drawing.Size(272, 104);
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
			this.buttonAddILFs.Location = new System.Drawing.Point(408, 288);
			this.buttonAddILFs.Name = "buttonAddILFs";
			this.buttonAddILFs.Size = new System.Drawing.Size(64, 23);
			this.buttonAddILFs.TabIndex = 6;
			this.buttonAddILFs.Text = "Add ILF";
			this.buttonAddILFs.Click += new System.EventHandler(this.buttonAddILFs_Click);
			// 
			// buttonOK
			// 
			this.buttonOK.Location = new System.Drawing.Point(96, 320);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(96, 23);
			this.buttonOK.TabIndex = 7;
			this.buttonOK.Text = "Close";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonAddDET
			// 
			this.buttonAddDET.Location = new System.Drawing.Point(408, 128);
			this.buttonAddDET.Name = "buttonAddDET";
			this.buttonAddDET.Size = new System.Drawing.Size(64, 23);
			this.buttonAddDET.TabIndex = 9;
			this.buttonAddDET.Text = "Add DET";
			this.buttonAddDET.Click += new System.EventHandler(this.buttonAddDET_Click);
			// 
			// buttonApply
			// 
			this.buttonApply.Location = new System.Drawing.Point(8, 320);
			this.buttonApply.Name = "buttonApply";
			this.buttonApply.Size = new System.Drawing.Size(80, 23);
			this.buttonApply.TabIndex = 10;
			this.buttonApply.Text = "Save this EQ";
			this.buttonApply.Click += new System.EventHandler(this.buttonApply_Click);
			// 
			// statusBar1
			// 
			this.statusBar1.Location = new System.Drawing.Point(0, 352);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(720, 22);
			this.statusBar1.SizingGrip = false;
			this.statusBar1.TabIndex = 11;
			this.statusBar1.Text = "Click \"Save this EQ\" to add the EQ.";
			// 
			// toolTipAddILFs
			// 
			this.toolTipAddILFs.ShowAlways = true;
			// 
			// buttonAddEIFs
			// 
			this.buttonAddEIFs.Location = new System.Drawing.Point(8, 288);
			this.buttonAddEIFs.Name = "buttonAddEIFs";
			this.buttonAddEIFs.Size = new System.Drawing.Size(72, 23);
			this.buttonAddEIFs.TabIndex = 14;
			this.buttonAddEIFs.Text = "Add EIF";
			this.buttonAddEIFs.Click += new System.EventHandler(this.buttonAddEIFs_Click);
			// 
			// dataGridDETs
			// 
			this.dataGridDETs.AllowSorting = false;
			this.dataGridDETs.CaptionText = "DETs for This EQ";
			this.dataGridDETs.DataMember = "";
			this.dataGridDETs.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridDETs.Location = new System.Drawing.Point(408, 8);
			this.dataGridDETs.Name = "dataGridDETs";
			this.dataGridDETs.ReadOnly = true;
			this.dataGridDETs.Size = new System.Drawing.Size(304, 112);
			this.dataGridDETs.TabIndex = 15;
			// 
			// dataGridILFs
			// 
			this.dataGridILFs.AllowSorting = false;
			this.dataGridILFs.CaptionText = "ILFs This EQ References";
			this.dataGridILFs.DataMember = "";
			this.dataGridILFs.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridILFs.Location = new System.Drawing.Point(408, 160);
			this.dataGridILFs.Name = "dataGridILFs";
			this.dataGridILFs.ReadOnly = true;
			this.dataGridILFs.Size = new System.Drawing.Size(304, 120);
			this.dataGridILFs.TabIndex = 16;
			// 
			// dataGridEIFs
			// 
			this.dataGridEIFs.AllowSorting = false;
			this.dataGridEIFs.CaptionText = "EIFs This EQ References";
			this.dataGridEIFs.DataMember = "";
			this.dataGridEIFs.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridEIFs.Location = new System.Drawing.Point(8, 160);
			this.dataGridEIFs.Name = "dataGridEIFs";
			this.dataGridEIFs.ReadOnly = true;
			this.dataGridEIFs.Size = new System.Drawing.Size(384, 120);
			this.dataGridEIFs.TabIndex = 17;
			// 
			// buttonEditDET
			// 
			this.buttonEditDET.Location = new System.Drawing.Point(480, 128);
			this.buttonEditDET.Name = "buttonEditDET";
			this.buttonEditDET.Size = new System.Drawing.Size(64, 23);
			this.buttonEditDET.TabIndex = 18;
			this.buttonEditDET.Text = "Edit DET";
			this.buttonEditDET.Click += new System.EventHandler(this.buttonEditDET_Click);
			// 
			// buttonDeleteDET
			// 
			this.buttonDeleteDET.Location = new System.Drawing.Point(560, 128);
			this.buttonDeleteDET.Name = "buttonDeleteDET";
			this.buttonDeleteDET.Size = new System.Drawing.Size(72, 23);
			this.buttonDeleteDET.TabIndex = 19;
			this.buttonDeleteDET.Text = "Delete DET";
			this.buttonDeleteDET.Click += new System.EventHandler(this.buttonDeleteDET_Click);
			// 
			// buttonRefresh
			// 
			this.buttonRefresh.Location = new System.Drawing.Point(640, 128);
			this.buttonRefresh.Name = "buttonRefresh";
			this.buttonRefresh.Size = new System.Drawing.Size(72, 23);
			this.buttonRefresh.TabIndex = 20;
			this.buttonRefresh.Text = "Refresh";
			this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
			// 
			// buttonRefreshEIFs
			// 
			this.buttonRefreshEIFs.Location = new System.Drawing.Point(312, 288);
			this.buttonRefreshEIFs.Name = "buttonRefreshEIFs";
			this.buttonRefreshEIFs.TabIndex = 21;
			this.buttonRefreshEIFs.Text = "Refresh";
			this.buttonRefreshEIFs.Click += new System.EventHandler(this.buttonRefreshEIFs_Click);
			// 
			// buttonRefreshILFs
			// 
			this.buttonRefreshILFs.Location = new System.Drawing.Point(624, 288);
			this.buttonRefreshILFs.Name = "buttonRefreshILFs";
			this.buttonRefreshILFs.Size = new System.Drawing.Size(80, 23);
			this.buttonRefreshILFs.TabIndex = 22;
			this.buttonRefreshILFs.Text = "Refresh";
			this.buttonRefreshILFs.Click += new System.EventHandler(this.buttonRefreshILFs_Click);
			// 
			// buttonRemoveEIF
			// 
			this.buttonRemoveEIF.Location = new System.Drawing.Point(96, 288);
			this.buttonRemoveEIF.Name = "buttonRemoveEIF";
			this.buttonRemoveEIF.TabIndex = 23;
			this.buttonRemoveEIF.Text = "Remove EIF";
			this.buttonRemoveEIF.Click += new System.EventHandler(this.buttonRemoveEIF_Click);
			// 
			// buttonRemoveILF
			// 
			this.buttonRemoveILF.Location = new System.Drawing.Point(488, 288);
			this.buttonRemoveILF.Name = "buttonRemoveILF";
			this.buttonRemoveILF.Size = new System.Drawing.Size(80, 23);
			this.buttonRemoveILF.TabIndex = 24;
			this.buttonRemoveILF.Text = "Remove ILF";
			this.buttonRemoveILF.Click += new System.EventHandler(this.buttonRemoveILF_Click);
			// 
			// EQForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(720, 374);
			this.ControlBox = false;
			this.Controls.Add(this.buttonRemoveILF);
			this.Controls.Add(this.buttonRemoveEIF);
			this.Controls.Add(this.buttonRefreshILFs);
			this.Controls.Add(this.buttonRefreshEIFs);
			this.Controls.Add(this.buttonRefresh);
			this.Controls.Add(this.buttonDeleteDET);
			this.Controls.Add(this.buttonEditDET);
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
			this.Controls.Add(this.textBoxDescription);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EQForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "External Inquiry";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.EQForm_Closing);
			this.Load += new System.EventHandler(this.EQForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridDETs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridILFs)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridEIFs)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void label1_Click(object sender, System.EventArgs e)
		{
		
		}//end method

		private void buttonAddILFs_Click(object sender, System.EventArgs e)
		{
			// same db conn for ILF and DET
			DBConnectionUtilities dbConnectionUtilities_EQ = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

			SelectILFScreen screenILFSelection = null;
			while(true)
			{
				screenILFSelection = new SelectILFScreen();
                screenILFSelection.ShowDialog();
				// Show the picker again until the user picks an ILF not already referenced, or
				// closes it with nothing picked (empty index).
				if(screenILFSelection.IndexOfILFToAdd.Length > 0 && ILFsSelected.Contains(screenILFSelection.IndexOfILFToAdd))
				{
					MessageBox.Show(this, "This ILF is already selected.", "Select Other ILF");
					continue;
				}//end if
				else
					break;
			}//end while

			int nILFsSelected = ILFsSelected.Count;
			// An empty index means the picker was closed without a choice, so nothing is stored.
			if(screenILFSelection.IndexOfILFToAdd.Length > 0)
			{
				ILFsSelected.Add(screenILFSelection.IndexOfILFToAdd);
				nILFsSelected++;
				// The comma goes in only from the second ID on, so the list reads "3", then "3,7",
				// with no leading or trailing comma.
				if(nILFsSelected > 1)
					m_strILFIDs += ",";
				m_strILFIDs += screenILFSelection.IndexOfILFToAdd;

				// once added, then the EQID should also know, update it (by ID: the name box may
				// hold an unsaved rename, and other EQs may share the name)
				string strEQSQLCommandForInquiryILF = "UPDATE ExternalInquiries SET " + 
					"ContributingILFs = ?" +
					" WHERE (" +
					"EQID = " + ((m_bBeingEdited == true) ? m_nEQIDForEdit : m_nEQID) +
					")";

				System.Data.OleDb.OleDbCommand oleDbCmdUpdateEQILFs =
					new System.Data.OleDb.OleDbCommand(strEQSQLCommandForInquiryILF);
				oleDbCmdUpdateEQILFs.Parameters.AddWithValue("@ContributingILFs", m_strILFIDs);
				oleDbCmdUpdateEQILFs.Connection = dbConnectionUtilities_EQ.GetOpenedConnection();

				oleDbCmdUpdateEQILFs.ExecuteNonQuery();
				// DETs can be added only once at least one ILF has been attached to the saved EQ.
				buttonAddDET.Enabled = true;
			}//end if
		}//end method

		private void buttonOK_Click(object sender, System.EventArgs e)
		{
            this.Close();
		}

		private void buttonAddDET_Click(object sender, System.EventArgs e)
		{
			// get the ID of the EQ just created:
			DBConnectionUtilities dbConnectionUtilities_EQ = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
			string strSQLCommand = "SELECT EQID FROM ExternalInquiries";
			string strWhereClause =
				" WHERE (" +
				"EQID = " + ((m_bBeingEdited == true) ? m_nEQIDForEdit : m_nEQID) +
				")";

			strSQLCommand += strWhereClause;

			// create the actual command:
			System.Data.OleDb.OleDbDataAdapter oleDbAdapter = new System.Data.OleDb.OleDbDataAdapter(strSQLCommand,
				dbConnectionUtilities_EQ.GetOpenedConnection());
			System.Data.DataSet dataSetResults = new System.Data.DataSet();

			oleDbAdapter.Fill(dataSetResults, "ExternalInquiries");
			// get the ID, if there is one:
			int nEQID = -1;
			// The row is found by the ID read back at save (or the edited ID), not by the name
			// box, which may hold an unsaved rename.
			nEQID = System.Convert.ToInt32(dataSetResults.Tables["ExternalInquiries"].Rows[0]["EQID"].ToString());
            // call the form
            EQDETForm screenEQDET = new EQDETForm(nEQID, false, "", "");
            screenEQDET.ShowDialog();

			// Adding DETs only add to a particular EQ, not to all EQs!
		}//end method

		/// <summary>
		/// Add mode inserts a new row with the current lists. Edit mode rewrites only the name and
		/// description.
		/// </summary>
		private void buttonApply_Click(object sender, System.EventArgs e)
		{
			DBConnectionUtilities dbConnectionUtilities_EQ = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

            // Always add a new one...
            if(!m_bBeingEdited)
                {

                string strSQLCommand = "INSERT INTO ExternalInquiries (Name, Description, ContributingILFs, ContributingEIFs) Values(";

                // Build the rest of the command and call
                strSQLCommand += "?, ?, ?, ?)";

			    System.Data.OleDb.OleDbCommand oleDbCmdInsertEQName =
				    new System.Data.OleDb.OleDbCommand(strSQLCommand);
			    oleDbCmdInsertEQName.Parameters.AddWithValue("@Name", textBoxName.Text);
			    oleDbCmdInsertEQName.Parameters.AddWithValue("@Description", textBoxDescription.Text);
			    oleDbCmdInsertEQName.Parameters.AddWithValue("@ContributingILFs", m_strILFIDs);
			    oleDbCmdInsertEQName.Parameters.AddWithValue("@ContributingEIFs", m_strEIFIDs);
			    oleDbCmdInsertEQName.Connection = dbConnectionUtilities_EQ.GetOpenedConnection();

			    oleDbCmdInsertEQName.ExecuteNonQuery();
			
			    // enable the ability to add new DETs
			    m_bSaved = true;
			    // Once the row exists, name and description are locked. The ILF, EIF and DET
			    // updates that follow all locate the row by the ID read back below.
			    buttonAddILFs.Enabled = true;
			    buttonAddEIFs.Enabled = true;
			    ((Button)sender).Enabled = false;	// buttonApply
			    textBoxName.Enabled = false;
			    textBoxDescription.Enabled = false;

			    // Need to set the new EQ ID as well, get EQID from the name, pretend it's an edit action:
			    strSQLCommand = "SELECT EQID FROM ExternalInquiries" +
				    " WHERE Name = ?" + " ORDER BY EQID DESC";
			    System.Data.OleDb.OleDbDataAdapter oleDbAdapter = new System.Data.OleDb.OleDbDataAdapter(strSQLCommand, 
				    dbConnectionUtilities_EQ.GetOpenedConnection());
			    oleDbAdapter.SelectCommand.Parameters.AddWithValue("@Name", textBoxName.Text);
			    System.Data.DataSet dataSetResults = new System.Data.DataSet();

			    oleDbAdapter.Fill(dataSetResults, "ExternalInquiries");

			    // get the EQID for this one
			    if(dataSetResults.Tables["ExternalInquiries"].Rows.Count > 0)
			    {
				    // The ID is read back by name because the INSERT does not return the new key;
				    // the newest row of the name is the one just inserted. Every later step of add
				    // mode uses it.
				    m_nEQID = System.Convert.ToInt32(dataSetResults.Tables["ExternalInquiries"].Rows[0][0].ToString());
			    }//end if
            } // when editing, only name and description are updated here; ILFs, EIFs, DETs are changed separately
			else
			{
				// get the EQID for the edit
				string strSQLUpdateEQNameDescription = "UPDATE ExternalInquiries " +
					"SET Name = ?" + Constants.StringConstants.columnValueDelimiter +
					"Description = ?";
				strSQLUpdateEQNameDescription += "WHERE EQID = " + m_nEQIDForEdit;
				System.Data.OleDb.OleDbCommand oleDbCmdUpdateValues =
					new System.Data.OleDb.OleDbCommand(strSQLUpdateEQNameDescription);
				oleDbCmdUpdateValues.Parameters.AddWithValue("@Name", textBoxName.Text);
				oleDbCmdUpdateValues.Parameters.AddWithValue("@Description", textBoxDescription.Text);
				oleDbCmdUpdateValues.Connection = dbConnectionUtilities_EQ.GetOpenedConnection();
				oleDbCmdUpdateValues.ExecuteNonQuery();
			}//end else
		}//end method

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}//end method

		private void buttonAddEIFs_Click(object sender, System.EventArgs e)
		{
			// same db conn for ILF and DET
			DBConnectionUtilities dbConnectionUtilities_EQ = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

			SelectEIFScreen screenEIFSelection = null;
			while(true)
			{
				screenEIFSelection = new SelectEIFScreen();
				screenEIFSelection.ShowDialog();
				if(screenEIFSelection.IndexOfEIFToAdd.Length > 0 && EIFsSelected.Contains(screenEIFSelection.IndexOfEIFToAdd))
				{
					MessageBox.Show(this, "This EIF is already selected.", "Select Other EIF");
					continue;
				}//end if
				else
					break;
			}//end while

			int nEIFsSelected = EIFsSelected.Count;
			if(screenEIFSelection.IndexOfEIFToAdd.Length > 0)
			{
				EIFsSelected.Add(screenEIFSelection.IndexOfEIFToAdd);
				nEIFsSelected++;
				if(nEIFsSelected > 1)
					m_strEIFIDs += ",";
				m_strEIFIDs += screenEIFSelection.IndexOfEIFToAdd;

				// once added, then the EQID should also know, update it
				string strEQSQLCommandForInquiryEIF = "UPDATE ExternalInquiries SET " + 
					"ContributingEIFs = ?" +
					" WHERE (" +
					"EQID = " + ((m_bBeingEdited == true) ? m_nEQIDForEdit : m_nEQID) +
					")";

				System.Data.OleDb.OleDbCommand oleDbCmdUpdateEQEIFs =
					new System.Data.OleDb.OleDbCommand(strEQSQLCommandForInquiryEIF);
				oleDbCmdUpdateEQEIFs.Parameters.AddWithValue("@ContributingEIFs", m_strEIFIDs);
				oleDbCmdUpdateEQEIFs.Connection = dbConnectionUtilities_EQ.GetOpenedConnection();

				oleDbCmdUpdateEQEIFs.ExecuteNonQuery();
			}//end if
		}//end method

		/// <summary>
		/// In edit mode this loads the record, its DETs, and the referenced ILFs and EIFs. In add
		/// mode nothing is loaded.
		/// </summary>
		private void EQForm_Load(object sender, System.EventArgs e)
		{
			DBConnectionUtilities dbConnectionUtilities_EQ = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

			// if being edited, get the data associated with the EQ
			if(m_bBeingEdited == true)
			{
				// this is common to the btnAdd and the btnApply; prevents dup. entries
				m_bSaved = true;	// it was saved for editing

				// this is also common, since they are already saved, one can add ILFs
				buttonAddILFs.Enabled = true;
				buttonAddEIFs.Enabled = true;
				buttonAddDET.Enabled = true;

				this.Text = "Edit External Inquiry";

				// first get the Name > WHERE EQID = m_nEQIDForEdit
				string strSQLCommand = "SELECT Name, Description, ContributingILFs, ContributingEIFs FROM ExternalInquiries ";
				// The edited ID is an int from the caller and is appended straight into the SQL
				// text.
				string strWhereClause = "WHERE EQID = " + m_nEQIDForEdit;

				// create the actual command:
				System.Data.OleDb.OleDbDataAdapter oleDbAdapter = new System.Data.OleDb.OleDbDataAdapter(strSQLCommand + strWhereClause, 
					dbConnectionUtilities_EQ.GetOpenedConnection());
				System.Data.DataSet dataSetResults = new System.Data.DataSet();

				oleDbAdapter.Fill(dataSetResults, "ExternalInquiries");
				// get name
				string strEQName = dataSetResults.Tables["ExternalInquiries"].Rows[0]["Name"].ToString();
				// get desription
				string strEQDescription = dataSetResults.Tables["ExternalInquiries"].Rows[0]["Description"].ToString();

                // get the ILFIDs
                m_strILFIDs = dataSetResults.Tables["ExternalInquiries"].Rows[0]["ContributingILFs"].ToString();
                m_strEIFIDs = dataSetResults.Tables["ExternalInquiries"].Rows[0]["ContributingEIFs"].ToString();

				// NOW GET THE DETS, note constantly call DBAdapter etc may seem wasteful for such small actions
                // but good for faster development and maintenance
                strSQLCommand = "SELECT Name, Description FROM EQDET ";
				strWhereClause = "WHERE Owner = " + m_nEQIDForEdit;

				// create the actual command:
				oleDbAdapter = new System.Data.OleDb.OleDbDataAdapter(strSQLCommand + strWhereClause, 
					dbConnectionUtilities_EQ.GetOpenedConnection());
				dataSetResults = new System.Data.DataSet();

				oleDbAdapter.Fill(dataSetResults, "EQDET"); // uniquely identified by Name and Owner (EQID)
				dataGridDETs.DataSource = dataSetResults.Tables["EQDET"].DefaultView;

				// now load all the ILFs this inquiry references, just by ID
				string[] strILFIDs = m_strILFIDs.Split(',');

				// Splitting an empty string gives one empty element. Without this check, that
				// element would go into ILFsSelected and into the IN list.
				if(m_strILFIDs.Equals(string.Empty) == false)
				{
					// copy the strILFIDs to the ILFsSelected arraylist
					foreach(string strILFIDInArray in strILFIDs)
						ILFsSelected.Add(strILFIDInArray);

					try
					{
						// display them!
						strSQLCommand = "SELECT Name, Description FROM ILF";
						strWhereClause = " WHERE ILFID IN (";

						for(int nIndexOfILFID = 0; nIndexOfILFID < strILFIDs.Length; nIndexOfILFID++)
						{
							if(nIndexOfILFID > 0)
								strWhereClause += ",";
							// then pass it on to the string
							strWhereClause += System.Convert.ToInt32(strILFIDs[nIndexOfILFID]);
						}//end for

						strWhereClause += ")";

						strSQLCommand += strWhereClause;

						// create the actual command:
						oleDbAdapter = new System.Data.OleDb.OleDbDataAdapter(strSQLCommand,
							dbConnectionUtilities_EQ.GetOpenedConnection());
						dataSetResults = new System.Data.DataSet();

						oleDbAdapter.Fill(dataSetResults, "ILF");
						dataGridILFs.DataSource = dataSetResults.Tables["ILF"].DefaultView;
					}//end try
					catch(System.Data.OleDb.OleDbException)
					{
					}//end catch
				}//end if
				
				// now load any EIFs, just by ID
				string[] strEIFIDs = m_strEIFIDs.Split(',');
				// Same empty-string guard as the ILF list above.
				if(m_strEIFIDs.Equals(string.Empty) == false)
				{
					// copy the strEIFIDs to the EIFsSelected arraylist
					foreach(string strEIFIDInArray in strEIFIDs)
						EIFsSelected.Add(strEIFIDInArray);

					try
					{
						// display them!
						strSQLCommand = "SELECT Name, Description FROM EIF";
						strWhereClause = " WHERE EIFID IN (";

						for(int nIndexOfEIFID = 0; nIndexOfEIFID < strEIFIDs.Length; nIndexOfEIFID++)
						{
							if(nIndexOfEIFID > 0)
								strWhereClause += ",";
							// then pass it on to the string
							strWhereClause += System.Convert.ToInt32(strEIFIDs[nIndexOfEIFID]);
						}//end for

						strWhereClause += ")";

						strSQLCommand += strWhereClause;

						// create the actual command:
						oleDbAdapter = new System.Data.OleDb.OleDbDataAdapter(strSQLCommand,
							dbConnectionUtilities_EQ.GetOpenedConnection());
						dataSetResults = new System.Data.DataSet();

						oleDbAdapter.Fill(dataSetResults, "EIF");
						dataGridEIFs.DataSource = dataSetResults.Tables["EIF"].DefaultView;
					}//end try
					catch(System.Data.OleDb.OleDbException)
					{
					}//end catch
				}//end if

				// show these as well, after they're all loaded
				textBoxName.Text = strEQName;
				textBoxDescription.Text = strEQDescription;
			}//end if
		}//end method

		private void buttonEditDET_Click(object sender, System.EventArgs e)
		{
			DBConnectionUtilities dbConnectionUtilities_EQ = new Utilities.DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

			System.Windows.Forms.DataGrid.HitTestInfo myHitTest = null;
			// supply a hitTest for getting the index of the item selected in the DataGrid
			try
			{
				// The position of the current cell is hit-tested to get its row index. The method
				// leaves if no valid cell is hit.
				System.Drawing.Point myPoint = this.dataGridDETs.GetCurrentCellBounds().Location;
				myHitTest = this.dataGridDETs.HitTest(myPoint.X, myPoint.Y);
				// if the row is invalid, get out!
				if(myHitTest.Row < 0 || myHitTest.Column < 0)
					return;
			}//end try
			catch(System.IndexOutOfRangeException)
			{
				return;
			}//end catch

			// Since the datagrid carries over, make sure to map right here
			System.Data.DataView theFormsGrid = (System.Data.DataView)dataGridDETs.DataSource;

			// The row index is applied to the underlying table, not to the view. The two line up
			// only while AllowSorting is off.
			object oNameOfDET = theFormsGrid.DataViewManager.DataSet.Tables["EQDET"].Rows[myHitTest.Row].ItemArray[0];
			object oDescriptionOfDET = theFormsGrid.DataViewManager.DataSet.Tables["EQDET"].Rows[myHitTest.Row].ItemArray[1];

			// now call the form to edit with this
			EQDETForm newDetForm = new EQDETForm(
				((m_bBeingEdited == true) ? m_nEQIDForEdit : m_nEQID),		//The EQID of the parent
                true,														//can edit this time
				oNameOfDET.ToString(),
				oDescriptionOfDET.ToString());
			newDetForm.ShowDialog();
		}//end method

		private void buttonRefresh_Click(object sender, System.EventArgs e)
		{
			DBConnectionUtilities dbConnectionUtilities_EQ = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
			string strSQLCommand = "SELECT Name, Description FROM EQDET ";
			// The Owner filter uses the same parent-ID rule as Edit and Delete DET.
			string strWhereClause = "WHERE Owner = " + ((m_bBeingEdited == true) ? m_nEQIDForEdit : m_nEQID);

			System.Data.OleDb.OleDbDataAdapter oleDbAdapter = new System.Data.OleDb.OleDbDataAdapter(strSQLCommand + strWhereClause, 
				dbConnectionUtilities_EQ.GetOpenedConnection());
			System.Data.DataSet dataSetResults = new System.Data.DataSet();

			oleDbAdapter.Fill(dataSetResults, "EQDET"); // uniquely identified by Name and Owner (EQID)
			dataGridDETs.DataSource = dataSetResults.Tables["EQDET"].DefaultView;
		}//end method

		private void textBoxName_TextChanged(object sender, System.EventArgs e)
		{
			// An EQ can't be saved without a name, because its new row's ID is read back by Name.
			if(textBoxName.Text.Length > 0)
			{
				buttonApply.Enabled = true;
			}//end if
			else
				buttonApply.Enabled = false;
		}//end method

		private void EQForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// first, if the EQ was successfully saved to the db, get the ID
			if(m_bSaved == true)
			{
				try
				{
					// now we need to set the ID:
					DBConnectionUtilities dbConnectionUtilities_EQ = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
					System.Data.OleDb.OleDbCommand oleDbCmdUpdateTotalFPs = null;

					string strSQLCommand = "SELECT * FROM ExternalInquiries";
					string strWhereClause = " WHERE (" +
						"EQID = " + ((m_bBeingEdited == true) ? m_nEQIDForEdit : m_nEQID) + ")";

					System.Data.OleDb.OleDbDataAdapter oleDbAdapter = new System.Data.OleDb.OleDbDataAdapter(strSQLCommand + strWhereClause, 
						dbConnectionUtilities_EQ.GetOpenedConnection());
					System.Data.DataSet dataSetResults = new System.Data.DataSet();
					oleDbAdapter.Fill(dataSetResults, "ExternalInquiries");

					// The stored row is read by its ID, not by the name box, which may hold an
					// unsaved rename; the count below needs it in both add and edit mode.
					m_nEQID = System.Convert.ToInt32(dataSetResults.Tables["ExternalInquiries"].Rows[0]["EQID"].ToString());

					// !NOW FOR THE TRICKY PART! COUNT THE NUMBER OF FPS!
					// get the value of ILF/UFP and EIF/UFP

					// count the total ILFs for THIS EQ! The length of the /EQs contributing ILFs/EIFs.LENGTH + # of DETs
					string strILFIDs = dataSetResults.Tables["ExternalInquiries"].Rows[0]["ContributingILFs"].ToString();
					// Only the non-empty pieces are counted: "3,7" gives 2 references and "" gives
					// none, and this count plus the EIF count is passed as the file reference total.
					char [] cvdStrings = {','};
					string [] strILFIndices = strILFIDs.Split(cvdStrings, StringSplitOptions.RemoveEmptyEntries);
					int nFileRefCount = strILFIndices.Length;

					string strEIFIDs = dataSetResults.Tables["ExternalInquiries"].Rows[0]["ContributingEIFs"].ToString();
					// same delimiter
					string [] strEIFIndices = strEIFIDs.Split(cvdStrings, StringSplitOptions.RemoveEmptyEntries);
					nFileRefCount += strEIFIndices.Length;

					// get num of DETs that this EQ owns
					strSQLCommand = "SELECT * FROM EQDET";
					strWhereClause = " WHERE (" +
						"Owner = " + m_nEQID + ")";
					oleDbAdapter = new System.Data.OleDb.OleDbDataAdapter(strSQLCommand + strWhereClause, 
						dbConnectionUtilities_EQ.GetOpenedConnection());
					dataSetResults = new System.Data.DataSet();
					oleDbAdapter.Fill(dataSetResults, "EQDET");
					// Every EQDET row owned by this EQ counts as one DET.
					int nNumOfDETs = dataSetResults.Tables["EQDET"].Rows.Count;

					// get num of FPs
					int nNumOfFPs = Utilities.UtilitiesForEQs.GetNumberOfFPs(nNumOfDETs, nFileRefCount);

					// The stored FPCount is replaced, not added to, so closing the form again
					// gives the same value.
					string strSQLUpdateTotalFPs = "UPDATE ExternalInquiries SET " +
						"FPCount = " + nNumOfFPs.ToString();
					strSQLUpdateTotalFPs += " WHERE (" +
						"EQID = " + m_nEQID + ")";

					oleDbCmdUpdateTotalFPs = new System.Data.OleDb.OleDbCommand(strSQLUpdateTotalFPs);
					oleDbCmdUpdateTotalFPs.Connection = dbConnectionUtilities_EQ.GetOpenedConnection();
					oleDbCmdUpdateTotalFPs.ExecuteNonQuery();
				}//end try
				catch(System.Data.OleDb.OleDbException)
				{
				}//end catch
				finally
				{
					// MUST CLOSE!!!
					this.Close();
				}//end finally
			}//end if
		}//end method

		private void buttonRefreshEIFs_Click(object sender, System.EventArgs e)
		{
			DBConnectionUtilities dbConnectionUtilities_EQ = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
			string strWhereClause = "";
			char [] cvdStrings = {','};

			try
			{
				// now load any EIFs, just by ID
				string[] strEIFIDs = m_strEIFIDs.Split(cvdStrings);
				// An empty list clears the grid, so an EIF that was just removed no longer shows.
				if(m_strEIFIDs.Equals(string.Empty) == true)
				{
                    // clear the old table
					dataGridEIFs.DataSource = null;
					return;
				}//end if

				string strSQLCommand = "SELECT Name, Description FROM EIF";
				strWhereClause = " WHERE EIFID IN (";

				for(int nIndexOfEIFID = 0; nIndexOfEIFID < strEIFIDs.Length; nIndexOfEIFID++)
				{
					if(nIndexOfEIFID > 0)
						strWhereClause += ",";
					// then pass it on to the string
					strWhereClause += System.Convert.ToInt32(strEIFIDs[nIndexOfEIFID]);
				}//end for

				strWhereClause += ")";

				strSQLCommand += strWhereClause;

				// create the actual command:
				System.Data.OleDb.OleDbDataAdapter oleDbAdapter = new System.Data.OleDb.OleDbDataAdapter(strSQLCommand,
					dbConnectionUtilities_EQ.GetOpenedConnection());
				System.Data.DataSet dataSetResults = new System.Data.DataSet();

				oleDbAdapter.Fill(dataSetResults, "EIF");
				dataGridEIFs.DataSource = dataSetResults.Tables["EIF"].DefaultView;
			}//end try
			catch(System.Data.OleDb.OleDbException)
			{
			}//end catch
		}//end method

		private void buttonRefreshILFs_Click(object sender, System.EventArgs e)
		{
			DBConnectionUtilities dbConnectionUtilities_EQ = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
			string strWhereClause = "";
			char [] cvdStrings = {','};

			try
			{
				// now load any ILFs, just by ID
				string[] strILFIDs = m_strILFIDs.Split(cvdStrings);
				// An empty list clears the grid, so an ILF that was just removed no longer shows.
				if(m_strILFIDs.Equals(string.Empty) == true)
				{
                    // clear the old table
					dataGridILFs.DataSource = null;
					return;
				}//end if

				string strSQLCommand = "SELECT Name, Description FROM ILF";
				strWhereClause = " WHERE ILFID IN (";

				for(int nIndexOfILFID = 0; nIndexOfILFID < strILFIDs.Length; nIndexOfILFID++)
				{
					if(nIndexOfILFID > 0)
						strWhereClause += ",";
					// then pass it on to the string
					strWhereClause += System.Convert.ToInt32(strILFIDs[nIndexOfILFID]);
				}//end for

				strWhereClause += ")";

				strSQLCommand += strWhereClause;

				// create the actual command:
				System.Data.OleDb.OleDbDataAdapter oleDbAdapter = new System.Data.OleDb.OleDbDataAdapter(strSQLCommand,
					dbConnectionUtilities_EQ.GetOpenedConnection());
				System.Data.DataSet dataSetResults = new System.Data.DataSet();

				oleDbAdapter.Fill(dataSetResults, "ILF");
				dataGridILFs.DataSource = dataSetResults.Tables["ILF"].DefaultView;
			}//end try
			catch(System.Data.OleDb.OleDbException)
			{
			}//end catch
		}//end method

		private void buttonRemoveEIF_Click(object sender, System.EventArgs e)
		{
			char [] cvdStrings = {','};

			ArrayList refEIFsInEQ = new ArrayList();
			// first get the current EIF information for THIS EQ:
			string[] strEIFIDs = m_strEIFIDs.Split(cvdStrings);
			foreach(string strCurrentEIFID in strEIFIDs)
				refEIFsInEQ.Add(strCurrentEIFID);

			System.Windows.Forms.DataGrid.HitTestInfo myHitTest = null;
			// supply a hitTest for getting the index of the item selected in the DataGrid
			try
			{
				System.Drawing.Point myPoint = this.dataGridEIFs.GetCurrentCellBounds().Location;
				myHitTest = this.dataGridEIFs.HitTest(myPoint.X, myPoint.Y);
				// if the row is invalid, get out!
				if(myHitTest.Row < 0 || myHitTest.Column < 0)
					return;
			}//end try
			catch(System.IndexOutOfRangeException)
			{
				return;
			}//end catch

			// Now get the EIF selected, and find its ID to be removed from the contributing EIFs:
			System.Data.DataView theFormsGrid = (System.Data.DataView)dataGridEIFs.DataSource;
			// The first column of the selected row is the EIF name. The ID is then looked up by
			// that name.
			object strNameOfEIFToRemove = theFormsGrid.DataViewManager.DataSet.Tables["EIF"].Rows[myHitTest.Row].ItemArray[0];

			DBConnectionUtilities dbConnectionUtilities_EQ = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
			// get the EIF ID, by getting the EIFID associated with the name of the EIF
			string strSQLCommandForEIFID = "SELECT EIFID from EIF WHERE Name = ?";
			System.Data.OleDb.OleDbDataAdapter oleDbDataAdapterForEIFID = new System.Data.OleDb.OleDbDataAdapter(strSQLCommandForEIFID,
				dbConnectionUtilities_EQ.GetOpenedConnection());
			oleDbDataAdapterForEIFID.SelectCommand.Parameters.AddWithValue("@Name", strNameOfEIFToRemove.ToString());
			System.Data.DataSet dataSetResultsForEIFID = new System.Data.DataSet();

			oleDbDataAdapterForEIFID.Fill(dataSetResultsForEIFID, "EIF");

			// WE ONLY WANT THE IDs:
			int nIDofEIFToRemove = System.Convert.ToInt32(dataSetResultsForEIFID.Tables["EIF"].Rows[0][0]);

			// lastly, look it up from the contributing EIFs, remove it and overwrite the associated db:
			if(refEIFsInEQ.Contains(nIDofEIFToRemove.ToString()) == true)
			{
				refEIFsInEQ.Remove(nIDofEIFToRemove.ToString());
				// we need to update the strEIFIndices
				strEIFIDs = new string[strEIFIDs.Length - 1];
				refEIFsInEQ.CopyTo(strEIFIDs, 0);

				// having made sure that the EIF corresponding to the name is removed from the EQ's record, name it:
				m_strEIFIDs = "";
				int nCountForEIF = 0;
				// The list is rebuilt without a trailing comma. ["3","9"] becomes "3,9", and a
				// single remaining ID becomes "3".
				foreach(object oEIFInEQ in refEIFsInEQ)
				{
					nCountForEIF++;
					m_strEIFIDs += oEIFInEQ.ToString();
					if(refEIFsInEQ.Count > nCountForEIF)
						m_strEIFIDs += ",";
				}//end foreach

				// Keeping EIFsSelected in step means the duplicate check in Add EIF sees the
				// removal.
				this.EIFsSelected = refEIFsInEQ;

				// we need to manually update the database
				// have to update everytime to ensure synchronization
				try
				{
					// The row is again located by its ID, matching how Add EIF stored the list.
					string strEQSQLCommandRemoveEIFID = "UPDATE ExternalInquiries SET " + 
						"ContributingEIFs = ?" +
						" WHERE (" +
						"EQID = " + ((m_bBeingEdited == true) ? m_nEQIDForEdit : m_nEQID) + ")";

					System.Data.OleDb.OleDbCommand oleDbCmdRemoveEIFIDConnection =
						new System.Data.OleDb.OleDbCommand(strEQSQLCommandRemoveEIFID);
					oleDbCmdRemoveEIFIDConnection.Parameters.AddWithValue("@ContributingEIFs", m_strEIFIDs);
					oleDbCmdRemoveEIFIDConnection.Connection = dbConnectionUtilities_EQ.GetOpenedConnection();

					oleDbCmdRemoveEIFIDConnection.ExecuteNonQuery();
				}//end try
				catch(System.Data.OleDb.OleDbException)
				{
				}//end catch
			}//end if
		}//end method

		private void buttonRemoveILF_Click(object sender, System.EventArgs e)
		{
			char [] cvdStrings = {','};

			ArrayList refILFsInEQ = new ArrayList();
			// first get the current ILF information for THIS EQ:
			string[] strILFIDs = m_strILFIDs.Split(cvdStrings);
			foreach(string strCurrentILFID in strILFIDs)
				refILFsInEQ.Add(strCurrentILFID);

			System.Windows.Forms.DataGrid.HitTestInfo myHitTest = null;
			// supply a hitTest for getting the index of the item selected in the DataGrid
			try
			{
				System.Drawing.Point myPoint = this.dataGridILFs.GetCurrentCellBounds().Location;
				myHitTest = this.dataGridILFs.HitTest(myPoint.X, myPoint.Y);
				// if the row is invalid, get out!
				if(myHitTest.Row < 0 || myHitTest.Column < 0)
					return;
			}//end try
			catch(System.IndexOutOfRangeException)
			{
				return;
			}//end catch

			// Now get the ILF selected, and find its ID to be removed from the contributing ILFs:
			System.Data.DataView theFormsGrid = (System.Data.DataView)dataGridILFs.DataSource;
			// The first column of the selected row is the ILF name. The ID is then looked up by
			// that name.
			object strNameOfILFToRemove = theFormsGrid.DataViewManager.DataSet.Tables["ILF"].Rows[myHitTest.Row].ItemArray[0];

			DBConnectionUtilities dbConnectionUtilities_EQ = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
			// get the ILF ID, by getting the ILFID associated with the name of the ILF
			string strSQLCommandForILFID = "SELECT ILFID from ILF WHERE Name = ?";
			System.Data.OleDb.OleDbDataAdapter oleDbDataAdapterForILFID = new System.Data.OleDb.OleDbDataAdapter(strSQLCommandForILFID,
				dbConnectionUtilities_EQ.GetOpenedConnection());
			oleDbDataAdapterForILFID.SelectCommand.Parameters.AddWithValue("@Name", strNameOfILFToRemove.ToString());
			System.Data.DataSet dataSetResultsForILFID = new System.Data.DataSet();

			oleDbDataAdapterForILFID.Fill(dataSetResultsForILFID, "ILF");

			// WE ONLY WANT THE IDs:
			int nIDofILFToRemove = System.Convert.ToInt32(dataSetResultsForILFID.Tables["ILF"].Rows[0][0]);

			// lastly, look it up from the contributing ILFs, remove it and overwrite the associated db:
			if(refILFsInEQ.Contains(nIDofILFToRemove.ToString()) == true)
			{
				refILFsInEQ.Remove(nIDofILFToRemove.ToString());
				// we need to update the strILFIndices
				strILFIDs = new string[strILFIDs.Length - 1];
				refILFsInEQ.CopyTo(strILFIDs, 0);

				// having made sure that the ILF corresponding to the name is removed from the EQ's record, name it:
				m_strILFIDs = "";
				int nCountForILF = 0;
				// The list is rebuilt without a trailing comma, in the same way as the EIF list.
				foreach(object oILFInEQ in refILFsInEQ)
				{
					nCountForILF++;
					m_strILFIDs += oILFInEQ.ToString();
					if(refILFsInEQ.Count > nCountForILF)
						m_strILFIDs += ",";
				}//end foreach

				// Keeping ILFsSelected in step means the duplicate check in Add ILF sees the
				// removal.
				this.ILFsSelected = refILFsInEQ;

				// we need to manually update the database
				// have to update everytime to ensure synchronization
				try
				{
					string strEQSQLCommandRemoveILFID = "UPDATE ExternalInquiries SET " + 
						"ContributingILFs = ?" +
						" WHERE (" +
						"EQID = " + ((m_bBeingEdited == true) ? m_nEQIDForEdit : m_nEQID) + ")";

					System.Data.OleDb.OleDbCommand oleDbCmdRemoveILFIDConnection =
						new System.Data.OleDb.OleDbCommand(strEQSQLCommandRemoveILFID);
					oleDbCmdRemoveILFIDConnection.Parameters.AddWithValue("@ContributingILFs", m_strILFIDs);
					oleDbCmdRemoveILFIDConnection.Connection = dbConnectionUtilities_EQ.GetOpenedConnection();

					oleDbCmdRemoveILFIDConnection.ExecuteNonQuery();
				}//end try
				catch(System.Data.OleDb.OleDbException)
				{
				}//end catch
			}//end if
		}//end method

		private void buttonDeleteDET_Click(object sender, System.EventArgs e)
		{
			DBConnectionUtilities dbConnectionUtilities_EQ = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

			System.Windows.Forms.DataGrid.HitTestInfo myHitTest = null;
			// supply a hitTest for getting the index of the item selected in the DataGrid
			try
			{
				// the bounds of the current cell:
				System.Drawing.Rectangle myPointRect = this.dataGridDETs.GetCurrentCellBounds();
				System.Drawing.Point myPoint = myPointRect.Location;
				myHitTest = this.dataGridDETs.HitTest(myPoint.X, myPoint.Y);

				// if the row is invalid, get out!
				if(myHitTest.Row < 0 || myHitTest.Column < 0)
					return;
			}//end try
			catch(System.IndexOutOfRangeException)
			{
				return;
			}//end catch

			// Now get the DET selected, and find its name to be removed:
			System.Data.DataView theFormsGrid = (System.Data.DataView)dataGridDETs.DataSource;
			// The row index is applied to the table behind the grid. This relies on sorting being
			// off.
			object oNameOfDETToRemove = theFormsGrid.DataViewManager.DataSet.Tables["EQDET"].Rows[myHitTest.Row].ItemArray[0];

			// A DET is identified by its Name together with its Owner EQID, so only this EQ's DET
			// of that name is deleted.
			string strSQLCommand = "DELETE FROM EQDET WHERE Name = ?" +
				" AND Owner = " + ((m_bBeingEdited == true) ? m_nEQIDForEdit : m_nEQID);
			System.Data.OleDb.OleDbCommand oleDbCmdRemoveDET =
				new System.Data.OleDb.OleDbCommand(strSQLCommand);
			oleDbCmdRemoveDET.Parameters.AddWithValue("@Name", oNameOfDETToRemove.ToString());
			oleDbCmdRemoveDET.Connection = dbConnectionUtilities_EQ.GetOpenedConnection();

			oleDbCmdRemoveDET.ExecuteNonQuery();
		}//end method
	}//end class
}//end namespace
