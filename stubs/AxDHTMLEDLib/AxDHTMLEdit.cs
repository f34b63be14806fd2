// Stand-in for the DHTML Edit ActiveX control (AxDHTMLEDLib, DHTMLEDLib and the mshtml types that
// HEdit uses). The real control is Windows' HTML editing engine and renderer; it can't be had
// here and isn't rebuilt. This plain Windows Forms control keeps the document as a string and
// shows its text, loads and saves files, pastes HTML at the end of the document, and latches the
// toggle commands. The other commands are accepted with no engine behind them. LoadDocument, as
// the real control, wants a full path.
namespace AxDHTMLEDLib
{
	using System;
	using System.Collections;
	using System.ComponentModel;
	using System.Drawing;
	using System.IO;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;
	using DHTMLEDLib;

	public class _DHTMLEditEvents_ShowContextMenuEvent
	{
		public int xPos;
		public int yPos;

		public _DHTMLEditEvents_ShowContextMenuEvent(int xPos, int yPos)
		{
			this.xPos = xPos;
			this.yPos = yPos;
		}
	}

	public class _DHTMLEditEvents_ContextMenuActionEvent
	{
		public int itemIndex;

		public _DHTMLEditEvents_ContextMenuActionEvent(int itemIndex)
		{
			this.itemIndex = itemIndex;
		}
	}

	public delegate void _DHTMLEditEvents_ShowContextMenuEventHandler(object sender, _DHTMLEditEvents_ShowContextMenuEvent e);
	public delegate void _DHTMLEditEvents_ContextMenuActionEventHandler(object sender, _DHTMLEditEvents_ContextMenuActionEvent e);

	public class AxDHTMLEdit : Control, ISupportInitialize
	{
		private static readonly DHTMLEDITCMDID[] toggles = {
			DHTMLEDITCMDID.DECMD_BOLD, DHTMLEDITCMDID.DECMD_ITALIC, DHTMLEDITCMDID.DECMD_UNDERLINE,
			DHTMLEDITCMDID.DECMD_ORDERLIST, DHTMLEDITCMDID.DECMD_UNORDERLIST, DHTMLEDITCMDID.DECMD_INDENT,
			DHTMLEDITCMDID.DECMD_OUTDENT, DHTMLEDITCMDID.DECMD_JUSTIFYLEFT, DHTMLEDITCMDID.DECMD_JUSTIFYCENTER,
			DHTMLEDITCMDID.DECMD_JUSTIFYRIGHT };
		private string documentHTML = "";
		private ArrayList latched = new ArrayList();

		public event EventHandler onmousedown;
		public event _DHTMLEditEvents_ShowContextMenuEventHandler ShowContextMenu;
		public event _DHTMLEditEvents_ContextMenuActionEventHandler ContextMenuAction;
		public event EventHandler DisplayChanged;

		public AxDHTMLEdit()
		{
			BackColor = Color.White;
		}

		public ContainerControl ContainingControl;
		public AxHost.State OcxState;
		/// <summary>
		/// In this stub BrowseMode is a plain field that changes nothing, whereas in the real
		/// control it switches the document between editing and browsing.
		/// </summary>
		public bool BrowseMode;

		public string DocumentHTML
		{
			get
			{
				return documentHTML;
			}
			set
			{
				documentHTML = value == null ? "" : value;
				Invalidate();
			}
		}

		public mshtml.IHTMLDocument2 DOM
		{
			get
			{
				return new mshtml.Document(this);
			}
		}

		/// <summary>
		/// BeginInit and EndInit do nothing in this stub, whereas an AxHost wrapper defers and then
		/// creates its ActiveX control around them.
		/// </summary>
		public void BeginInit()
		{
		}

		public void EndInit()
		{
		}

