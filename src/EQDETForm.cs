/*
 * Adds or edits one data element row in the EQDET table, tied to its owning inquiry through the
 * owner ID given to the constructor. In edit mode the constructor looks up the element's EQDETID
 * by name within that owner and fills the text boxes. Save then either inserts a new row under the
 * owner or updates the found row, and closes the dialog. Cancel closes without writing.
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
	/// Summary description for EQDETForm.
	/// </summary>
	public class EQDETForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox textBoxName;
		private System.Windows.Forms.TextBox textBoxDesc;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Left at -1 when adding; the ID is filled only in edit mode.
		/// </summary>
		private int m_nOwnerID = -1;
		private bool m_bBeingEdited = false;
		private int m_nDETID = -1;

		/// <summary>
		/// The name and description are used only when editing; an add ignores them.
		/// </summary>
		public EQDETForm(int owner,
						bool bBeingEdited,
						string name, 
						string description)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.m_nOwnerID = owner;
			this.m_bBeingEdited = bBeingEdited;

			if(this.m_bBeingEdited)
			{
				DBConnectionUtilities gUtilities = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
				// OLE DB binds the ? placeholders by position, so the parameter name added below
				// is not what matches it.
				string selectStmt = "SELECT EQDETID FROM EQDET WHERE Name = ? AND Owner = " + owner;
				OleDbCommand selectCmd = new OleDbCommand(selectStmt, gUtilities.GetOpenedConnection());
				selectCmd.Parameters.AddWithValue("@Name", name);
				OleDbDataAdapter adapter = new OleDbDataAdapter(selectCmd);
				DataSet thisDS = new DataSet();
				adapter.Fill(thisDS, "EQDET");
				// Finds the element's ID by name within its owner, so equal names under other
				// inquiries are passed over.
				m_nDETID = Convert.ToInt32(thisDS.Tables["EQDET"].Rows[0]["EQDETID"]);

				this.textBoxName.Text = name;
				this.textBoxDesc.Text = description;
			}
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.textBoxDesc = new System.Windows.Forms.TextBox();
            this.buttonSave = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 16);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Name:";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 56);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 23);
            this.label2.TabIndex = 1;
            this.label2.Text = "Description:";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(80, 16);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.Size = new System.Drawing.Size(224, 20);
            this.textBoxName.TabIndex = 2;
            this.textBoxName.Text = "";
            // 
            // textBoxDesc
            // 
            this.textBoxDesc.Location = new System.Drawing.Point(80, 56);
            this.textBoxDesc.Multiline = true;
            this.textBoxDesc.Name = "textBoxDesc";
            this.textBoxDesc.Size = new System.Drawing.Size(224, 64);
            this.textBoxDesc.TabIndex = 3;
            this.textBoxDesc.Text = "";
            // 
            // buttonSave
            // 
            this.buttonSave.Location = new System.Drawing.Point(8, 128);
            this.buttonSave.Name = "buttonSave";
            this.buttonSave.Size = new System.Drawing.Size(80, 24);
            this.buttonSave.TabIndex = 4;
            this.buttonSave.Text = "Save";
            this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(96, 128);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(88, 24);
            this.buttonCancel.TabIndex = 5;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // EQDETForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(312, 158);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.textBoxDesc);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EQDETForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "EQ DET";
            this.ResumeLayout(false);

		}
		#endregion

		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			DBConnectionUtilities gUtilities = new DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");

			if(!m_bBeingEdited)
			{
				// For owner 7 the statement reads INSERT INTO EQDET (Name, Description, Owner)
				// Values(?, ?, 7) with the column delimiter constant between the values.
				string insertStmt = "INSERT INTO EQDET (Name, Description, Owner) Values(";
				insertStmt += "?";
				insertStmt += StringConstants.columnValueDelimiter;
				insertStmt += "?";
				insertStmt += StringConstants.columnValueDelimiter;
                insertStmt += m_nOwnerID;
                insertStmt += ")";
				OleDbCommand insertCmd = new OleDbCommand(insertStmt);
				// The parameters are added in the same order as the placeholders, Name then
				// Description, because binding goes by position.
				insertCmd.Parameters.AddWithValue("@Name", textBoxName.Text);
				insertCmd.Parameters.AddWithValue("@Description", textBoxDesc.Text);
				insertCmd.Connection = gUtilities.GetOpenedConnection();
				insertCmd.ExecuteNonQuery();
				// The dialog closes after saving without setting a result, so callers learn
				// nothing of the outcome from the form itself.
				this.Close();
			}
			else
			{
				// Restricting by Owner as well as EQDETID keeps the update to an element of
				// this inquiry.
				string updateStmt = "UPDATE EQDET SET Name = ?" +
					StringConstants.columnValueDelimiter +
					" Description = ?" +
					" WHERE EQDETID = " +
					m_nDETID +
					" AND Owner = " +
					m_nOwnerID;

				OleDbCommand updateCmd = new OleDbCommand(updateStmt);
				updateCmd.Parameters.AddWithValue("@Name", textBoxName.Text);
				updateCmd.Parameters.AddWithValue("@Description", textBoxDesc.Text);
				updateCmd.Connection = gUtilities.GetOpenedConnection();
				updateCmd.ExecuteNonQuery();

				this.Close();
			}
		}

		private void buttonCancel_Click(object sender, System.EventArgs e)
		{
			// Closes without touching the database.
			this.Close();
		}
	}
}
