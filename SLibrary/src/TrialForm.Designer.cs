namespace SLibrary
{
	partial class TrialForm
	{
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.Trialbttn = new System.Windows.Forms.Button();
			this.RegistrationCode = new System.Windows.Forms.Button();
			this.BuyNow = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(320, 32);
			this.label1.TabIndex = 0;
			this.label1.Text = "This copy is not registered. Use it as a trial, register a license key or buy one.";
			// 
			// Trialbttn
			// 
			this.Trialbttn.Location = new System.Drawing.Point(12, 56);
			this.Trialbttn.Name = "Trialbttn";
			this.Trialbttn.Size = new System.Drawing.Size(100, 23);
			this.Trialbttn.TabIndex = 1;
			this.Trialbttn.Text = "Trial";
			this.Trialbttn.Click += new System.EventHandler(this.Trialbttn_Click);
			// 
			// RegistrationCode
			// 
			this.RegistrationCode.Location = new System.Drawing.Point(122, 56);
			this.RegistrationCode.Name = "RegistrationCode";
			this.RegistrationCode.Size = new System.Drawing.Size(100, 23);
			this.RegistrationCode.TabIndex = 2;
			this.RegistrationCode.Text = "Register";
			this.RegistrationCode.Click += new System.EventHandler(this.RegistrationCode_Click);
			// 
			// BuyNow
			// 
			this.BuyNow.Location = new System.Drawing.Point(232, 56);
			this.BuyNow.Name = "BuyNow";
			this.BuyNow.Size = new System.Drawing.Size(100, 23);
			this.BuyNow.TabIndex = 3;
			this.BuyNow.Text = "Buy Now";
			this.BuyNow.Click += new System.EventHandler(this.BuyNow_Click);
			this.BuyNow.MouseEnter += new System.EventHandler(this.BuyNow_MouseEnter);
			// 
			// TrialForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(344, 91);
			this.Controls.Add(this.BuyNow);
			this.Controls.Add(this.RegistrationCode);
			this.Controls.Add(this.Trialbttn);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TrialForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Trial";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.TrialForm_Closing);
			this.MouseEnter += new System.EventHandler(this.TrialForm_MouseEnter);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