		/// <summary>
		/// This stub ignores promptUser, whereas the real control can show a file dialog when it is
		/// true.
		/// </summary>
		public void LoadDocument(ref object pathIn, ref object promptUser)
		{
			string path = (string)pathIn;
			if(!Path.IsPathRooted(path))
				throw new ArgumentException("A full path is needed: " + path);
			DocumentHTML = File.ReadAllText(path);
		}

		public void SaveDocument(ref object pathIn, ref object promptUser)
		{
			File.WriteAllText((string)pathIn, documentHTML);
		}

		public void ExecCommand(DHTMLEDITCMDID cmdID, OLECMDEXECOPT cmdexecopt, ref object pInOutArgs)
		{
			if(Array.IndexOf(toggles, cmdID) >= 0)
			{
				if(latched.Contains(cmdID))
					latched.Remove(cmdID);
				else
					latched.Add(cmdID);
			}
			if(DisplayChanged != null)
				DisplayChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// In this stub every command that is not latched reports enabled, including those the real
		/// control would report as disabled or unsupported.
		/// </summary>
		public DHTMLEDITCMDF QueryStatus(DHTMLEDITCMDID cmdID)
		{
			return latched.Contains(cmdID) ? DHTMLEDITCMDF.DECMDF_LATCHED : DHTMLEDITCMDF.DECMDF_ENABLED;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if(onmousedown != null)
				onmousedown(this, EventArgs.Empty);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if(e.Button == MouseButtons.Right && ShowContextMenu != null)
				ShowContextMenu(this, new _DHTMLEditEvents_ShowContextMenuEvent(e.X, e.Y));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			string text = Regex.Replace(documentHTML, "<[^>]*>", "");
			e.Graphics.DrawString(text, Font, Brushes.Black, ClientRectangle);
		}
	}
}

namespace DHTMLEDLib
{
	public enum DHTMLEDITCMDID
	{
		DECMD_BOLD,
		DECMD_COPY,
		DECMD_CUT,
		DECMD_DELETE,
		DECMD_FINDTEXT,
		DECMD_FONT,
		DECMD_HYPERLINK,
		DECMD_IMAGE,
		DECMD_INDENT,
		DECMD_INSERTCELL,
		DECMD_INSERTCOL,
		DECMD_INSERTROW,
		DECMD_INSERTTABLE,
		DECMD_ITALIC,
		DECMD_JUSTIFYCENTER,
		DECMD_JUSTIFYLEFT,
		DECMD_JUSTIFYRIGHT,
		DECMD_ORDERLIST,
		DECMD_OUTDENT,
		DECMD_PASTE,
		DECMD_REDO,
		DECMD_SELECTALL,
		DECMD_SETBACKCOLOR,
		DECMD_SETFONTNAME,
		DECMD_SETFONTSIZE,
		DECMD_SETFORECOLOR,
		DECMD_UNDERLINE,
		DECMD_UNDO,
		DECMD_UNORDERLIST
	}

	public enum OLECMDEXECOPT
	{
		OLECMDEXECOPT_PROMPTUSER,
		OLECMDEXECOPT_DONTPROMPTUSER
	}

	public enum DHTMLEDITCMDF
	{
		DECMDF_ENABLED,
		DECMDF_LATCHED
	}
}

namespace mshtml
{
	public interface IHTMLDocument2
	{
		IHTMLSelectionObject selection { get; }
	}

	public interface IHTMLSelectionObject
	{
		object createRange();
	}

	public interface IHTMLTxtRange
	{
		void pasteHTML(string html);
	}

	// The caret of the stand-in is always at the end of the document.
	internal class Document : IHTMLDocument2, IHTMLSelectionObject, IHTMLTxtRange
	{
		private AxDHTMLEDLib.AxDHTMLEdit editor;

		internal Document(AxDHTMLEDLib.AxDHTMLEdit editor)
		{
			this.editor = editor;
		}

		public IHTMLSelectionObject selection
		{
			get
			{
				return this;
			}
		}

		public object createRange()
		{
			return this;
		}

		public void pasteHTML(string html)
		{
			editor.DocumentHTML += html;
		}
	}
}
