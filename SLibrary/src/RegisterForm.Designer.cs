namespace SLibrary
{
	partial class RegisterForm
	{
		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.label1 = new System.Windows.Forms.Label();
			this.LicenseTxt = new System.Windows.Forms.TextBox();
			this.RegisterBttn = new System.Windows.Forms.Button();
			this.CancelBttn = new System.Windows.Forms.Button();
			this.imageListSettings = new System.Windows.Forms.ImageList(this.components);
			this.label2 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 12);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(320, 16);
			this.label1.TabIndex = 0;
			this.label1.Text = "Enter your 32-character license key:";
			// 
			// LicenseTxt
			// 
			this.LicenseTxt.Location = new System.Drawing.Point(12, 32);
			this.LicenseTxt.Name = "LicenseTxt";
			this.LicenseTxt.Size = new System.Drawing.Size(320, 20);
			this.LicenseTxt.TabIndex = 1;
			this.LicenseTxt.TextChanged += new System.EventHandler(this.LicenseTxt_TextChanged);
			// 
			// RegisterBttn
			// 
			this.RegisterBttn.Location = new System.Drawing.Point(176, 84);
			this.RegisterBttn.Name = "RegisterBttn";
			this.RegisterBttn.Size = new System.Drawing.Size(75, 23);
			this.RegisterBttn.TabIndex = 2;
			this.RegisterBttn.Text = "Register";
			this.RegisterBttn.Click += new System.EventHandler(this.RegisterBttn_Click);
			// 
			// CancelBttn
			// 
			this.CancelBttn.Location = new System.Drawing.Point(257, 84);
			this.CancelBttn.Name = "CancelBttn";
			this.CancelBttn.Size = new System.Drawing.Size(75, 23);
			this.CancelBttn.TabIndex = 3;
			this.CancelBttn.Text = "Cancel";
			this.CancelBttn.Click += new System.EventHandler(this.CancelBttn_Click);
			// 
			// imageListSettings
			// 
			this.imageListSettings.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			this.imageListSettings.ImageSize = new System.Drawing.Size(16, 16);
			this.imageListSettings.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 58);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(320, 16);
			this.label2.TabIndex = 4;
			this.label2.Text = "The key is complete.";
			this.label2.Visible = false;
			this.label2.Click += new System.EventHandler(this.label2_Click);
			// 
			// RegisterForm
			// 
			this.AcceptButton = this.RegisterBttn;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.CancelBttn;
			this.ClientSize = new System.Drawing.Size(344, 119);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.CancelBttn);
			this.Controls.Add(this.RegisterBttn);
			this.Controls.Add(this.LicenseTxt);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "RegisterForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Register";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
