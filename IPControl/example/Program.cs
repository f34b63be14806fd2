using System;
using System.Windows.Forms;

namespace IPControlExample
{
	/// <summary>
	/// Shows one IPControl on a form and prints its IPText when the form closes.
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			Form form = new Form();
			IPControl.IPControl ip = new IPControl.IPControl();
			ip.Location = new System.Drawing.Point(16, 16);
			form.Text = "IPControl";
			form.ClientSize = new System.Drawing.Size(216, 48);
			form.Controls.Add(ip);
			form.Closed += new EventHandler(delegate(object sender, EventArgs e) { Console.WriteLine(ip.IPText); });
			Application.Run(form);
		}
	}
}
