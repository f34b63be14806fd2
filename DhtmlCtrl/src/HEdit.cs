/*
 * Hosts a DHTML editing ActiveX control in a user control with three tabs: a Text page with a
 * formatting toolbar and font boxes, an HTML page whose RichTextBox shows the raw markup with
 * colored tags, and a Preview page. The one axEditor instance is moved between the Text and
 * Preview pages, with BrowseMode switched on only for Preview. Tab switches copy content between
 * axEditor.DocumentHTML and rtEditor.Text, and lastIndex records which page was left. Toolbar
 * buttons, menu items and public methods all call axEditor.ExecCommand, passing the shared
 * ExecCommandObject field as the command argument.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Diagnostics;

namespace DhtmlCtrl
{
	/// <summary>
	/// Summary description for HEdit.
	/// </summary>
	public class HEdit : System.Windows.Forms.UserControl
	{
		public ToolBar barMain;
		private ToolBarButton btnBold;
		private ToolBarButton btnItalic;
		private ToolBarButton btnUnderline;
		private ToolBarButton sep1;
		private ToolBarButton btnBasicColor;
		private ToolBarButton btnBgColor;
		private ToolBarButton sep2;
		private ToolBarButton btnNumbering;
		private ToolBarButton btnBullets;
		private ToolBarButton btnOutdent;
		private ToolBarButton btnIndent;
		private ToolBarButton sep3;
		private ToolBarButton btnLeft;
		private ToolBarButton btnRight;
		private ToolBarButton btnCenter;
		private ToolBarButton sep4;
		private ToolBarButton btnHorLine;
		private ToolBarButton btnLink;
		private ToolBarButton btnPic;
		private ToolBarButton btnTable;
		private ToolBarButton sep5;
		private System.Windows.Forms.ComboBox cboFontName;
		private System.Windows.Forms.ComboBox cboFontSize;
		private TabPage pageHtml;
		private TabPage pagePreview;
		/// <summary>
		/// Markup page editor; its text is what the HTML tab shows, and its TextChanged handler
		/// recolors tags after each edit.
		/// </summary>
		private System.Windows.Forms.RichTextBox rtEditor;
		private TabControl tabMain;
		private TabPage pageText;
		/// <summary>
		/// The single editing control; tabMain_SelectedIndexChanged re-parents it between pageText
		/// and pagePreview rather than creating a second instance.
		/// </summary>
		private AxDHTMLEDLib.AxDHTMLEdit axEditor;
		/// <summary>
		/// Small swatches placed under the Font Color and Highlight toolbar buttons; they show the
		/// last color chosen for each.
		/// </summary>
		private Label Fontlabel;
		private Label Backlabel;
		private ContextMenu cxtMenu;
		private MenuItem mnuUndo;
		private MenuItem mnuRedo;
		private MenuItem menuItem3;
		private MenuItem mnuCut;
		private MenuItem mnuCopy;
		private MenuItem mnuPaste;
		private MenuItem mnuDelete;
		private MenuItem menuItem8;
		private MenuItem mnuFind;
		private MenuItem mnuSelectAll;
		private MenuItem menuItem11;
		private MenuItem mnuFont;
		private MenuItem menuItem13;
		private MenuItem mnuInsert;
		private MenuItem mnuImage;
		private MenuItem mnuTable;
		private MenuItem mnuColoumn;
		private MenuItem mnuRow;
		private MenuItem menuItem20;
		private MenuItem menuItem21;
		private MenuItem mnuLine;
		private MenuItem menuItem23;
		private MenuItem mnuForeColor;
		private MenuItem mnuBackColor;
		private MenuItem mnuHyper;
		private MenuItem mnuCell;
		private ImageList EditorToolBarimageList;
		private ContextMenu cxtMenuHTML;
		private MenuItem mnuCutHTML;
		private MenuItem mnuCopyHTML;
		private MenuItem mnuPasteHTML;
		private MenuItem menuItem5;
		private MenuItem mnuDelHTML;
		private MenuItem menuItem1;
		private MenuItem mnuSelectHTML;
		private System.ComponentModel.IContainer components;	
		/// <summary>
		/// Caret position saved by PerformDeleteHTML so it can put the caret back after replacing
		/// the whole text.
		/// </summary>
		private int reach;


		/// <summary>
		/// Reads and writes the editor document directly; rtEditor is not touched, so the HTML page
		/// shows a new value only after the next switch to tab 1.
		/// </summary>
		public string HTML
		{
			set
			{
				axEditor.DocumentHTML = value;
			}
			get
			{
				return axEditor.DocumentHTML;
			}
		}

		/// <summary>
		/// Setting this fills the HTML page and triggers its tag coloring; the editor receives the
		/// markup only when a later tab switch pushes it across.
		/// </summary>
		public string TEXT
		{
			set
			{
				this.rtEditor.Text=value;
			}
		}

		/// <summary>
		/// Empties both editors, then selects Preview and then Text so the tab handler runs for
		/// index 0 even when Text was already selected. SelectedIndexChanged does not fire if the
		/// index is unchanged.
		/// </summary>
		public void ClearText()
		{
			rtEditor.Text = "";
			axEditor.DocumentHTML = this.rtEditor.Text;
			axEditor.Refresh();
			tabMain.SelectedIndex = 2;
			tabMain.SelectedIndex = 0;
		}

		/// <summary>
		/// Public mirror of the selected tab, updated only inside tabMain_SelectedIndexChanged.
		/// </summary>
		public int  Page = 0;         //0 为Text页,1为HTML页, 2 为Preview 页

		/// <summary>
		/// Index of the tab last visited (0, 1 or 2); Preview uses it to decide which editor's
		/// content wins.
		/// </summary>
		int lastIndex = 0;
		/// <summary>
		/// Set by a Backspace key press so the next shrinking TextChanged skips recoloring once; it
		/// stays set until a change takes that branch.
		/// </summary>
		bool isBackSpace = false;
		/// <summary>
		/// Argument slot shared by every ExecCommand call; commands that fill it (colors, font
		/// values, table parameters) are followed by a reset to a fresh object.
		/// </summary>
		object ExecCommandObject = new object();
        /// <summary>
        /// Text length after the last TextChanged; comparing against it tells the handler whether
        /// text was removed or added.
        /// </summary>
        int TextLength = 0;

		public HEdit()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		
		// SaveAsHtml(string FilePath),将文档保存到指定的路径. 保存为后缀为".html"的网页文件
		//这个方法需要系统提示或确认
		public void SaveAsHtml(string strFilePath)
		{
            try
            {
				object pathIn = strFilePath;
				// The second SaveDocument argument is true here, so the save prompts the user.
				// SaveAsHtmlNoprompt passes false. A failure is passed on to the caller.
				object promptUser = true;
				// While the HTML page is active, markup typed there may not yet be in the editor,
				// so it is copied in first; otherwise the editor's own document is saved.
				if(tabMain.SelectedIndex == 1)
					axEditor.DocumentHTML  = this.rtEditor.Text;
				axEditor.SaveDocument(ref pathIn,ref promptUser);
			}
			catch
			{
				throw;
			}
		}

		//不需要系统提示或确认
		public void SaveAsHtmlNoprompt(string strFilePath)
		{
			try
			{

				object pathIn = strFilePath;
				object promptUser = false;
				// Same push of pending HTML-page markup as in SaveAsHtml, so unsent edits are not
				// lost from the file.
				if(tabMain.SelectedIndex == 1)
					axEditor.DocumentHTML  = this.rtEditor.Text;
				axEditor.SaveDocument(ref pathIn,ref promptUser);
			}
			catch
			{
				throw;
			}
		}

		//OpenAsHtmlPrompt()打开某个路径的HTML文档或网页，
		//这个方法一定会涉及到系统提示和确认

		public void OpenAsHtmlPrompt(string strFilePath)
		{
			try
			{
				object pathIn = strFilePath;
				object promptUser = true;
				// Any failure here, including a load error, is swallowed, and the current content
				// is left as it was.
				axEditor.LoadDocument(ref pathIn,ref promptUser);
				// When the HTML page is showing, it is refreshed from the newly loaded document,
				// because no tab switch will do it.
				if (tabMain.SelectedIndex == 1)
					this.rtEditor.Text= axEditor.DocumentHTML;
			}
			catch
			{
			}

		}

		//OpenAsHtml()打开某个路径的HTML文档或网页，这个方法没有系统提示
		public void OpenAsHtml(string strFilePath)
		{
            try
            {
				object pathIn = strFilePath;
				object promptUser = false;
				// If loading through the editor control throws, the file is read as plain text and
				// put into both editors.
				axEditor.LoadDocument(ref pathIn,ref promptUser);

				// Refreshes the markup page only if it is the visible tab; otherwise the next
				// switch to tab 1 does it.
				if (tabMain.SelectedIndex == 1)
					this.rtEditor.Text= axEditor.DocumentHTML;
			}
			catch(Exception )
			{
				try
				{
				//Using simple textfile
				StreamReader objReader = new StreamReader(strFilePath);
				// The whole file is read at once, and the same string goes to both editors, so
				// they agree without a tab switch.
				string strResult = objReader.ReadToEnd() ;
				objReader.Close();
					this.rtEditor.Text = strResult;
					axEditor.DocumentHTML = strResult;
				}
				catch(Exception ex)
				{
					// If the plain read also fails, the error only goes to debug output and the
					// editors keep their content.
					Debug.WriteLine(ex.ToString());
				}

			}
		}
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only on an explicit dispose; the base class still
            // runs in both cases.
            if( disposing )
            {
                if (  components != null )
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(HEdit));
            this.barMain = new System.Windows.Forms.ToolBar();
            this.btnBold = new System.Windows.Forms.ToolBarButton();
            this.btnItalic = new System.Windows.Forms.ToolBarButton();
            this.btnUnderline = new System.Windows.Forms.ToolBarButton();
            this.sep1 = new System.Windows.Forms.ToolBarButton();
            this.btnBasicColor = new System.Windows.Forms.ToolBarButton();
            this.btnBgColor = new System.Windows.Forms.ToolBarButton();
            this.sep2 = new System.Windows.Forms.ToolBarButton();
            this.btnNumbering = new System.Windows.Forms.ToolBarButton();
            this.btnBullets = new System.Windows.Forms.ToolBarButton();
            this.btnOutdent = new System.Windows.Forms.ToolBarButton();
            this.btnIndent = new System.Windows.Forms.ToolBarButton();
            this.sep3 = new System.Windows.Forms.ToolBarButton();
            this.btnLeft = new System.Windows.Forms.ToolBarButton();
            this.btnCenter = new System.Windows.Forms.ToolBarButton();
            this.btnRight = new System.Windows.Forms.ToolBarButton();
            this.sep4 = new System.Windows.Forms.ToolBarButton();
            this.btnHorLine = new System.Windows.Forms.ToolBarButton();
            this.btnLink = new System.Windows.Forms.ToolBarButton();
            this.btnPic = new System.Windows.Forms.ToolBarButton();
            this.btnTable = new System.Windows.Forms.ToolBarButton();
            this.sep5 = new System.Windows.Forms.ToolBarButton();
            this.EditorToolBarimageList = new System.Windows.Forms.ImageList(this.components);
            this.tabMain = new System.Windows.Forms.TabControl();
            this.pageText = new System.Windows.Forms.TabPage();
            this.cxtMenu = new System.Windows.Forms.ContextMenu();
            this.mnuUndo = new System.Windows.Forms.MenuItem();
            this.mnuRedo = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.mnuCut = new System.Windows.Forms.MenuItem();
            this.mnuCopy = new System.Windows.Forms.MenuItem();
            this.mnuPaste = new System.Windows.Forms.MenuItem();
            this.mnuDelete = new System.Windows.Forms.MenuItem();
            this.menuItem11 = new System.Windows.Forms.MenuItem();
            this.mnuSelectAll = new System.Windows.Forms.MenuItem();
            this.menuItem8 = new System.Windows.Forms.MenuItem();
            this.mnuFind = new System.Windows.Forms.MenuItem();
            this.mnuFont = new System.Windows.Forms.MenuItem();
            this.menuItem13 = new System.Windows.Forms.MenuItem();
            this.mnuInsert = new System.Windows.Forms.MenuItem();
            this.mnuImage = new System.Windows.Forms.MenuItem();
            this.menuItem20 = new System.Windows.Forms.MenuItem();
            this.mnuTable = new System.Windows.Forms.MenuItem();
            this.mnuColoumn = new System.Windows.Forms.MenuItem();
            this.mnuRow = new System.Windows.Forms.MenuItem();
            this.mnuCell = new System.Windows.Forms.MenuItem();
            this.menuItem21 = new System.Windows.Forms.MenuItem();
            this.mnuLine = new System.Windows.Forms.MenuItem();
            this.mnuHyper = new System.Windows.Forms.MenuItem();
            this.menuItem23 = new System.Windows.Forms.MenuItem();
            this.mnuForeColor = new System.Windows.Forms.MenuItem();
            this.mnuBackColor = new System.Windows.Forms.MenuItem();
            this.Fontlabel = new System.Windows.Forms.Label();
            this.Backlabel = new System.Windows.Forms.Label();
            this.axEditor = new AxDHTMLEDLib.AxDHTMLEdit();
            this.cboFontSize = new System.Windows.Forms.ComboBox();
            this.cboFontName = new System.Windows.Forms.ComboBox();
            this.pageHtml = new System.Windows.Forms.TabPage();
            this.rtEditor = new System.Windows.Forms.RichTextBox();
            this.cxtMenuHTML = new System.Windows.Forms.ContextMenu();
            this.mnuCutHTML = new System.Windows.Forms.MenuItem();
            this.mnuCopyHTML = new System.Windows.Forms.MenuItem();
            this.mnuPasteHTML = new System.Windows.Forms.MenuItem();
            this.mnuDelHTML = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.mnuSelectHTML = new System.Windows.Forms.MenuItem();
            this.pagePreview = new System.Windows.Forms.TabPage();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.tabMain.SuspendLayout();
            this.pageText.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axEditor)).BeginInit();
            this.pageHtml.SuspendLayout();
            this.SuspendLayout();
            // 
            // barMain
            // 
            this.barMain.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.barMain.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
																						this.btnBold,
																						this.btnItalic,
																						this.btnUnderline,
																						this.sep1,
																						this.btnBasicColor,
																						this.btnBgColor,
																						this.sep2,
																						this.btnNumbering,
																						this.btnBullets,
																						this.btnOutdent,
																						this.btnIndent,
																						this.sep3,
																						this.btnLeft,
																						this.btnCenter,
																						this.btnRight,
																						this.sep4,
																						this.btnHorLine,
																						this.btnLink,
																						this.btnPic,
																						this.btnTable,
																						this.sep5});
            this.barMain.ButtonSize = new System.Drawing.Size(75, 25);
            this.barMain.DropDownArrows = true;
            this.barMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(178)));
            this.barMain.ImageList = this.EditorToolBarimageList;
            this.barMain.Name = "barMain";
            this.barMain.ShowToolTips = true;
            this.barMain.Size = new System.Drawing.Size(576, 25);
            this.barMain.TabIndex = 0;
            this.barMain.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.barMain_ButtonClick);
            // 
            // btnBold
            // 
            this.btnBold.ImageIndex = 0;
            this.btnBold.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.btnBold.ToolTipText = "Bold";
            // 
            // btnItalic
            // 
            this.btnItalic.ImageIndex = 1;
            this.btnItalic.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.btnItalic.ToolTipText = "Italic";
            // 
            // btnUnderline
            // 
            this.btnUnderline.ImageIndex = 2;
            this.btnUnderline.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.btnUnderline.ToolTipText = "Underline";
            // 
            // sep1
            // 
            this.sep1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // btnBasicColor
            // 
            this.btnBasicColor.ImageIndex = 3;
            this.btnBasicColor.ToolTipText = "Font Color";
            // 
            // btnBgColor
            // 
            this.btnBgColor.ImageIndex = 4;
            this.btnBgColor.ToolTipText = "Highlight";
            // 
            // sep2
            // 
            this.sep2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // btnNumbering
            // 
            this.btnNumbering.ImageIndex = 5;
            this.btnNumbering.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.btnNumbering.ToolTipText = "Numbering";
            // 
            // btnBullets
            // 
            this.btnBullets.ImageIndex = 6;
            this.btnBullets.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.btnBullets.ToolTipText = "Bullets";
            // 
            // btnOutdent
            // 
            this.btnOutdent.ImageIndex = 12;
            this.btnOutdent.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.btnOutdent.ToolTipText = "Decrease Indent";
            // 
            // btnIndent
            // 
            this.btnIndent.ImageIndex = 13;
            this.btnIndent.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.btnIndent.ToolTipText = "Increase Indent";
            // 
            // sep3
            // 
            this.sep3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // btnLeft
            // 
            this.btnLeft.ImageIndex = 7;
            this.btnLeft.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.btnLeft.ToolTipText = "Align Left";
            // 
            // btnCenter
            // 
            this.btnCenter.ImageIndex = 8;
            this.btnCenter.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.btnCenter.ToolTipText = "Align Center";
            // 
            // btnRight
            // 
            this.btnRight.ImageIndex = 9;
            this.btnRight.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.btnRight.ToolTipText = "Align Right";
            // 
            // sep4
            // 
            this.sep4.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // btnHorLine
            // 
            this.btnHorLine.ImageIndex = 11;
            this.btnHorLine.ToolTipText = "Horizontal Line";
            // 
            // btnLink
            // 
            this.btnLink.ImageIndex = 10;
            this.btnLink.ToolTipText = "Insert Hyperlink";
            // 
            // btnPic
            // 
            this.btnPic.ImageIndex = 15;
            this.btnPic.ToolTipText = "Insert Picture";
            // 
            // btnTable
            // 
            this.btnTable.ImageIndex = 14;
            this.btnTable.ToolTipText = "Insert Table";
            // 
            // sep5
            // 
            this.sep5.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // EditorToolBarimageList
            // 
            this.EditorToolBarimageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.EditorToolBarimageList.ImageSize = new System.Drawing.Size(16, 16);
            this.EditorToolBarimageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("EditorToolBarimageList.ImageStream")));
            this.EditorToolBarimageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // tabMain
            // 
            this.tabMain.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.tabMain.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.pageText,
																				  this.pageHtml,
																				  this.pagePreview});
            this.tabMain.HotTrack = true;
            this.tabMain.Location = new System.Drawing.Point(8, 8);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(584, 400);
            this.tabMain.TabIndex = 1;
            this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
            // 
            // pageText
            // 
            this.pageText.ContextMenu = this.cxtMenu;
            this.pageText.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.Fontlabel,
																				   this.Backlabel,
																				   this.axEditor,
																				   this.barMain,
																				   this.cboFontSize,
																				   this.cboFontName});
            this.pageText.Location = new System.Drawing.Point(4, 4);
            this.pageText.Name = "pageText";
            this.pageText.Size = new System.Drawing.Size(576, 374);
            this.pageText.TabIndex = 0;
            this.pageText.Text = "Text";
            this.pageText.ToolTipText = "Normal";
            // 
            // cxtMenu
            // 
            this.cxtMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuUndo,
																					this.mnuRedo,
																					this.menuItem3,
																					this.mnuCut,
																					this.mnuCopy,
																					this.mnuPaste,
																					this.mnuDelete,
																					this.menuItem11,
																					this.mnuSelectAll,
																					this.menuItem8,
																					this.mnuFind,
																					this.mnuFont,
																					this.menuItem13,
																					this.mnuInsert,
																					this.menuItem23,
																					this.mnuForeColor,
																					this.mnuBackColor});
            // 
            // mnuUndo
            // 
            this.mnuUndo.Index = 0;
            this.mnuUndo.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
            this.mnuUndo.Text = "&Undo";
            this.mnuUndo.Click += new System.EventHandler(this.mnuUndo_Click);
            // 
            // mnuRedo
            // 
            this.mnuRedo.Index = 1;
            this.mnuRedo.Shortcut = System.Windows.Forms.Shortcut.CtrlY;
            this.mnuRedo.Text = "&Redo";
            this.mnuRedo.Click += new System.EventHandler(this.mnuRedo_Click);
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 2;
            this.menuItem3.Text = "-";
            // 
            // mnuCut
            // 
            this.mnuCut.Index = 3;
            this.mnuCut.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
            this.mnuCut.Text = "Cu&t";
            this.mnuCut.Click += new System.EventHandler(this.mnuCut_Click);
            // 
            // mnuCopy
            // 
            this.mnuCopy.Index = 4;
            this.mnuCopy.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            this.mnuCopy.Text = "&Copy";
            this.mnuCopy.Click += new System.EventHandler(this.mnuCopy_Click);
            // 
            // mnuPaste
            // 
            this.mnuPaste.Index = 5;
            this.mnuPaste.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
            this.mnuPaste.Text = "&Paste";
            this.mnuPaste.Click += new System.EventHandler(this.mnuPaste_Click);
            // 
            // mnuDelete
            // 
            this.mnuDelete.Index = 6;
            this.mnuDelete.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.mnuDelete.Text = "&Delete";
            this.mnuDelete.Click += new System.EventHandler(this.mnuDelete_Click);
            // 
            // menuItem11
            // 
            this.menuItem11.Index = 7;
            this.menuItem11.Text = "-";
            // 
            // mnuSelectAll
            // 
            this.mnuSelectAll.Index = 8;
            this.mnuSelectAll.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
            this.mnuSelectAll.Text = "Select &All";
            this.mnuSelectAll.Click += new System.EventHandler(this.mnuSelectAll_Click);
            // 
            // menuItem8
            // 
            this.menuItem8.Index = 9;
            this.menuItem8.Text = "-";
            // 
            // mnuFind
            // 
            this.mnuFind.Index = 10;
            this.mnuFind.Shortcut = System.Windows.Forms.Shortcut.CtrlF;
            this.mnuFind.Text = "&Find";
            this.mnuFind.Click += new System.EventHandler(this.mnuFind_Click);
            // 
            // mnuFont
            // 
            this.mnuFont.Index = 11;
            this.mnuFont.Text = "Fo&nt";
            this.mnuFont.Click += new System.EventHandler(this.mnuFont_Click);
            // 
            // menuItem13
            // 
            this.menuItem13.Index = 12;
            this.menuItem13.Text = "-";
            // 
            // mnuInsert
            // 
            this.mnuInsert.Index = 13;
            this.mnuInsert.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.mnuImage,
																					   this.menuItem20,
																					   this.mnuTable,
																					   this.mnuColoumn,
																					   this.mnuRow,
																					   this.mnuCell,
																					   this.menuItem21,
																					   this.mnuLine,
																					   this.mnuHyper});
            this.mnuInsert.Text = "In&sert";
            // 
            // mnuImage
            // 
            this.mnuImage.Index = 0;
            this.mnuImage.Text = "&Image";
            this.mnuImage.Click += new System.EventHandler(this.mnuImage_Click);
            // 
            // menuItem20
            // 
            this.menuItem20.Index = 1;
            this.menuItem20.Text = "-";
            // 
            // mnuTable
            // 
            this.mnuTable.Index = 2;
            this.mnuTable.Text = "&Table";
            this.mnuTable.Click += new System.EventHandler(this.mnuTable_Click);
            // 
            // mnuColoumn
            // 
            this.mnuColoumn.Index = 3;
            this.mnuColoumn.Text = "&Coloumn";
            this.mnuColoumn.Click += new System.EventHandler(this.mnuColoumn_Click);
            // 
            // mnuRow
            // 
            this.mnuRow.Index = 4;
            this.mnuRow.Text = "&Row";
            this.mnuRow.Click += new System.EventHandler(this.mnuRow_Click);
            // 
            // mnuCell
            // 
            this.mnuCell.Index = 5;
            this.mnuCell.Text = "&Cell";
            this.mnuCell.Click += new System.EventHandler(this.mnuCell_Click);
            // 
            // menuItem21
            // 
            this.menuItem21.Index = 6;
            this.menuItem21.Text = "-";
            // 
            // mnuLine
            // 
            this.mnuLine.Index = 7;
            this.mnuLine.Text = "&Line";
            this.mnuLine.Click += new System.EventHandler(this.mnuLine_Click);
            // 
            // mnuHyper
            // 
            this.mnuHyper.Index = 8;
            this.mnuHyper.Text = "&Hyperlink";
            this.mnuHyper.Click += new System.EventHandler(this.mnuHyper_Click);
            // 
            // menuItem23
            // 
            this.menuItem23.Index = 14;
            this.menuItem23.Text = "-";
            // 
            // mnuForeColor
            // 
            this.mnuForeColor.Index = 15;
            this.mnuForeColor.Text = "Fo&re Color";
            this.mnuForeColor.Click += new System.EventHandler(this.mnuForeColor_Click);
            // 
            // mnuBackColor
            // 
            this.mnuBackColor.Index = 16;
            this.mnuBackColor.Text = "Bac&k Color";
            this.mnuBackColor.Click += new System.EventHandler(this.mnuBackColor_Click);
            // 
            // Fontlabel
            // 
            this.Fontlabel.BackColor = System.Drawing.Color.Black;
            this.Fontlabel.Location = new System.Drawing.Point(79, 18);
            this.Fontlabel.Name = "Fontlabel";
            this.Fontlabel.Size = new System.Drawing.Size(15, 5);
            this.Fontlabel.TabIndex = 5;
            // 
            // Backlabel
            // 
            this.Backlabel.BackColor = System.Drawing.Color.White;
            this.Backlabel.Location = new System.Drawing.Point(103, 18);
            this.Backlabel.Name = "Backlabel";
            this.Backlabel.Size = new System.Drawing.Size(15, 5);
            this.Backlabel.TabIndex = 6;
            // 
            // axEditor
            // 
            this.axEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.axEditor.ContainingControl = this;
            this.axEditor.Enabled = true;
            this.axEditor.Location = new System.Drawing.Point(0, 64);
            this.axEditor.Name = "axEditor";
            this.axEditor.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axEditor.OcxState")));
            this.axEditor.Size = new System.Drawing.Size(576, 304);
            this.axEditor.TabIndex = 0;
            this.axEditor.onmousedown += new System.EventHandler(this.axEditor_onmousedown);
            this.axEditor.ShowContextMenu += new AxDHTMLEDLib._DHTMLEditEvents_ShowContextMenuEventHandler(this.axEditor_ShowContextMenu);
            this.axEditor.ContextMenuAction += new AxDHTMLEDLib._DHTMLEditEvents_ContextMenuActionEventHandler(this.axEditor_ContextMenuAction);
            this.axEditor.DisplayChanged += new System.EventHandler(this.axEditor_DisplayChanged);
            // 
            // cboFontSize
            // 
            this.cboFontSize.BackColor = System.Drawing.Color.WhiteSmoke;
            this.cboFontSize.Items.AddRange(new object[] {
															 "1",
															 "2",
															 "3",
															 "4",
															 "5",
															 "6",
															 "7"});
            this.cboFontSize.Location = new System.Drawing.Point(126, 37);
            this.cboFontSize.Name = "cboFontSize";
            this.cboFontSize.Size = new System.Drawing.Size(40, 21);
            this.cboFontSize.TabIndex = 3;
            this.cboFontSize.Text = "1";
            this.cboFontSize.SelectedIndexChanged += new System.EventHandler(this.cboFontSize_SelectedIndexChanged);
            // 
            // cboFontName
            // 
            this.cboFontName.BackColor = System.Drawing.Color.WhiteSmoke;
            this.cboFontName.Items.AddRange(new object[] {
															 "Arial",
															 "Times New Roman",
															 "Tahoma",
															 "Courier"});
            this.cboFontName.Location = new System.Drawing.Point(0, 37);
            this.cboFontName.Name = "cboFontName";
            this.cboFontName.Size = new System.Drawing.Size(121, 21);
            this.cboFontName.TabIndex = 2;
            this.cboFontName.SelectedIndexChanged += new System.EventHandler(this.cboFontName_SelectedIndexChanged);
            // 
            // pageHtml
            // 
            this.pageHtml.Controls.AddRange(new System.Windows.Forms.Control[] {
																				   this.rtEditor});
            this.pageHtml.Location = new System.Drawing.Point(4, 4);
            this.pageHtml.Name = "pageHtml";
            this.pageHtml.Size = new System.Drawing.Size(576, 374);
            this.pageHtml.TabIndex = 1;
            this.pageHtml.Text = "HTML";
            this.pageHtml.ToolTipText = "HTML";
            // 
            // rtEditor
            // 
            this.rtEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right));
            this.rtEditor.ContextMenu = this.cxtMenuHTML;
            this.rtEditor.Location = new System.Drawing.Point(0, 2);
            this.rtEditor.Name = "rtEditor";
            this.rtEditor.Size = new System.Drawing.Size(584, 366);
            this.rtEditor.TabIndex = 0;
            this.rtEditor.Text = "";
            this.rtEditor.KeyDown += new System.Windows.Forms.KeyEventHandler(this.rtEditor_KeyDown);
            this.rtEditor.TextChanged += new System.EventHandler(this.rtEditor_TextChanged);
            // 
            // cxtMenuHTML
            // 
            this.cxtMenuHTML.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mnuCutHTML,
																						this.mnuCopyHTML,
																						this.mnuPasteHTML,
																						this.mnuDelHTML,
																						this.menuItem1,
																						this.mnuSelectHTML});
            // 
            // mnuCutHTML
            // 
            this.mnuCutHTML.Index = 0;
            this.mnuCutHTML.Shortcut = System.Windows.Forms.Shortcut.CtrlX;
            this.mnuCutHTML.Text = "Cu&t";
            this.mnuCutHTML.Click += new System.EventHandler(this.mnuCutHTML_Click);
            // 
            // mnuCopyHTML
            // 
            this.mnuCopyHTML.Index = 1;
            this.mnuCopyHTML.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            this.mnuCopyHTML.Text = "&Copy";
            this.mnuCopyHTML.Click += new System.EventHandler(this.mnuCopyHTML_Click);
            // 
            // mnuPasteHTML
            // 
            this.mnuPasteHTML.Index = 2;
            this.mnuPasteHTML.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
            this.mnuPasteHTML.Text = "&Paste";
            this.mnuPasteHTML.Click += new System.EventHandler(this.mnuPasteHTML_Click);
            // 
            // mnuDelHTML
            // 
            this.mnuDelHTML.Index = 3;
            this.mnuDelHTML.Shortcut = System.Windows.Forms.Shortcut.Del;
            this.mnuDelHTML.Text = "&Delete";
            this.mnuDelHTML.Click += new System.EventHandler(this.mnuDelHTML_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 4;
            this.menuItem1.Text = "-";
            // 
            // mnuSelectHTML
            // 
            this.mnuSelectHTML.Index = 5;
            this.mnuSelectHTML.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
            this.mnuSelectHTML.Text = "Select &All";
            this.mnuSelectHTML.Click += new System.EventHandler(this.mnuSelectHTML_Click);
            // 
            // pagePreview
            // 
            this.pagePreview.Location = new System.Drawing.Point(4, 4);
            this.pagePreview.Name = "pagePreview";
            this.pagePreview.Size = new System.Drawing.Size(576, 374);
            this.pagePreview.TabIndex = 2;
            this.pagePreview.Text = "Preview";
            this.pagePreview.ToolTipText = "Preview";
            // 
            // menuItem5
            // 
            this.menuItem5.Index = -1;
            this.menuItem5.Text = "";
            // 
            // HEdit
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.tabMain});
            this.Name = "HEdit";
            this.Size = new System.Drawing.Size(600, 416);
            this.Load += new System.EventHandler(this.HEdit_Load);
            this.tabMain.ResumeLayout(false);
            this.pageText.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axEditor)).EndInit();
            this.pageHtml.ResumeLayout(false);
            this.ResumeLayout(false);

        }		

		/// <summary>
		/// Selecting indexes fires the combo handlers, so the editor starts in Tahoma at size "3";
		/// any failure during load is ignored.
		/// </summary>
		private void HEdit_Load(object sender, System.EventArgs e)
		{
			try
			{
				this.cboFontName.SelectedIndex = 2;
				this.cboFontSize.SelectedIndex = 2;
			}
			catch
			{
			}
		}

		/// <summary>
		/// Keeps the two editors in step as tabs change, and any exception is swallowed so a failed
		/// sync never blocks the switch.
		/// </summary>
		private void tabMain_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				switch(tabMain.SelectedIndex)
				{
					case 0: //Normal页
					{
						Page = 0;
						// Editing mode must come back on, since the Preview case turns it off.
						axEditor.BrowseMode = false;
						// The editor may still be docked in Preview; it is moved back, and setting
						// Anchor replaces the Fill docking that Preview applied.
						if(!this.pageText.Contains(this.axEditor))
						{

							this.pagePreview.Controls.Remove(axEditor);
							this.pageText.Controls.Add(axEditor);
							axEditor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
								| System.Windows.Forms.AnchorStyles.Left) 
								| System.Windows.Forms.AnchorStyles.Right));
						}
						// An empty markup page does not overwrite the editor, so a document loaded
						// into the editor survives a visit to a blank HTML tab.
						if(this.rtEditor.Text != "" && this.rtEditor.Text != null)
							axEditor.DocumentHTML = this.rtEditor.Text; 
						Page = 0;
						lastIndex = 0;
						axEditor.Focus();
						break;
					}

					case 2: //Preview页
					{

						Page = 2;
						// Browse mode makes the same control act as a read-only rendering for the
						// preview.
						axEditor.BrowseMode = true;
						if(!pagePreview.Contains(axEditor))
						{								
							// Re-parenting removes the editor from the Text page, which is why
							// case 0 checks Contains before adding it back.
							this.pageText.Controls.Remove(axEditor);
							pagePreview.Controls.Add(axEditor);
							axEditor.Dock = System.Windows.Forms.DockStyle.Fill ;

						}

						// lastIndex records the page last visited. Coming from HTML, the typed
						// markup is pushed into the editor. Otherwise the editor's
						// document is copied into rtEditor, so that a later switch to Text keeps
						// it.
						if(lastIndex==1) //相应于处于html页
						{
							if(this.rtEditor.Text != "" && this.rtEditor.Text != null)//置于Preview
                                axEditor.DocumentHTML = this.rtEditor.Text;
						}
						else
							this.rtEditor.Text = axEditor.DocumentHTML;
						// Recorded after the sync, so the next switch to Text or HTML knows
						// Preview was the last page.
						lastIndex=2;

						Page = 2;
						break;
					}

					case 1: //Html页
					{
						// rtEditor is expected to live on pageHtml; this re-adds it only if
						// something removed it.
						if(!pageHtml.Contains(this.rtEditor))
							pageHtml.Controls.Add(this.rtEditor);
						
						lastIndex=1;
						Page = 1;

						// Always overwrites the markup page from the editor; assigning Text fires
						// rtEditor_TextChanged, which colors the new markup.
						rtEditor.Text = this.axEditor.DocumentHTML;						
						rtEditor.Focus();
						break;
					}
				}
			}
			catch
			{
			}
		}

		/************************以下方法适用于HtmlEdit*********************/
		/*******************************************************************/

		public void PerformCutHTML()
		{
			// These wrappers act only on the markup page and never touch axEditor.
			rtEditor.Cut();
		}

		public void PerformPasteHTML()
		{
			rtEditor.Paste();
		}

		public void PerformCopyHTML()
		{
			rtEditor.Copy();
		}

		public void PerformSelectAllHTML()
		{
			rtEditor.SelectAll();
		}

		public void PerformRedoHTML() 
		{
			rtEditor.Redo() ;	
		}

		public void PerformUndoHTML() 
		{
			rtEditor.Undo();
		}

		public void PerformDeleteHTML() 
		{
            try
            {

				// With no selection, one character at the caret is selected, so Delete removes the
				// next character: caret 4 in "abcdef" removes "e". Replacing Text moves the caret,
				// so it is restored from reach.
				reach = rtEditor.SelectionStart;	
				if(rtEditor.SelectionLength <=0) 
					rtEditor.Select(rtEditor.SelectionStart ,1);				
				// Assigning Text fires rtEditor_TextChanged, which recolors before the caret is
				// restored below.
				this.rtEditor.Text = this.rtEditor.Text.Remove(rtEditor.SelectionStart ,rtEditor.SelectionLength ); 	
				rtEditor.Select(reach,0);
				rtEditor.ScrollToCaret();
			}
			catch
			{
			}
		}

		public void PerformDeleteBackHTML()
		{
			// Only raises the flag; the actual removal is done by the RichTextBox itself, and
			// TextChanged then reads the flag.
			isBackSpace = true;	
		}
		/************************以下方法适用于WebEdit*********************/
		/*******************************************************************/

		public void PerformCut() 
		{
			// Editing commands on the Text page run without a dialog and share ExecCommandObject
			// as their unused argument.
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_CUT ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject);
		}

		public void PerformPaste() 
		{

			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_PASTE ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject);
		}

		public void PerformCopy() 
		{
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_COPY ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject);
		}

		public void PerformDelete() 
		{
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_DELETE ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject);
		}
		
		
		public void PerformRedo() 
		{			
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_REDO ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject);
		}

		public void PerformUndo() 
		{
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_UNDO ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject);
		}

		public void PerformSelectAll() 
		{
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_SELECTALL ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject);
		}

		public void PerformFind() 
		{
			// Find and Font run with the prompt option, so the editor shows its own dialog to the
			// user.
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_FINDTEXT ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER ,ref ExecCommandObject);
		}

		public void PerformFontChange() 
		{
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_FONT  ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER ,ref ExecCommandObject);
		}

		//axEditor 方法
		private mshtml.IHTMLTxtRange GetCurrentSelection()
		{
			// Takes the editor document's current selection as a text range; the explicit cast
			// throws InvalidCastException if the range is not a text range, which callers catch.
			return (mshtml.IHTMLTxtRange) axEditor.DOM.selection.createRange();
		}
		private void SetCurrentSelection(mshtml.IHTMLTxtRange s)
		{
			// Replaces the given range's content with an empty string, so the selected text is
			// removed.
			s.pasteHTML("");
		}
	


		public void SelectionBold()
		{	
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_BOLD ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
		}
		
		public void SelectionUnderline()
		{
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_UNDERLINE  ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
		}
		
		public void SelectionItalic()
		{
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_ITALIC   ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
		}
		
		public void SelectionFontColor()
		{
            try
            {
				// Cancelling the dialog leaves both the swatch and the text color unchanged.
				System.Windows.Forms.ColorDialog colorDialog = new ColorDialog();
				System.Windows.Forms.DialogResult result = colorDialog.ShowDialog(); 					
				if (result == System.Windows.Forms.DialogResult.OK)				
				{
					// The swatch is updated before the command runs, so it shows the choice even
					// if ExecCommand then throws and the error is swallowed.
					this.Fontlabel.BackColor  = colorDialog.Color;
					// The editor takes the color as an HTML color: a known color's name, such as
					// "Red", or "#RRGGBB" for a custom color.
					ExecCommandObject = ColorTranslator.ToHtml(colorDialog.Color);
					axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_SETFORECOLOR  ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
				}
			}
			catch
			{
			}			
		}

		public void SelectionFontBackColor()
		{
			try
			{
				// Same flow as SelectionFontColor, but the Backlabel swatch and the background
				// color command are used.
				System.Windows.Forms.ColorDialog colorDialog = new ColorDialog();
				System.Windows.Forms.DialogResult result = colorDialog.ShowDialog(); 
				if (result == System.Windows.Forms.DialogResult.OK)
				{
					this.Backlabel.BackColor  = colorDialog.Color;
					// The HTML color string stays in ExecCommandObject until a caller resets it;
					// the menu handler does so after this returns.
					ExecCommandObject = ColorTranslator.ToHtml(colorDialog.Color);
					axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_SETBACKCOLOR   ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
				}
			}
			catch
			{
			}
		}
		
		public void SelectionNumeric()
		{
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_ORDERLIST   ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
		}

		public void SelectionBullets()
		{
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_UNORDERLIST   ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
		}
		 public void SelectionOutdent()
		{
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_OUTDENT      ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
		}

		 public void SelectionIndent()
		{
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_INDENT       ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
		}

		 public void SelectionLeft()
		{
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_JUSTIFYLEFT  ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
		}

		 public void SelectionCenter()
		{
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_JUSTIFYCENTER,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
		}

		 public void SelectionRight()
		{
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_JUSTIFYRIGHT ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
		}

		public void SelectionLine()
		{
			// Inserts the rule by pasting markup over the current selection, which replaces any
			// selected text.
			GetCurrentSelection().pasteHTML("<HR>");
		}

		public void SelectionLink()
		{
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_HYPERLINK  ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER ,ref ExecCommandObject);
		}

		public void SelectionPicture()
		{
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_IMAGE     ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER ,ref ExecCommandObject);		
		}

		public void SelectionTable()
		{
			// Passing true makes a missing ProgID registration throw instead of returning null;
			// the created COM object carries the table parameters for the insert command.
			System.Type type = System.Type.GetTypeFromProgID("DEInsertTableParam.DEInsertTableParam.1", true);
			ExecCommandObject = System.Activator.CreateInstance(type);
			// With the prompt option, the editor shows its table dialog, seeded from the parameter
			// object.
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_INSERTTABLE  ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER ,ref ExecCommandObject);
		}

		public void SelectionCell()
		{
			// Cell, row and column inserts also prompt, and they act on the table around the
			// current selection.
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_INSERTCELL    ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER ,ref ExecCommandObject);
		}

		public void SelectionRow()
		{
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_INSERTROW     ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER ,ref ExecCommandObject);
		}

		public void SelectionColomn()
		{
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_INSERTCOL     ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER ,ref ExecCommandObject);
		}

		
		//Toolbar 拨动事件响应代码

		private void barMain_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			try
			{
				// Buttons are matched by reference; the bold through bullets and picture branches
				// act only while the Text tab is selected, but hyperlink, rule, colors and table
				// also act from other tabs.
				if(e.Button == btnBold) //Bold
				{
					try
					{
						if(tabMain.SelectedTab == this.pageText) 
							axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_BOLD ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );					
					}
					catch
					{
					}
				}
				else if(e.Button == btnItalic) //Italic
				{
					try
					{
						if(tabMain.SelectedTab == this.pageText) 
							axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_ITALIC   ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
					}
					catch
					{
					}
				}

				else if(e.Button == btnUnderline) //UNDERLINE
				{
					try
					{
						if(tabMain.SelectedTab == this.pageText)  
							axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_UNDERLINE  ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
					}
					catch
					{
					}
				}

				else if(e.Button == btnLeft) //JUSTIFYLEFT
				{
					try
					{
						if(tabMain.SelectedTab == this.pageText) 
							axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_JUSTIFYLEFT  ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
					}
					catch
					{
					}
				}

				else if(e.Button == btnCenter) //JUSTIFYCENTER
				{
					try
					{
						if(tabMain.SelectedTab == this.pageText)    
							axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_JUSTIFYCENTER,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );     
					}
					catch
					{
					}
				}

				else if(e.Button == btnRight) //EDITJUSTIFYRIGHT
				{
					try
					{
						if(this.tabMain.SelectedTab == this.pageText)   
							axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_JUSTIFYRIGHT ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
					}
					catch{;}
				}

				else if(e.Button == btnIndent)
				{
					try
					{
						if(this.tabMain.SelectedTab == this.pageText)   
							axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_INDENT,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
					}
					catch{;}
				}

				else if(e.Button == btnOutdent)
				{
					try
					{	
						if(this.tabMain.SelectedTab == this.pageText)   
							axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_OUTDENT,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );		
					}
					catch
					{
					}
				}


				else if(e.Button == btnNumbering)
				{
					try
					{
						if(this.tabMain.SelectedTab == this.pageText)   
							axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_ORDERLIST   ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
					}
					catch
					{
					}
				}

				else if(e.Button == btnBullets) //UNORDERLIST
				{
					try
					{
						if(this.tabMain.SelectedTab == this.pageText)   
							axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_UNORDERLIST ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );		
					}
					catch
					{;}
				}

				else if(e.Button == btnPic)
				{
					try
					{
						if(this.tabMain.SelectedTab == this.pageText)   
							axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_IMAGE       ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER ,ref ExecCommandObject);		 						
					}
					catch
					{
					}
				}

				else if(e.Button == btnHorLine)
				{					
					try
					{
						// Throws if the selection is not a text range; that is swallowed, so
						// nothing is inserted.
						GetCurrentSelection().pasteHTML("<HR>");				
					}
					catch
					{
					}
				}
			
				else if(e.Button == btnLink)
				{						
					try
					{
						axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_HYPERLINK   ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER ,ref ExecCommandObject);
					}
					catch
					{
					}
				}
				
				else if(e.Button == this.btnBasicColor) 
				{
					try
					{
						// The toolbar color path repeats SelectionFontColor inline, so a change to
						// one should be made in both.
						System.Windows.Forms.ColorDialog colorDialog = new ColorDialog();
						System.Windows.Forms.DialogResult result = colorDialog.ShowDialog();  
						
						if (result == System.Windows.Forms.DialogResult.OK)
						{
							this.Fontlabel.BackColor  = colorDialog.Color;
							ExecCommandObject = ColorTranslator.ToHtml(colorDialog.Color);
							axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_SETFORECOLOR,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
						}
					}
					catch
					{
					}
				}
				else if(e.Button == btnBgColor) 
				{
					try
					{
					
						System.Windows.Forms.ColorDialog colorDialog = new ColorDialog();
						System.Windows.Forms.DialogResult result = colorDialog.ShowDialog();
						if (result == System.Windows.Forms.DialogResult.OK)
						{
							this.Backlabel.BackColor  = colorDialog.Color;
							ExecCommandObject = ColorTranslator.ToHtml(colorDialog.Color);
							axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_SETBACKCOLOR  ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
						}
					}
					catch
					{
					}
				}
				else if(e.Button == btnTable) //TABLE
				{
					try
					{
						// Duplicate of SelectionTable; a missing ProgID registration throws here
						// and is silently ignored.
						System.Type type = System.Type.GetTypeFromProgID("DEInsertTableParam.DEInsertTableParam.1", true);
						ExecCommandObject = System.Activator.CreateInstance(type);
						axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_INSERTTABLE  ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_PROMPTUSER ,ref ExecCommandObject);
					}
					catch
					{
					}
				}
			}
			catch
			{
				//Do nothing   
			}
			finally
			{   
				try
				{
					// Runs after every button, even one that failed, returning focus to the editor
					// and dropping any color string or table object left in the shared argument.
					axEditor.Focus();
					ExecCommandObject = new object();	
				}
				catch
				{}
			}
		}

		private void axEditor_onmousedown(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Fires whenever the editor's display or selection changes; each toggle button is set
		/// pushed only when its command status is exactly LATCHED, undoing the flip a toolbar click
		/// made on its own.
		/// </summary>
		private void axEditor_DisplayChanged(object sender, System.EventArgs e)
		{
			if(axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_BOLD) == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_LATCHED)
				btnBold.Pushed  = true;
			else
				btnBold.Pushed  = false;
			if(axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_ITALIC) == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_LATCHED)            
				btnItalic.Pushed = true;
			else
				btnItalic.Pushed = false;
			if(axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_UNDERLINE ) == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_LATCHED)         
				btnUnderline.Pushed = true;       
			else
				btnUnderline.Pushed= false;
			if(axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_ORDERLIST) == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_LATCHED)          
				btnNumbering.Pushed = true;      
			else
				btnNumbering.Pushed = false;
			if(axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_UNORDERLIST) == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_LATCHED)          
				btnBullets.Pushed = true;
			else
				btnBullets.Pushed = false ;
			if(axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_OUTDENT ) == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_LATCHED)        
				btnOutdent.Pushed = true; 
			else
				btnOutdent.Pushed = false;
			if(axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_INDENT) == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_LATCHED)         
				btnIndent.Pushed= true; 
			else
				btnIndent.Pushed = false;
			if(axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_JUSTIFYLEFT) == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_LATCHED)        
				btnLeft.Pushed = true;        
			else
				btnLeft.Pushed = false;
			if(axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_JUSTIFYCENTER) == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_LATCHED)           
				btnCenter.Pushed= true;      
			else
				btnCenter.Pushed = false;
			if(axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_JUSTIFYRIGHT ) == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_LATCHED)           
				btnRight.Pushed = true;       
			else
				btnRight.Pushed = false;
			// The hyperlink button is enabled only while the editor reports Copy as enabled.
			if(IsCopyApplicable())
				btnLink.Enabled  = true;
			else
				btnLink.Enabled  = false;
		}
		private void cboFontSize_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Passes the selected item string as is ("1" to "7"), then moves focus back to the
			// editor and clears the argument. This also runs for the index set in HEdit_Load.
			ExecCommandObject = cboFontSize.SelectedItem;
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_SETFONTSIZE  ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );
			axEditor.Focus();
			ExecCommandObject = new object();			
		}

		private void cboFontName_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Sends the chosen font name string; setting the index in code, as HEdit_Load does,
			// triggers this too.
			ExecCommandObject = cboFontName.SelectedItem;
			axEditor.ExecCommand(DHTMLEDLib.DHTMLEDITCMDID.DECMD_SETFONTNAME  ,DHTMLEDLib.OLECMDEXECOPT.OLECMDEXECOPT_DONTPROMPTUSER ,ref ExecCommandObject );				
			axEditor.Focus();
			ExecCommandObject = new object();
		}
		
		public bool IsCutApplicable()
		{
			// True only when the status equals ENABLED exactly; LATCHED or any other status
			// returns false. The checks below follow the same rule.
			if(axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_CUT) == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_ENABLED)
				return true;
			else
				return false;
		}
		
		public bool IsCopyApplicable()
		{
			if(axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_COPY) == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_ENABLED)
				return true;
			else
				return false; 
		}

		public bool IsPasteAcceptable()
		{
			if( axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_PASTE) == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_ENABLED )
				return true;
			else
				return false; 
		}

		public bool IsDeleteApplicable()
		{
			if( axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_DELETE) == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_ENABLED )
				return true;
			else
				return false; 
		}
                
		public bool IsInsertImageApplicable()
		{
			if( axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_IMAGE) == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_ENABLED )
				return true;
			else
				return false; 
		}
		
		public bool IsInsertTableApplicable()
		{
			if( axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_INSERTTABLE) == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_ENABLED )
				return true;
			else
				return false; 
		}
		
		public bool IsInsertRowApplicable()
		{
			if( axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_INSERTROW) == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_ENABLED )
				return true;
			else
				return false; 
		}
		
		public bool IsInsertColApplicable()
		{
			if( axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_INSERTCOL) == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_ENABLED )
					return true;
			else
				return false; 
		}

		public bool IsInsertCellApplicable()
		{
			if( axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_INSERTCELL) == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_ENABLED )
					return true;
			else
				return false; 
		}

		public bool IsRedoApplicable()
		{
			if( axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_REDO)  == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_ENABLED )
				return true;
			else
				return false; 
		}

		public bool IsUndoApplicable()
		{
			if( axEditor.QueryStatus(DHTMLEDLib.DHTMLEDITCMDID.DECMD_UNDO)  == DHTMLEDLib.DHTMLEDITCMDF.DECMDF_ENABLED )
				return true;
			else
				return false; 
		}

		private object[] GetMenuStrings()
		{
			// Builds an array the same length as cxtMenu holding each item's text, separators
			// included, in menu order.
			object[] pbstrMenuItem = new object[cxtMenu.MenuItems.Count];
				
			for(int m = 0; m < cxtMenu.MenuItems.Count; m++)
			{
				pbstrMenuItem[m] = cxtMenu.MenuItems[m].Text;
			}
			return pbstrMenuItem;
		}
	
		private string[] GetMenuStates()
		{
			// One "0" string per cxtMenu item, matching the length of GetMenuStrings.
			string[] pdwMenuState = new string[cxtMenu.MenuItems.Count];
			for(int m = 0; m < cxtMenu.MenuItems.Count; m++)
			{
				pdwMenuState[m] = "0" ;
			}
			return pdwMenuState;
		}


		private void axEditor_ShowContextMenu(object sender, AxDHTMLEDLib._DHTMLEditEvents_ShowContextMenuEvent e)
		{

			// On other tabs the editor's context menu request is ignored; on the Text page, each
			// item is enabled from the editor's current command status before the menu is shown.
			if(tabMain.SelectedTab == this.pageText)
			{
				mnuUndo.Enabled = IsUndoApplicable();
				mnuRedo.Enabled= IsRedoApplicable();
				mnuCut.Enabled =IsCutApplicable();
				mnuCopy.Enabled=IsCopyApplicable();
				mnuPaste.Enabled=IsPasteAcceptable();
				mnuDelete.Enabled=IsDeleteApplicable();
				mnuTable.Enabled =IsInsertTableApplicable();
				mnuImage.Enabled =IsInsertImageApplicable();
				mnuRow.Enabled =IsInsertRowApplicable();
				mnuColoumn.Enabled=IsInsertColApplicable();
				mnuCell.Enabled=IsInsertCellApplicable();
				// The event's coordinates are used as given, relative to this control.
				cxtMenu.Show(this, new  Point(e.xPos, e.yPos));
			}
		}

		private void mnuUndo_Click(object sender, System.EventArgs e)
		{
			PerformUndo();
		}

		private void mnuRedo_Click(object sender, System.EventArgs e)
		{
			PerformRedo();
		}

		private void mnuCut_Click(object sender, System.EventArgs e)
		{
			PerformCut() ;
		}

		private void mnuCopy_Click(object sender, System.EventArgs e)
		{
			PerformCopy() ;
		}

		private void mnuPaste_Click(object sender, System.EventArgs e)
		{
			PerformPaste() ;
		}

		private void mnuDelete_Click(object sender, System.EventArgs e)
		{
			PerformDelete() ; 
		}

		private void mnuSelectAll_Click(object sender, System.EventArgs e)
		{
			PerformSelectAll() ;
		}

		private void mnuFind_Click(object sender, System.EventArgs e)
		{
			PerformFind();
		}

		private void mnuFont_Click(object sender, System.EventArgs e)
		{
			// Font, image, table, cell, line, color and hyperlink commands may leave a value in
			// the shared argument, so each of these handlers resets it afterwards.
			PerformFontChange();
			ExecCommandObject = new object();
		}

		private void mnuImage_Click(object sender, System.EventArgs e)
		{
			this.SelectionPicture();
			ExecCommandObject = new object();
		}

		private void mnuTable_Click(object sender, System.EventArgs e)
		{
			SelectionTable();
			ExecCommandObject = new object();
		}

		private void mnuColoumn_Click(object sender, System.EventArgs e)
		{
			this.SelectionColomn();
			ExecCommandObject = new object();
		}

		private void mnuRow_Click(object sender, System.EventArgs e)
		{
			this.SelectionRow();
			ExecCommandObject = new object();
		}

		private void mnuCell_Click(object sender, System.EventArgs e)
		{
			this.SelectionCell();
			ExecCommandObject = new object();
		}
		
		private void mnuLine_Click(object sender, System.EventArgs e)
		{
			SelectionLine();
			ExecCommandObject = new object();
		}

		private void mnuForeColor_Click(object sender, System.EventArgs e)
		{
			SelectionFontColor();
			ExecCommandObject = new object();
		}

		private void mnuBackColor_Click(object sender, System.EventArgs e)
		{
			SelectionFontBackColor();
			ExecCommandObject = new object();
		}

		private void mnuHyper_Click(object sender, System.EventArgs e)
		{
			SelectionLink();
			ExecCommandObject = new object();
		}

		private void axEditor_ContextMenuAction(object sender, AxDHTMLEDLib._DHTMLEditEvents_ContextMenuActionEvent e)
		{
			// Only item index 0 is handled, and it routes to the Cut menu item; other indexes do
			// nothing.
			switch(e.itemIndex)
			{
				case 0:
					this.mnuCut.PerformClick() ;
				break;
			}
		}

		private void mnuCutHTML_Click(object sender, System.EventArgs e)
		{
			PerformCutHTML();
		}

		private void mnuCopyHTML_Click(object sender, System.EventArgs e)
		{
			PerformCopyHTML();
		}

		private void mnuPasteHTML_Click(object sender, System.EventArgs e)
		{
			PerformPasteHTML();
		}

		private void mnuDelHTML_Click(object sender, System.EventArgs e)
		{
			PerformDeleteHTML();
		}

		private void mnuSelectHTML_Click(object sender, System.EventArgs e)
		{
			PerformSelectAllHTML();
		}

		public void InsertAsHtml(string strHtml)
		{
			try
			{
				// Tab 0 pastes the markup into the editor's selection. Tab 1 inserts the raw
				// string at the markup caret, which fires the coloring handler. On Preview nothing
				// is inserted, and all errors are swallowed.
				if(tabMain.SelectedIndex==0 )
					GetCurrentSelection().pasteHTML(strHtml);
				else if(tabMain.SelectedIndex == 1)
					rtEditor.Text = rtEditor.Text.Insert(rtEditor.SelectionStart,strHtml);
					
			}
			catch
			{
			}
		}

		private void rtEditor_TextChanged(object sender, System.EventArgs e)
		{
		
						
			int iSel;
			// A shorter or equal length with no selection is taken as a deletion, otherwise as an
			// insertion; both color from the live caret position. PerformDeleteHTML puts its caret
			// back from reach after its edit.
			if( rtEditor.Text.Length<=TextLength && rtEditor.SelectionLength ==0) //Backspace also Cut
			{
				// TextLength is refreshed in both branches so the next change compares against the
				// current length.
				TextLength = rtEditor.Text.Length;
				// A Backspace press skips the whole recoloring pass; the text around the deleted
				// character keeps its earlier colors.
				if( isBackSpace)
				{
					isBackSpace=false;
					return;	
				}
				iSel = rtEditor.SelectionStart; 
			}
			else
			{
				TextLength = rtEditor.Text.Length; 
				iSel = rtEditor.SelectionStart; 
			}
			
			int iLen = rtEditor.Text.Length ;
			int pos1=0;
			int pos2=0;
			int pos3=0;
			int pos4=0;
			int start=0;
			int end = iLen;
			// Focus moves to tabMain while the handler selects ranges to color, and returns to
			// rtEditor at the end.
			tabMain.Focus();
			try
			{	//Get Selecion boundary
				// Scans back from the caret for the nearest '<' already colored red, meaning a tag
				// colored by an earlier pass, and recoloring starts there. Index 0 is never
				// tested, so start stays 0 when no such tag is found.
				for(int i = iSel -1 ; i> 0 ; i--)
				{
					if(rtEditor.Text[i]=='<')
					{
						rtEditor.Select(i,1);
						if(rtEditor.SelectionColor == Color.Red) //Display a Tag bedore the Selection
						{
							start = i;
							pos2 = i; //Keep last 
							break;	
						}
					}
				}
			end = iLen;
			
			// Looks for the first '<' from just before the caret; if it is red, coloring stops
			// there, otherwise end stays at the text length. At caret 0 the index is -1, which
			// throws, and the catch sets end to the full length.
			for(int i = iSel-1; i< iLen ; i++)
			{
				if( rtEditor.Text[i] =='<')
				{
					rtEditor.Select(i,1);
					if(rtEditor.SelectionColor == Color.Red) end =i; //OR HTML 结束
					break;
				}
			}
			}
			catch{end = iLen;}//OR HTML Select 不能下
			
			// Each pass colors one tag and moves i to just after its '>'. Example: for "<b>hi</b>"
			// with start 0, the first pass colors "<" and ">" at 0 and 2 red and "b" blue, i
			// becomes 3, and the next pass colors "hi" black and the tag at 5..8.
			for(int i = start ;i<end; i=pos2,i++)
			{
				if( i<0 ) i=0;
				// Finds the next '<' between i and end; -1 means no further tag in this range.
				pos1= rtEditor.Find("<" , i ,end ,RichTextBoxFinds.None); //Get either start
				if(pos1==-1)
				{

					try
					{
						// With no '<' left before end, the text after the last '>' up to the next
						// '<' in the whole document, or to its end, is colored black.
						pos1 = rtEditor.Find("<" , pos2 + 1 ,iLen ,RichTextBoxFinds.None);
						rtEditor.Select(pos2 + 1,(pos1 == -1 ? iLen : pos1) - pos2 - 1); //Select HTML text between
						rtEditor.SelectionColor = Color.Black;//Show Content color
					}
					catch{;} 
					break;
				}
				// Colors the span from just after the previous '>' to this '<' black; the '<'
				// itself is included and turns red a few lines below.
				rtEditor.Select(pos2+1,pos1-pos2);
				rtEditor.SelectionColor = Color.Black;//Show Content color between > & <
				pos2 = rtEditor.Find(">" , pos1 , end , RichTextBoxFinds.None); //Get end
				// An unclosed tag: everything from the '<' on is colored black and the scan ends.
				if(pos2 ==-1)
				{
					rtEditor.Select(pos1 , end);
					rtEditor.SelectionColor = Color.Black;//Show Content color between > & <
					break;	
				}
				rtEditor.Select(pos1,1); //"<"
				rtEditor.SelectionColor = Color.Red;
				rtEditor.Select(pos2,1);//">"
				rtEditor.SelectionColor = Color.Red;

				rtEditor.Select(pos1+1,pos2-pos1-1); //Content
				rtEditor.SelectionColor = Color.Blue;
				
			// Colors each attribute name, from the space before it up to the '=', brown. Example:
			// in "<a href=x>", the space at 2 and the '=' at 7 give " href" brown, and j moves to
			// 8, where no further space is found.
			for(int j = pos1 +1 ; j< pos2; j=pos4,j++)
				{	
					//Get Attributes
					pos3 = rtEditor.Find(" " , j ,pos2 , RichTextBoxFinds.None); //Get either start
					if(pos3 ==-1)
					{
						break; //No attributes
					}
					pos4 = rtEditor.Find("=" , pos3 , pos2 , RichTextBoxFinds.None); //Get end
					if(pos4 ==-1)
					{
						break;	//No attributes
					}
					rtEditor.Select(pos3,pos4-pos3);
					rtEditor.SelectionColor = Color.Brown;	
						
				}
			}
		// Clears the coloring selection and puts the caret back at the position saved before
		// coloring, so typing continues where it was.
		rtEditor.Select(0,0);
		rtEditor.SelectionStart = iSel;
		//Modified and re-set collor environment
		rtEditor.Focus();
		}

		private void rtEditor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyDown fires before the text changes, so the flag is already set when the matching
			// TextChanged runs.
			if(e.KeyCode ==System.Windows.Forms.Keys.Back)
				PerformDeleteBackHTML();
		}
	
	}
}
