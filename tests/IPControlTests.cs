/*
 * Checks IPControl's four text boxes, found by the names txt1 to txt4. Type sends each character
 * to whichever box has the focus, and Press sends keys through the non-public OnKeyDown. Focused
 * pumps pending events before it reads the focus, so any focus move the control makes after a key
 * has taken effect.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
	public class IPControlTests : IDisposable
	{
		Form form = new Form();
		IPControl.IPControl ip = new IPControl.IPControl();
		TextBox[] fields = new TextBox[4];

		public IPControlTests()
		{
			form.Controls.Add(ip);
			form.Show();
			for(int i = 0; i < 4; i++)
				fields[i] = (TextBox)Dialogs.Find(ip, "txt" + (i + 1));
			fields[0].Focus();
			Application.DoEvents();
		}

		public void Dispose()
		{
			form.Close();
			form.Dispose();
		}

		TextBox Focused()
		{
			Application.DoEvents();
			foreach(TextBox box in fields)
				if(box.Focused)
					return box;
			return null;
		}

		// Each key goes to the field that has the focus, as a keyboard sends it.
		void Type(string keys)
		{
			foreach(char key in keys)
			{
				TextBox box = Focused();
				// Putting the caret at the end before setting SelectedText appends the key after
				// the digits already there.
				box.SelectionStart = box.Text.Length;
				box.SelectedText = key.ToString();
			}
		}

		void Press(Keys key)
		{
			TextBox box = Focused();
			typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(box, new object[] { new KeyEventArgs(key) });
		}

		[Fact]
		public void TypingAnAddressFillsTheFieldsAndMovesOn()
		{
			// A field moves the focus on once it has three digits: 192 and then 168 leave the
			// focus on the third field.
			Type("192168");
			Assert.Same(fields[2], Focused());
			Type("1x.");
			Press(Keys.Right);
			Assert.Same(fields[3], Focused());
			Type("7");
			Assert.Equal("192.168.1.7", ip.IPText);
			Press(Keys.Left);
			Press(Keys.Left);
			Assert.Same(fields[1], Focused());
		}

		[Fact]
		public void IPTextSplitsIntoFieldsAndJoinsThem()
		{
			ip.IPText = "10.0.12.1";
			Assert.Equal("10", fields[0].Text);
			Assert.Equal("1", fields[3].Text);
			Assert.Equal("10.0.12.1", ip.IPText);
		}

		[Fact]
		public void AFieldOver255WarnsAndBecomes255()
		{
			List<string> said = Dialogs.Answer(delegate { Type("300"); });
			// Dialogs reports the Error caption with its message; the field is clamped to 255 and
			// the focus still moves on.
			Assert.Equal(new string[] { "Error: 300 is not a valid entry. Please specify a value betwwen 1 and 255" }, said.ToArray());
			Assert.Equal("255", fields[0].Text);
			Assert.Same(fields[1], Focused());
		}

		[Fact]
		public void SetTextDropsNonDigitsAndBlanksMissingParts()
		{
			ip.IPText = "1.2.3.4";
			ip.IPText = "a9b.8";
			// Non-digits are dropped, so 'a9b' becomes 9. Parts not given come back empty, and the
			// earlier 3 and 4 are gone.
			Assert.Equal("9.8..", ip.IPText);
		}
	}
}
