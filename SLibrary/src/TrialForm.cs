/*
 * Modal choice between using the trial, entering a registration key, and opening a purchase page.
 * Closing is cancelled until valid is set, so only the trial button or an accepted key in
 * RegisterForm lets it close. The result goes back through RegisterForm.regKey.
 */
namespace SLibrary
{
	using System;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Diagnostics;

	/// <summary>
	/// Form offering the trial, registration or purchase.
	/// </summary>
	public partial class TrialForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button Trialbttn;
		private System.Windows.Forms.Button RegistrationCode;
		private System.Windows.Forms.Button BuyNow;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Gates TrialForm_Closing; stays false until a trial or an accepted key.
		/// </summary>
		private bool valid = false;

		public TrialForm()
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

		private void Trialbttn_Click(object sender, System.EventArgs e)
		{
			// Authenticate compares lic against this exact string.
			RegisterForm.regKey = "Trial";
			valid = true;
			this.Close();
		}

		private void RegistrationCode_Click(object sender, System.EventArgs e)
		{
			RegisterForm FRegist = new RegisterForm();
			FRegist.ShowDialog() ;

			// Reads the static flag, since regKey alone cannot tell an accepted key from a
			// cancelled dialog.
			if (RegisterForm.OK)
			{
				valid = true;
				this.Close();
			}
		}

		private void BuyNow_Click(object sender, System.EventArgs e)
		{
			// Opens the page in the default handler and leaves this form open.
			Process.Start("http://www.calvira.com/");
		}

		private void BuyNow_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{ 
				BuyNow.Cursor = System.Windows.Forms.Cursors.Hand;
			}
			catch{}
		}

		private void TrialForm_MouseEnter(object sender, System.EventArgs e)
		{
			try
			{ 
				this.Cursor = System.Windows.Forms.Cursors.Default ;
			}
			catch{}
		}

		private void TrialForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Cancelling here also blocks the title-bar close button.
			if (!valid)
				e.Cancel = true;

		}
	}
}
