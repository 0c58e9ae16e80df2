using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OleDb;
using Utilities;

namespace FPAnalysisTool
{
	/// <summary>
	/// A class to display a list of Business Processes with the External Inputs of each, and perform all relevant operations on them.
	/// </summary>
	public class BusinessProcessList : System.Windows.Forms.Form
	{
		#region Class Data Members

		/// <summary>
		/// The grids, the boxes for a new business process and the collection of buttons.
		/// </summary>
		private System.Windows.Forms.DataGrid dataGridBusinessProcesses;
		private System.Windows.Forms.DataGrid dataGridEIs;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.TextBox textBoxDescription;
		private System.Windows.Forms.Button buttonAddBusinessProcess;
		private System.Windows.Forms.Button buttonAddEI;
		private System.Windows.Forms.Button buttonEditEI;
		private System.Windows.Forms.Button buttonDeleteEI;
		private System.Windows.Forms.Button buttonRefresh;

		/// <summary>
		/// An external reference to the main form, handed on to each EIsForm.
		/// </summary>
		private Form1 mainFormRef = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Constructor for the window to show Business Processes. 
		/// It sets all references to related objects.
		/// </summary>
		/// <param name="form">
		/// Reference to the main form.
		/// </param>
		public BusinessProcessList( Form1 form )
		{
			InitializeComponent();
			mainFormRef = form;
			// Making this an MDI child of the main form lets the main form find it in MdiChildren
			// and hide or show it along with the other windows.
			MdiParent = form;
			// A business process needs a name, so this stays off until one is typed.
			buttonAddBusinessProcess.Enabled = false;
		}

