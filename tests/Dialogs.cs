using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;

namespace Tests
{
	/// <summary>
	/// Answers the dialogs that a call opens. Each handler gets the next new form that shows, in
	/// order, and closes it; a form with no handler, or a null one, is closed. Each form's caption and
	/// message come back in the order they showed.
	/// </summary>
	static class Dialogs
	{
		public static List<string> Answer(Action call, params Action<Form>[] handlers)
		{
			List<string> said = new List<string>();
			List<Form> seen = new List<Form>();
			foreach(Form f in Application.OpenForms)
				seen.Add(f);
			int next = 0;
			Timer timer = new Timer();
			timer.Interval = 150;
			timer.Tick += delegate
			{
				Form top = null;
				foreach(Form f in Application.OpenForms)
					if(!seen.Contains(f) && f.Visible)
						top = f;
				if(top == null)
					return;
				seen.Add(top);
				said.Add(top.Text + ": " + Message(top));
				Action<Form> handler = next < handlers.Length ? handlers[next++] : null;
				// A handler may open a dialog of its own, so it runs after this tick.
				top.BeginInvoke((MethodInvoker)delegate
				{
					if(handler != null)
						handler(top);
					else
						top.Close();
				});
			};
			timer.Start();
			try
			{
				call();
			}
			finally
			{
				timer.Stop();
				timer.Dispose();
			}
			return said;
		}

		// Mono's message box draws its text itself and keeps it in a private field.
		static string Message(Form form)
		{
			FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
			return text == null ? "" : (string)text.GetValue(form);
		}

		public static Control Find(Control parent, string name)
		{
			foreach(Control c in parent.Controls)
			{
				if(c.Name == name)
					return c;
				Control found = Find(c, name);
				if(found != null)
					return found;
			}
			return null;
		}

		public static void Click(Form form, string button)
		{
			((Button)Find(form, button)).PerformClick();
		}
	}
}
