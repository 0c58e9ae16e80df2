/*
 * Dialog that creates a GSC row or, in edit mode, changes only the influence of an existing row.
 * The constructor fills in and locks the name and description, then checks the radio button for
 * the given influence. Each radio handler copies its button's value into the influence field,
 * which starts at -1. The OK handler reads the text boxes and that field and writes one statement
 * over a new DBConnectionUtilities connection. Cancel closes the form, and only the OK handler
 * touches the database.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.OleDb;

namespace FPAnalysisTool {
    /// <summary>
    /// Summary description for NewGSCForm.
    /// </summary>
    public class NewGSCForm : System.Windows.Forms.Form {
        /// <summary>
        /// influence is expected to be 0 to 5. Any other value checks no button, so the influence
        /// field stays -1 unless the user picks one before pressing OK.
        /// </summary>
        public NewGSCForm(bool bBeingEdited, string name, string description, int influence) {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // InitializeComponent has to run first because it creates the controls and wires the
            // CheckedChanged handlers. That wiring is why checking a button below also sets the
            // influence field.
            if (bBeingEdited) {
                this.Text = "Edit GSC";
                this.m_bBeingEdited = true;
                textBoxName.Text = name;
                textBoxDescription.Text = description;
                // The name and description are locked because the UPDATE writes only influence and
                // finds the row by the Name text. An edited name would match a different row or
                // none.
                textBoxName.Enabled = false;
                textBoxDescription.Enabled = false;
                switch (influence) {
                    case 0:
                        radioZero.Checked = true;
                        break;
                    case 1:
                        radioOne.Checked = true;
                        break;
                    case 2:
                        radioTwo.Checked = true;
                        break;
                    case 3:
                        radioThree.Checked = true;
                        break;
                    case 4:
                        radioFour.Checked = true;
                        break;
                    case 5:
                        radioFive.Checked = true;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        #region Declarations
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textBoxName;
        private System.Windows.Forms.TextBox textBoxDescription;
        private System.Windows.Forms.GroupBox groupBoxInfluence;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.RadioButton radioZero;
        private System.Windows.Forms.RadioButton radioOne;
        private System.Windows.Forms.RadioButton radioTwo;
        private System.Windows.Forms.RadioButton radioThree;
        private System.Windows.Forms.RadioButton radioFour;
        private System.Windows.Forms.RadioButton radioFive;
        private System.Windows.Forms.Button buttonCancel;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// -1 marks that no radio button has been checked yet. OK saves the field as it is, so a
        /// new GSC saved without a choice gets influence -1.
        /// </summary>
        private int influence = -1;
        /// <summary>
        /// Selects the statement in buttonOK_Click: false inserts a new row, and true updates the
        /// influence of the row named in textBoxName.
        /// </summary>
        private bool m_bBeingEdited = false;
        #endregion
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBoxName = new System.Windows.Forms.TextBox();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.groupBoxInfluence = new System.Windows.Forms.GroupBox();
            this.radioThree = new System.Windows.Forms.RadioButton();
            this.radioFive = new System.Windows.Forms.RadioButton();
            this.radioFour = new System.Windows.Forms.RadioButton();
            this.radioTwo = new System.Windows.Forms.RadioButton();
            this.radioOne = new System.Windows.Forms.RadioButton();
            this.radioZero = new System.Windows.Forms.RadioButton();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBoxInfluence.SuspendLayout();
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
            this.label2.Location = new System.Drawing.Point(8, 48);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 23);
            this.label2.TabIndex = 1;
            this.label2.Text = "Description:";
            // 
            // textBoxName
            // 
            this.textBoxName.Location = new System.Drawing.Point(80, 16);
            this.textBoxName.Name = "textBoxName";
            this.textBoxName.TabIndex = 2;
            this.textBoxName.Text = "";
            // 
            // textBoxDescription
            // 
            this.textBoxDescription.Location = new System.Drawing.Point(80, 48);
            this.textBoxDescription.Multiline = true;
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.Size = new System.Drawing.Size(264, 48);
            this.textBoxDescription.TabIndex = 3;
            this.textBoxDescription.Text = "";
            this.textBoxDescription.TextChanged += new System.EventHandler(this.textBoxDescription_TextChanged);
            // 
            // groupBoxInfluence
            // 
            this.groupBoxInfluence.Controls.Add(this.radioThree);
            this.groupBoxInfluence.Controls.Add(this.radioFive);
            this.groupBoxInfluence.Controls.Add(this.radioFour);
            this.groupBoxInfluence.Controls.Add(this.radioTwo);
            this.groupBoxInfluence.Controls.Add(this.radioOne);
            this.groupBoxInfluence.Controls.Add(this.radioZero);
            this.groupBoxInfluence.Location = new System.Drawing.Point(8, 112);
            this.groupBoxInfluence.Name = "groupBoxInfluence";
            this.groupBoxInfluence.Size = new System.Drawing.Size(336, 160);
            this.groupBoxInfluence.TabIndex = 4;
            this.groupBoxInfluence.TabStop = false;
            this.groupBoxInfluence.Text = "Influence";
            this.groupBoxInfluence.Enter += new System.EventHandler(this.groupBoxInfluence_Enter);
            // 
            // radioThree
            // 
            this.radioThree.Location = new System.Drawing.Point(176, 24);
            this.radioThree.Name = "radioThree";
            this.radioThree.Size = new System.Drawing.Size(144, 32);
            this.radioThree.TabIndex = 5;
            this.radioThree.Text = "3- Average Influence";
            this.radioThree.CheckedChanged += new System.EventHandler(this.radioThree_CheckedChanged);
            // 
            // radioFive
            // 
            this.radioFive.Location = new System.Drawing.Point(184, 120);
            this.radioFive.Name = "radioFive";
            this.radioFive.Size = new System.Drawing.Size(144, 32);
            this.radioFive.TabIndex = 4;
            this.radioFive.Text = "5- String Influence throughout";
            this.radioFive.CheckedChanged += new System.EventHandler(this.radioFive_CheckedChanged);
            // 
            // radioFour
            // 
            this.radioFour.Location = new System.Drawing.Point(176, 72);
            this.radioFour.Name = "radioFour";
            this.radioFour.Size = new System.Drawing.Size(144, 32);
            this.radioFour.TabIndex = 3;
            this.radioFour.Text = "4- Significant Influence";
            this.radioFour.CheckedChanged += new System.EventHandler(this.radioFour_CheckedChanged);
            // 
            // radioTwo
            // 
            this.radioTwo.Location = new System.Drawing.Point(16, 120);
            this.radioTwo.Name = "radioTwo";
            this.radioTwo.Size = new System.Drawing.Size(144, 32);
            this.radioTwo.TabIndex = 2;
            this.radioTwo.Text = "2- Moderate Influence";
            this.radioTwo.CheckedChanged += new System.EventHandler(this.radioTwo_CheckedChanged);
            // 
            // radioOne
            // 
            this.radioOne.Location = new System.Drawing.Point(16, 72);
            this.radioOne.Name = "radioOne";
            this.radioOne.Size = new System.Drawing.Size(144, 32);
            this.radioOne.TabIndex = 1;
            this.radioOne.Text = "1- Incidental Influence";
            this.radioOne.CheckedChanged += new System.EventHandler(this.radioOne_CheckedChanged);
            // 
            // radioZero
            // 
            this.radioZero.Location = new System.Drawing.Point(16, 24);
            this.radioZero.Name = "radioZero";
            this.radioZero.Size = new System.Drawing.Size(152, 32);
            this.radioZero.TabIndex = 0;
            this.radioZero.Text = "0- No Influence ";
            this.radioZero.CheckedChanged += new System.EventHandler(this.radioZero_CheckedChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new System.Drawing.Point(8, 288);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.TabIndex = 5;
            this.buttonOK.Text = "OK";
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.Location = new System.Drawing.Point(96, 288);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // NewGSCForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(352, 317);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.groupBoxInfluence);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.textBoxName);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewGSCForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "New GSC";
            this.groupBoxInfluence.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void textBoxDescription_TextChanged(object sender, System.EventArgs e) {

        }

        private void groupBoxInfluence_Enter(object sender, System.EventArgs e) {

        }

        #region Button Click Event Handlers
        /// <summary>
        /// Button Event Handler for clicking the cancel button
        /// </summary>
        private void buttonCancel_Click(object sender, System.EventArgs e) {
            this.Close();
        }
        #endregion

        #region Radio Button Event Handlers
        /// <summary>
        /// The six buttons share the group box, so checking one unchecks the previous one, and both
        /// raise CheckedChanged. The Checked test stops the unchecked button's event from
        /// overwriting the value set by the newly checked one.
        /// </summary>
        private void radioZero_CheckedChanged(object sender, System.EventArgs e) {
            RadioButton radioButton = (RadioButton)sender;

            if (radioButton.Checked == true) {
                influence = 0;
            }
        }

        private void radioOne_CheckedChanged(object sender, System.EventArgs e) {
            RadioButton radioButton = (RadioButton)sender;

            if (radioButton.Checked == true) {
                influence = 1;
            }
        }

        private void radioTwo_CheckedChanged(object sender, System.EventArgs e) {
            RadioButton radioButton = (RadioButton)sender;

            if (radioButton.Checked == true) {
                influence = 2;
            }
        }

        private void radioThree_CheckedChanged(object sender, System.EventArgs e) {
            RadioButton radioButton = (RadioButton)sender;

            if (radioButton.Checked == true) {
                influence = 3;
            }
        }

        private void radioFour_CheckedChanged(object sender, System.EventArgs e) {
            RadioButton radioButton = (RadioButton)sender;

            if (radioButton.Checked == true) {
                influence = 4;
            }
        }

        private void radioFive_CheckedChanged(object sender, System.EventArgs e) {
            RadioButton radioButton = (RadioButton)sender;

            if (radioButton.Checked == true) {
                influence = 5;
            }
        }
        #endregion

        /// <summary>
        /// Inserts a new GSC row, or in edit mode updates the influence of the row with this Name.
        /// The form closes in both cases, even if the statement fails; the failure is shown first.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e) {
            string strSQLStmt = "";

            try {
                // The constructor opens the connection. If the open fails, its OleDbException is
                // caught and shown below like a failed statement.
                Utilities.DBConnectionUtilities dbConnUtilities = new Utilities.DBConnectionUtilities("Provider=Microsoft.Jet.OLEDB.4.0; Data Source=FPAnalysisTool.mdb");
                if (!m_bBeingEdited) {
                    strSQLStmt = "INSERT INTO GSC (Name, Description, Influence) Values(?, ?, ?)";

                    // OleDb binds ? placeholders by position, not by parameter name. These three
                    // AddWithValue calls must therefore stay in the column order of the INSERT.
                    OleDbCommand myCommand = new OleDbCommand(strSQLStmt);
                    myCommand.Parameters.AddWithValue("@Name", textBoxName.Text);
                    myCommand.Parameters.AddWithValue("@Description", textBoxDescription.Text);
                    myCommand.Parameters.AddWithValue("@Influence", influence);
                    myCommand.Connection = dbConnUtilities.GetOpenedConnection();
                    myCommand.ExecuteNonQuery();
                } else {
                    string strQuery1 = "UPDATE GSC SET ";
                    // influence is an int and is written into the text directly. For example,
                    // influence 3 runs UPDATE GSC SET influence = 3 WHERE (Name = ?), with ? bound
                    // to the text of textBoxName.
                    string strQuery2 = "influence = " + influence;
                    string strQuery3 = " WHERE (";
                    strQuery3 =
                        strQuery3
                        + "Name = ?)";

                    strQuery1 = strQuery1 + strQuery2 + strQuery3;

                    OleDbCommand myCommand = new OleDbCommand(strQuery1);
                    myCommand.Parameters.AddWithValue("@Name", textBoxName.Text);
                    myCommand.Connection = dbConnUtilities.GetOpenedConnection();
                    myCommand.ExecuteNonQuery();
                }
                // The command was given this same connection object, so closing it here ends the
                // one connection the constructor opened.
                dbConnUtilities.GetOpenedConnection().Close();

            } catch (OleDbException exp) {
                // Only OleDbException is caught and shown. Any other exception still passes
                // through finally, so the form closes before that exception propagates.
                MessageBox.Show(this, exp.Message, "GSC Not Saved");
            } finally {
                this.Close();
            }
        }
    }
}
