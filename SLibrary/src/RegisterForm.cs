/*
 * Modal dialog that collects a license key and passes it back through the static regKey and OK
 * fields, so callers read RegisterForm.regKey after ShowDialog returns rather than the form
 * instance.
 */
namespace SLibrary
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;

	/// <summary>
	/// Form for entering a license key.
	/// </summary>
	public partial class RegisterForm : System.Windows.Forms.Form
	{
		public static string regKey;
	
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox LicenseTxt;
		private System.Windows.Forms.Button RegisterBttn;
		private System.Windows.Forms.Button CancelBttn;
		private System.Windows.Forms.ImageList imageListSettings;
		private System.Windows.Forms.Label label2;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Set only when a key is accepted; TrialForm reads it after this dialog closes.
		/// </summary>
		public static bool OK = false;

		public RegisterForm()
		{
	
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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

		private void RegisterBttn_Click(object sender, System.EventArgs e)
		{
			// Blank input is rejected before the length test.
			if (LicenseTxt.Text.Trim() == "")
				MessageBox.Show("Can not accept empty space " , "Error Key");

			else if (LicenseTxt.Text.Length != 32)
				MessageBox.Show("License Must be 32 Characters" , "Error Key");

			else
			{
				RegisterForm.OK = true;
								
				regKey = LicenseTxt.Text.Trim() ;
				Close();
			}
		}

		private void CancelBttn_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void label2_Click(object sender, System.EventArgs e)
		{
		}

		private void LicenseTxt_TextChanged(object sender, System.EventArgs e)
		{
			// label2 is shown exactly when the text is 32 characters long.
			if (LicenseTxt.Text.Length != 32)
				label2.Visible = false;

			else
				label2.Visible = true;
		}
	}
}
