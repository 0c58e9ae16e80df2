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
	/// A class to display a list of External Interface Files, and perform all relevant operations on External Interface File records.
	/// </summary>
	public class EIFList : System.Windows.Forms.Form
	{
		#region Class Data Members

		/// <summary>
		/// The grid and the collection of buttons.
		/// </summary>
		private System.Windows.Forms.DataGrid dataGridEIFs;
		private System.Windows.Forms.Button buttonAddEIF;
		private System.Windows.Forms.Button buttonDeleteEIF;
		private System.Windows.Forms.Button buttonRefresh;

		/// <summary>
		/// An external reference to the main form.
		/// </summary>
		private Form1 mainFormRef = null;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Constructor for the window to show External Interface Files. 
		/// It sets all references to related objects.
		/// </summary>
		/// <param name="form">
		/// Reference to the main form.
		/// </param>
		public EIFList( Form1 form )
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
			this.buttonAddEIF = new System.Windows.Forms.Button();
			this.dataGridEIFs = new System.Windows.Forms.DataGrid();
			this.buttonDeleteEIF = new System.Windows.Forms.Button();
			this.buttonRefresh = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGridEIFs)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonAddEIF
			// 
			this.buttonAddEIF.Location = new System.Drawing.Point(8, 200);
			this.buttonAddEIF.Name = "buttonAddEIF";
			this.buttonAddEIF.Size = new System.Drawing.Size(64, 23);
			this.buttonAddEIF.TabIndex = 0;
			this.buttonAddEIF.Text = "Add EIF";
			this.buttonAddEIF.Click += new System.EventHandler(this.buttonAddEIF_Click);
			// 
			// dataGridEIFs
			// 
			this.dataGridEIFs.AllowSorting = false;
			this.dataGridEIFs.CaptionText = "External Interface Files";
			this.dataGridEIFs.DataMember = "";
			this.dataGridEIFs.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridEIFs.Location = new System.Drawing.Point(8, 8);
			this.dataGridEIFs.Name = "dataGridEIFs";
			this.dataGridEIFs.ReadOnly = true;
			this.dataGridEIFs.Size = new System.Drawing.Size(344, 184);
			this.dataGridEIFs.TabIndex = 2;
			this.dataGridEIFs.Navigate += new System.Windows.Forms.NavigateEventHandler(this.dataGridEIFs_Navigate);
			// 
			// buttonDeleteEIF
			// 
			this.buttonDeleteEIF.Location = new System.Drawing.Point(88, 200);
			this.buttonDeleteEIF.Name = "buttonDeleteEIF";
			this.buttonDeleteEIF.TabIndex = 4;
			this.buttonDeleteEIF.Text = "Delete EIF";
			this.buttonDeleteEIF.Click += new System.EventHandler(this.buttonDeleteEIF_Click);
			// 
			// buttonRefresh
			// 
			this.buttonRefresh.Location = new System.Drawing.Point(176, 200);
			this.buttonRefresh.Name = "buttonRefresh";
			this.buttonRefresh.TabIndex = 5;
			this.buttonRefresh.Text = "Refresh";
			this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
			// 
			// EIFList
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(360, 230);
			this.ControlBox = false;
			this.Controls.Add(this.buttonRefresh);
			this.Controls.Add(this.buttonDeleteEIF);
			this.Controls.Add(this.dataGridEIFs);
			this.Controls.Add(this.buttonAddEIF);
			this.Name = "EIFList";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "List Of EIFs";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.EIFList_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridEIFs)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Opens the add External Interface File dialog box when the "Add EIF" button is clicked.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Button click information
		/// </param>
		private void buttonAddEIF_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Each handler builds its own connection helper for the Jet file in the working
				// directory, so every action reads fresh data from disk.
				DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );
			
				// The dialog is modal, so the reload below runs only after the user has closed it.
				EIFsForm add = new EIFsForm();
				add.ShowDialog();

				// Refresh the list of EIFs, to make sure we capture this new record.
				if( add.IsEIFAdded )
				{
					OleDbDataAdapter sqlAdapter = new OleDbDataAdapter( "SELECT Name, Description, FPCount FROM EIF", dcUtil.GetOpenedConnection() );
					DataSet thisSet = new DataSet();
					sqlAdapter.Fill( thisSet, "EIF" );
					DataView thisTable = thisSet.Tables["EIF"].DefaultView;
					// Rebinding to a new DataView replaces the whole grid contents instead of
					// merging rows into the previous set.
					dataGridEIFs.DataSource = thisTable;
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
		private void dataGridEIFs_Navigate(object sender, System.Windows.Forms.NavigateEventArgs ne)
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
		private void EIFList_Load(object sender, System.EventArgs e)
		{
			DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );

			OleDbDataAdapter sqlAdapter = new OleDbDataAdapter( "SELECT Name, Description, FPCount FROM EIF", dcUtil.GetOpenedConnection() );
			DataSet thisSet = new DataSet();
			sqlAdapter.Fill( thisSet, "EIF" );
			DataView thisTable = thisSet.Tables["EIF"].DefaultView;
			dataGridEIFs.DataSource = thisTable;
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
			
				// Refresh the list of EIFs from the database.
				OleDbDataAdapter sqlAdapter = new OleDbDataAdapter( "SELECT Name, Description, FPCount FROM EIF", dcUtil.GetOpenedConnection() );
				DataSet thisSet = new DataSet();
				sqlAdapter.Fill( thisSet, "EIF" );
				DataView thisTable = thisSet.Tables["EIF"].DefaultView;
				dataGridEIFs.DataSource = thisTable;
			}
			catch( OleDbException )
			{
			}
		}

		/// <summary>
		/// Deletes an External Interface File when the "Delete EIF" button is clicked.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Button click information
		/// </param>
		private void buttonDeleteEIF_Click(object sender, System.EventArgs e)
		{
			// The selected cell of the grid box
			DataGrid.HitTestInfo hti = null;
		
			Point point;
			try
			{
				point = (dataGridEIFs.GetCurrentCellBounds()).Location;
			
				// Get the row of the External Interface File we're trying to delete
				hti = dataGridEIFs.HitTest(point.X, point.Y);
				if( (hti.Row < 0) || (hti.Column < 0) )
				{
					return;
				}
			}
			catch(IndexOutOfRangeException)
			{
				return;
			}
			
			DataView voview = (DataView)dataGridEIFs.DataSource;
			DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );	
			// The name is taken from the grid's source table by row index, and then mapped back to
			// an EIFID before deleting.
			string sEIFName = voview.DataViewManager.DataSet.Tables["EIF"].Rows[hti.Row].ItemArray[0].ToString();
			// Rows that share a name are told apart by their place among the rows of that name,
			// which the grid and the lookup below both list in EIFID order.
			int nSameNameAbove = 0;
			for( int nRow = 0; nRow < hti.Row; nRow++ )
				if( voview.DataViewManager.DataSet.Tables["EIF"].Rows[nRow].ItemArray[0].ToString() == sEIFName )
					nSameNameAbove++;
			string sSelect = "SELECT EIFID FROM EIF WHERE ";
			sSelect += "Name = ? ORDER BY EIFID";
			
			OleDbCommand selectCommand = new OleDbCommand( sSelect, dcUtil.GetOpenedConnection() );
			selectCommand.Parameters.AddWithValue( "Name", sEIFName );
			OleDbDataAdapter dbAdapter = new OleDbDataAdapter( selectCommand );
			DataSet dbSet = new DataSet();
			dbAdapter.Fill( dbSet, "EIF" );
			// If several EIFs share this name, the one at the selected row's place among them is
			// deleted, and the others stay in the table.
			string sEIFID = dbSet.Tables["EIF"].Rows[nSameNameAbove]["EIFID"].ToString();
			int nEIFID = System.Convert.ToInt32( sEIFID );
			string sDelete = "DELETE FROM EIF ";
			sDelete += "WHERE EIFID = ?";

			OleDbCommand command = new OleDbCommand( sDelete );
			command.Parameters.AddWithValue( "EIFID", nEIFID );
			command.Connection = dcUtil.GetOpenedConnection();
			command.ExecuteNonQuery();

			// Reload the grid, so the deleted row can't be picked again.
			buttonRefresh_Click( sender, e );
		}

		#endregion
	}
}
