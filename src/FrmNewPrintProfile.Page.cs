/*
 * Lets a user lay out a print profile on a scaled picture of the page. SubReSetPage copies the
 * header held by ObjPrntSave into the side-panel inputs, sizes PicMain from the paper size, and
 * rebuilds the saved fields as PrnLabel controls, each also listed under its section node in
 * TVPrintField. SectionTop turns the five section heights into pixel bands. The paint handler
 * draws those bands, and SectionValidate keeps drags and alignments inside a field's own band. New
 * fields come from the column list through dtControl, and each placement, finished drag or
 * alignment is written back at once through objprt.Savedetails.
 */
namespace PrjPrinter
{
    #region using directives

    using System;
    using System.Data;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    using Calleria.PrintDesign;

    #endregion

    /// <summary>
    /// The design page: the profile's five sections drawn on PicMain and the fields placed on them.
    /// </summary>
    public partial class FrmNewPrintProfile
    {
        /// <summary>
        /// Pixels drawn for one unit of the header's sizes.
        /// </summary>
        private const int PageScale = 3;

        /// <summary>
        /// Holds the loaded profile's header. SubReSetPage copies it into the inputs, and
        /// SectionTop reads its section heights.
        /// </summary>
        private PrntSave ObjPrntSave = new PrntSave();
        /// <summary>
        /// Used for reads (profile types, column lists, saved fields), while objprt below is used
        /// for every save.
        /// </summary>
        private PrintData objprint = new PrintData();
        private PrintData objprt = new PrintData();
        private PrnDesign dd = new PrnDesign();
        private PrnSelectBox SelectBox = new PrnSelectBox();
        /// <summary>
        /// The fields the align buttons act on, with index 0 as the reference the others line up
        /// with. It is emptied whenever a profile loads.
        /// </summary>
        private PrnLabel[] _Labels = new PrnLabel[0];
        private PrnLabel copyobj;
        /// <summary>
        /// Backs LstSelectColumn with one row per placeable field: type, text and section.
        /// PastControl also reads its last row as the field to paste.
        /// </summary>
        private DataTable dtControl = new DataTable();
        /// <summary>
        /// Stays 0 until a profile is loaded. The paint handler draws nothing while it is 0, and
        /// new fields are saved under this ID.
        /// </summary>
        private int IntProfileID;
        private string strPrintFor = "";
        /// <summary>
        /// Drag state: true only between a left-button press on a field and its release.
        /// </summary>
        private bool mMouseDown;
        private Point MouseStart;
        /// <summary>
        /// Section that new fields go into, taken from CmbSection each time FillColumnList runs.
        /// </summary>
        private int CurrentSeaction;

        public FrmNewPrintProfile()
        {
            InitializeComponent();
            // FillColumnList adds rows by position, so the column order here must stay type, text,
            // section.
            dtControl.Columns.Add("FieldType");
            dtControl.Columns.Add("ControlString");
            dtControl.Columns.Add("Section", typeof(int));
        }

        private void FrmNewPrintProfile_Load(object sender, EventArgs e)
        {
            // Each combo gets its own table from GetProfileFor, so choosing a type in one does not
            // move the other.
            foreach (ComboBox Cmb in new[] { CmbProfileFor, cmdViewProfileFor })
            {
                Cmb.DisplayMember = "PPF_Name";
                Cmb.ValueMember = "PPF_Code";
                Cmb.DataSource = objprint.GetProfileFor();
            }
            // Lists the installed printers and preselects the default one, which a new
            // PrinterSettings reports.
            PrinterName.DataSource = PrinterSettings.InstalledPrinters.Cast<string>().ToList();
            PrinterName.SelectedItem = new PrinterSettings().PrinterName;
            CmbPrinterType.SelectedIndex = 0;
            cmbPaperMode.SelectedIndex = 0;
            CboCopyAs.SelectedIndex = 0;
            CboOrienation.SelectedIndex = 0;
            CmbSection.SelectedIndex = 0;
            // Starts with the profile panel open.
            SubWindows("Profile");
        }

        /// <summary>
        /// Shows the side panel of that name and hides the others; "" hides them all.
        /// </summary>
        private void SubWindows(string StrName)
        {
            foreach (Panel Pnl in new Panel[] { PnlProfile, PnlOpenProfile, PnlFieldSelect, PnlPrintField })
            {
                // Only the panel whose Name equals "Pnl" plus the given name stays visible, e.g.
                // "FieldSelect" shows PnlFieldSelect. An unknown name hides all four.
                Pnl.Visible = Pnl.Name == "Pnl" + StrName;
            }
        }

