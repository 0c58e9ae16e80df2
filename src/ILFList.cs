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
	/// A class to display a list of Internal Logical Files, and perform all relevant operations on Internal Logical File records.
	/// </summary>
	public class ILFList : System.Windows.Forms.Form
	{
		#region Class Data Members

		/// <summary>
		/// The grid and the collection of buttons.
		/// </summary>
		private System.Windows.Forms.DataGrid dataGridILFs;
		private System.Windows.Forms.Button buttonAddILF;
		private System.Windows.Forms.Button buttonDeleteILF;
		private System.Windows.Forms.Button buttonRefresh;

		/// <summary>
		/// An external reference to the main form, whose buttons depend on the number of ILFs.
		/// </summary>
		private Form1 mainFormRef = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Constructor for the window to show Internal Logical Files. 
		/// It sets all references to related objects.
		/// </summary>
		/// <param name="form">
		/// Reference to the main form.
		/// </param>
		public ILFList( Form1 form )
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
			this.buttonAddILF = new System.Windows.Forms.Button();
			this.dataGridILFs = new System.Windows.Forms.DataGrid();
			this.buttonDeleteILF = new System.Windows.Forms.Button();
			this.buttonRefresh = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGridILFs)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonAddILF
			// 
			this.buttonAddILF.Location = new System.Drawing.Point(8, 200);
			this.buttonAddILF.Name = "buttonAddILF";
			this.buttonAddILF.Size = new System.Drawing.Size(64, 23);
			this.buttonAddILF.TabIndex = 0;
			this.buttonAddILF.Text = "Add ILF";
			this.buttonAddILF.Click += new System.EventHandler(this.buttonAddILF_Click);
			// 
			// dataGridILFs
			// 
			this.dataGridILFs.AllowSorting = false;
			this.dataGridILFs.CaptionText = "Internal Logical Files";
			this.dataGridILFs.DataMember = "";
			this.dataGridILFs.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridILFs.Location = new System.Drawing.Point(8, 8);
			this.dataGridILFs.Name = "dataGridILFs";
			this.dataGridILFs.ReadOnly = true;
			this.dataGridILFs.Size = new System.Drawing.Size(344, 184);
			this.dataGridILFs.TabIndex = 2;
			this.dataGridILFs.Navigate += new System.Windows.Forms.NavigateEventHandler(this.dataGridILFs_Navigate);
			// 
			// buttonDeleteILF
			// 
			this.buttonDeleteILF.Location = new System.Drawing.Point(88, 200);
			this.buttonDeleteILF.Name = "buttonDeleteILF";
			this.buttonDeleteILF.TabIndex = 4;
			this.buttonDeleteILF.Text = "Delete ILF";
			this.buttonDeleteILF.Click += new System.EventHandler(this.buttonDeleteILF_Click);
			// 
			// buttonRefresh
			// 
			this.buttonRefresh.Location = new System.Drawing.Point(176, 200);
			this.buttonRefresh.Name = "buttonRefresh";
			this.buttonRefresh.TabIndex = 5;
			this.buttonRefresh.Text = "Refresh";
			this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
			// 
			// ILFList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(360, 230);
			this.ControlBox = false;
			this.Controls.Add(this.buttonRefresh);
			this.Controls.Add(this.buttonDeleteILF);
			this.Controls.Add(this.dataGridILFs);
			this.Controls.Add(this.buttonAddILF);
			this.Name = "ILFList";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "List Of ILFs";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.ILFList_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridILFs)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Opens the add Internal Logical File dialog box when the "Add ILF" button is clicked.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Button click information
		/// </param>
		private void buttonAddILF_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Each handler builds its own connection helper for the Jet file in the working
				// directory, so every action reads fresh data from disk.
				DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );
			
				// The dialog is modal, so the reload below runs only after the user has closed it.
				ILFsForm add = new ILFsForm();
				add.ShowDialog();

				// Refresh the list of ILFs, to make sure we capture this new record.
				if( add.IsILFAdded )
				{
					OleDbDataAdapter sqlAdapter = new OleDbDataAdapter( "SELECT Name, Description, FPCount FROM ILF", dcUtil.GetOpenedConnection() );
					DataSet thisSet = new DataSet();
					sqlAdapter.Fill( thisSet, "ILF" );
					DataView thisTable = thisSet.Tables["ILF"].DefaultView;
					// Rebinding to a new DataView replaces the whole grid contents instead of
					// merging rows into the previous set.
					dataGridILFs.DataSource = thisTable;

					// The first ILF turns on the buttons that need one.
					mainFormRef.CheckILFCount();
				}
			}
			catch( OleDbException )
			{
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
		private void dataGridILFs_Navigate(object sender, System.Windows.Forms.NavigateEventArgs ne)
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
		private void ILFList_Load(object sender, System.EventArgs e)
		{
			DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );

			OleDbDataAdapter sqlAdapter = new OleDbDataAdapter( "SELECT Name, Description, FPCount FROM ILF", dcUtil.GetOpenedConnection() );
			DataSet thisSet = new DataSet();
			sqlAdapter.Fill( thisSet, "ILF" );
			DataView thisTable = thisSet.Tables["ILF"].DefaultView;
			dataGridILFs.DataSource = thisTable;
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
			
				// Refresh the list of ILFs from the database.
				OleDbDataAdapter sqlAdapter = new OleDbDataAdapter( "SELECT Name, Description, FPCount FROM ILF", dcUtil.GetOpenedConnection() );
				DataSet thisSet = new DataSet();
				sqlAdapter.Fill( thisSet, "ILF" );
				DataView thisTable = thisSet.Tables["ILF"].DefaultView;
				dataGridILFs.DataSource = thisTable;
			}
			catch( OleDbException )
			{
			}
		}

		/// <summary>
		/// Deletes an Internal Logical File when the "Delete ILF" button is clicked.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Button click information
		/// </param>
		private void buttonDeleteILF_Click(object sender, System.EventArgs e)
		{
			// The selected cell of the grid box
			DataGrid.HitTestInfo hti = null;
		
			Point point;
			try
			{
				point = (dataGridILFs.GetCurrentCellBounds()).Location;
			
				// Get the row of the Internal Logical File we're trying to delete
				hti = dataGridILFs.HitTest(point.X, point.Y);
				if( (hti.Row < 0) || (hti.Column < 0) )
				{
					return;
				}
			}
			catch(IndexOutOfRangeException)
			{
				return;
			}
			
			DataView voview = (DataView)dataGridILFs.DataSource;
			DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );	
			// The name is taken from the grid's source table by row index, and then mapped back to
			// an ILFID before deleting.
			string sILFName = voview.DataViewManager.DataSet.Tables["ILF"].Rows[hti.Row].ItemArray[0].ToString();
			// Rows that share a name are told apart by their place among the rows of that name,
			// which the grid and the lookup below both list in ILFID order.
			int nSameNameAbove = 0;
			for( int nRow = 0; nRow < hti.Row; nRow++ )
				if( voview.DataViewManager.DataSet.Tables["ILF"].Rows[nRow].ItemArray[0].ToString() == sILFName )
					nSameNameAbove++;
			string sSelect = "SELECT ILFID FROM ILF WHERE ";
			sSelect += "Name = ? ORDER BY ILFID";
			
			OleDbCommand selectCommand = new OleDbCommand( sSelect, dcUtil.GetOpenedConnection() );
			selectCommand.Parameters.AddWithValue( "Name", sILFName );
			OleDbDataAdapter dbAdapter = new OleDbDataAdapter( selectCommand );
			DataSet dbSet = new DataSet();
			dbAdapter.Fill( dbSet, "ILF" );
			// If several ILFs share this name, the one at the selected row's place among them is
			// deleted, and the others stay in the table.
			string sILFID = dbSet.Tables["ILF"].Rows[nSameNameAbove]["ILFID"].ToString();
			int nILFID = System.Convert.ToInt32( sILFID );
			string sDelete = "DELETE FROM ILF ";
			sDelete += "WHERE ILFID = ?";

			OleDbCommand command = new OleDbCommand( sDelete );
			command.Parameters.AddWithValue( "ILFID", nILFID );
			command.Connection = dcUtil.GetOpenedConnection();
			command.ExecuteNonQuery();

			// Reload the grid, so the deleted row can't be picked again.
			buttonRefresh_Click( sender, e );

			// Deleting the last ILF turns off the buttons that need one.
			mainFormRef.CheckILFCount();
		}

		#endregion
	}
}
