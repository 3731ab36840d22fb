/*
 * A print-profile designer form: it saves a profile's page settings, opens and exports profiles,
 * and edits the fields placed on the PicMain design surface as PrnLabel controls. Cmdsave_Click
 * checks the inputs and copies the form values into ObjPrntSave. It then checks the section
 * heights against the paper height, saves, and moves on to field selection. Export reads the
 * header and detail rows as DataSets and either writes them to an XML file or uploads them as an
 * XML string. The keyboard handlers share dd.ObjCurrent, a single current field, and _Labels, a
 * multi-selection array. KeyDown moves, resizes, deletes or pastes fields, and KeyUp persists them
 * through objprt.Savedetails.
 */
namespace PrjPrinter
{
    #region using directives    

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Windows.Forms;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Drawing;
    using System.Data.SqlClient;
    using System.Linq;

    using GarreDor.Common;

    using Calleria.PrintDesign;
    using Calleria.PrintExport;
    using GarreDor;
    using System.Xml.Linq;
    using System.Runtime.InteropServices;
    using System.Windows.Interop;
    using System.Net.Mail;
    using System.Management;
    #endregion


    public partial class FrmNewPrintProfile : Form
    {
        /// <summary>
        /// Cmdsave_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cmdsave_Click(object sender, EventArgs e)
        {
            // An empty profile name or printer name stops the save before any value has been
            // copied into ObjPrntSave.
            if (TxtprofileName.Text == "")
            {
                MessageBox.Show("Enter the Profile Name");
                TxtprofileName.Focus();
                return;
            }
            if (PrinterName.Text == "")
            {
                MessageBox.Show("Select the Default Printer");
                PrinterName.Focus();
                return;
            }
           
            // When StrPPH_ProfileFor is empty the prompt is skipped. Answering No aborts the whole
            // save with nothing written; on Yes the old type's fields are removed only once every
            // check below has passed.
            bool BlnRemoveFields = false;
            if (ObjPrntSave.StrPPH_ProfileFor != "" && ObjPrntSave.StrPPH_ProfileFor != CmbProfileFor.SelectedValue.ToString())
            {

                // Button2 is the default, so pressing Enter at this prompt answers No and cancels
                // the save.
                DialogResult DRes = MessageBox.Show("Do you want to Change Profile For....? If yes, field to be removed.", "Profile Mapping", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (DRes== DialogResult.Yes)
                {
                    BlnRemoveFields = true;
                }
                else
                {
                    CmbProfileFor.Focus();
                    return;
                }
            }

            // From here the form values are written into ObjPrntSave one by one. If a later check
            // returns early, the object keeps these edited values in memory, but nothing is
            // persisted until SavePrintHeaderData runs.
            ObjPrntSave.StrPPH_ProfileName = TxtprofileName.Text;
            // A combo with nothing selected stores an empty string instead of calling ToString on
            // a null value.
            if (CboOrderby.SelectedValue != null)
            {
               ObjPrntSave.StrPPH_OrderName = CboOrderby.SelectedValue.ToString();
            }
            else
            {
                ObjPrntSave.StrPPH_OrderName = "";
            }
            if (cbogroupby.SelectedValue != null)
            {
                ObjPrntSave.StrPPH_GroupbyName = cbogroupby.SelectedValue.ToString();
            }
            else
            {
                ObjPrntSave.StrPPH_GroupbyName = "";
            }
            // textboxchk writes "0" into any empty box first, so a blank parses as zero. Text that
            // is not a number makes float.Parse throw, which ends the handler here.
            ObjPrntSave.DblPPH_PaperHeight = float.Parse(textboxchk(txtpaperHeight).Text);
            ObjPrntSave.DblPPH_PaperWidth = float.Parse(textboxchk(txtpaperwidth).Text);
            ObjPrntSave.DblPPH_PaperHeader = float.Parse(textboxchk(txtpaperHeader).Text);
            ObjPrntSave.DblPPH_PageHeader = float.Parse(textboxchk(txtpageheader).Text);
            ObjPrntSave.DblPPH_PageDetail = float.Parse(textboxchk(txtpagedetails).Text);
            ObjPrntSave.DblPPH_PageFooter = float.Parse(textboxchk(txtpagefooter).Text);
            ObjPrntSave.DblPPH_PaperFooter = float.Parse(textboxchk(txtpaperfooter).Text);
            ObjPrntSave.DblPPH_AckWidth = float.Parse(textboxchk(txtackwidth).Text);
            ObjPrntSave.DblPPH_AckHeight = float.Parse(textboxchk(txtAckHeight).Text);       
            // Row count, copy count and the line-movement values go through int.Parse, so "2.5"
            // throws here even though the same text is accepted for the float fields above.
            ObjPrntSave.IntPPH_NoOfRows = int.Parse(textboxchk(txtnoofrows).Text);
            ObjPrntSave.IntPPH_NoOfCopy = int.Parse(textboxchk(txtnoofcopy).Text);
            // Check boxes are stored as 1 or 0 flags.
            ObjPrntSave.IntPPH_Default = chksetdefault.Checked ? 1 : 0;
            ObjPrntSave.IntPPH_Winprint = ChkwinPrint.Checked ? 1 : 0;
            // Paper mode and printer type are stored by list position, not by text, so the order
            // of those combo items fixes what a saved value means. Paper mode 1 is the one that
            // makes the row count editable, and printer type 1 is the one that enables Windows
            // printing.
            ObjPrntSave.IntPPH_PaperModel = cmbPaperMode.SelectedIndex ;
            ObjPrntSave.IntPPH_PrinterType = CmbPrinterType.SelectedIndex;
            ObjPrntSave.StrPPH_PrinterName = PrinterName.SelectedValue.ToString();
            ObjPrntSave.IntPPH_forward = int.Parse(textboxchk(TxtForwardLine).Text);
            ObjPrntSave.IntPPH_Backward = int.Parse(textboxchk(TxtBacKline).Text);
            ObjPrntSave.IntPPH_linespace  = int.Parse(textboxchk(txtlinespace).Text);
            ObjPrntSave.IntPPH_GroupbyTotal = ChkGroupTotal.Checked ? 1 : 0;
            ObjPrntSave.IntPPH_Active = ChkActive.Checked ? 1 : 0;
            ObjPrntSave.IntPPH_manualSpc = chkmanualspace.Checked ? 1 : 0;
            ObjPrntSave.IntPPH_Automail = chkmail.Checked ? 1 : 0;
            ObjPrntSave.IntPPH_CopyTobottom = CboCopyAs.SelectedIndex;
            // Copy space is blanked to "0" directly rather than through textboxchk, which has the
            // same effect.
            if (txtcopySpace.Text == "")
            {
                txtcopySpace.Text = "0";
            }
            ObjPrntSave.DblPPH_CopySpace = float.Parse(txtcopySpace.Text);

            // The paper size value is converted with CommonUtil.ConvertToInt. With no selection, 0
            // is stored.
            if (CboSize.SelectedValue != null)
            {
                ObjPrntSave.IntPPH_rawkind = CommonUtil.ConvertToInt(CboSize.SelectedValue.ToString());
            }
            else
            {
                ObjPrntSave.IntPPH_rawkind = 0;
            }
            // Index 0 maps to "P". Every other index maps to "L", including -1 when nothing is
            // selected.
            if (CboOrienation.SelectedIndex==0)
            {
                ObjPrntSave.StrPPH_orientation = "P";
            }
            else
            {
                ObjPrntSave.StrPPH_orientation = "L";
            }
           
            ObjPrntSave.StrPPH_Copydesc  = TxtCopyDesc.Text ;
            // This form always stores 0 for IntPPH_Scape.
            ObjPrntSave.IntPPH_Scape  = 0;

            // Worked example: paper height 11 with sections 1 + 1 + 7 + 1 + 0.5 gives 10.5, a
            // difference of 0.5. An allowance of 0.5 passes because the test is strictly greater;
            // an allowance of 0.25 rejects it. Math.Abs makes sections that are too tall fail the
            // same way as sections that are too short.
            float TotSectionHeight = ObjPrntSave.DblPPH_PaperHeader + ObjPrntSave.DblPPH_PageHeader + ObjPrntSave.DblPPH_PageDetail + ObjPrntSave.DblPPH_PageFooter + ObjPrntSave.DblPPH_PaperFooter;

            float HeightDifference = Math.Abs(ObjPrntSave.DblPPH_PaperHeight - TotSectionHeight);
            // The allowance is read from the optid column of the Options row named AllowDiffht,
            // and ISNULL turns a NULL there into 0. An allowance of 0 means the sections must add
            // up exactly to the paper height.
            float AllowDiffht = CommonUtil.ConvertTofloat(new DatabaseUtil().GetValue("Select ISNULL(optid,0) from Options where  optname='AllowDiffht'",0).ToString());
            if (HeightDifference > AllowDiffht)
            {
                MessageBox.Show("Paper Height and Session Height mismatch...");
                txtpaperHeight.Focus();
                return;
            }
      
            // Reached only after every check above has passed. The old type stays in
            // StrPPH_ProfileFor until here, so a refused save asks again on the next try.
            if (BlnRemoveFields)
            {
                // The removal runs twice, with first argument 0 and then 1. Each run passes the
                // column list for the old type and the column list for the new type, keyed by the
                // form's current IntProfileID.
                DataTable DtMD = objprint.GetColumnName(0, 0, ObjPrntSave.StrPPH_ProfileFor);
                DataTable DtD = objprint.GetColumnName(0, 0, CmbProfileFor.SelectedValue.ToString());
                objprint.ProfileMisMatchColumnRemove(IntProfileID, DtMD, DtD);

                DtMD = objprint.GetColumnName(1, 0, ObjPrntSave.StrPPH_ProfileFor);
                DtD = objprint.GetColumnName(1, 0, CmbProfileFor.SelectedValue.ToString());
                objprint.ProfileMisMatchColumnRemove(IntProfileID, DtMD, DtD);
            }
            // The new type is committed only after the removal, and strPrintFor is set to match it
            // for the rest of the form.
            ObjPrntSave.StrPPH_ProfileFor = CmbProfileFor.SelectedValue.ToString();
            strPrintFor = ObjPrntSave.StrPPH_ProfileFor;
            // The profile ID is read only after this save, both for the caption and for
            // IntProfileID below, so later field saves use whatever ID the saved header carries.
            ObjPrntSave.SavePrintHeaderData();
            tbllabprofilename.Text = CmbProfileFor.Text + " : (" + ObjPrntSave.IntPPH_ProfileID + ") " + TxtprofileName.Text;

            try
            {
                // Example: a flag of 1 gives " Active", which turns the text green and ends up as
                // "STATUS : ACTIVE". The comparison that follows uses the text before it is
                // upper-cased, so it has to run before the "STATUS :" prefix is added. The empty
                // catch limits any failure to the status strip.
                TSSStatus.Text = ObjPrntSave.IntPPH_Active.ToString() == "0" ? " Inactive" : " Active";
                if (TSSStatus.Text == " Active")
                {
                    TSSStatus.ForeColor = Color.Green;
                }
                else
                {
                    TSSStatus.ForeColor = Color.Red;
                }

                TSSStatus.Text = "STATUS :" + TSSStatus.Text.ToUpper();
            }
            catch { }
            TSBEditProfile.Visible = true;
            // IntProfileID is updated before SubReSetPage so the page reloads the profile that was
            // just saved.
            IntProfileID = ObjPrntSave.IntPPH_ProfileID;
            SubReSetPage(IntProfileID.ToString());
            SubWindows("FieldSelect");
        }

        /// <summary>
        /// CmdCancel_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmdCancel_Click(object sender, EventArgs e)
        {
            SubWindows("");
        }

        /// <summary>
        /// CmdView_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CmdView_Click(object sender, EventArgs e)
        {
            // Opens the chosen profile for viewing only. The design surface and the field toolbar
            // buttons stay disabled until BtnEdit_Click turns them back on.
            strPrintFor = cmdViewProfileFor.SelectedValue.ToString();
            // The caption shows the type text, the profile ID in brackets, and the profile name.
            tbllabprofilename.Text = cmdViewProfileFor.Text + " :(" + CmbProfile.SelectedValue.ToString() + ") " + CmbProfile.Text;
            try
            {
                // Status comes from the PPH_Active column of the selected profile row. A null row
                // leaves the status strip unchanged.
                DataRowView Drow = ((DataRowView)CmbProfile.SelectedItem);
                if (Drow != null)
                {
                    TSSStatus.Text =Drow ["PPH_Active"].ToString()  == "0" ? " Inactive" : " Active";
                    if (TSSStatus.Text == " Active")
                    {
                        TSSStatus.ForeColor = Color.Green;
                    }
                    else
                    {
                        TSSStatus.ForeColor = Color.Red;
                    }
                    TSSStatus.Text = "STATUS :" + TSSStatus.Text.ToUpper();
                }
            }
            catch { }
            SubReSetPage(CmbProfile.SelectedValue.ToString());
            
            PicMain.Enabled = false;
            TSBEditProfile.Enabled = false;
            TSBFields.Enabled = false;
            TSBFieldSelect.Enabled =false;
            SubWindows("OpenProfile");
            BtnEdit.Visible = true;
        }

        /// <summary>
        /// BtnEdit_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnEdit_Click(object sender, EventArgs e)
        {
            
            try
            {
                // Before editing starts, a snapshot of the profile is written under
                // ../Export/PrintProfile, resolved from the current directory. The folder is
                // created if it is missing.
                string StrpPath = Path.Combine(Environment.CurrentDirectory, @"../Export/PrintProfile");
                if (!Directory.Exists(StrpPath))
                {
                    Directory.CreateDirectory(StrpPath);
                }
                // Example: profile 12 named "Sales Bill/A" gives "12_Sales_BillA_" followed by a
                // 14-digit day-month-year-time stamp. Spaces become underscores and forward
                // slashes are dropped, so the name contains no path separators.
                string StrName = CmbProfile.SelectedValue.ToString() + "_" + CmbProfile.Text.Replace(' ', '_').Replace(@"/", "") + "_" + DateTime.Now.ToString("ddMMyyyyHHmmss");

                // Passing a path skips the export prompt. Passing a file name also suppresses the
                // success message, so the snapshot is written silently.
                exportprofile(IntProfileID, StrpPath, StrName);

                // These lines run only if the export did not throw. On an exception the message is
                // shown and the surface stays disabled.
                PicMain.Enabled = true;
                TSBEditProfile.Enabled = true;
                TSBFields.Enabled = true;
                TSBFieldSelect.Enabled = true;
                SubWindows("FieldSelect");
               
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Cmdexportprofile_Click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cmdexportprofile_Click(object sender, EventArgs e)
        {
            // Without a path, exportprofile asks where to export. int.Parse throws if the selected
            // value is not an integer.
            exportprofile(int.Parse(CmbProfile.SelectedValue.ToString()));
           
        }

        /// <summary>
        /// Exportprofile
        /// </summary>
        /// <param name="profileid"></param>
        /// <param name="Strpath"></param>
        /// <param name="StrfName"></param>
        private void exportprofile(int profileid, string Strpath="", string StrfName="")
        {
            // Yes exports to a chosen folder, No uploads to the online server, and Cancel does
            // nothing. When a path is passed in, the file is written to that path without asking.
            bool IsExport = false;
            string StrProfileName = "";
            string StrProfileFor = "";
            if (string.IsNullOrEmpty(Strpath))
            {
                DialogResult DRes = MessageBox.Show("Do you want to Export Yes =  Local System, No = Online Server....?", "Profile Export", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                if (DRes == DialogResult.No)
                {
                    // The first table of each DataSet is renamed before the merge, so the XML
                    // carries both header and detail rows under the Prnt_Header and Prnt_Details
                    // names.
                    DataSet DsHeader = objprint.GetDSPrnHeader(profileid);
                    DsHeader.Tables[0].TableName = "Prnt_Header";

                    DataSet DsDetails = objprint.GetDSPrnDetails(profileid);
                    DsDetails.Tables[0].TableName = "Prnt_Details";

                    DsHeader.Merge(DsDetails);
                    StringWriter sw = new StringWriter();
                    DsHeader.WriteXml(sw);
                    // The name and type sent with the upload come from the first header row, so a
                    // profile ID with no header row throws here.
                    StrProfileName = DsHeader.Tables[0].Rows[0]["PPH_ProfileName"].ToString();
                    StrProfileFor = DsHeader.Tables[0].Rows[0]["PPH_ProfileFor"].ToString();
                    string xmlData = sw.ToString();
                    // Single quotes in the XML are replaced with backticks before upload.
                    xmlData = xmlData.Replace("'", "`");

                    // If the result converts to false, no message is shown. IsExport stays false,
                    // so the method then ends without writing a file.
                    bool IsSaved = Convert.ToBoolean(PrintProfileExportImport.PrintProfileUpDownLoad(PrintProfileExportImport.PrintProfileProcessType.Upload, StrProfileFor, profileid, StrProfileName, xmlData));
                    if (IsSaved)
                    {
                        MessageBox.Show("Exported successfully...!");
                        return;
                    }
                }
                else if (DRes == DialogResult.Yes)
                {
                    // SelectedPath is taken whatever the dialog result, but only OK sets IsExport.
                    DialogResult DR = folderBrowserDialog1.ShowDialog();
                    Strpath = folderBrowserDialog1.SelectedPath;
                    if (DR == DialogResult.OK)
                    {
                        IsExport = true;
                    }
                }
                else
                {
                    IsExport = false;
                }
            }
            else
            {
                IsExport = true;
            }

            if (IsExport)
            {
                // An empty path, for example from a dialog closed without choosing a folder, skips
                // the write.
                if (Strpath != "")
                {
                    DataSet DsHeader = objprint.GetDSPrnHeader(profileid);
                    DsHeader.Tables[0].TableName = "Prnt_Header";

                    DataSet DsDetails = objprint.GetDSPrnDetails(profileid);
                    DsDetails.Tables[0].TableName = "Prnt_Details";

                    DsHeader.Merge(DsDetails);

                    string StrFullPath;
                    if (string.IsNullOrEmpty(StrfName))
                    {
                        // Without a file name, the combo's profile text becomes the file name. The
                        // folder and file are joined with "//".
                        StrFullPath = Strpath + "//" + this.CmbProfile.Text + ".xml";
                    }
                    else
                    {
                        StrFullPath = Strpath + "//" + StrfName + ".xml";
                    }
                    // An existing file of the same name is deleted first, so the export replaces
                    // it rather than failing.
                    if (File.Exists(StrFullPath))
                    {
                        File.Delete(StrFullPath);
                    }
                    DsHeader.WriteXml(StrFullPath);

                    // The message appears only for interactive exports, which pass no file name.
                    if (string.IsNullOrEmpty(StrfName))
                    {
                        MessageBox.Show("Exported successfully" + Environment.NewLine + "Path : " + StrFullPath + "" );
                    }

                }
            }
                    
        }

        private void CmbSection_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the section refills the column list for that section.
            FillColumnList();
           
        }

        private void cmdViewProfileFor_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the type filter for viewing refills the list of profile names.
            FillProfileName();
        }

        private void CmbProfileFor_SelectedIndexChanged(object sender, EventArgs e)
        {
            // These guards return while the combo has no ValueMember yet or its value is empty, so
            // the fill methods are not called with a meaningless type.
            if (CmbProfileFor.ValueMember == "") return;
            if (CmbProfileFor.SelectedValue.ToString() == "") return;
            FillOrderby(CmbProfileFor.SelectedValue.ToString());
            FillGroupby(CmbProfileFor.SelectedValue.ToString());
            // The button for adding a child profile is shown only for type "S".
            if (CmbProfileFor.SelectedValue.ToString() == "S")
                {
                    BtnAddchildProfile.Visible = true;
                }
                else
                {
                    BtnAddchildProfile.Visible = false;
                }
                // Paper sizes are refilled for the type, then the size stored in ObjPrntSave is
                // selected again by its value.
                FillPaperSize();
                CboSize.SelectedValue = ObjPrntSave.IntPPH_rawkind.ToString(); 
        
        }

        private void CmbPrinterType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // All six options are disabled first, then re-enabled by printer type. Type 1 enables
            // Windows printing, plus manual spacing only while Windows printing is unchecked.
            // Every other type enables paper size, mail, copy layout and copy spacing.
            ChkwinPrint.Enabled = false;
            CboSize.Enabled = false;
            chkmanualspace.Enabled = false;
            CboCopyAs.Enabled = false;
            txtcopySpace.Enabled = false;
            chkmail.Enabled = false;
                if (CmbPrinterType.SelectedIndex == 1)
                {
                    ChkwinPrint.Enabled = true;
                    chkmanualspace.Enabled  = !ChkwinPrint.Checked;
                }
                else
                {
                    CboSize.Enabled = true;
                    chkmail.Enabled = true;
                    CboCopyAs.Enabled = true;
                    txtcopySpace.Enabled = true;
                }
           
        }
        private void editProfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the profile settings window.
            SubWindows("Profile");
        }

