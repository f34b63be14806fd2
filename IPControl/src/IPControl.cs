using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace IPControl
{
	/// <summary>
	/// Summary description for IPControl.
	/// </summary>
	public class IPControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Panel PanelIP;
		private System.Windows.Forms.TextBox txt4;
		private System.Windows.Forms.TextBox txt3;
		private System.Windows.Forms.TextBox txt2;
		private System.Windows.Forms.TextBox txt1;
		private System.Windows.Forms.Label dot1;
		private System.Windows.Forms.Label dot2;
		private System.Windows.Forms.Label dot3;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		// Set while IPText fills the fields, so that filling them moves no focus.
		private bool settingText = false;

		public IPControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Splitting "..." gives four empty strings, so every field starts blank and the
			// designer's "0" never shows.
			this.SetText("...");
		}

		/// <summary> 
		/// Clean up any resources being used.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.PanelIP = new System.Windows.Forms.Panel();
			this.txt4 = new System.Windows.Forms.TextBox();
			this.txt3 = new System.Windows.Forms.TextBox();
			this.txt2 = new System.Windows.Forms.TextBox();
			this.txt1 = new System.Windows.Forms.TextBox();
			this.dot1 = new System.Windows.Forms.Label();
			this.dot2 = new System.Windows.Forms.Label();
			this.dot3 = new System.Windows.Forms.Label();
			this.PanelIP.SuspendLayout();
			this.SuspendLayout();
			// 
			// PanelIP
			// 
			this.PanelIP.BackColor = System.Drawing.SystemColors.Control;
			this.PanelIP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.PanelIP.Controls.AddRange(new System.Windows.Forms.Control[] {
																																					this.txt4,
																																					this.txt3,
																																					this.txt2,
																																					this.txt1,
																																					this.dot1,
																																					this.dot2,
																																					this.dot3});
			this.PanelIP.Name = "PanelIP";
			this.PanelIP.Size = new System.Drawing.Size(184, 16);
			this.PanelIP.TabIndex = 27;
			// 
			// txt4
			// 
			this.txt4.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txt4.Location = new System.Drawing.Point(144, 0);
			this.txt4.MaxLength = 3;
			this.txt4.Name = "txt4";
			this.txt4.Size = new System.Drawing.Size(40, 13);
			this.txt4.TabIndex = 5;
			this.txt4.Text = "0";
			this.txt4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txt4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt4_KeyDown);
			this.txt4.TextChanged += new System.EventHandler(this.txt4_TextChanged);
			// 
			// txt3
			// 
			this.txt3.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txt3.Location = new System.Drawing.Point(96, 0);
			this.txt3.MaxLength = 3;
			this.txt3.Name = "txt3";
			this.txt3.Size = new System.Drawing.Size(40, 13);
			this.txt3.TabIndex = 4;
			this.txt3.Text = "0";
			this.txt3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txt3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt3_KeyDown);
			this.txt3.TextChanged += new System.EventHandler(this.txt3_TextChanged);
			// 
			// txt2
			// 
			this.txt2.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txt2.Location = new System.Drawing.Point(48, 0);
			this.txt2.MaxLength = 3;
			this.txt2.Name = "txt2";
			this.txt2.Size = new System.Drawing.Size(40, 13);
			this.txt2.TabIndex = 3;
			this.txt2.Text = "0";
			this.txt2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txt2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt2_KeyDown);
			this.txt2.TextChanged += new System.EventHandler(this.txt2_TextChanged);
			// 
			// txt1
			// 
			this.txt1.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.txt1.MaxLength = 3;
			this.txt1.Name = "txt1";
			this.txt1.Size = new System.Drawing.Size(40, 13);
			this.txt1.TabIndex = 2;
			this.txt1.Text = "0";
			this.txt1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.txt1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txt1_KeyDown);
			this.txt1.TextChanged += new System.EventHandler(this.txt1_TextChanged);
			// 
			// dot1
			// 
			this.dot1.BackColor = System.Drawing.Color.White;
			this.dot1.Location = new System.Drawing.Point(40, 0);
			this.dot1.Name = "dot1";
			this.dot1.Size = new System.Drawing.Size(8, 13);
			this.dot1.TabIndex = 28;
			this.dot1.Text = ".";
			this.dot1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// dot2
			// 
			this.dot2.BackColor = System.Drawing.Color.White;
			this.dot2.Location = new System.Drawing.Point(88, 0);
			this.dot2.Name = "dot2";
			this.dot2.Size = new System.Drawing.Size(8, 13);
			this.dot2.TabIndex = 28;
			this.dot2.Text = ".";
			this.dot2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// dot3
			// 
			this.dot3.BackColor = System.Drawing.Color.White;
			this.dot3.Location = new System.Drawing.Point(136, 0);
			this.dot3.Name = "dot3";
			this.dot3.Size = new System.Drawing.Size(8, 13);
			this.dot3.TabIndex = 28;
			this.dot3.Text = ".";
			this.dot3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// IPControl
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																																	this.PanelIP});
			this.DockPadding.Left = 50;
			this.Name = "IPControl";
			this.Size = new System.Drawing.Size(184, 16);
			this.PanelIP.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
		// Set the Focus on next txt field when right key pressed
		private void txt1_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// The Right key moves focus whatever the caret position.
			if(e.KeyCode == Keys.Right)
				txt2.Focus();
		}

		private void txt2_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Right)
				txt3.Focus();
			else if(e.KeyCode == Keys.Left)
				txt1.Focus();
		}

		private void txt3_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Right)
				txt4.Focus();
			else if(e.KeyCode == Keys.Left)
				txt2.Focus();
		}

		private void txt4_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Left)
				txt3.Focus();
		}

		// Remove anything else than a digit that is entered.
		// If the new number is more than 255 show the error message
		// and set it to 255; if it is less than 0 show the error message
		// and set it to 0, otherwise move the focus forward to next txt field.
		private void txt1_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Assigning Text here raises TextChanged again, so the handler runs nested on the
				// shortened text before this loop goes on.
				for(int i=0; i<txt1.Text.Length; i++)
					if(!Char.IsDigit(txt1.Text,i))
						txt1.Text=txt1.Text.Remove(i,1);
				// MaxLength keeps typed input to 3 digits, but IPText can set more, so any field of
				// 3 or more digits is checked. For example "300" shows the warning and becomes "255".
				// Focus moves on only when the digits were typed, not set through IPText.
				if(txt1.Text.Length>=3)
				{
					if(Int32.Parse(txt1.Text) > 255)
					{
						ErrorMessage(txt1.Text);
						// This assignment re-enters the handler with "255", which is not over 255,
						// so focus still moves on.
						txt1.Text = "255";
					}
					if(Int32.Parse(txt1.Text) < 0)
					{
						ErrorMessage(txt1.Text);
						txt1.Text = "0";
					}
					else if(!settingText)
						txt2.Focus();
				}

			}
			catch
			{
				// Any exception while cleaning or parsing leaves the field empty.
				txt1.Clear();
			}
		}

		private void txt2_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				for(int i=0; i<txt2.Text.Length; i++)
					if(!Char.IsDigit(txt2.Text,i))
						txt2.Text=txt2.Text.Remove(i,1);
				if(txt2.Text.Length>=3)
				{
					if(Int32.Parse(txt2.Text) > 255)
					{
						ErrorMessage(txt2.Text);
						txt2.Text = "255";
					}
					if(Int32.Parse(txt2.Text) < 0)
					{
						ErrorMessage(txt2.Text);
						txt2.Text = "0";
					}
					else if(!settingText)
						txt3.Focus();
				}

			}
			catch
			{
				txt2.Clear();
			}
		}

		private void txt3_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				for(int i=0; i<txt3.Text.Length; i++)
					if(!Char.IsDigit(txt3.Text,i))
						txt3.Text=txt3.Text.Remove(i,1);
				if(txt3.Text.Length>=3)
				{
					if(Int32.Parse(txt3.Text) > 255)
					{
						ErrorMessage(txt3.Text);
						txt3.Text = "255";
					}
					if(Int32.Parse(txt3.Text) < 0)
					{
						ErrorMessage(txt3.Text);
						txt3.Text = "0";
					}
					else if(!settingText)
						txt4.Focus();
				}

			}
			catch
			{
				txt3.Clear();
			}
		}

		private void txt4_TextChanged(object sender, System.EventArgs e)
		{
			try
			{
				for(int i=0; i<txt4.Text.Length; i++)
					if(!Char.IsDigit(txt4.Text,i))
						txt4.Text=txt4.Text.Remove(i,1);
				// The last field has no next field, so it never moves focus.
				if(txt4.Text.Length>=3)
				{
					if(Int32.Parse(txt4.Text) > 255)
					{
						ErrorMessage(txt4.Text);
						txt4.Text = "255";
					}
					if(Int32.Parse(txt4.Text) < 0)
					{
						ErrorMessage(txt4.Text);
						txt4.Text = "0";
					}
				}
			}
			catch
			{
				txt4.Clear();
			}
		}

		// Excluted 255 from the error message since 
		// 255 is the highest possiable value in decimal that will fit 
		// in the txt fiels.

		private void ErrorMessage(string number)
		{
			MessageBox.Show(number +" is not a valid entry. Please specify a value betwwen 1 and 255", "Error", MessageBoxButtons.OK,MessageBoxIcon.Warning);
		}
		
		// Property IPText contains the IP as a string
		public string IPText
		{
			get
			{
				return GetText();
			}
			set
			{
				SetText(value);
			}
		}
		// Return the IP as a string. 
		private string GetText()
		{
			// Empty fields give empty parts, e.g. "10...".
			return txt1.Text + "." + txt2.Text + "." + txt3.Text + "." + txt4.Text;
		}

		private void SetText(string ip)
		{
			try
			{
				settingText = true;
				// Padding with three dots gives at least four parts, so missing parts leave their
				// fields blank, e.g. "10.1" gives "10.1..". Parts past the fourth are ignored.
				string[] IPAddr = (ip + "...").Split(new Char[] {'.'});
				// Each assignment runs that field's TextChanged handler, so set values are
				// stripped of non-digits and capped at 255 too.
				txt1.Text = IPAddr[0];
				txt2.Text = IPAddr[1];
				txt3.Text = IPAddr[2];
				txt4.Text = IPAddr[3];
			}
			catch
			{

			}
			settingText = false;
		}

	}
}