        /// <summary>
        /// Loads a saved profile: its header into the inputs and its fields onto the page.
        /// </summary>
        private void SubReSetPage(string StrProfileID)
        {
            // int.Parse throws on a non-numeric ID before any control is changed.
            IntProfileID = int.Parse(StrProfileID);
            // Fills ObjPrntSave's header fields, which the lines below copy into the inputs.
            ObjPrntSave.GetPrintHeaderData(IntProfileID);
            TxtprofileName.Text = ObjPrntSave.StrPPH_ProfileName;
            CmbProfileFor.SelectedValue = ObjPrntSave.StrPPH_ProfileFor;
            CboOrderby.SelectedValue = ObjPrntSave.StrPPH_OrderName;
            cbogroupby.SelectedValue = ObjPrntSave.StrPPH_GroupbyName;
            txtpaperHeight.Text = ObjPrntSave.DblPPH_PaperHeight.ToString();
            txtpaperwidth.Text = ObjPrntSave.DblPPH_PaperWidth.ToString();
            txtpaperHeader.Text = ObjPrntSave.DblPPH_PaperHeader.ToString();
            txtpageheader.Text = ObjPrntSave.DblPPH_PageHeader.ToString();
            txtpagedetails.Text = ObjPrntSave.DblPPH_PageDetail.ToString();
            txtpagefooter.Text = ObjPrntSave.DblPPH_PageFooter.ToString();
            txtpaperfooter.Text = ObjPrntSave.DblPPH_PaperFooter.ToString();
            txtackwidth.Text = ObjPrntSave.DblPPH_AckWidth.ToString();
            txtAckHeight.Text = ObjPrntSave.DblPPH_AckHeight.ToString();
            cmbPaperMode.SelectedIndex = ObjPrntSave.IntPPH_PaperModel;
            txtnoofrows.Text = ObjPrntSave.IntPPH_NoOfRows.ToString();
            txtnoofcopy.Text = ObjPrntSave.IntPPH_NoOfCopy.ToString();
            chksetdefault.Checked = ObjPrntSave.IntPPH_Default == 1;
            ChkwinPrint.Checked = ObjPrntSave.IntPPH_Winprint == 1;
            CmbPrinterType.SelectedIndex = ObjPrntSave.IntPPH_PrinterType;
            PrinterName.SelectedItem = ObjPrntSave.StrPPH_PrinterName;
            TxtForwardLine.Text = ObjPrntSave.IntPPH_forward.ToString();
            TxtBacKline.Text = ObjPrntSave.IntPPH_Backward.ToString();
            txtlinespace.Text = ObjPrntSave.IntPPH_linespace.ToString();
            ChkGroupTotal.Checked = ObjPrntSave.IntPPH_GroupbyTotal == 1;
            ChkActive.Checked = ObjPrntSave.IntPPH_Active == 1;
            chkmanualspace.Checked = ObjPrntSave.IntPPH_manualSpc == 1;
            chkmail.Checked = ObjPrntSave.IntPPH_Automail == 1;
            CboCopyAs.SelectedIndex = ObjPrntSave.IntPPH_CopyTobottom;
            txtcopySpace.Text = ObjPrntSave.DblPPH_CopySpace.ToString();
            // CboSize holds RawKind as text (see FillPaperSize), so the stored number is matched
            // as a string.
            CboSize.SelectedValue = ObjPrntSave.IntPPH_rawkind.ToString();
            // "L" selects Landscape; any other stored value falls back to Portrait.
            CboOrienation.SelectedIndex = ObjPrntSave.StrPPH_orientation == "L" ? 1 : 0;
            TxtCopyDesc.Text = ObjPrntSave.StrPPH_Copydesc;
            strPrintFor = ObjPrntSave.StrPPH_ProfileFor;
            dd.printmode = ObjPrntSave.IntPPH_PrinterType;
            TSBEditProfile.Visible = true;

            // Drops the previous profile's selection and fields before this one's are added.
            // ToList takes a copy so removing controls does not alter the collection being looped
            // over.
            dd.ObjCurrent = null;
            Array.Resize(ref _Labels, 0);
            SelectBox.HideHandles();
            foreach (PrnLabel Lbl in PicMain.Controls.OfType<PrnLabel>().ToList())
            {
                PicMain.Controls.Remove(Lbl);
            }
            TVPrintField.Nodes.Clear();
            // Adds one root node per section, in CmbSection order, so a node's index equals its
            // section number, which AddToPage relies on.
            foreach (object Section in CmbSection.Items)
            {
                TVPrintField.Nodes.Add(Section.ToString());
            }
            // The page is PageScale pixels per paper unit: a width of 210 gives 630 pixels.
            PicMain.Size = new Size((int)(ObjPrntSave.DblPPH_PaperWidth * PageScale), (int)(ObjPrntSave.DblPPH_PaperHeight * PageScale));
            foreach (DataRow Row in objprint.GetDSPrnDetails(IntProfileID).Tables[0].Rows)
            {
                // BackColor is rebuilt from the ARGB int Savedetails stored, and "as byte[]"
                // leaves BKimage null for a NULL column.
                PrnLabel Lbl = new PrnLabel
                {
                    ID = Convert.ToInt32(Row["PPD_ID"]), FieldType = Row["PPD_FieldType"].ToString(), Text = Row["PPD_Text"].ToString(),
                    Section = Convert.ToInt32(Row["PPD_Section"]), ParentID = Convert.ToInt32(Row["PPD_ParentID"]), QryID = Convert.ToInt32(Row["PPD_QryID"]),
                    BackColor = Color.FromArgb(Convert.ToInt32(Row["PPD_BackColor"])), BKimage = Row["PPD_BKimage"] as byte[]
                };
                // Stored positions are page pixels that already include the section's top offset.
                Lbl.SetBounds(Convert.ToInt32(Row["PPD_Left"]), Convert.ToInt32(Row["PPD_Top"]), Convert.ToInt32(Row["PPD_Width"]), Convert.ToInt32(Row["PPD_Height"]));
                AddToPage(Lbl);
            }
            // Repaints the section bands for the new page size.
            PicMain.Refresh();
            FillColumnList();
        }