        private void removeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The field comes from the context menu's source control and is detached from its
            // parent first.
            PrnLabel SelControl = (PrnLabel)this.CMTemp.SourceControl;
            SelControl.Parent = null;
            // A field with a QryID above 0 may have child fields whose ParentID equals its ID.
            // Each child is deleted from the stored details and removed from the surface.
            if (SelControl.QryID > 0)
            {
                // Children are gathered into a list and removed after the loop, so
                // PicMain.Controls is not changed while it is being iterated.
                List<PrnLabel> CleanArr = new List<PrnLabel>();
                foreach (Control ctrl in PicMain.Controls)
                {
                    if (ctrl.GetType() == typeof(PrnLabel))
                    {
                        PrnLabel ctrl1 = (PrnLabel)ctrl;
                        if (ctrl1.ParentID == SelControl.ID)
                        {
                            objprint.DeleteDetailsData(ctrl1.ID.ToString());
                            CleanArr.Add(ctrl1);
                           
                        }
                    }
                }
                foreach (PrnLabel ctrlremover in CleanArr)
                {
                   PicMain.Controls.Remove(ctrlremover);
                }
            }
            // The field's own detail row is deleted last, and the selection handles are hidden
            // because their target is gone.
            objprint.DeleteDetailsData(SelControl.ID.ToString());
            PicMain.Controls.Remove(SelControl);
            SelectBox.HideHandles();
        }
     
