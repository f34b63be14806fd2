/*
 * Drives the HEdit control on a shown form. Tab 0 holds the editor, tab 1 the markup box and tab 2
 * the preview. The constructor looks up the tab control, markup box and editor by name with
 * Dialogs.Find. The helpers switch tabs, click toolbar buttons through ToolBar's non-public
 * OnButtonClick, and read the colour of a range of markup. Application.DoEvents after showing the
 * form and after each tab change lets the control's handlers run before the asserts. Each test
 * uses its own random file, which Dispose deletes along with the form.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AxDHTMLEDLib;
using DhtmlCtrl;
using DHTMLEDLib;
using Xunit;

namespace Tests
{
	public class DhtmlCtrlTests : IDisposable
	{
		/// <summary>
		/// Binding flags for reaching non-public instance members by reflection.
		/// </summary>
		const BindingFlags Hidden = BindingFlags.Instance | BindingFlags.NonPublic;
		Form form = new Form();
		HEdit edit = new HEdit();
		TabControl tabs;
		RichTextBox markup;
		AxDHTMLEdit editor;
		/// <summary>
		/// A random name in the working directory, made absolute; one open test also passes only
		/// its file name.
		/// </summary>
		string file = Path.GetFullPath(Path.GetRandomFileName() + ".html");

		public DhtmlCtrlTests()
		{
			form.Controls.Add(edit);
			form.Show();
			tabs = (TabControl)Dialogs.Find(edit, "tabMain");
			markup = (RichTextBox)Dialogs.Find(edit, "rtEditor");
			editor = (AxDHTMLEdit)Dialogs.Find(edit, "axEditor");
			Application.DoEvents();
		}

		public void Dispose()
		{
			form.Close();
			form.Dispose();
			File.Delete(file);
		}

		void Tab(int index)
		{
			tabs.SelectedIndex = index;
			Application.DoEvents();
		}

		void Press(int button)
		{
			ToolBarButton pressed = edit.barMain.Buttons[button];
			// Invoking OnButtonClick raises ButtonClick as a click would, without needing the
			// button's position on screen.
			typeof(ToolBar).GetMethod("OnButtonClick", Hidden).Invoke(edit.barMain, new object[] { new ToolBarButtonClickEventArgs(pressed) });
		}

		Color ColorAt(int start, int length)
		{
			// Reading SelectionColor needs a selection, so this moves the markup box's selection.
			markup.Select(start, length);
			return markup.SelectionColor;
		}

		[Fact]
		public void TabsShowTheMarkupColouredAndCopyItBack()
		{
			edit.HTML = "<a href=\"u\">t</a>";
			Tab(1);
			Assert.Equal("<a href=\"u\">t</a>", markup.Text);
			// In <a href="u">t</a>, index 0 '<' is red, 1 'a' blue, 2 to 6 ' href' brown and 12
			// 't' black.
			Assert.Equal(new Color[] { Color.Red, Color.Blue, Color.Brown, Color.Black }, new Color[] { ColorAt(0, 1), ColorAt(1, 1), ColorAt(2, 5), ColorAt(12, 1) });
			markup.Text = "<p>edited</p>";
			Tab(0);
			Assert.Equal("<p>edited</p>", edit.HTML);
			Tab(2);
			Assert.True(editor.BrowseMode);
			Assert.Same(Dialogs.Find(edit, "pagePreview"), editor.Parent);
			Tab(0);
			Assert.False(editor.BrowseMode);
			Assert.Same(Dialogs.Find(edit, "pageText"), editor.Parent);
			Tab(1);
			// Emptying the markup box does not clear the document: after switching back, HTML is
			// still <p>edited</p>.
			markup.Text = "";
			Tab(0);
			Assert.Equal("<p>edited</p>", edit.HTML);
			Tab(1);
			Tab(0);
			// After a trip through the markup tab with no edit, inserting on the text page appends
			// to the document.
			edit.InsertAsHtml("<b>x</b>");
			Tab(2);
			Assert.Equal("<p>edited</p><b>x</b>", edit.HTML);
		}

		[Fact]
		public void TextSetsTheMarkupAndClearTextEmptiesBoth()
		{
			edit.TEXT = "<i>b</i>";
			Assert.Equal("<i>b</i>", markup.Text);
			edit.HTML = "<p>a</p>";
			Tab(1);
			edit.ClearText();
			Assert.Equal("", edit.HTML);
			Assert.Equal("", markup.Text);
			Assert.Equal(0, tabs.SelectedIndex);
		}

		[Fact]
		public void OpenLoadsTheFileAndFallsBackToPlainText()
		{
			File.WriteAllText(file, "<p>one</p>");
			edit.OpenAsHtml(file);
			Assert.Equal("<p>one</p>", edit.HTML);
			Tab(1);
			File.WriteAllText(file, "<p>two</p>");
			edit.OpenAsHtmlPrompt(file);
			// With the markup tab showing, the opened file's contents appear in the markup box.
			Assert.Equal("<p>two</p>", markup.Text);
			// The editor wants a full path; HEdit then reads the file itself.
			Tab(0);
			File.WriteAllText(file, "<p>three</p>");
			edit.OpenAsHtml(Path.GetFileName(file));
			Assert.Equal("<p>three</p>", edit.HTML);
			Assert.Equal("<p>three</p>", markup.Text);
		}

		[Fact]
		public void SaveWritesTheDocumentWithMarkupTypedOnTheHtmlTab()
		{
			edit.HTML = "<p>saved</p>";
			edit.SaveAsHtmlNoprompt(file);
			Assert.Equal("<p>saved</p>", File.ReadAllText(file));
			Tab(1);
			markup.Text = "<p>typed</p>";
			// On the markup tab, SaveAsHtml writes what was typed there, not the document last
			// set.
			edit.SaveAsHtml(file);
			Assert.Equal("<p>typed</p>", File.ReadAllText(file));
			// A path under an existing file cannot be written, so the save throws an I/O
			// exception.
			Assert.ThrowsAny<IOException>(delegate { edit.SaveAsHtmlNoprompt(Path.Combine(file, "x.html")); });
		}

		[Fact]
		public void ToolbarFormatsOnTheTextPageOnly()
		{
			// Button 0 toggles: the first press leaves it pushed and the second clears it.
			Press(0);
			Assert.True(edit.barMain.Buttons[0].Pushed);
			Press(0);
			Assert.False(edit.barMain.Buttons[0].Pushed);
			Tab(1);
			Press(1);
			Tab(0);
			// Button 1 pressed on the markup tab leaves italic only enabled on the editor, not
			// latched.
			Assert.Equal(DHTMLEDITCMDF.DECMDF_ENABLED, editor.QueryStatus(DHTMLEDITCMDID.DECMD_ITALIC));
			edit.HTML = "<p>a</p>";
			// Button 16 appends a horizontal rule to the document.
			Press(16);
			Assert.Equal("<p>a</p><HR>", edit.HTML);
		}

		[Fact]
		public void ColourButtonsSetTheColourBars()
		{
			// Buttons 4 and 5 each open a colour dialog that PickRed answers; the chosen colour
			// then shows on the font and back labels.
			Dialogs.Answer(delegate { Press(4); Press(5); }, PickRed, PickRed);
			Assert.Equal(Color.Red, Dialogs.Find(edit, "Fontlabel").BackColor);
			Assert.Equal(Color.Red, Dialogs.Find(edit, "Backlabel").BackColor);
			// A custom colour goes to the editor as an HTML colour.
			object sent = null;
			// Reads the private ExecCommandObject field whenever the editor reports a display
			// change.
			editor.DisplayChanged += delegate { sent = typeof(HEdit).GetField("ExecCommandObject", Hidden).GetValue(edit); };
			Dialogs.Answer(delegate { Press(4); }, PickOrange);
			// Orange 255,128,0 becomes #FF8000, each channel as two hex digits: 255 to FF, 128 to
			// 80, 0 to 00.
			Assert.Equal("#FF8000", sent);
			sent = null;
			Dialogs.Answer(delegate { edit.SelectionFontBackColor(); }, PickOrange);
			Assert.Equal("#FF8000", sent);
		}

		static void PickRed(Form dialog)
		{
			Pick(dialog, Color.Red);
		}

		static void PickOrange(Form dialog)
		{
			Pick(dialog, Color.FromArgb(255, 128, 0));
		}

		static void Pick(Form dialog, Color color)
		{
			((ColorDialog)dialog.GetType().GetField("owner", Hidden).GetValue(dialog)).Color = color;
			// Clicking the dialog's OK button returns the colour set on its ColorDialog.
			foreach(Control c in dialog.Controls)
				if(c.Text == "OK")
					((Button)c).PerformClick();
		}

		[Fact]
		public void RightClickShowsTheMenuOnTheTextPageOnly()
		{
			int shown = 0;
			ContextMenu menu = Dialogs.Find(edit, "pageText").ContextMenu;
			// Mono's menu keeps its own loop until it is hidden.
			menu.Popup += delegate
			{
				shown++;
				// Hide is queued with BeginInvoke so it runs inside the menu's loop, which lets
				// OnMouseUp return.
				edit.BeginInvoke((MethodInvoker)delegate { typeof(ContextMenu).GetMethod("Hide", Hidden).Invoke(menu, null); });
			};
			MethodInfo mouseUp = typeof(Control).GetMethod("OnMouseUp", Hidden);
			// A right mouse-up on the text page shows the menu, but the same on the preview page
			// does not, so shown ends at 1.
			mouseUp.Invoke(editor, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
			Tab(2);
			mouseUp.Invoke(editor, new object[] { new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0) });
			Assert.Equal(1, shown);
			edit.HTML = "";
			// Item 7 of submenu 13 inserts a horizontal rule into the empty document.
			menu.MenuItems[13].MenuItems[7].PerformClick();
			Assert.Equal("<HR>", edit.HTML);
		}

		[Fact]
		public void HtmlMenuDeletesTheSelectionOrTheNextCharacter()
		{
			Tab(1);
			Menu.MenuItemCollection items = markup.ContextMenu.MenuItems;
			markup.Text = "abcdef";
			markup.Select(1, 2);
			// Item 3 deletes the selection 'bc' and leaves the caret at 1. The next press, with
			// nothing selected, deletes the following character 'd', leaving "aef".
			items[3].PerformClick();
			Assert.Equal("adef", markup.Text);
			Assert.Equal(1, markup.SelectionStart);
			items[3].PerformClick();
			Assert.Equal("aef", markup.Text);
			// Item 5 selects all three characters.
			items[5].PerformClick();
			Assert.Equal(3, markup.SelectionLength);
			markup.Select(0, 1);
			// Item 0 cuts 'a' to the clipboard, item 1 copies "ef", and item 2 pastes at the
			// caret.
			items[0].PerformClick();
			Assert.Equal("ef", markup.Text);
			Assert.Equal(0, markup.SelectionStart);
			Assert.Equal("a", Clipboard.GetText());
			markup.Select(0, 2);
			items[1].PerformClick();
			Assert.Equal("ef", Clipboard.GetText());
			markup.Select(2, 0);
			items[2].PerformClick();
			// Pasting "ef" at position 2 of "ef" gives "efef".
			Assert.StartsWith("efef", markup.Text);
		}

		[Fact]
		public void InsertAsHtmlPastesIntoTheActivePage()
		{
			edit.HTML = "<p>a</p>";
			edit.InsertAsHtml("<b>x</b>");
			Assert.Equal("<p>a</p><b>x</b>", edit.HTML);
			Tab(1);
			markup.Text = "<p></p>";
			markup.Select(3, 0);
			// On the markup tab, the text goes in at the caret, here position 3 between <p> and
			// </p>.
			edit.InsertAsHtml("y");
			Assert.Equal("<p>y</p>", markup.Text);
		}
	}
}