        /// <summary>
        /// Puts a saved field on the page and under its section in the Fields tree.
        /// </summary>
        private void AddToPage(PrnLabel Lbl)
        {
            // The name is also the tree node key, so a new field needs its database ID first;
            // PastControl saves before calling this.
            Lbl.Name = "PrnLabel" + Lbl.ID;
            Lbl.BorderStyle = BorderStyle.FixedSingle;
            SetFieldColor(Lbl);
            if (Lbl.BKimage != null)
            {
                Lbl.Image = Image.FromStream(new MemoryStream(Lbl.BKimage));
            }
            // Dragging moves the field and saves it on release, while a click goes to SelectBox.
            Lbl.MouseDown += ctrlToMove_MouseDown;
            Lbl.MouseMove += ctrlToMove_MouseMove;
            Lbl.MouseUp += ctrlToMove_MouseUp;
            Lbl.Click += SelectBox.SelectControl;
            // Boxes get the image, colour and layering menu; every other field type gets Remove
            // and Edit Profile.
            Lbl.ContextMenuStrip = Lbl.FieldType == "Box" ? BoxMenu : CMTemp;
            PicMain.Controls.Add(Lbl);
            // Only five root nodes exist, so a Section outside 0 to 4 throws here.
            TVPrintField.Nodes[Lbl.Section].Nodes.Add(Lbl.Name, Lbl.Text);
        }

        /// <summary>
        /// Places the field of dtControl's last row at x, y within the section, saves it and
        /// removes that row.
        /// </summary>
        private void PastControl(int x, int y, int Section)
        {
            // The last row is the one LstSelectColumn_DoubleClick has just appended.
            DataRow Row = dtControl.Rows[dtControl.Rows.Count - 1];
            PrnLabel Lbl = new PrnLabel { FieldType = Row["FieldType"].ToString(), Text = Row["ControlString"].ToString(), Section = Section, BackColor = Color.White };
            Size DefaultSize = Lbl.FieldType == "Horizontal Line" ? new Size(100, 2)
                : Lbl.FieldType == "Vertical Line" ? new Size(2, 50)
                : Lbl.FieldType == "Box" ? new Size(100, 50) : new Size(100, 20);
            // x counts from the page's left edge and y from the section's top. With heights 20 and
            // 15, section 2 starts at 105 pixels, so y 10 lands at 115.
            Lbl.Bounds = new Rectangle(new Point(x, SectionTop(Section) + y), DefaultSize);
            // ID is 0 here, so this inserts and sets the new ID before AddToPage names the label
            // from it.
            objprt.Savedetails(Lbl, IntProfileID, dd.printmode);
            AddToPage(Lbl);
            Lbl.BringToFront();
            // Removing the temporary row leaves dtControl as the list showed it before the
            // double-click.
            dtControl.Rows.Remove(Row);
        }

