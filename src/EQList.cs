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
	/// A class to display a list of External Inquiries, and perform all relevant operations on External Inquiry records.
	/// </summary>
	public class EQList : System.Windows.Forms.Form
	{
		#region Class Data Members

		/// <summary>
		/// The grid and the collection of buttons.
		/// </summary>
		private System.Windows.Forms.DataGrid dataGridEQs;
		private System.Windows.Forms.Button buttonAddEQ;
		private System.Windows.Forms.Button buttonEditEQ;
		private System.Windows.Forms.Button buttonDeleteEQ;
		private System.Windows.Forms.Button buttonRefresh;

		/// <summary>
		/// True if an EQ has been added to the database since this class was created.
		/// </summary>
		private bool m_bEQAdded = false;

		/// <summary>
		/// An external reference to the main form, to check if the FPCalc form is open in case changes occur.
		/// </summary>
		private Form1 mainFormRef = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Constructor for the window to show External Inquiries. 
		/// It sets all references to related objects.
		/// </summary>
		/// <param name="form">
		/// Reference to the main form.
		/// </param>
		public EQList( Form1 form )
		{
			InitializeComponent();
			mainFormRef = form;
			// Making this an MDI child of the main form lets the main form find it in MdiChildren
			// and hide or show it along with the other windows.
			MdiParent = form;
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
			this.buttonAddEQ = new System.Windows.Forms.Button();
			this.dataGridEQs = new System.Windows.Forms.DataGrid();
			this.buttonEditEQ = new System.Windows.Forms.Button();
			this.buttonDeleteEQ = new System.Windows.Forms.Button();
			this.buttonRefresh = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGridEQs)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonAddEQ
			// 
			this.buttonAddEQ.Location = new System.Drawing.Point(8, 200);
			this.buttonAddEQ.Name = "buttonAddEQ";
			this.buttonAddEQ.Size = new System.Drawing.Size(64, 23);
			this.buttonAddEQ.TabIndex = 0;
			this.buttonAddEQ.Text = "Add EQ";
			this.buttonAddEQ.Click += new System.EventHandler(this.buttonAddEQ_Click);
			// 
			// dataGridEQs
			// 
			this.dataGridEQs.AllowSorting = false;
			this.dataGridEQs.CaptionText = "External Inquiries";
			this.dataGridEQs.DataMember = "";
			this.dataGridEQs.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridEQs.Location = new System.Drawing.Point(8, 8);
			this.dataGridEQs.Name = "dataGridEQs";
			this.dataGridEQs.ReadOnly = true;
			this.dataGridEQs.Size = new System.Drawing.Size(344, 184);
			this.dataGridEQs.TabIndex = 2;
			this.dataGridEQs.Navigate += new System.Windows.Forms.NavigateEventHandler(this.dataGridEQs_Navigate);
			// 
			// buttonEditEQ
			// 
			this.buttonEditEQ.Location = new System.Drawing.Point(88, 200);
			this.buttonEditEQ.Name = "buttonEditEQ";
			this.buttonEditEQ.TabIndex = 3;
			this.buttonEditEQ.Text = "Edit EQ";
			this.buttonEditEQ.Click += new System.EventHandler(this.buttonEditEQ_Click);
			// 
			// buttonDeleteEQ
			// 
			this.buttonDeleteEQ.Location = new System.Drawing.Point(176, 200);
			this.buttonDeleteEQ.Name = "buttonDeleteEQ";
			this.buttonDeleteEQ.TabIndex = 4;
			this.buttonDeleteEQ.Text = "Delete EQ";
			this.buttonDeleteEQ.Click += new System.EventHandler(this.buttonDeleteEQ_Click);
			// 
			// buttonRefresh
			// 
			this.buttonRefresh.Location = new System.Drawing.Point(264, 200);
			this.buttonRefresh.Name = "buttonRefresh";
			this.buttonRefresh.TabIndex = 5;
			this.buttonRefresh.Text = "Refresh";
			this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
			// 
			// EQList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(360, 230);
			this.ControlBox = false;
			this.Controls.Add(this.buttonRefresh);
			this.Controls.Add(this.buttonDeleteEQ);
			this.Controls.Add(this.buttonEditEQ);
			this.Controls.Add(this.dataGridEQs);
			this.Controls.Add(this.buttonAddEQ);
			this.Name = "EQList";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "List Of EQs";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.EQList_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridEQs)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Opens the add External Inquiry dialog box when the "Add EQ" button is clicked.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Button click information
		/// </param>
		private void buttonAddEQ_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Each handler builds its own connection helper for the Jet file in the working
				// directory, so every action reads fresh data from disk.
				DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );
			
				// The dialog is modal, so the reload below runs only after the user has closed it.
				EQForm add = new EQForm( mainFormRef, false, -1 );
				add.ShowDialog();

				// Refresh the list of EQs, to make sure we capture this new record.
				if( add.EQID != -1 )
				{
					// This flag stays true for the life of this window once any inquiry is added;
					// it is never reset.
					m_bEQAdded = true;
					OleDbDataAdapter sqlAdapter = new OleDbDataAdapter( "SELECT Name, Description, FPCount FROM ExternalInquiries", dcUtil.GetOpenedConnection() );
					DataSet thisSet = new DataSet();
					sqlAdapter.Fill( thisSet, "ExternalInquiries" );
					dcUtil.GetOpenedConnection().Close();
					DataView thisTable = thisSet.Tables["ExternalInquiries"].DefaultView;
					// Rebinding to a new DataView replaces the whole grid contents instead of
					// merging rows into the previous set.
					dataGridEQs.DataSource = thisTable;
				}
			}
			catch( OleDbException exp )
			{
				MessageBox.Show( this, exp.Message, "EQs Not Reloaded" );
			}
		}

		/// <summary>
		/// Handles the grid box's navigation event; nothing is done here.
		/// </summary>
		/// <param name="sender">
		/// Reference to the grid box
		/// </param>
		/// <param name="ne">
		/// Navigate box navigation information
		/// </param>
		private void dataGridEQs_Navigate(object sender, System.Windows.Forms.NavigateEventArgs ne)
		{
		}

		/// <summary>
		/// Loads all information into the grid box when the form is created.
		/// </summary>
		/// <param name="sender">
		/// Reference to this list form.
		/// </param>
		/// <param name="e">
		/// List form load event information
		/// </param>
		private void EQList_Load(object sender, System.EventArgs e)
		{
			DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );

			OleDbDataAdapter sqlAdapter = new OleDbDataAdapter( "SELECT Name, Description, FPCount FROM ExternalInquiries", dcUtil.GetOpenedConnection() );
			DataSet thisSet = new DataSet();
			sqlAdapter.Fill( thisSet, "ExternalInquiries" );
			dcUtil.GetOpenedConnection().Close();
			DataView thisTable = thisSet.Tables["ExternalInquiries"].DefaultView;
			dataGridEQs.DataSource = thisTable;
		}

		/// <summary>
		/// Opens the edit EQ dialog box when the "Edit EQ" button is clicked.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Button click information
		/// </param>
		private void buttonEditEQ_Click(object sender, System.EventArgs e)
		{
			// Get the EQ name from the grid box.
			DataGrid.HitTestInfo hti = null;
		
			Point point;
			try
			{
				// The current cell's top-left point is hit-tested to get its row and column; with
				// an empty grid this can throw IndexOutOfRangeException, which is treated as no
				// selection.
				point = (dataGridEQs.GetCurrentCellBounds()).Location;
			
				hti = dataGridEQs.HitTest(point.X, point.Y);
				// A negative row or column means the point is not on a data cell, for example on a
				// header, so there is nothing to edit.
				if( (hti.Row < 0) || (hti.Column < 0) )
				{
					return;
				}
			}
			catch(IndexOutOfRangeException)
			{
				return;
			}
			
			DataView voview = (DataView)dataGridEQs.DataSource;
			DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );
			// The selected grid row index is used to read the underlying DataSet table directly,
			// so the name comes from the row at that position in the table loaded into the grid.
			string sEQName = voview.DataViewManager.DataSet.Tables["ExternalInquiries"].Rows[hti.Row].ItemArray[0].ToString();
			// Inquiries that share a name are told apart by their place among the rows of that
			// name, which the grid and the lookup below both list in EQID order.
			int nSameNameAbove = 0;
			for( int nRow = 0; nRow < hti.Row; nRow++ )
				if( voview.DataViewManager.DataSet.Tables["ExternalInquiries"].Rows[nRow].ItemArray[0].ToString() == sEQName )
					nSameNameAbove++;
			string sSelect = "SELECT EQID FROM ExternalInquiries WHERE ";
			sSelect += "Name = ? ORDER BY EQID";
			
			OleDbCommand selectCommand = new OleDbCommand( sSelect, dcUtil.GetOpenedConnection() );
			selectCommand.Parameters.AddWithValue( "Name", sEQName );
			OleDbDataAdapter dbAdapter = new OleDbDataAdapter( selectCommand );
			DataSet dbSet = new DataSet();
			dbAdapter.Fill( dbSet, "ExternalInquiries" );
			dcUtil.GetOpenedConnection().Close();
			// Names are looked up rather than IDs because the grid query does not select EQID; of
			// the rows of this name, the one at the selected row's place is used.
			int nEQID = System.Convert.ToInt32( dbSet.Tables["ExternalInquiries"].Rows[nSameNameAbove]["EQID"] );
			
			EQForm eqForm = new EQForm( mainFormRef, true, nEQID );
			eqForm.ShowDialog();

			// Reload the grid, so it shows the new name and count and stays in step with the table;
			// the edited row stays the current one.
			int nCurrentRow = dataGridEQs.CurrentRowIndex;
			buttonRefresh_Click( sender, e );
			dataGridEQs.CurrentRowIndex = nCurrentRow;
		}

		/// <summary>
		/// Reloads the grid box with current records from the database.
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
			
				// Refresh the list of EQs from the database.
				OleDbDataAdapter sqlAdapter = new OleDbDataAdapter( "SELECT Name, Description, FPCount FROM ExternalInquiries", dcUtil.GetOpenedConnection() );
				DataSet thisSet = new DataSet();
				sqlAdapter.Fill( thisSet, "ExternalInquiries" );
				dcUtil.GetOpenedConnection().Close();
				DataView thisTable = thisSet.Tables["ExternalInquiries"].DefaultView;
				dataGridEQs.DataSource = thisTable;
			}
			catch( OleDbException exp )
			{
				MessageBox.Show( this, exp.Message, "EQs Not Reloaded" );
			}
		}

		/// <summary>
		/// Deletes an External Inquiry when the "Delete EQ" button is clicked.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Button click information
		/// </param>
		private void buttonDeleteEQ_Click(object sender, System.EventArgs e)
		{
			// The selected cell of the grid box
			DataGrid.HitTestInfo hti = null;
		
			Point point;
			try
			{
				point = (dataGridEQs.GetCurrentCellBounds()).Location;
			
				// Get the row of the External Inquiry we're trying to delete
				hti = dataGridEQs.HitTest(point.X, point.Y);
				if( (hti.Row < 0) || (hti.Column < 0) )
				{
					return;
				}
			}
			catch(IndexOutOfRangeException)
			{
				return;
			}
			
			DataView voview = (DataView)dataGridEQs.DataSource;
			DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );	
			// The name is taken from the grid's source table by row index, as in the edit handler,
			// and then mapped back to an EQID before deleting.
			string sEQName = voview.DataViewManager.DataSet.Tables["ExternalInquiries"].Rows[hti.Row].ItemArray[0].ToString();
			int nSameNameAbove = 0;
			for( int nRow = 0; nRow < hti.Row; nRow++ )
				if( voview.DataViewManager.DataSet.Tables["ExternalInquiries"].Rows[nRow].ItemArray[0].ToString() == sEQName )
					nSameNameAbove++;
			string sSelect = "SELECT EQID FROM ExternalInquiries WHERE ";
			sSelect += "Name = ? ORDER BY EQID";
			
			OleDbCommand selectCommand = new OleDbCommand( sSelect, dcUtil.GetOpenedConnection() );
			selectCommand.Parameters.AddWithValue( "Name", sEQName );
			OleDbDataAdapter dbAdapter = new OleDbDataAdapter( selectCommand );
			DataSet dbSet = new DataSet();
			dbAdapter.Fill( dbSet, "ExternalInquiries" );
			// If several inquiries share this name, the one at the selected row's place among them
			// is deleted, and the others stay in the table.
			int nEQID = System.Convert.ToInt32( dbSet.Tables["ExternalInquiries"].Rows[nSameNameAbove]["EQID"] );
			string sDelete = "DELETE FROM ExternalInquiries ";
			// The ID is an integer from Convert.ToInt32, so concatenating it into the statement
			// yields only digits, for example "WHERE EQID = 17".
			sDelete = sDelete + "WHERE EQID = " + nEQID;

			OleDbCommand command = new OleDbCommand( sDelete );
			command.Connection = dcUtil.GetOpenedConnection();
			command.ExecuteNonQuery();
			dcUtil.GetOpenedConnection().Close();

			// Reload the grid, so the deleted inquiry can't be picked again.
			buttonRefresh_Click( sender, e );
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// True if an External Inquiry has been added since this window was opened.
		/// </summary>
		public bool EQAdded
		{
			get
			{
				return m_bEQAdded;
			}
		}
	
		#endregion
	}
}
