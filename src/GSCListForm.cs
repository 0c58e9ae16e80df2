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
	/// A class to display a list of General System Characteristics, and perform all relevant operations on General System Characteristic records.
	/// </summary>
	public class GSCListForm : System.Windows.Forms.Form
	{
		#region Class Data Members

		/// <summary>
		/// The grid and the collection of buttons.
		/// </summary>
		private System.Windows.Forms.DataGrid dataGridGSCs;
		private System.Windows.Forms.Button buttonAddGSC;
		private System.Windows.Forms.Button buttonEditGSC;
		private System.Windows.Forms.Button buttonDeleteGSC;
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
		/// Constructor for the window to show General System Characteristics. 
		/// It sets all references to related objects.
		/// </summary>
		/// <param name="form">
		/// Reference to the main form.
		/// </param>
		public GSCListForm( Form1 form )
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
			this.buttonAddGSC = new System.Windows.Forms.Button();
			this.dataGridGSCs = new System.Windows.Forms.DataGrid();
			this.buttonEditGSC = new System.Windows.Forms.Button();
			this.buttonDeleteGSC = new System.Windows.Forms.Button();
			this.buttonRefresh = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.dataGridGSCs)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonAddGSC
			// 
			this.buttonAddGSC.Location = new System.Drawing.Point(8, 200);
			this.buttonAddGSC.Name = "buttonAddGSC";
			this.buttonAddGSC.Size = new System.Drawing.Size(64, 23);
			this.buttonAddGSC.TabIndex = 0;
			this.buttonAddGSC.Text = "Add GSC";
			this.buttonAddGSC.Click += new System.EventHandler(this.buttonAddGSC_Click);
			// 
			// dataGridGSCs
			// 
			this.dataGridGSCs.AllowSorting = false;
			this.dataGridGSCs.CaptionText = "General System Characteristics";
			this.dataGridGSCs.DataMember = "";
			this.dataGridGSCs.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGridGSCs.Location = new System.Drawing.Point(8, 8);
			this.dataGridGSCs.Name = "dataGridGSCs";
			this.dataGridGSCs.ReadOnly = true;
			this.dataGridGSCs.Size = new System.Drawing.Size(344, 184);
			this.dataGridGSCs.TabIndex = 2;
			this.dataGridGSCs.Navigate += new System.Windows.Forms.NavigateEventHandler(this.dataGridGSCs_Navigate);
			// 
			// buttonEditGSC
			// 
			this.buttonEditGSC.Location = new System.Drawing.Point(88, 200);
			this.buttonEditGSC.Name = "buttonEditGSC";
			this.buttonEditGSC.TabIndex = 3;
			this.buttonEditGSC.Text = "Edit GSC";
			this.buttonEditGSC.Click += new System.EventHandler(this.buttonEditGSC_Click);
			// 
			// buttonDeleteGSC
			// 
			this.buttonDeleteGSC.Location = new System.Drawing.Point(176, 200);
			this.buttonDeleteGSC.Name = "buttonDeleteGSC";
			this.buttonDeleteGSC.TabIndex = 4;
			this.buttonDeleteGSC.Text = "Delete GSC";
			this.buttonDeleteGSC.Click += new System.EventHandler(this.buttonDeleteGSC_Click);
			// 
			// buttonRefresh
			// 
			this.buttonRefresh.Location = new System.Drawing.Point(264, 200);
			this.buttonRefresh.Name = "buttonRefresh";
			this.buttonRefresh.TabIndex = 5;
			this.buttonRefresh.Text = "Refresh";
			this.buttonRefresh.Click += new System.EventHandler(this.buttonRefresh_Click);
			// 
			// GSCListForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(360, 230);
			this.ControlBox = false;
			this.Controls.Add(this.buttonRefresh);
			this.Controls.Add(this.buttonDeleteGSC);
			this.Controls.Add(this.buttonEditGSC);
			this.Controls.Add(this.dataGridGSCs);
			this.Controls.Add(this.buttonAddGSC);
			this.Name = "GSCListForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "List Of GSCs";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.GSCListForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridGSCs)).EndInit();
			this.ResumeLayout(false);
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Opens the add General System Characteristic dialog box when the "Add GSC" button is clicked.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Button click information
		/// </param>
		private void buttonAddGSC_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Each handler builds its own connection helper for the Jet file in the working
				// directory, so every action reads fresh data from disk.
				DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );
			
				// The dialog is modal, so the reload below runs only after the user has closed it.
				NewGSCForm add = new NewGSCForm( false, "", "", -1 );
				add.ShowDialog();

				// Refresh the list of GSCs, to make sure we capture this new record.
				OleDbDataAdapter sqlAdapter = new OleDbDataAdapter( "SELECT Name, Description, Influence FROM GSC", dcUtil.GetOpenedConnection() );
				DataSet thisSet = new DataSet();
				sqlAdapter.Fill( thisSet, "GSC" );
				DataView thisTable = thisSet.Tables["GSC"].DefaultView;
				// Rebinding to a new DataView replaces the whole grid contents instead of
				// merging rows into the previous set.
				dataGridGSCs.DataSource = thisTable;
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
		private void dataGridGSCs_Navigate(object sender, System.Windows.Forms.NavigateEventArgs ne)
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
		private void GSCListForm_Load(object sender, System.EventArgs e)
		{
			DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );

			OleDbDataAdapter sqlAdapter = new OleDbDataAdapter( "SELECT Name, Description, Influence FROM GSC", dcUtil.GetOpenedConnection() );
			DataSet thisSet = new DataSet();
			sqlAdapter.Fill( thisSet, "GSC" );
			DataView thisTable = thisSet.Tables["GSC"].DefaultView;
			dataGridGSCs.DataSource = thisTable;
		}

		/// <summary>
		/// Opens the edit GSC dialog box when the "Edit GSC" button is clicked.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Button click information
		/// </param>
		private void buttonEditGSC_Click(object sender, System.EventArgs e)
		{
			// Get the GSC name from the grid box.
			DataGrid.HitTestInfo hti = null;
		
			Point point;
			try
			{
				// The current cell's top-left point is hit-tested to get its row and column; with
				// an empty grid this can throw IndexOutOfRangeException, which is treated as no
				// selection.
				point = (dataGridGSCs.GetCurrentCellBounds()).Location;
			
				hti = dataGridGSCs.HitTest(point.X, point.Y);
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
			
			DataView voview = (DataView)dataGridGSCs.DataSource;
			// The selected grid row index is used to read the underlying DataSet table directly,
			// so the values come from the row at that position in the table loaded into the grid.
			DataRow gscRow = voview.DataViewManager.DataSet.Tables["GSC"].Rows[hti.Row];
			string sGSCName = gscRow.ItemArray[0].ToString();
			string sGSCDescription = gscRow.ItemArray[1].ToString();
			int nInfluence = System.Convert.ToInt32( gscRow.ItemArray[2] );
			
			// The dialog finds the row by its name and changes only its influence.
			NewGSCForm gscForm = new NewGSCForm( true, sGSCName, sGSCDescription, nInfluence );
			gscForm.ShowDialog();

			// Show the new influence.
			buttonRefresh_Click( sender, e );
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
			
				// Refresh the list of GSCs from the database.
				OleDbDataAdapter sqlAdapter = new OleDbDataAdapter( "SELECT Name, Description, Influence FROM GSC", dcUtil.GetOpenedConnection() );
				DataSet thisSet = new DataSet();
				sqlAdapter.Fill( thisSet, "GSC" );
				DataView thisTable = thisSet.Tables["GSC"].DefaultView;
				dataGridGSCs.DataSource = thisTable;
			}
			catch( OleDbException )
			{
			}
		}

		/// <summary>
		/// Deletes a General System Characteristic when the "Delete GSC" button is clicked.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Button click information
		/// </param>
		private void buttonDeleteGSC_Click(object sender, System.EventArgs e)
		{
			// The selected cell of the grid box
			DataGrid.HitTestInfo hti = null;
		
			Point point;
			try
			{
				point = (dataGridGSCs.GetCurrentCellBounds()).Location;
			
				// Get the row of the General System Characteristic we're trying to delete
				hti = dataGridGSCs.HitTest(point.X, point.Y);
				if( (hti.Row < 0) || (hti.Column < 0) )
				{
					return;
				}
			}
			catch(IndexOutOfRangeException)
			{
				return;
			}
			
			DataView voview = (DataView)dataGridGSCs.DataSource;
			DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );	
			// The name is taken from the grid's source table by row index, as in the edit handler,
			// and then mapped back to a GSCID before deleting.
			string sGSCName = voview.DataViewManager.DataSet.Tables["GSC"].Rows[hti.Row].ItemArray[0].ToString();
			// Rows that share a name are told apart by their place among the rows of that name,
			// which the grid and the lookup below both list in GSCID order.
			int nSameNameAbove = 0;
			for( int nRow = 0; nRow < hti.Row; nRow++ )
				if( voview.DataViewManager.DataSet.Tables["GSC"].Rows[nRow].ItemArray[0].ToString() == sGSCName )
					nSameNameAbove++;
			string sSelect = "SELECT GSCID FROM GSC WHERE ";
			sSelect += "Name = ? ORDER BY GSCID";
			
			OleDbCommand selectCommand = new OleDbCommand( sSelect, dcUtil.GetOpenedConnection() );
			selectCommand.Parameters.AddWithValue( "Name", sGSCName );
			OleDbDataAdapter dbAdapter = new OleDbDataAdapter( selectCommand );
			DataSet dbSet = new DataSet();
			dbAdapter.Fill( dbSet, "GSC" );
			// If several GSCs share this name, the one at the selected row's place among them is
			// deleted, and the others stay in the table.
			string sGSCID = dbSet.Tables["GSC"].Rows[nSameNameAbove]["GSCID"].ToString();
			int nGSCID = System.Convert.ToInt32( sGSCID );
			string sDelete = "DELETE FROM GSC ";
			sDelete += "WHERE GSCID = ?";

			OleDbCommand command = new OleDbCommand( sDelete );
			command.Parameters.AddWithValue( "GSCID", nGSCID );
			command.Connection = dcUtil.GetOpenedConnection();
			command.ExecuteNonQuery();

			// Reload the grid, so the deleted row can't be picked again.
			buttonRefresh_Click( sender, e );
		}

		#endregion
	}
}
