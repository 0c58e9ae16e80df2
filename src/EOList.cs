/*
 * Lists the Name, Description and FPCount of every row in the ExternalOutputs table of
 * FPAnalysisTool.mdb in a read-only grid. The grid is filled on Load and rebuilt by Refresh, after
 * an add that produced an EOID, and after each edit or delete. Edit and delete map the grid's
 * current row back to an EOID by looking the row's name up again and taking the match at the same
 * place among rows of that name. Then they open EOForm on that ID or delete it. The main form
 * passed in is both the MDI parent and what EOForm receives.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;

using Constants;
using Utilities;

namespace FPAnalysisTool
{
	/// <summary>
	/// Summary description for EOList.
	/// </summary>
	public class EOList : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonAddEO;
		private System.Windows.Forms.DataGrid dataGridEOs;
		private System.Windows.Forms.Button buttonRefresh;
		private System.Windows.Forms.Button buttonEditEO;
		private System.Windows.Forms.Button buttonDeleteEO;

		/// <summary>
		/// Set once an add yields an EOID and never cleared, so EOAdded stays true for the rest of
		/// this form's life.
		/// </summary>
		private bool m_bEOAdded = false;
		public bool EOAdded
		{
			get
			{
				return m_bEOAdded;
			}
		}

		private Form1 mainFormRef = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Setting MdiParent opens this list inside the main window, so the form passed in must be
		/// an MDI container.
		/// </summary>
		public EOList(Form1 form)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.mainFormRef = form;

			this.MdiParent = form;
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
            this.buttonAddEO = new System.Windows.Forms.Button();
            this.dataGridEOs = new System.Windows.Forms.DataGrid();
            this.buttonRefresh = new System.Windows.Forms.Button();
            this.buttonEditEO = new System.Windows.Forms.Button();
            this.buttonDeleteEO = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridEOs)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonAddEO
            // 
            this.buttonAddEO.Location = new System.Drawing.Point(8, 176);
            this.buttonAddEO.Name = "buttonAddEO";
            this.buttonAddEO.Size = new System.Drawing.Size(64, 23);
            this.buttonAddEO.TabIndex = 0;
            this.buttonAddEO.Text = "Add EO";
            this.buttonAddEO.Click += new System.EventHandler(this.buttonAddEO_Click);
            // 
            // dataGridEOs
            // 
            this.dataGridEOs.AllowSorting = false;
            this.dataGridEOs.CaptionText = "External Outputs";
            this.dataGridEOs.DataMember = "";
            this.dataGridEOs.HeaderForeColor = System.Drawing.SystemColors.ControlText;
            this.dataGridEOs.Location = new System.Drawing.Point(8, 8);
            this.dataGridEOs.Name = "dataGridEOs";
            this.dataGridEOs.ReadOnly = true;
            this.dataGridEOs.Size = new System.Drawing.Size(352, 160);
            this.dataGridEOs.TabIndex = 2;
            this.dataGridEOs.Navigate += new System.Windows.Forms.NavigateEventHandler(this.dataGridEOs_Navigate);
            // 
            // buttonRefresh
            // 
            this.buttonRefresh.Location = new System.Drawing.Point(280, 176);
            this.buttonRefresh.Name = "buttonRefresh";
            this.buttonRefresh.TabIndex = 3;
            this.buttonRefresh.Text = "Refresh";
            this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
            // 
            // buttonEditEO
            // 
            this.buttonEditEO.Location = new System.Drawing.Point(88, 176);
            this.buttonEditEO.Name = "buttonEditEO";
            this.buttonEditEO.TabIndex = 4;
            this.buttonEditEO.Text = "Edit EO";
            this.buttonEditEO.Click += new System.EventHandler(this.buttonEditEO_Click);
            // 
            // buttonDeleteEO
            // 
            this.buttonDeleteEO.Location = new System.Drawing.Point(184, 176);
            this.buttonDeleteEO.Name = "buttonDeleteEO";
            this.buttonDeleteEO.TabIndex = 5;
            this.buttonDeleteEO.Text = "Delete EO";
            this.buttonDeleteEO.Click += new System.EventHandler(this.buttonDeleteEO_Click);
            // 
            // EOList
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(368, 206);
            this.ControlBox = false;
            this.Controls.Add(this.buttonDeleteEO);
            this.Controls.Add(this.buttonEditEO);
            this.Controls.Add(this.buttonRefresh);
            this.Controls.Add(this.dataGridEOs);
            this.Controls.Add(this.buttonAddEO);
            this.Name = "EOList";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "List Of EOs";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.EOList_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridEOs)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		private void buttonAddEO_Click(object sender, System.EventArgs e)
		{
			try
			{
				DBConnectionUtilities gUtilities = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
				// Pass new EO
				EOForm eoForm = new EOForm(this.mainFormRef, false, -1);
				eoForm.ShowDialog();
				// Call EO form, if an op has been added, refresh grid.
				if(eoForm.EOID != -1)
				{
					m_bEOAdded = true;
					OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT Name, Description, FPCount FROM ExternalOutputs", gUtilities.GetOpenedConnection());
					DataSet DS = new DataSet();
					adapter.Fill(DS, "ExternalOutputs");
					DataView myView = DS.Tables["ExternalOutputs"].DefaultView;
					dataGridEOs.DataSource = myView;
				}
			}
			catch(OleDbException le)
			{
                MessageBox.Show(this, le.Message, "EOs Not Reloaded");
			}
			return;
		}

		private void dataGridEOs_Navigate(object sender, System.Windows.Forms.NavigateEventArgs ne)
		{
		}

		/// <summary>
		/// Unlike the add handler, this catches nothing, so a database error while loading reaches
		/// the caller.
		/// </summary>
		private void EOList_Load(object sender, System.EventArgs e)
		{
			DBConnectionUtilities gUtilities = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
			OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT Name, Description, FPCount FROM ExternalOutputs", gUtilities.GetOpenedConnection());
			DataSet DS = new DataSet();
			adapter.Fill(DS, "ExternalOutputs");
			DataView myView = DS.Tables["ExternalOutputs"].DefaultView;
			dataGridEOs.DataSource = myView;
		}

		/// <summary>
		/// A fresh DataSet and view are built and bound each time, replacing the old binding; edit
		/// and delete reuse this handler to reload.
		/// </summary>
		private void buttonRefresh_Click(object sender, System.EventArgs e)
		{
			DBConnectionUtilities gUtilities = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
			OleDbDataAdapter adapter = new OleDbDataAdapter("SELECT Name, Description, FPCount FROM ExternalOutputs", gUtilities.GetOpenedConnection());
			DataSet DS = new DataSet();
			adapter.Fill(DS, "ExternalOutputs");
			DataView myView = DS.Tables["ExternalOutputs"].DefaultView;
			dataGridEOs.DataSource = myView;
		}

		private void buttonEditEO_Click(object sender, System.EventArgs e)
		{
			// The current cell's location is hit-tested to find its row; no row or column, or an
			// IndexOutOfRangeException from these calls, ends the click without doing anything.
			DataGrid.HitTestInfo hti = null;
			Point ptCell;

			try
			{
				ptCell = dataGridEOs.GetCurrentCellBounds().Location;
				hti = dataGridEOs.HitTest(ptCell);
				if(hti.Row < 0 || hti.Column < 0)
				{
					return;
				}
			}
			catch(IndexOutOfRangeException)
			{
				return;
			}

			DataView dv = (DataView)dataGridEOs.DataSource;
			DBConnectionUtilities gUtilities = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

			// Column 0 of the loaded table is Name. With names A, B, A and row 2 selected, the
			// loop counts one A above it, so the second EOID returned for A is used.
			object oName = dv.DataViewManager.DataSet.Tables["ExternalOutputs"].Rows[hti.Row].ItemArray.GetValue(0);
			// Outputs that share a name are told apart by their place among the rows of that
			// name, which the grid and the lookup below both list in EOID order.
			int nSameNameAbove = 0;
			for(int nRow = 0; nRow < hti.Row; nRow++)
				if(dv.DataViewManager.DataSet.Tables["ExternalOutputs"].Rows[nRow].ItemArray.GetValue(0).Equals(oName))
					nSameNameAbove++;
			string selectStmt = "SELECT EOID FROM ExternalOutputs WHERE ";
			selectStmt += "Name = ? ORDER BY EOID";
			OleDbCommand selectCmd = new OleDbCommand(selectStmt, gUtilities.GetOpenedConnection());
			selectCmd.Parameters.AddWithValue("@Name", oName.ToString());
			OleDbDataAdapter adapter = new OleDbDataAdapter(selectCmd);
			DataSet thisDS = new DataSet();
			adapter.Fill(thisDS, "ExternalOutputs");
			// The EOID comes from a second lookup by Name, the grid's first column, taking the
			// row of that name at the selected row's place.
			int nEOID = Convert.ToInt32(thisDS.Tables["ExternalOutputs"].Rows[nSameNameAbove]["EOID"]);
			// The dialog is modal, so the reload below runs only after editing ends.
			EOForm thisFrm = new EOForm(this.mainFormRef, true, nEOID);
			thisFrm.ShowDialog();
			// The grid is reloaded after editing, so it shows the new name and count, and its
			// rows stay in step with the table for the next lookup; the edited row stays current.
			int nCurrentRow = dataGridEOs.CurrentRowIndex;
			buttonRefresh_Click(sender, e);
			dataGridEOs.CurrentRowIndex = nCurrentRow;
		}

		private void buttonDeleteEO_Click(object sender, System.EventArgs e)
		{
			DataGrid.HitTestInfo hti = null;
			Point ptCell;

			try
			{
				ptCell = dataGridEOs.GetCurrentCellBounds().Location;
				hti = dataGridEOs.HitTest(ptCell);
				if(hti.Row < 0 || hti.Column < 0)
				{
					return;
				}
			}
			catch(IndexOutOfRangeException)
			{
				return;
			}

			// Selection and lookup follow the same steps as in edit, so a change to one should be
			// made in both.
			DataView dv = (DataView)dataGridEOs.DataSource;
			DBConnectionUtilities gUtilities = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

			object oName = dv.DataViewManager.DataSet.Tables["ExternalOutputs"].Rows[hti.Row].ItemArray.GetValue(0);
			int nSameNameAbove = 0;
			for(int nRow = 0; nRow < hti.Row; nRow++)
				if(dv.DataViewManager.DataSet.Tables["ExternalOutputs"].Rows[nRow].ItemArray.GetValue(0).Equals(oName))
					nSameNameAbove++;
			string selectStmt = "SELECT EOID FROM ExternalOutputs WHERE ";
			selectStmt += "Name = ? ORDER BY EOID";
			OleDbCommand selectCmd = new OleDbCommand(selectStmt, gUtilities.GetOpenedConnection());
			selectCmd.Parameters.AddWithValue("@Name", oName.ToString());
			OleDbDataAdapter adapter = new OleDbDataAdapter(selectCmd);
			DataSet thisDS = new DataSet();
			adapter.Fill(thisDS, "ExternalOutputs");
			// Same name-to-ID lookup as in edit.
			int nEOID = Convert.ToInt32(thisDS.Tables["ExternalOutputs"].Rows[nSameNameAbove]["EOID"]);

			// Delete the EO itself.
			string deleteStmt = "DELETE FROM ExternalOutputs ";
			// The EOID is an integer read from the database, so it is appended to the statement
			// text rather than bound as a parameter.
			deleteStmt += "WHERE EOID = ";
			deleteStmt += nEOID;
			OleDbCommand deleteCmd = new OleDbCommand(deleteStmt);
			deleteCmd.Connection = gUtilities.GetOpenedConnection();
			deleteCmd.ExecuteNonQuery();
			// The grid is reloaded after the delete, so the deleted row can't be picked again.
			buttonRefresh_Click(sender, e);
		}
	}
}
