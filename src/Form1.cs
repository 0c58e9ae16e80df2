using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Data.OleDb;
using Utilities;

namespace FPAnalysisTool
{
	/// <summary>
	/// The class displayed at startup, that sets up most information.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		#region Class Data Members

		/// <summary>
		/// The collection of buttons this form has.
		/// </summary>
		private System.Windows.Forms.Button buttonILFs;
		private System.Windows.Forms.Button buttonEIFs;
		private System.Windows.Forms.Button buttonEOs;
		private System.Windows.Forms.Button buttonEQs;
		private System.Windows.Forms.Button buttonGSCs;
		private System.Windows.Forms.Button buttonClose;
		private System.Windows.Forms.Button buttonAbout;
		private System.Windows.Forms.Button buttonBusinessProcesses;
		private System.Windows.Forms.Button buttonCalculateFPs;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Keeps track of all currently open windows, so setting calculation mode isn't a pain.
		/// </summary>
		private BusinessProcessList listOfBusinessProcesses = null;
		private ILFList listOfILFs = null;
		private EIFList listOfEIFs = null;
		private EQList listOfEQs = null;
		private EOList listOfEOs = null;
		private GSCListForm listOfGSCs = null;
		private FPCalculationForm fpCalculationForm = null;
		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Sets all reference objects to null.  To conserve system resources, this is set to
		/// create objects only when they're needed.
		/// </summary>
		public Form1()
		{
			InitializeComponent();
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
			this.buttonBusinessProcesses = new System.Windows.Forms.Button();
			this.buttonILFs = new System.Windows.Forms.Button();
			this.buttonEIFs = new System.Windows.Forms.Button();
			this.buttonEOs = new System.Windows.Forms.Button();
			this.buttonEQs = new System.Windows.Forms.Button();
			this.buttonGSCs = new System.Windows.Forms.Button();
			this.buttonClose = new System.Windows.Forms.Button();
			this.buttonAbout = new System.Windows.Forms.Button();
			this.buttonCalculateFPs = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// buttonBusinessProcesses
			// 
			this.buttonBusinessProcesses.Location = new System.Drawing.Point(8, 312);
			this.buttonBusinessProcesses.Name = "buttonBusinessProcesses";
			this.buttonBusinessProcesses.Size = new System.Drawing.Size(176, 40);
			this.buttonBusinessProcesses.TabIndex = 0;
			this.buttonBusinessProcesses.Text = "Show Business Processes";
			this.buttonBusinessProcesses.Click += new System.EventHandler(this.buttonBusinessProcesses_Click);
			// 
			// buttonILFs
			// 
			this.buttonILFs.Location = new System.Drawing.Point(376, 312);
			this.buttonILFs.Name = "buttonILFs";
			this.buttonILFs.Size = new System.Drawing.Size(176, 40);
			this.buttonILFs.TabIndex = 1;
			this.buttonILFs.Text = "Show Internal Logical Files";
			this.buttonILFs.Click += new System.EventHandler(this.buttonILFs_Click);
			// 
			// buttonEIFs
			// 
			this.buttonEIFs.Location = new System.Drawing.Point(8, 360);
			this.buttonEIFs.Name = "buttonEIFs";
			this.buttonEIFs.Size = new System.Drawing.Size(176, 40);
			this.buttonEIFs.TabIndex = 2;
			this.buttonEIFs.Text = "Show External Interface Files";
			this.buttonEIFs.Click += new System.EventHandler(this.buttonEIFs_Click);
			// 
			// buttonEOs
			// 
			this.buttonEOs.Location = new System.Drawing.Point(192, 360);
			this.buttonEOs.Name = "buttonEOs";
			this.buttonEOs.Size = new System.Drawing.Size(176, 40);
			this.buttonEOs.TabIndex = 3;
			this.buttonEOs.Text = "Show External Outputs (EOs)";
			this.buttonEOs.Click += new System.EventHandler(this.buttonEOs_Click);
			// 
			// buttonEQs
			// 
			this.buttonEQs.Location = new System.Drawing.Point(192, 312);
			this.buttonEQs.Name = "buttonEQs";
			this.buttonEQs.Size = new System.Drawing.Size(176, 40);
			this.buttonEQs.TabIndex = 4;
			this.buttonEQs.Text = "Show External Inquiries (EQs)";
			this.buttonEQs.Click += new System.EventHandler(this.buttonEQs_Click);
			// 
			// buttonGSCs
			// 
			this.buttonGSCs.Location = new System.Drawing.Point(376, 360);
			this.buttonGSCs.Name = "buttonGSCs";
			this.buttonGSCs.Size = new System.Drawing.Size(176, 40);
			this.buttonGSCs.TabIndex = 5;
			this.buttonGSCs.Text = "Show List of GSCs";
			this.buttonGSCs.Click += new System.EventHandler(this.buttonGSCs_Click);
			// 
			// buttonClose
			// 
			this.buttonClose.CausesValidation = false;
			this.buttonClose.Location = new System.Drawing.Point(376, 408);
			this.buttonClose.Name = "buttonClose";
			this.buttonClose.Size = new System.Drawing.Size(176, 40);
			this.buttonClose.TabIndex = 6;
			this.buttonClose.Text = "Close This Window";
			this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
			// 
			// buttonAbout
			// 
			this.buttonAbout.Location = new System.Drawing.Point(192, 408);
			this.buttonAbout.Name = "buttonAbout";
			this.buttonAbout.Size = new System.Drawing.Size(176, 40);
			this.buttonAbout.TabIndex = 8;
			this.buttonAbout.Text = "About FP Analysis Tool...";
			this.buttonAbout.Click += new System.EventHandler(this.buttonAbout_Click);
			// 
			// buttonCalculateFPs
			// 
			this.buttonCalculateFPs.Location = new System.Drawing.Point(8, 408);
			this.buttonCalculateFPs.Name = "buttonCalculateFPs";
			this.buttonCalculateFPs.Size = new System.Drawing.Size(176, 40);
			this.buttonCalculateFPs.TabIndex = 16;
			this.buttonCalculateFPs.Text = "Calculate Function Points";
			this.buttonCalculateFPs.Click += new System.EventHandler(this.buttonCalculateFPs_Click);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(800, 462);
			this.Controls.Add(this.buttonCalculateFPs);
			this.Controls.Add(this.buttonAbout);
			this.Controls.Add(this.buttonClose);
			this.Controls.Add(this.buttonGSCs);
			this.Controls.Add(this.buttonEQs);
			this.Controls.Add(this.buttonEOs);
			this.Controls.Add(this.buttonEIFs);
			this.Controls.Add(this.buttonILFs);
			this.Controls.Add(this.buttonBusinessProcesses);
			this.IsMdiContainer = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form1";
			this.Text = "FP Analysis Tool";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Load += new System.EventHandler(this.Form1_Load);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// An exception in an event handler shows the exception dialog and lets the user go on,
			// as .NET does on Windows; Mono would otherwise end the program.
			Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);
			// Application.Run requires the single-threaded apartment set by STAThread for Windows
			// Forms and OLE-based components.
			Application.Run(new Form1());
		}

		private static void Application_ThreadException(object sender, System.Threading.ThreadExceptionEventArgs e)
		{
			ThreadExceptionDialog exceptionDialog = new ThreadExceptionDialog( e.Exception );
			if( exceptionDialog.ShowDialog() == DialogResult.Abort )
			{
				Application.Exit();
			}
		}

		public void CheckILFCount()
		{
			DBConnectionUtilities dcUtil = new DBConnectionUtilities( "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb" );

			try
			{
				// Every column of every ILF row is loaded just to count rows, so the cost grows
				// with the size of the table.
				string sSelect = "SELECT * FROM ILF";

				OleDbDataAdapter sqlAdapter = new OleDbDataAdapter( sSelect, dcUtil.GetOpenedConnection() );
				DataSet thisSet = new DataSet();
				sqlAdapter.Fill( thisSet, "ILF" );
				dcUtil.GetOpenedConnection().Close();

				// Buttons change state only when the ILF table was actually read; if the query
				// fails, the OleDbException is swallowed and the buttons keep their previous
				// state.
				if( thisSet.Tables != null && thisSet.Tables.Count > 0 && thisSet.Tables["ILF"].Rows != null )
				{
					// Business processes, outputs and inquiries are available only once at least
					// one ILF exists; with an empty ILF table those three buttons are disabled.
					if( thisSet.Tables["ILF"].Rows.Count > 0 )
					{
						buttonBusinessProcesses.Enabled = true;
						buttonEOs.Enabled = true;
						buttonEQs.Enabled = true;
					}
					else
					{
						buttonBusinessProcesses.Enabled = false;
						buttonEOs.Enabled = false;
						buttonEQs.Enabled = false;
					}
				}
			}
			catch( OleDbException )
			{
			}
		}

		#region Private Methods

		/// <summary>
		/// Shows the list of ILFs when the form is created.
		/// </summary>
		/// <param name="sender">
		/// Reference to this form.
		/// </param>
		/// <param name="e">
		/// Form load event information
		/// </param>
		private void Form1_Load(object sender, System.EventArgs e)
		{
			// Close all other child windows, except for the index list of ILFs.

			System.Collections.IEnumerator windowsEnumerator = this.MdiChildren.GetEnumerator();

			while( windowsEnumerator.MoveNext() )
			{
				// Windows are hidden, not closed, so the cached list fields stay valid and reuse
				// the same instance on the next click instead of rebuilding it.
				if( windowsEnumerator.Current.GetType() != System.Type.GetType("FPAnalysisTool.ILFList") )
				{
					((System.Windows.Forms.Form)(windowsEnumerator.Current)).Hide();
				}
			}

			// The ILF list is created once and kept; later calls only show the existing instance.
			if( listOfILFs == null )
			{
				listOfILFs = new ILFList( this );				
			}

			// Now, create the form and show it.
			listOfILFs.Show();

			// Activate buttons as needed.
			this.CheckILFCount();
		}
		
		/// <summary>
		/// Closes all other child windows and opens the window to browse Business Processes.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Click event information
		/// </param>
		private void buttonBusinessProcesses_Click(object sender, System.EventArgs e)
		{
			// Close all other child windows.

			System.Collections.IEnumerator windowsEnumerator = this.MdiChildren.GetEnumerator();

			while( windowsEnumerator.MoveNext() )
			{
				// Type.GetType with a bare full name searches only the calling assembly and
				// mscorlib, so these comparisons work only while the list classes stay in this
				// assembly and namespace.
				if( windowsEnumerator.Current.GetType() != System.Type.GetType("FPAnalysisTool.BusinessProcessList") )
				{
					((System.Windows.Forms.Form)(windowsEnumerator.Current)).Hide();
				}
			}

			// haven't created an window yet to browse the index, or the other calc window was closed
			if( listOfBusinessProcesses == null )
			{
				// The field is assigned here and never cleared in this class, so the same window
				// is shown again on every later click.
				listOfBusinessProcesses = new BusinessProcessList( this );				
			}
			// Now, create the form and show it.
			listOfBusinessProcesses.Show();
		}

		/// <summary>
		/// Closes all other child windows and opens the window to browse External Outputs.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Click event information
		/// </param>
		private void buttonEOs_Click(object sender, System.EventArgs e)
		{
			// Close all other child windows.

			System.Collections.IEnumerator windowsEnumerator = this.MdiChildren.GetEnumerator();

			while( windowsEnumerator.MoveNext() )
			{
				if( windowsEnumerator.Current.GetType() != System.Type.GetType("FPAnalysisTool.EOList") )
				{
					((System.Windows.Forms.Form)(windowsEnumerator.Current)).Hide();
				}
			}

			// haven't created an window yet to browse the index, or the other calc window was closed
			if( listOfEOs == null )
			{
				listOfEOs = new EOList( this );				
			}

			// Now, create the form and show it.
			listOfEOs.Show();
		}

		/// <summary>
		/// Closes all other child windows and opens the window to browse ILFs.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Click event information
		/// </param>
		private void buttonILFs_Click(object sender, System.EventArgs e)
		{
			// Close all other child windows.

			System.Collections.IEnumerator windowsEnumerator = this.MdiChildren.GetEnumerator();

			while( windowsEnumerator.MoveNext() )
			{
				if( windowsEnumerator.Current.GetType() != System.Type.GetType("FPAnalysisTool.ILFList") )
				{
					((System.Windows.Forms.Form)(windowsEnumerator.Current)).Hide();
				}
			}

			// haven't created an window yet to browse the index, or the other calc window was closed
			if( listOfILFs == null )
			{
				listOfILFs = new ILFList( this );				
			}

			// Now, create the form and show it.
			listOfILFs.Show();

			// Activate buttons as needed.
			this.CheckILFCount();
		}
		
		/// <summary>
		/// Closes all other child windows and opens the window to browse External Interface Files.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Click event information
		/// </param>
		private void buttonEIFs_Click(object sender, System.EventArgs e)
		{
			// Close all other child windows.

			System.Collections.IEnumerator windowsEnumerator = this.MdiChildren.GetEnumerator();

			while( windowsEnumerator.MoveNext() )
			{
				if( windowsEnumerator.Current.GetType() != System.Type.GetType("FPAnalysisTool.EIFList") )
				{
					((System.Windows.Forms.Form)(windowsEnumerator.Current)).Hide();
				}
			}

			// haven't created an window yet to browse the index, or the other calc window was closed
			if( listOfEIFs == null )
			{
				listOfEIFs = new EIFList( this );				
			}

			// Now, create the form and show it.
			listOfEIFs.Show();
		}

		/// <summary>
		/// Shuts down the app when the "Close" button is clicked.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button.
		/// </param>
		/// <param name="e">
		/// Click event information.
		/// </param>
		private void buttonClose_Click(object sender, System.EventArgs e)
		{
			// Closing the main form ends Application.Run, which also closes every MDI child,
			// including hidden ones.
			this.Close();
		}

		/// <summary>
		/// Opens the About Form.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Click event information
		/// </param>
		private void buttonAbout_Click(object sender, System.EventArgs e)
		{
			AboutForm aboutForm = new AboutForm();
			// ShowDialog blocks input to the main window until the About box is closed.
			aboutForm.ShowDialog();
		}

		/// <summary>
		/// Closes all other child windows and opens the function point calculation window.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Click event information
		/// </param>
		private void buttonCalculateFPs_Click(object sender, System.EventArgs e)
		{
			// Close all other child windows.

			System.Collections.IEnumerator windowsEnumerator = this.MdiChildren.GetEnumerator();

			while( windowsEnumerator.MoveNext() )
			{
				if( windowsEnumerator.Current.GetType() != System.Type.GetType("FPAnalysisTool.FPCalculationForm") )
				{
					((System.Windows.Forms.Form)(windowsEnumerator.Current)).Hide();
				}
			}

			// One calculation form is created and kept, so its state carries over between visits
			// except for what RefreshCount recomputes.
			if( fpCalculationForm == null )
			{
				fpCalculationForm = new FPCalculationForm( this );				
			}

			// Now, create the form and show it.
			fpCalculationForm.Show();
			// The count is refreshed on every click, because a reused calculation window would
			// otherwise keep totals from when it was first shown.
			fpCalculationForm.RefreshCount();
		}


		/// <summary>
		/// Closes all other child windows and opens the window to browse External Inquiries.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Click event information
		/// </param>
		private void buttonEQs_Click(object sender, System.EventArgs e)
		{
			// Close all other child windows.
			System.Collections.IEnumerator windowsEnumerator = this.MdiChildren.GetEnumerator();

			while( windowsEnumerator.MoveNext() )
			{
				if( windowsEnumerator.Current.GetType() != System.Type.GetType("FPAnalysisTool.EQList") )
				{
					((System.Windows.Forms.Form)(windowsEnumerator.Current)).Hide();
				}
			}

			// haven't created an window yet to browse the index, or the other calc window was closed
			if( listOfEQs == null )
			{
				listOfEQs = new EQList( this );				
			}

			// Now, create the form and show it.
			listOfEQs.Show();
		}
		#endregion

		private void textBox1_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// Closes all other child windows and opens the window to browse GSCs.
		/// </summary>
		/// <param name="sender">
		/// Reference to this button
		/// </param>
		/// <param name="e">
		/// Click event information
		/// </param>
		private void buttonGSCs_Click(object sender, System.EventArgs e)
		{
			// Close all other child windows.

			System.Collections.IEnumerator windowsEnumerator = this.MdiChildren.GetEnumerator();

			while( windowsEnumerator.MoveNext() )
			{
				if( windowsEnumerator.Current.GetType() != System.Type.GetType("FPAnalysisTool.GSCListForm") )
				{
					((System.Windows.Forms.Form)(windowsEnumerator.Current)).Hide();
				}
			}

			if( listOfGSCs == null )
			{
				listOfGSCs = new GSCListForm( this );				
			}

			// Now, create the form and show it.
			listOfGSCs.Show();
		}

		private void textBoxEIFFPCount_TextChanged(object sender, System.EventArgs e)
		{
		
		}
	}
}
