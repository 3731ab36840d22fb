namespace PrjPrinter
{
    #region using directives

    using System.Drawing;
    using System.Windows.Forms;

    #endregion

    partial class FrmNewPrintProfile
    {
        private ToolStrip TSMain;
        private ToolStripButton TSBOpenProfile, TSBEditProfile, TSBFieldSelect, TSBFields, TSBLeft, TSBRight, TSBTop, TSBBottom;
        private ToolStripLabel tbllabprofilename;
        private StatusStrip SSMain;
        private ToolStripStatusLabel TSSStatus;
        private TableLayoutPanel PnlProfile, PnlOpenProfile, PnlFieldSelect, PnlPrintField;
        private Panel PnlPage;
        private TextBox TxtprofileName, txtpaperHeight, txtpaperwidth, txtpaperHeader, txtpageheader, txtpagedetails, txtpagefooter, txtpaperfooter,
            txtackwidth, txtAckHeight, txtnoofrows, txtnoofcopy, TxtForwardLine, TxtBacKline, txtlinespace, txtcopySpace, TxtCopyDesc;
        private ComboBox CmbProfileFor, PrinterName, CmbPrinterType, cmbPaperMode, CboSize, CboOrienation, CboOrderby, cbogroupby, CboCopyAs,
            cmdViewProfileFor, CmbProfile, CmbSection;
        private CheckBox chksetdefault, ChkwinPrint, ChkGroupTotal, ChkActive, chkmanualspace, chkmail;
        private Button Cmdsave, CmdCancel, BtnAddchildProfile, CmdView, BtnEdit, Cmdexportprofile;
        private PictureBox PicMain, pictureBox1, pictureBox2, pictureBox3, PicAddLabel;
        private ListBox LstSelectColumn;
        private TreeView TVPrintField;
        private PropertyGrid PPGmain;
        private ContextMenuStrip CMTemp, BoxMenu;
        private FolderBrowserDialog folderBrowserDialog1;

        private void InitializeComponent()
        {
            SuspendLayout();
            Controls.Add(PnlPage = new Panel { Dock = DockStyle.Fill, AutoScroll = true });
            PnlPage.Controls.Add(PicMain = new PictureBox { BackColor = Color.White, Location = new Point(10, 10) });

            PnlProfile = SidePanel("PnlProfile");
            Row(PnlProfile, "Profile Name", TxtprofileName = new TextBox());
            Row(PnlProfile, "Profile For", CmbProfileFor = Combo());
            Row(PnlProfile, "Printer", PrinterName = Combo());
            Row(PnlProfile, "Printer Type", CmbPrinterType = Combo("Laser", "Dot Matrix"));
            Row(PnlProfile, "Paper Mode", cmbPaperMode = Combo("Full Page", "Fixed Rows"));
            Row(PnlProfile, "Paper Size", CboSize = Combo());
            Row(PnlProfile, "Orientation", CboOrienation = Combo("Portrait", "Landscape"));
            Row(PnlProfile, "Paper Height", txtpaperHeight = new TextBox());
            Row(PnlProfile, "Paper Width", txtpaperwidth = new TextBox());
            Row(PnlProfile, "Paper Header", txtpaperHeader = new TextBox());
            Row(PnlProfile, "Page Header", txtpageheader = new TextBox());
            Row(PnlProfile, "Page Detail", txtpagedetails = new TextBox());
            Row(PnlProfile, "Page Footer", txtpagefooter = new TextBox());
            Row(PnlProfile, "Paper Footer", txtpaperfooter = new TextBox());
            Row(PnlProfile, "Ack Width", txtackwidth = new TextBox());
            Row(PnlProfile, "Ack Height", txtAckHeight = new TextBox());
            Row(PnlProfile, "No of Rows", txtnoofrows = new TextBox());
            Row(PnlProfile, "No of Copies", txtnoofcopy = new TextBox());
            Row(PnlProfile, "Forward Lines", TxtForwardLine = new TextBox());
            Row(PnlProfile, "Backward Lines", TxtBacKline = new TextBox());
            Row(PnlProfile, "Line Space", txtlinespace = new TextBox());
            Row(PnlProfile, "Order By", CboOrderby = Combo());
            Row(PnlProfile, "Group By", cbogroupby = Combo());
            Row(PnlProfile, "Copy As", CboCopyAs = Combo("New Page", "Bottom"));
            Row(PnlProfile, "Copy Space", txtcopySpace = new TextBox());
            Row(PnlProfile, "Copy Description", TxtCopyDesc = new TextBox());
            PnlProfile.Controls.AddRange(new Control[]
            {
                chksetdefault = new CheckBox { Text = "Set Default", AutoSize = true }, ChkwinPrint = new CheckBox { Text = "Windows Print", AutoSize = true },
                ChkGroupTotal = new CheckBox { Text = "Group Total", AutoSize = true }, ChkActive = new CheckBox { Text = "Active", AutoSize = true, Checked = true },
                chkmanualspace = new CheckBox { Text = "Manual Space", AutoSize = true }, chkmail = new CheckBox { Text = "Auto Mail", AutoSize = true },
                Cmdsave = new Button { Text = "Save" }, CmdCancel = new Button { Text = "Cancel" },
                BtnAddchildProfile = new Button { Text = "Add Child Profile", AutoSize = true, Visible = false }
            });

            PnlOpenProfile = SidePanel("PnlOpenProfile");
            Row(PnlOpenProfile, "Close", pictureBox1 = Blank());
            Row(PnlOpenProfile, "Profile For", cmdViewProfileFor = Combo());
            Row(PnlOpenProfile, "Profile", CmbProfile = Combo());
            PnlOpenProfile.Controls.AddRange(new Control[]
            {
                CmdView = new Button { Text = "View" }, Cmdexportprofile = new Button { Text = "Export" }, BtnEdit = new Button { Text = "Edit", Visible = false }
            });

            PnlFieldSelect = SidePanel("PnlFieldSelect");
            Row(PnlFieldSelect, "Close", pictureBox2 = Blank());
            Row(PnlFieldSelect, "Section", CmbSection = Combo("Paper Header", "Page Header", "Page Detail", "Page Footer", "Paper Footer"));
            Row(PnlFieldSelect, "Columns", LstSelectColumn = new ListBox { Height = 300 });
            Row(PnlFieldSelect, "Add Label", PicAddLabel = Blank());

            PnlPrintField = SidePanel("PnlPrintField");
            Row(PnlPrintField, "Close", pictureBox3 = Blank());
            Row(PnlPrintField, "", TVPrintField = new TreeView { Height = 250, HideSelection = false });
            Row(PnlPrintField, "", PPGmain = new PropertyGrid { Height = 350 });

            Controls.Add(TSMain = new ToolStrip());
            TSMain.Items.AddRange(new ToolStripItem[]
            {
                TSBOpenProfile = new ToolStripButton("Open Profile", null, TSBSubWindow_Click) { Tag = "OpenProfile" },
                TSBEditProfile = new ToolStripButton("Edit Profile", null, TSBSubWindow_Click) { Tag = "Profile", Visible = false },
                TSBFieldSelect = new ToolStripButton("Add Fields", null, TSBSubWindow_Click) { Tag = "FieldSelect" },
                TSBFields = new ToolStripButton("Fields", null, TSBSubWindow_Click) { Tag = "PrintField" },
                TSBLeft = new ToolStripButton("Align Left", null, TSBAlign_Click) { Enabled = false },
                TSBRight = new ToolStripButton("Align Right", null, TSBAlign_Click) { Enabled = false },
                TSBTop = new ToolStripButton("Align Top", null, TSBAlign_Click) { Enabled = false },
                TSBBottom = new ToolStripButton("Align Bottom", null, TSBAlign_Click) { Enabled = false },
                tbllabprofilename = new ToolStripLabel()
            });
            Controls.Add(SSMain = new StatusStrip());
            SSMain.Items.Add(TSSStatus = new ToolStripStatusLabel());

            CMTemp = new ContextMenuStrip();
            CMTemp.Items.Add("Remove", null, removeToolStripMenuItem_Click);
            CMTemp.Items.Add("Edit Profile", null, editProfileToolStripMenuItem_Click);
            BoxMenu = new ContextMenuStrip();
            BoxMenu.Items.Add("Add Image", null, addImageToolStripMenuItem_Click);
            BoxMenu.Items.Add("Back Color", null, backColorToolStripMenuItem_Click);
            BoxMenu.Items.Add("Send To Back", null, sendToBackToolStripMenuItem_Click);
            BoxMenu.Items.Add("Bring To Front", null, bringToFrontToolStripMenuItem_Click);
            folderBrowserDialog1 = new FolderBrowserDialog();

            Cmdsave.Click += Cmdsave_Click;
            CmdCancel.Click += CmdCancel_Click;
            CmdView.Click += CmdView_Click;
            BtnEdit.Click += BtnEdit_Click;
            Cmdexportprofile.Click += Cmdexportprofile_Click;
            CmbSection.SelectedIndexChanged += CmbSection_SelectedIndexChanged;
            cmdViewProfileFor.SelectedIndexChanged += cmdViewProfileFor_SelectedIndexChanged;
            CmbProfileFor.SelectedIndexChanged += CmbProfileFor_SelectedIndexChanged;
            CmbPrinterType.SelectedIndexChanged += CmbPrinterType_SelectedIndexChanged;
            cmbPaperMode.SelectedIndexChanged += cmbPaperMode_SelectedIndexChanged;
            pictureBox1.Click += pictureBox1_Click_1;
            pictureBox2.Click += pictureBox2_Click;
            pictureBox3.Click += pictureBox3_Click;
            PicAddLabel.Click += pictureBox1_Click;
            LstSelectColumn.DoubleClick += LstSelectColumn_DoubleClick;
            TVPrintField.AfterSelect += TVPrintField_AfterSelect;
            PicMain.Paint += PicMain_Paint;
            Load += FrmNewPrintProfile_Load;
            KeyDown += FrmNewPrintProfile_KeyDown;
            KeyUp += FrmNewPrintProfile_KeyUp;

            ClientSize = new Size(1100, 720);
            KeyPreview = true;
            Text = "Print Profile";
            ResumeLayout();
        }

        /// <summary>
        /// One of the side panels, docked right: a caption column and an input column.
        /// </summary>
        private TableLayoutPanel SidePanel(string StrName)
        {
            TableLayoutPanel Pnl = new TableLayoutPanel { Name = StrName, Dock = DockStyle.Right, Width = 340, ColumnCount = 2, AutoScroll = true, Visible = false };
            Pnl.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            Pnl.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            Controls.Add(Pnl);
            return Pnl;
        }

        private static void Row(TableLayoutPanel Pnl, string StrCaption, Control Input)
        {
            Input.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            Pnl.Controls.Add(new Label { Text = StrCaption, AutoSize = true, Anchor = AnchorStyles.Left });
            Pnl.Controls.Add(Input);
        }

        private static ComboBox Combo(params string[] Items)
        {
            ComboBox Cmb = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
            Cmb.Items.AddRange(Items);
            return Cmb;
        }

        /// <summary>
        /// A picture box without art: blank, with a border.
        /// </summary>
        private static PictureBox Blank()
        {
            return new PictureBox { Size = new Size(16, 16), MaximumSize = new Size(16, 16), BorderStyle = BorderStyle.FixedSingle };
        }
    }
}
