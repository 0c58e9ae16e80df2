/*
 * Shows the function point count in a read-only child window of the main form. RefreshCount asks
 * getSum for the FPCount totals of the five function tables and for the total GSC influence, then
 * fills every box. The unadjusted count is the five totals added together, the value adjustment
 * factor is 0.65 plus 0.01 per degree of influence, and the adjusted count is their product. Each
 * refresh opens its own connections, and a database error is swallowed so the boxes keep what they
 * last showed.
 */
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
	/// A class to display the function point count: the totals of each kind of function, the value
	/// adjustment factor from the GSCs, and the adjusted count.
	/// </summary>
	public class FPCalculationForm : System.Windows.Forms.Form
	{
		#region Class Data Members

		/// <summary>
		/// The labels and the read-only boxes that show the counts.
		/// </summary>
		private System.Windows.Forms.Label labelILFs;
		private System.Windows.Forms.Label labelEIFs;
		private System.Windows.Forms.Label labelEIs;
		private System.Windows.Forms.Label labelEOs;
		private System.Windows.Forms.Label labelEQs;
		private System.Windows.Forms.Label labelUnadjusted;
		private System.Windows.Forms.Label labelDegreeOfInfluence;
		private System.Windows.Forms.Label labelVAF;
		private System.Windows.Forms.Label labelAdjusted;
		private System.Windows.Forms.TextBox textBoxILFs;
		private System.Windows.Forms.TextBox textBoxEIFs;
		private System.Windows.Forms.TextBox textBoxEIs;
		private System.Windows.Forms.TextBox textBoxEOs;
		private System.Windows.Forms.TextBox textBoxEQs;
		private System.Windows.Forms.TextBox textBoxUnadjusted;
		private System.Windows.Forms.TextBox textBoxDegreeOfInfluence;
		private System.Windows.Forms.TextBox textBoxVAF;
		private System.Windows.Forms.TextBox textBoxAdjusted;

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
		/// Constructor for the window to show the function point count. 
		/// It sets all references to related objects.
		/// </summary>
		/// <param name="form">
		/// Reference to the main form.
		/// </param>
		public FPCalculationForm( Form1 form )
		{
			// Setting MdiParent places this window inside the main form; Windows Forms throws if
			// that form is not an MDI container.
			InitializeComponent();
			mainFormRef = form;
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
			this.labelILFs = new System.Windows.Forms.Label();
			this.labelEIFs = new System.Windows.Forms.Label();
			this.labelEIs = new System.Windows.Forms.Label();
			this.labelEOs = new System.Windows.Forms.Label();
			this.labelEQs = new System.Windows.Forms.Label();
			this.labelUnadjusted = new System.Windows.Forms.Label();
			this.labelDegreeOfInfluence = new System.Windows.Forms.Label();
			this.labelVAF = new System.Windows.Forms.Label();
			this.labelAdjusted = new System.Windows.Forms.Label();
			this.textBoxILFs = new System.Windows.Forms.TextBox();
			this.textBoxEIFs = new System.Windows.Forms.TextBox();
			this.textBoxEIs = new System.Windows.Forms.TextBox();
			this.textBoxEOs = new System.Windows.Forms.TextBox();
			this.textBoxEQs = new System.Windows.Forms.TextBox();
			this.textBoxUnadjusted = new System.Windows.Forms.TextBox();
			this.textBoxDegreeOfInfluence = new System.Windows.Forms.TextBox();
			this.textBoxVAF = new System.Windows.Forms.TextBox();
			this.textBoxAdjusted = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// labelILFs
			// 
			this.labelILFs.Location = new System.Drawing.Point(8, 8);
			this.labelILFs.Name = "labelILFs";
			this.labelILFs.Size = new System.Drawing.Size(152, 23);
			this.labelILFs.TabIndex = 0;
			this.labelILFs.Text = "FPs of ILFs:";
			// 
			// textBoxILFs
			// 
			this.textBoxILFs.Location = new System.Drawing.Point(168, 8);
			this.textBoxILFs.Name = "textBoxILFs";
			this.textBoxILFs.ReadOnly = true;
			this.textBoxILFs.Size = new System.Drawing.Size(120, 20);
			this.textBoxILFs.TabIndex = 1;
			this.textBoxILFs.Text = "";
			// 
			// labelEIFs
			// 
			this.labelEIFs.Location = new System.Drawing.Point(8, 40);
			this.labelEIFs.Name = "labelEIFs";
			this.labelEIFs.Size = new System.Drawing.Size(152, 23);
			this.labelEIFs.TabIndex = 2;
			this.labelEIFs.Text = "FPs of EIFs:";
			// 
			// textBoxEIFs
			// 
			this.textBoxEIFs.Location = new System.Drawing.Point(168, 40);
			this.textBoxEIFs.Name = "textBoxEIFs";
			this.textBoxEIFs.ReadOnly = true;
			this.textBoxEIFs.Size = new System.Drawing.Size(120, 20);
			this.textBoxEIFs.TabIndex = 3;
			this.textBoxEIFs.Text = "";
			// 
			// labelEIs
			// 
			this.labelEIs.Location = new System.Drawing.Point(8, 72);
			this.labelEIs.Name = "labelEIs";
			this.labelEIs.Size = new System.Drawing.Size(152, 23);
			this.labelEIs.TabIndex = 4;
			this.labelEIs.Text = "FPs of EIs:";
			// 
			// textBoxEIs
			// 
			this.textBoxEIs.Location = new System.Drawing.Point(168, 72);
			this.textBoxEIs.Name = "textBoxEIs";
			this.textBoxEIs.ReadOnly = true;
			this.textBoxEIs.Size = new System.Drawing.Size(120, 20);
			this.textBoxEIs.TabIndex = 5;
			this.textBoxEIs.Text = "";
			// 
			// labelEOs
			// 
			this.labelEOs.Location = new System.Drawing.Point(8, 104);
			this.labelEOs.Name = "labelEOs";
			this.labelEOs.Size = new System.Drawing.Size(152, 23);
			this.labelEOs.TabIndex = 6;
			this.labelEOs.Text = "FPs of EOs:";
			// 
			// textBoxEOs
			// 
			this.textBoxEOs.Location = new System.Drawing.Point(168, 104);
			this.textBoxEOs.Name = "textBoxEOs";
			this.textBoxEOs.ReadOnly = true;
			this.textBoxEOs.Size = new System.Drawing.Size(120, 20);
			this.textBoxEOs.TabIndex = 7;
			this.textBoxEOs.Text = "";
			// 
			// labelEQs
			// 
			this.labelEQs.Location = new System.Drawing.Point(8, 136);
			this.labelEQs.Name = "labelEQs";
			this.labelEQs.Size = new System.Drawing.Size(152, 23);
			this.labelEQs.TabIndex = 8;
			this.labelEQs.Text = "FPs of EQs:";
			// 
			// textBoxEQs
			// 
			this.textBoxEQs.Location = new System.Drawing.Point(168, 136);
			this.textBoxEQs.Name = "textBoxEQs";
			this.textBoxEQs.ReadOnly = true;
			this.textBoxEQs.Size = new System.Drawing.Size(120, 20);
			this.textBoxEQs.TabIndex = 9;
			this.textBoxEQs.Text = "";
			// 
			// labelUnadjusted
			// 
			this.labelUnadjusted.Location = new System.Drawing.Point(8, 168);
			this.labelUnadjusted.Name = "labelUnadjusted";
			this.labelUnadjusted.Size = new System.Drawing.Size(152, 23);
			this.labelUnadjusted.TabIndex = 10;
			this.labelUnadjusted.Text = "Unadjusted FP count:";
			// 
			// textBoxUnadjusted
			// 
			this.textBoxUnadjusted.Location = new System.Drawing.Point(168, 168);
			this.textBoxUnadjusted.Name = "textBoxUnadjusted";
			this.textBoxUnadjusted.ReadOnly = true;
			this.textBoxUnadjusted.Size = new System.Drawing.Size(120, 20);
			this.textBoxUnadjusted.TabIndex = 11;
			this.textBoxUnadjusted.Text = "";
			// 
			// labelDegreeOfInfluence
			// 
			this.labelDegreeOfInfluence.Location = new System.Drawing.Point(8, 200);
			this.labelDegreeOfInfluence.Name = "labelDegreeOfInfluence";
			this.labelDegreeOfInfluence.Size = new System.Drawing.Size(152, 23);
			this.labelDegreeOfInfluence.TabIndex = 12;
			this.labelDegreeOfInfluence.Text = "Total degree of influence:";
			// 
			// textBoxDegreeOfInfluence
			// 
			this.textBoxDegreeOfInfluence.Location = new System.Drawing.Point(168, 200);
			this.textBoxDegreeOfInfluence.Name = "textBoxDegreeOfInfluence";
			this.textBoxDegreeOfInfluence.ReadOnly = true;
			this.textBoxDegreeOfInfluence.Size = new System.Drawing.Size(120, 20);
			this.textBoxDegreeOfInfluence.TabIndex = 13;
			this.textBoxDegreeOfInfluence.Text = "";
			// 
			// labelVAF
			// 
			this.labelVAF.Location = new System.Drawing.Point(8, 232);
			this.labelVAF.Name = "labelVAF";
			this.labelVAF.Size = new System.Drawing.Size(152, 23);
			this.labelVAF.TabIndex = 14;
			this.labelVAF.Text = "Value adjustment factor:";
			// 
			// textBoxVAF
			// 
			this.textBoxVAF.Location = new System.Drawing.Point(168, 232);
			this.textBoxVAF.Name = "textBoxVAF";
			this.textBoxVAF.ReadOnly = true;
			this.textBoxVAF.Size = new System.Drawing.Size(120, 20);
			this.textBoxVAF.TabIndex = 15;
			this.textBoxVAF.Text = "";
			// 
			// labelAdjusted
			// 
			this.labelAdjusted.Location = new System.Drawing.Point(8, 264);
			this.labelAdjusted.Name = "labelAdjusted";
			this.labelAdjusted.Size = new System.Drawing.Size(152, 23);
			this.labelAdjusted.TabIndex = 16;
			this.labelAdjusted.Text = "Adjusted FP count:";
			// 
			// textBoxAdjusted
			// 
			this.textBoxAdjusted.Location = new System.Drawing.Point(168, 264);
			this.textBoxAdjusted.Name = "textBoxAdjusted";
			this.textBoxAdjusted.ReadOnly = true;
			this.textBoxAdjusted.Size = new System.Drawing.Size(120, 20);
			this.textBoxAdjusted.TabIndex = 17;
			this.textBoxAdjusted.Text = "";
			// 
			// FPCalculationForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(296, 296);
			this.ControlBox = false;
			this.Controls.Add(this.textBoxAdjusted);
			this.Controls.Add(this.labelAdjusted);
			this.Controls.Add(this.textBoxVAF);
			this.Controls.Add(this.labelVAF);
			this.Controls.Add(this.textBoxDegreeOfInfluence);
			this.Controls.Add(this.labelDegreeOfInfluence);
			this.Controls.Add(this.textBoxUnadjusted);
			this.Controls.Add(this.labelUnadjusted);
			this.Controls.Add(this.textBoxEQs);
			this.Controls.Add(this.labelEQs);
			this.Controls.Add(this.textBoxEOs);
			this.Controls.Add(this.labelEOs);
			this.Controls.Add(this.textBoxEIs);
			this.Controls.Add(this.labelEIs);
			this.Controls.Add(this.textBoxEIFs);
			this.Controls.Add(this.labelEIFs);
			this.Controls.Add(this.textBoxILFs);
			this.Controls.Add(this.labelILFs);
			this.Name = "FPCalculationForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Text = "Function Point Count";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.ResumeLayout(false);
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Recomputes every box from the database.
		/// </summary>
		public void RefreshCount()
		{
			try
			{
				DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );

				// Every query runs before any box is written, so if one of them throws, all nine
				// boxes keep their previous values.
				int nILFs = getSum( new OleDbCommand( "SELECT SUM(FPCount) AS Total FROM ILF", dcUtil.GetOpenedConnection() ) );
				int nEIFs = getSum( new OleDbCommand( "SELECT SUM(FPCount) AS Total FROM EIF", dcUtil.GetOpenedConnection() ) );
				int nEIs = getSum( new OleDbCommand( "SELECT SUM(FPCount) AS Total FROM ExternalInput", dcUtil.GetOpenedConnection() ) );
				int nEOs = getSum( new OleDbCommand( "SELECT SUM(FPCount) AS Total FROM ExternalOutputs", dcUtil.GetOpenedConnection() ) );
				int nEQs = getSum( new OleDbCommand( "SELECT SUM(FPCount) AS Total FROM ExternalInquiries", dcUtil.GetOpenedConnection() ) );

				// A GSC saved with no rating holds -1, so only the ratings 0 to 5 count.
				OleDbCommand gscCommand = new OleDbCommand( "SELECT SUM(Influence) AS Total FROM GSC WHERE Influence >= ? AND Influence <= ?", dcUtil.GetOpenedConnection() );
				gscCommand.Parameters.AddWithValue( "@Lowest", 0 );
				gscCommand.Parameters.AddWithValue( "@Highest", 5 );
				// For example, ratings 3, 5, 2 and an unrated -1 give a degree of influence of 10.
				int nDegreeOfInfluence = getSum( gscCommand );

				int nUnadjusted = nILFs + nEIFs + nEIs + nEOs + nEQs;
				// Decimal math keeps the factor exact: a degree of 10 gives 0.75, and 0 gives the
				// floor of 0.65.
				decimal dVAF = 0.65m + 0.01m * nDegreeOfInfluence;

				textBoxILFs.Text = nILFs.ToString();
				textBoxEIFs.Text = nEIFs.ToString();
				textBoxEIs.Text = nEIs.ToString();
				textBoxEOs.Text = nEOs.ToString();
				textBoxEQs.Text = nEQs.ToString();
				textBoxUnadjusted.Text = nUnadjusted.ToString();
				textBoxDegreeOfInfluence.Text = nDegreeOfInfluence.ToString();
				textBoxVAF.Text = dVAF.ToString();
				// With an unadjusted count of 100 and a factor of 0.75, the product is the decimal
				// 75.00, shown with its two decimal places.
				textBoxAdjusted.Text = ( nUnadjusted * dVAF ).ToString();
			}
			catch( OleDbException )
			{
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// The total that a SUM query returns; an empty table gives 0.
		/// </summary>
		private int getSum( OleDbCommand selectCommand )
		{
			OleDbDataAdapter sqlAdapter = new OleDbDataAdapter( selectCommand );
			DataSet thisSet = new DataSet();
			sqlAdapter.Fill( thisSet, "Total" );
			// SUM with no GROUP BY returns one row even when no rows match, so Rows[0] exists and
			// its value is DBNull for an empty table.
			object total = thisSet.Tables["Total"].Rows[0]["Total"];
			return ( total == DBNull.Value ) ? 0 : System.Convert.ToInt32( total );
		}

		#endregion
	}
}