        private void addImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only Box fields take an image.
            PrnLabel SelControl = (PrnLabel)this.BoxMenu.SourceControl;
            if (SelControl.FieldType == "Box")
            {
                OpenFileDialog OpenDialog = new OpenFileDialog();
                if (OpenDialog.ShowDialog() == DialogResult.OK)
                {

                    // The whole file is read into memory. The bytes are kept in BKimage and also
                    // decoded for display.
                    FileStream file = new FileStream(OpenDialog.FileName, FileMode.Open, FileAccess.Read);

                    byte[] binaryData = new byte[file.Length];

                    file.Read(binaryData, 0, Convert.ToInt32(file.Length));
                    file.Close();

                    SelControl.BKimage = binaryData;
                    // The MemoryStream is left open because an Image created by Image.FromStream
                    // needs its stream for as long as the image is used.
                    MemoryStream memoryStream = new MemoryStream(binaryData);
                    SelControl.Image = System.Drawing.Image.FromStream(memoryStream);
                    SelControl.Refresh();
                }
            }
        }

        private void backColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Back colour changes apply only to Box fields.
            PrnLabel SelControl = (PrnLabel)this.BoxMenu.SourceControl;
            if (SelControl.FieldType == "Box")
            {
                ColorDialog colorDialog1 = new ColorDialog();
                if (colorDialog1.ShowDialog()==DialogResult.OK )
                {
                    SelControl.BackColor = colorDialog1.Color;
                }
            }
        }

        private void sendToBackToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Z-order changes apply only to Box fields, so boxes can be layered behind or in front
            // of other fields.
            PrnLabel SelControl = (PrnLabel)this.BoxMenu.SourceControl;
            if (SelControl.FieldType == "Box")
            {
                SelControl.SendToBack();
            }
        }

        private void bringToFrontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PrnLabel SelControl = (PrnLabel)this.BoxMenu.SourceControl;
            if (SelControl.FieldType == "Box")
            {
                SelControl.BringToFront();
            }
        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {
            // These three picture boxes each close the open side window by passing an empty name
            // to SubWindows.
            SubWindows("");
        }

        private void pictureBox3_Click(object sender, EventArgs e)
        {
            SubWindows("");
        }

        private void pictureBox1_Click_1(object sender, EventArgs e)
        {
            SubWindows("");
        }
        private void pictureBox1_Click(object sender, EventArgs e)
        {

            // Adds a row describing a new Label field with text "Text" in section 0, then rebinds
            // the list so the row shows through its ControlString column.
            dtControl.Rows.Add("Label", "Text", 0);
            LstSelectColumn.DataSource = dtControl;
            LstSelectColumn.DisplayMember = "ControlString";

        }
        private void TVPrintField_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Only child nodes map to fields. The node's Name is matched against control names
            // anywhere on the form.
            if (TVPrintField.SelectedNode != null)
            {
                if (TVPrintField.SelectedNode.Parent != null)
                {
                    PrnLabel Sel = (PrnLabel)GetControlByName(this, TVPrintField.SelectedNode.Name);
                    if (Sel != null)
                    {
                        // Holding Ctrl adds the field to the multi-selection. The single current
                        // field is cleared, and a linear search skips a field that is already
                        // selected.
                        if (Control.ModifierKeys == Keys.Control)
                        {
                            dd.ObjCurrent = null;
                            int Cou=-1;
                            for (int i = 0; i < _Labels.Length; i++)
                            {
                                if (_Labels[i] == Sel)
                                {
                                    Cou = i;
                                    break;
                                }
                            }
                            if (Cou ==-1)
                                {
                                // The alignment buttons become usable once a field joins the
                                // multi-selection. Selected non-box fields are marked green.
                                TSBLeft.Enabled = true;
                                TSBRight.Enabled = true;
                                TSBTop.Enabled = true;
                                TSBBottom.Enabled = true ;
                                Array.Resize(ref _Labels, _Labels.Length + 1);
                                _Labels[_Labels.Length - 1] = Sel;
                                if (Sel.FieldType != "Box") Sel.BackColor = Color.Green;
                            }

                        }
                        else
                        {
                            // A plain click selects the field like a left mouse press, shows its
                            // handles and opens the property window. mMouseDown is set back to
                            // false after the simulated press, since no real button is held.
                            ctrlToMove_MouseDown(Sel, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 1));
                            SelectBox.SelectControl(Sel, null);
                            SubWindows("PrintField");
                            mMouseDown = false;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Searches depth first: the parent is checked before its children, and children are
        /// checked in Controls order. When names repeat, the first match found is returned. Null
        /// means no control in the tree has that name.
        /// </summary>
        public Control GetControlByName(Control ParentCntl, string NameToSearch)
        {
            // Does the parent have the name to search for?
            if (ParentCntl.Name == NameToSearch)
                return ParentCntl;

            // No: Iterate Controls and any control that has controls.
            // to search for the proper control.
            foreach (Control ctrl in ParentCntl.Controls)
            {
                Control Result = GetControlByName(ctrl, NameToSearch);

                if (Result != null)
                    return Result;
            } // end foreach..

            return null;
        } // end of GetControlByName






        /// <summary>
        /// Gives a field its unselected colour by type. The ParentID test comes before the line
        /// types, so a child line gets LightSkyBlue. A Box keeps its own colour.
        /// </summary>
        private void SetFieldColor(PrnLabel Lbl)
        {
            if (Lbl.FieldType == "Label")
            {
                Lbl.BackColor = Color.LightBlue;
            }
            else if (Lbl.FieldType == "Summary")
            {
                Lbl.BackColor = Color.LightYellow;
            }
            else if (Lbl.ParentID > 0)
            {
                Lbl.BackColor = Color.LightSkyBlue;
            }
            else if (Lbl.FieldType == "Horizontal Line")
            {
                // Lines get black back and fore colours so they draw as solid strokes.
                Lbl.BackColor = Color.FromArgb(255, 0, 0, 0);
                Lbl.ForeColor = Color.FromArgb(255, 0, 0, 0);
            }
            else if (Lbl.FieldType == "Vertical Line")
            {
                Lbl.BackColor = Color.FromArgb(255, 0, 0, 0);
                Lbl.ForeColor = Color.FromArgb(255, 0, 0, 0);
            }
            else if (Lbl.FieldType != "Box")
            {
                Lbl.BackColor = Color.White;
            }
        }

        private void FrmNewPrintProfile_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape clears both kinds of selection. The handles are hidden, the alignment buttons
            // disabled, and each multi-selected field gets its type colour back before the array
            // is shrunk to zero.
            if (e.KeyCode == Keys.Escape)
            {
                dd.ObjCurrent = null;
                SelectBox.HideHandles();
                SubWindows("FieldSelect");
                TSBLeft.Enabled = false;
                TSBRight.Enabled = false;
                TSBTop.Enabled = false ;
                TSBBottom.Enabled = false ;
                for (int i = 0; i < _Labels.Length; i++)
                {
                    if (_Labels[i] != null)
                    {
                        SetFieldColor(_Labels[i]);
                        _Labels[i] = null;
                    }
                }
                Array.Resize(ref _Labels, 0);
                return;
            }
            else if (copyobj != null && e.Control && e.KeyCode == Keys.V)
            {
                dtControl.Rows.Add(copyobj.FieldType, copyobj.Text, copyobj.Section);
                PastControl(10, 10, copyobj.Section);
                PicMain.Refresh();
                return;
            }
      
            // The multi-selection count is taken before the branches, and only the last branch
            // uses it.
            int cou = _Labels.Length;
            if (dd.ObjCurrent != null)
            {
                // Alt with arrows resizes lines by one pixel: a horizontal line by width with
                // Right and Left, a vertical line by height with Down and Up. Other field types
                // are left as they are. There is no return here, so the Ctrl block below can run
                // too when both keys are held.
                if (e.Alt)
                {
                    this.ActiveControl = null;
                 

                    if (dd.ObjCurrent.FieldType == "Horizontal Line")
                    {

                        if (e.Alt && e.KeyCode == Keys.Right)
                        {
                            dd.ObjCurrent.Width = dd.ObjCurrent.Width + 1;
                        }
                        if (e.Alt && e.KeyCode == Keys.Left)
                        {
                            dd.ObjCurrent.Width = dd.ObjCurrent.Width - 1;

                        }
                    
                    }
                    else if (dd.ObjCurrent.FieldType == "Vertical Line")
                        {

                            if (e.Alt && e.KeyCode == Keys.Down)
                            {
                                dd.ObjCurrent.Height = dd.ObjCurrent.Height + 1;
                            }

                            if (e.Alt && e.KeyCode == Keys.Up)
                            {
                                dd.ObjCurrent.Height = dd.ObjCurrent.Height - 1;
                            }        
                           
                        }
                    PPGmain.Refresh();
                    SelectBox.MoveHandles();
                }
              
                // Ctrl with an arrow moves the current field one step through SectionValidate,
                // giving a horizontal step or a vertical step with 0 for x.
                if (e.Control)
                {
                    this.ActiveControl = null;


                    if (e.Control && e.KeyCode == Keys.Left)
                    {
                        SectionValidate(dd.ObjCurrent, -1);
                    }
                    else if (e.Control && e.KeyCode == Keys.Right)
                    {
                        SectionValidate(dd.ObjCurrent, 1);
                    }
                    else if (e.Control && e.KeyCode == Keys.Up)
                    {
                        SectionValidate(dd.ObjCurrent, 0, -1);
                    }
                    else if (e.Control && e.KeyCode == Keys.Down)
                    {
                        SectionValidate(dd.ObjCurrent, 0, 1);
                    }
                    else if (e.Control && e.KeyCode == Keys.C)
                    {
                        // copyobj holds a reference to the same field, so later edits to that
                        // field show up in what is pasted.
                        copyobj = dd.ObjCurrent;
                    }
    
                    PPGmain.Refresh();
                    SelectBox.MoveHandles();

                    return;
                }
                // Shift+Delete removes the current field and its children the same way the context
                // menu does.
                if (e.Shift && e.KeyCode == Keys.Delete)
                {

                    if (dd.ObjCurrent.QryID > 0)
                    {
                        List<PrnLabel> CleanArr = new List<PrnLabel>();
                        foreach (Control ctrl in PicMain.Controls)
                        {
                            if (ctrl.GetType() == typeof(PrnLabel))
                            {
                                PrnLabel ctrl1 = (PrnLabel)ctrl;
                                if (ctrl1.ParentID == dd.ObjCurrent.ID)
                                {
                                    objprint.DeleteDetailsData(ctrl1.ID .ToString());
                                    CleanArr.Add(ctrl1);
                                }
                            }
                        }
                        foreach (PrnLabel ctrlremover in CleanArr)
                        {
                            PicMain.Controls.Remove(ctrlremover);
                        }
                    }
                    objprint.DeleteDetailsData(dd.ObjCurrent.ID.ToString());
                    PicMain.Controls.Remove(dd.ObjCurrent);
                    SelectBox.HideHandles();
                    PicMain.Refresh();
                    return;
                }


            }
            else if (e.Control && e.KeyCode == Keys.A)
            {
                dd.ObjCurrent = null;
                for (int i = 0; i < _Labels.Length; i++)
                {
                    if (_Labels[i] != null)
                    {
                        SetFieldColor(_Labels[i]);
                        _Labels[i] = null;
                    }
                }
                Array.Resize(ref _Labels, 0);
                foreach (Control objcon in PicMain.Controls)
                {
                    if (objcon is PrnLabel)
                    {
                        PrnLabel _objLabel = (PrnLabel)objcon;
                        if (_objLabel != null && _objLabel.Section == CurrentSeaction)
                        {
                            Array.Resize(ref _Labels, _Labels.Length + 1);
                            _Labels[_Labels.Length - 1] = _objLabel;
                            if (_objLabel.FieldType != "Box")_objLabel.BackColor = Color.Green;
                        }
                    }
                }
            }
            else if (cou > 0)
            {
                // isSaved starts true, so a key other than Ctrl with an arrow moves nothing and
                // raises no error. Handles are hidden on every pass through the loop, then redrawn
                // at the new positions after it.
                bool isSaved = true;
                this.ActiveControl = null;

                for (int i = 0; i < cou; i++)
                {
                    if (_Labels[i] != null)
                    {


                        if (e.Control && e.KeyCode == Keys.Left)
                        {
                            isSaved = SectionValidate(_Labels[i], -1);

                        }
                        else if (e.Control && e.KeyCode == Keys.Right)
                        {
                            isSaved = SectionValidate(_Labels[i], 1);
                        }
                        else if (e.Control && e.KeyCode == Keys.Up)
                        {
                            isSaved = SectionValidate(_Labels[i], 0, -1);
                        }
                        else if (e.Control && e.KeyCode == Keys.Down)
                        {
                            isSaved = SectionValidate(_Labels[i], 0, 1);
                        }
                        if (isSaved == false)
                        {
                            MessageBox.Show("Unable to move.. Section validate faild..");
                            // If one label fails to move, the labels before it are moved back one
                            // step the opposite way, using the key pressed. Example: three
                            // labels moved right with the third failing, labels 0 and 1 each get
                            // SectionValidate(-1), label 2 is left as SectionValidate left it, and
                            // the method returns before the grid and handles are refreshed.
                            for (int j = 0; j < i; j++)
                                {
                                    if (e.Control && e.KeyCode == Keys.Right)
                                    {
                                        isSaved = SectionValidate(_Labels[j], -1);

                                    }
                                    else if (e.Control && e.KeyCode == Keys.Left)
                                    {
                                        isSaved = SectionValidate(_Labels[j], 1);
                                    }
                                    else if (e.Control && e.KeyCode == Keys.Down)
                                    {
                                        isSaved = SectionValidate(_Labels[j], 0, -1);
                                    }
                                    else if (e.Control && e.KeyCode == Keys.Up)
                                    {
                                        isSaved = SectionValidate(_Labels[j], 0, 1);
                                    }
                                }
                            return;
                        }

                    }
                    SelectBox.HideHandles();
                }
                PPGmain.Refresh();
                SelectBox.MoveHandles();

            }

        }

        private void FrmNewPrintProfile_KeyUp(object sender, KeyEventArgs e)
        {

            // Positions and sizes are saved on key release, not on each KeyDown step, and only
            // when the release reports neither Alt nor Control.
            int cou = _Labels.Length;

            if (dd.ObjCurrent != null && e.Alt == false && e.Control == false)
            {
                // The single current field takes priority. Otherwise each field in the
                // multi-selection is saved with the same profile ID and print mode.
                objprt.Savedetails(dd.ObjCurrent, IntProfileID, dd.printmode);
            }
            else if (cou > 0 && e.Alt == false && e.Control == false)
            {
                for (int i = 0; i < cou; i++)
                {
                    if (_Labels[i] != null)
                    {
                        objprt.Savedetails(_Labels[i], IntProfileID, dd.printmode);
                        
                    }
                }
            }

        }

        private void cmbPaperMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Only paper mode 1 allows a row count. Every other mode makes the box read-only
                // and resets it to "0".
                txtnoofrows.ReadOnly = true;
                if (cmbPaperMode.SelectedIndex == 1)
                {
                    txtnoofrows.ReadOnly = false;
                }
                else
                {
                    txtnoofrows.Text = "0";
                }
            }
            catch { }
        }

        private TextBox textboxchk(object sender)
        {
            // An empty box has "0" written into it, so the user sees the zero after saving. The
            // same box is returned so callers can read .Text directly.
            TextBox TB = sender as TextBox;
            if (string.IsNullOrEmpty(TB.Text)) TB.Text = "0";
            return TB;
        }

        public static bool IsOdd(int value)
        {
            // The remainder operator in C# keeps the sign of the dividend, so -3 % 2 is -1. That
            // is still not 0, so negative odd numbers also return true.
            return value % 2 != 0;
        }

        public static bool IsFileLocked(FileInfo file)
        {
            FileStream stream = null;
            try
            {
                // Opening with FileShare.None fails while another handle holds the file open. A
                // missing file raises FileNotFoundException, which is an IOException, so it also
                // counts as locked. Other exceptions, such as access denied, are not caught here.
                stream = file.Open(FileMode.Open, FileAccess.Read, FileShare.None);
            }
            catch (IOException)
            {
                //the file is unavailable because it is:
                //still being written to
                //or being processed by another thread
                //or does not exist (has already been processed)
                return true;
            }
            finally
            {
                // A stream that opened successfully is closed in finally, so the check itself
                // leaves no lock behind.
                if (stream != null)
                    stream.Close();
            }

            //file is not locked
            return false;
        }
    }
}
