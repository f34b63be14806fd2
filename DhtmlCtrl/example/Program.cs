using System;
using System.IO;
using System.Windows.Forms;
using DhtmlCtrl;

namespace DhtmlCtrlExample
{
	/// <summary>
	/// Shows one HEdit on a form and opens the .html file given on the command line in it.
	/// </summary>
	public class Program
	{
		[STAThread]
		public static void Main(string[] args)
		{
			Form form = new Form();
			HEdit editor = new HEdit();
			editor.Dock = DockStyle.Fill;
			form.Text = "HEdit";
			form.ClientSize = new System.Drawing.Size(600, 416);
			form.Controls.Add(editor);
			if(args.Length > 0)
				editor.OpenAsHtml(Path.GetFullPath(args[0]));
			Application.Run(form);
		}
	}
}