        private void LstSelectColumn_DoubleClick(object sender, EventArgs e)
        {
            if (LstSelectColumn.SelectedItem == null) return;
            // Appends a copy of the chosen row to dtControl for PastControl to read.
            dtControl.Rows.Add(((DataRowView)LstSelectColumn.SelectedItem).Row.ItemArray);
            PastControl(10, 10, CurrentSeaction);
        }

        /// <summary>
        /// Top of a section in pixels: the heights of the sections before it added up.
        /// </summary>
        private int SectionTop(int Section)
        {
            // Heights in section order: paper header, page header, page detail, page footer, paper
            // footer.
            float[] Heights = { ObjPrntSave.DblPPH_PaperHeader, ObjPrntSave.DblPPH_PageHeader, ObjPrntSave.DblPPH_PageDetail, ObjPrntSave.DblPPH_PageFooter, ObjPrntSave.DblPPH_PaperFooter };
            // Sums the heights of the sections before this one. With 20, 15, 100, 15 and 10,
            // section 2 starts at (20+15)*3 = 105, and section 5 gives the page bottom at 480.
            return (int)(Heights.Take(Section).Sum() * PageScale);
        }

        /// <summary>
        /// Moves the field by dx, dy when it stays within the page width and its own section;
        /// otherwise leaves it and returns false.
        /// </summary>
        private bool SectionValidate(PrnLabel lbl, int dx, int dy = 0)
        {
            // The band of section s runs from SectionTop(s) to SectionTop(s+1). In the example,
            // section 1 spans 60 to 105, so a field 20 high can have its top at most at 85.
            Rectangle Moved = new Rectangle(lbl.Left + dx, lbl.Top + dy, lbl.Width, lbl.Height);
            if (Moved.Left < 0 || Moved.Right > PicMain.Width || Moved.Top < SectionTop(lbl.Section) || Moved.Bottom > SectionTop(lbl.Section + 1))
            {
                // A rejected move leaves the field where it was. The drag and align handlers do
                // not check the result, so a rejected step simply does nothing.
                return false;
            }
            lbl.Location = Moved.Location;
            return true;
        }

        private void PicMain_Paint(object sender, PaintEventArgs e)
        {
            if (IntProfileID == 0) return;
            for (int i = 0; i < CmbSection.Items.Count; i++)
            {
                // Each band is outlined one pixel smaller both ways so its right and bottom edges
                // stay inside the picture.
                e.Graphics.DrawRectangle(Pens.Gray, 0, SectionTop(i), PicMain.Width - 1, SectionTop(i + 1) - SectionTop(i) - 1);
                // The section name sits 100 pixels left of the page's right edge and 2 below the
                // band's top.
                e.Graphics.DrawString(CmbSection.Items[i].ToString(), Font, Brushes.Gray, PicMain.Width - 100, SectionTop(i) + 2);
            }
        }

        /// <summary>
        /// Fills the column list with the current section's columns, the lines and the box.
        /// </summary>
        private void FillColumnList()
        {
            CurrentSeaction = CmbSection.SelectedIndex;
            dtControl.Clear();
            // Page Detail (index 2) offers detail columns (type 1); every other section offers
            // header columns (type 0). The query ID is 0 here.
            foreach (DataRow Row in objprint.GetColumnName(CurrentSeaction == 2 ? 1 : 0, 0, strPrintFor).Rows)
            {
                dtControl.Rows.Add(Row["FieldType"], Row["ColumnName"], CurrentSeaction);
            }
            // The two lines and the box are offered for every section.
            foreach (string StrType in new[] { "Horizontal Line", "Vertical Line", "Box" })
            {
                dtControl.Rows.Add(StrType, StrType, CurrentSeaction);
            }
            LstSelectColumn.DataSource = dtControl;
            LstSelectColumn.DisplayMember = "ControlString";
        }