		/// <summary>
		/// Cleans up any resources being used.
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

		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dataGridBusinessProcesses = new System.Windows.Forms.DataGrid();
			this.dataGridEIs = new System.Windows.Forms.DataGrid();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.textBoxName = new System.Windows.Forms.TextBox();
			this.textBoxDescription = new System.Windows.Forms.TextBox();
			this.buttonAddBusinessProcess = new System.Windows.Forms.Button();
			this.buttonAddEI = new System.Windows.Forms.Button();
			this.buttonEditEI = new System.Windows.Forms.Button();
			this.buttonDeleteEI = new System.Windows.Forms.Button();
			this.buttonRefresh = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGridBusinessProcesses)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridEIs)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGridBusinessProcesses
			// 
			this.dataGridBusinessProcesses.AllowSorting = false;
			this.dataGridBusinessProcesses.CaptionText = "Business Processes";
			this.dataGridBusinessProcesses.DataMember = "";
			this.dataGridBusinessProcesses.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridBusinessProcesses.Location = new System.Drawing.Point(8, 8);
			this.dataGridBusinessProcesses.Name = "dataGridBusinessProcesses";
			this.dataGridBusinessProcesses.ReadOnly = true;
			this.dataGridBusinessProcesses.Size = new System.Drawing.Size(344, 184);
			this.dataGridBusinessProcesses.TabIndex = 0;
			this.dataGridBusinessProcesses.CurrentCellChanged += new System.EventHandler(this.dataGridBusinessProcesses_CurrentCellChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 200);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(72, 23);
			this.label1.TabIndex = 1;
			this.label1.Text = "Name:";
			// 
			// textBoxName
			// 
			this.textBoxName.Location = new System.Drawing.Point(88, 200);
			this.textBoxName.MaxLength = 25;
			this.textBoxName.Name = "textBoxName";
			this.textBoxName.Size = new System.Drawing.Size(264, 20);
			this.textBoxName.TabIndex = 2;
			this.textBoxName.Text = "";
			this.textBoxName.TextChanged += new System.EventHandler(this.textBoxName_TextChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 232);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(72, 23);
			this.label2.TabIndex = 3;
			this.label2.Text = "Description:";
			// 
			// textBoxDescription
			// 
			this.textBoxDescription.Location = new System.Drawing.Point(88, 232);
			this.textBoxDescription.MaxLength = 255;
			this.textBoxDescription.Multiline = true;
			this.textBoxDescription.Name = "textBoxDescription";
			this.textBoxDescription.Size = new System.Drawing.Size(264, 40);
			this.textBoxDescription.TabIndex = 4;
			this.textBoxDescription.Text = "";
			// 
			// buttonAddBusinessProcess
			// 
			this.buttonAddBusinessProcess.Location = new System.Drawing.Point(88, 280);
			this.buttonAddBusinessProcess.Name = "buttonAddBusinessProcess";
			this.buttonAddBusinessProcess.Size = new System.Drawing.Size(144, 23);
			this.buttonAddBusinessProcess.TabIndex = 5;
			this.buttonAddBusinessProcess.Text = "Add Business Process";
			this.buttonAddBusinessProcess.Click += new System.EventHandler(this.buttonAddBusinessProcess_Click);
			// 
			// dataGridEIs
			// 
			this.dataGridEIs.AllowSorting = false;
			this.dataGridEIs.CaptionText = "External Inputs of this Business Process";
			this.dataGridEIs.DataMember = "";
			this.dataGridEIs.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridEIs.Location = new System.Drawing.Point(368, 8);
			this.dataGridEIs.Name = "dataGridEIs";
			this.dataGridEIs.ReadOnly = true;
			this.dataGridEIs.Size = new System.Drawing.Size(344, 184);
			this.dataGridEIs.TabIndex = 6;
			// 
			// buttonAddEI
			// 
			this.buttonAddEI.Location = new System.Drawing.Point(368, 200);
			this.buttonAddEI.Name = "buttonAddEI";
			this.buttonAddEI.Size = new System.Drawing.Size(64, 23);
			this.buttonAddEI.TabIndex = 7;
			this.buttonAddEI.Text = "Add EI";
			this.buttonAddEI.Click += new System.EventHandler(this.buttonAddEI_Click);
			// 
			// buttonEditEI
			// 
			this.buttonEditEI.Location = new System.Drawing.Point(448, 200);
			this.buttonEditEI.Name = "buttonEditEI";
			this.buttonEditEI.TabIndex = 8;
			this.buttonEditEI.Text = "Edit EI";
			this.buttonEditEI.Click += new System.EventHandler(this.buttonEditEI_Click);
			// 
			// buttonDeleteEI
			// 
			this.buttonDeleteEI.Location = new System.Drawing.Point(536, 200);
			this.buttonDeleteEI.Name = "buttonDeleteEI";
			this.buttonDeleteEI.TabIndex = 9;
			this.buttonDeleteEI.Text = "Delete EI";
			this.buttonDeleteEI.Click += new System.EventHandler(this.buttonDeleteEI_Click);
			// 
			// buttonRefresh
			// 
			this.buttonRefresh.Location = new System.Drawing.Point(624, 200);
			this.buttonRefresh.Name = "buttonRefresh";
			this.buttonRefresh.TabIndex = 10;
			this.buttonRefresh.Text = "Refresh";
			this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
			// 
			// BusinessProcessList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(720, 310);
			this.ControlBox = false;
			this.Controls.Add(this.buttonRefresh);
			this.Controls.Add(this.buttonDeleteEI);
			this.Controls.Add(this.buttonEditEI);
			this.Controls.Add(this.buttonAddEI);
			this.Controls.Add(this.dataGridEIs);
			this.Controls.Add(this.buttonAddBusinessProcess);
			this.Controls.Add(this.textBoxDescription);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.textBoxName);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.dataGridBusinessProcesses);
			this.Name = "BusinessProcessList";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "List Of Business Processes";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.BusinessProcessList_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridBusinessProcesses)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataGridEIs)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Loads the business processes into their grid box when the form is created.
		/// </summary>
		/// <param name="sender">
		/// Reference to this list form.
		/// </param>
		/// <param name="e">
		/// List form load event information
		/// </param>
		private void BusinessProcessList_Load(object sender, System.EventArgs e)
		{
			DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );

			OleDbDataAdapter sqlAdapter = new OleDbDataAdapter( "SELECT Name, Description FROM BusinessProcess", dcUtil.GetOpenedConnection() );
			DataSet thisSet = new DataSet();
			sqlAdapter.Fill( thisSet, "BusinessProcess" );
			DataView thisTable = thisSet.Tables["BusinessProcess"].DefaultView;
			dataGridBusinessProcesses.DataSource = thisTable;

			// Show the External Inputs of the business process in the current row.
			fillGridEIs();
		}

		/// <summary>
		/// Adding is offered only while a name is present, because the name is the lookup key for
		/// the row.
		/// </summary>
		private void textBoxName_TextChanged(object sender, System.EventArgs e)
		{
			buttonAddBusinessProcess.Enabled = ( textBoxName.Text.Length > 0 );
		}

		/// <summary>
		/// Saves a new business process from the Name and Description boxes.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Button click information
		/// </param>
		private void buttonAddBusinessProcess_Click(object sender, System.EventArgs e)
		{
			try
			{
				DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );

				OleDbCommand command = new OleDbCommand( "INSERT INTO BusinessProcess (Name, Description) Values(?, ?)" );
				// Name first, then Description, matching the order of the "?" markers.
				command.Parameters.AddWithValue( "@Name", textBoxName.Text );
				command.Parameters.AddWithValue( "@Description", textBoxDescription.Text );
				command.Connection = dcUtil.GetOpenedConnection();
				command.ExecuteNonQuery();

				textBoxName.Text = "";
				textBoxDescription.Text = "";

				// Refresh the list of business processes, to make sure we capture this new record.
				OleDbDataAdapter sqlAdapter = new OleDbDataAdapter( "SELECT Name, Description FROM BusinessProcess", dcUtil.GetOpenedConnection() );
				DataSet thisSet = new DataSet();
				sqlAdapter.Fill( thisSet, "BusinessProcess" );
				DataView thisTable = thisSet.Tables["BusinessProcess"].DefaultView;
				dataGridBusinessProcesses.DataSource = thisTable;
			}
			catch( OleDbException )
			{
			}
		}

		/// <summary>
		/// Shows the External Inputs of the business process that is now in the current row.
		/// </summary>
		private void dataGridBusinessProcesses_CurrentCellChanged(object sender, System.EventArgs e)
		{
			fillGridEIs();
		}

		/// <summary>
		/// Opens the add External Input dialog box for the current business process when the
		/// "Add EI" button is clicked.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Button click information
		/// </param>
		private void buttonAddEI_Click(object sender, System.EventArgs e)
		{
			int nBusinessProcessID = getBusinessProcessId();
			if( nBusinessProcessID == -1 )
			{
				return;
			}

			// The dialog is modal, so the reload below runs only after the user has closed it.
			EIsForm add = new EIsForm( nBusinessProcessID, mainFormRef, false, -1 );
			add.ShowDialog();

			// Refresh the list of EIs, to make sure we capture this new record.
			if( add.EIID != -1 )
			{
				fillGridEIs();
			}
		}

		/// <summary>
		/// Opens the edit External Input dialog box when the "Edit EI" button is clicked.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Button click information
		/// </param>
		private void buttonEditEI_Click(object sender, System.EventArgs e)
		{
			int nBusinessProcessID = getBusinessProcessId();
			int nEIID = getEIId();
			if( nBusinessProcessID == -1 || nEIID == -1 )
			{
				return;
			}

			EIsForm eiForm = new EIsForm( nBusinessProcessID, mainFormRef, true, nEIID );
			eiForm.ShowDialog();

			// Show the new name and count; the edited row stays the current one.
			int nCurrentRow = dataGridEIs.CurrentRowIndex;
			fillGridEIs();
			dataGridEIs.CurrentRowIndex = nCurrentRow;
		}

		/// <summary>
		/// Deletes an External Input when the "Delete EI" button is clicked.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Button click information
		/// </param>
		private void buttonDeleteEI_Click(object sender, System.EventArgs e)
		{
			int nEIID = getEIId();
			if( nEIID == -1 )
			{
				return;
			}

			DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );
			OleDbCommand command = new OleDbCommand( "DELETE FROM ExternalInput WHERE ExternalInputID = ?" );
			command.Parameters.AddWithValue( "ExternalInputID", nEIID );
			command.Connection = dcUtil.GetOpenedConnection();
			command.ExecuteNonQuery();

			// The grid no longer shows the deleted input, so its row can't be picked again.
			fillGridEIs();
		}

		/// <summary>
		/// Reloads both grid boxes with current records from the database.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button.
		/// </param>
		/// <param name="e">
		/// Button click information
		/// </param>
		private void buttonRefresh_Click(object sender, System.EventArgs e)
		{
			try
			{
				DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );	
			
				// Refresh the list of business processes from the database.
				OleDbDataAdapter sqlAdapter = new OleDbDataAdapter( "SELECT Name, Description FROM BusinessProcess", dcUtil.GetOpenedConnection() );
				DataSet thisSet = new DataSet();
				sqlAdapter.Fill( thisSet, "BusinessProcess" );
				DataView thisTable = thisSet.Tables["BusinessProcess"].DefaultView;
				dataGridBusinessProcesses.DataSource = thisTable;

				fillGridEIs();
			}
			catch( OleDbException )
			{
			}
		}

		/// <summary>
		/// Fills the grid of External Inputs with those of the business process in the current row.
		/// </summary>
		private void fillGridEIs()
		{
			int nBusinessProcessID = getBusinessProcessId();
			if( nBusinessProcessID == -1 )
			{
				return;
			}

			DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );
			OleDbCommand selectCommand = new OleDbCommand( "SELECT Name, Description, FPCount FROM ExternalInput WHERE BusinessProcessID = ?", dcUtil.GetOpenedConnection() );
			selectCommand.Parameters.AddWithValue( "BusinessProcessID", nBusinessProcessID );
			OleDbDataAdapter sqlAdapter = new OleDbDataAdapter( selectCommand );
			DataSet thisSet = new DataSet();
			sqlAdapter.Fill( thisSet, "ExternalInput" );
			dataGridEIs.DataSource = thisSet.Tables["ExternalInput"].DefaultView;
		}

		/// <summary>
		/// The ID of the business process in the current row of its grid box, -1 if there is none.
		/// </summary>
		private int getBusinessProcessId()
		{
			string sName = getSelectedName( dataGridBusinessProcesses, "BusinessProcess" );
			if( sName == null )
			{
				return -1;
			}

			DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );
			OleDbCommand selectCommand = new OleDbCommand( "SELECT BusinessProcessID FROM BusinessProcess WHERE Name = ? ORDER BY BusinessProcessID", dcUtil.GetOpenedConnection() );
			selectCommand.Parameters.AddWithValue( "Name", sName );
			OleDbDataAdapter dbAdapter = new OleDbDataAdapter( selectCommand );
			DataSet dbSet = new DataSet();
			dbAdapter.Fill( dbSet, "BusinessProcess" );
			// Names are looked up rather than IDs because the grid query does not select the ID;
			// rows that share a name are told apart by their place among the rows of that name.
			return System.Convert.ToInt32( dbSet.Tables["BusinessProcess"].Rows[getSameNameRowsAbove( dataGridBusinessProcesses, sName )]["BusinessProcessID"] );
		}

		/// <summary>
		/// The ID of the External Input in the current row of its grid box, -1 if there is none.
		/// </summary>
		private int getEIId()
		{
			string sName = getSelectedName( dataGridEIs, "ExternalInput" );
			if( sName == null )
			{
				return -1;
			}

			DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );
			// The grid shows the inputs of the current business process only, so the lookup is
			// limited to them.
			OleDbCommand selectCommand = new OleDbCommand( "SELECT ExternalInputID FROM ExternalInput WHERE Name = ? AND BusinessProcessID = ? ORDER BY ExternalInputID", dcUtil.GetOpenedConnection() );
			selectCommand.Parameters.AddWithValue( "Name", sName );
			selectCommand.Parameters.AddWithValue( "BusinessProcessID", getBusinessProcessId() );
			OleDbDataAdapter dbAdapter = new OleDbDataAdapter( selectCommand );
			DataSet dbSet = new DataSet();
			dbAdapter.Fill( dbSet, "ExternalInput" );
			return System.Convert.ToInt32( dbSet.Tables["ExternalInput"].Rows[getSameNameRowsAbove( dataGridEIs, sName )]["ExternalInputID"] );
		}

		/// <summary>
		/// How many rows above the current row of a grid box hold the same name. The grid and the
		/// ID lookups both list rows in ID order, so this is the place of the current row among
		/// the rows of its name.
		/// </summary>
		private int getSameNameRowsAbove( DataGrid grid, string sName )
		{
			DataTable gridTable = ((DataView)grid.DataSource).Table;
			int nSameNameAbove = 0;
			for( int nRow = 0; nRow < grid.CurrentRowIndex; nRow++ )
			{
				if( gridTable.Rows[nRow].ItemArray[0].ToString() == sName )
				{
					nSameNameAbove++;
				}
			}
			return nSameNameAbove;
		}

		/// <summary>
		/// The name in the current row of a grid box, or null when no data cell is current.
		/// </summary>
		private string getSelectedName( DataGrid grid, string sTable )
		{
			DataGrid.HitTestInfo hti = null;
		
			Point point;
			try
			{
				// The current cell's top-left point is hit-tested to get its row and column; with
				// an empty grid this can throw IndexOutOfRangeException, which is treated as no
				// selection.
				point = (grid.GetCurrentCellBounds()).Location;
			
				hti = grid.HitTest(point.X, point.Y);
				if( (hti.Row < 0) || (hti.Column < 0) )
				{
					return null;
				}
			}
			catch(IndexOutOfRangeException)
			{
				return null;
			}

			DataView voview = (DataView)grid.DataSource;
			// The row index is applied to the underlying table, which matches the display order
			// because sorting is off.
			return voview.DataViewManager.DataSet.Tables[sTable].Rows[hti.Row].ItemArray[0].ToString();
		}

		#endregion
	}
}