        private void FillProfileName()
        {
            // Members are set before DataSource so the combo shows names as soon as it is bound.
            CmbProfile.DisplayMember = "PPH_ProfileName";
            CmbProfile.ValueMember = "PPH_ProfileID";
            CmbProfile.DataSource = objprint.GetProfileName(cmdViewProfileFor.SelectedValue.ToString());
        }

        private void FillOrderby(string StrProfileFor)
        {
            // Order By and Group By both list the profile type's detail columns.
            Bind(CboOrderby, objprint.GetColumnName(1, 0, StrProfileFor));
        }

        private void FillGroupby(string StrProfileFor)
        {
            Bind(cbogroupby, objprint.GetColumnName(1, 0, StrProfileFor));
        }

        private static void Bind(ComboBox Cmb, DataTable Dt)
        {
            // Both members are ColumnName, so SelectedValue is the column name itself, which
            // SubReSetPage assigns from the header.
            Cmb.DisplayMember = "ColumnName";
            Cmb.ValueMember = "ColumnName";
            Cmb.DataSource = Dt;
        }

        /// <summary>
        /// The default printer's paper sizes, their RawKind as the value.
        /// </summary>
        private void FillPaperSize()
        {
            DataTable Dt = new DataTable();
            Dt.Columns.Add("PaperName");
            Dt.Columns.Add("RawKind");
            foreach (PaperSize Size in new PrinterSettings().PaperSizes)
            {
                // RawKind is stored as text, and SubReSetPage matches it with
                // IntPPH_rawkind.ToString().
                Dt.Rows.Add(Size.PaperName, Size.RawKind.ToString());
            }
            CboSize.DisplayMember = "PaperName";
            CboSize.ValueMember = "RawKind";
            CboSize.DataSource = Dt;
        }

        private void ctrlToMove_MouseDown(object sender, MouseEventArgs e)
        {
            // Any mouse button makes the pressed field the current one and shows it in the
            // property grid. Only the left button starts a drag.
            dd.ObjCurrent = (PrnLabel)sender;
            PPGmain.SelectedObject = dd.ObjCurrent;
            mMouseDown = e.Button == MouseButtons.Left;
            // Grab point, in the field's own coordinates.
            MouseStart = e.Location;
        }

        private void ctrlToMove_MouseMove(object sender, MouseEventArgs e)
        {
            if (mMouseDown)
            {
                // e is relative to the field, so e minus the grab point is the distance moved
                // since the last accepted step. Grabbed at (5,5), a move event at (12,5) shifts it
                // 7 right, after which the cursor sits at (5,5) of the moved field again.
                SectionValidate((PrnLabel)sender, e.X - MouseStart.X, e.Y - MouseStart.Y);
                // Keeps the selection handles on the field as it moves.
                SelectBox.MoveHandles();
            }
        }

        private void ctrlToMove_MouseUp(object sender, MouseEventArgs e)
        {
            if (mMouseDown)
            {
                mMouseDown = false;
                // Saves once per drag, on release, rather than on every move.
                objprt.Savedetails((PrnLabel)sender, IntProfileID, dd.printmode);
                // Refreshes so the grid shows the new Left and Top.
                PPGmain.Refresh();
            }
        }

        private void TSBSubWindow_Click(object sender, EventArgs e)
        {
            // The button's Tag names the panel: OpenProfile, Profile, FieldSelect or PrintField.
            SubWindows(((ToolStripItem)sender).Tag.ToString());
        }

        /// <summary>
        /// Lines the selected fields up with the first one's left, right, top or bottom edge.
        /// </summary>
        private void TSBAlign_Click(object sender, EventArgs e)
        {
            if (_Labels.Length == 0) return;
            PrnLabel First = _Labels[0];
            foreach (PrnLabel Lbl in _Labels)
            {
                // Offsets run from each field to the first one: First.Left 40 and a field at 70
                // give dx -30. The first field itself gets 0.
                if (sender == TSBLeft) SectionValidate(Lbl, First.Left - Lbl.Left);
                else if (sender == TSBRight) SectionValidate(Lbl, First.Right - Lbl.Right);
                else if (sender == TSBTop) SectionValidate(Lbl, 0, First.Top - Lbl.Top);
                else SectionValidate(Lbl, 0, First.Bottom - Lbl.Bottom);
                // Saved even when SectionValidate rejected the move, which then rewrites the
                // unchanged position.
                objprt.Savedetails(Lbl, IntProfileID, dd.printmode);
            }
        }
    }
}
