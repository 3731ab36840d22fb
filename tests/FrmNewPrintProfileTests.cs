/*
 * Drives the print profile form end to end against the database. Each test opens the real form
 * through the Ui helpers, sets inputs, fires private handlers by name, then checks the form's
 * fields and the stored Prnt_Header or Prnt_Details rows. Most tests start from Ui.SavedProfile, a
 * type S profile whose paper height of 270 equals its section total. Ui.Answer's return value is
 * the number of message boxes an action raised.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Calleria.PrintDesign;
using GarreDor;
using Npgsql;
using PrjPrinter;
using Xunit;

namespace PrjPrinter.Tests
{
    public class FrmNewPrintProfileTests
    {
        /// <summary>
        /// Writes the AllowDiffht option, which the save test treats as the tolerance between paper
        /// height and the sum of the five section heights.
        /// </summary>
        static void AllowDiffht(int Value) =>
            new DatabaseUtil().ExecuteQuery("update Options set optid=@Value where optname='AllowDiffht'", new NpgsqlParameter("Value", Value));

        [Fact]
        public void SaveNewProfile_StoresHeaderAndDrawsFiveSections()
        {
            using (FrmNewPrintProfile F = Ui.SavedProfile())
            {
                int Id = F.Get<int>("IntProfileID");
                Assert.NotEqual(0, Id);
                Assert.Equal(F.Get<TextBox>("TxtprofileName").Text, new DatabaseUtil().GetValue("select PPH_ProfileName from Prnt_Header where PPH_ProfileID=@ID", "", new NpgsqlParameter("ID", Id)));
                // Paper 200 wide and 270 high is expected to give a 600 by 810 page, three pixels
                // per unit on both axes.
                Assert.Equal(new Size(600, 810), F.Get<PictureBox>("PicMain").Size);
                Assert.Equal(5, F.Get<TreeView>("TVPrintField").Nodes.Count);
                Assert.True(F.Get<Panel>("PnlFieldSelect").Visible);
            }
        }

        [Fact]
        public void Save_RefusesEmptyNameAndSectionsOffPaperHeight_AcceptsWithinAllowDiffht()
        {
            using (FrmNewPrintProfile F = Ui.NewForm())
            {
                // Sections add up to 10+20+200+30+10 = 270 against a paper height of 280, a gap of
                // 10.
                F.Sizes(280, 200, 10, 20, 200, 30, 10);
                // The name is still empty, so exactly one message box is expected and nothing is
                // saved.
                Assert.Equal(1, Ui.Answer(DialogResult.OK, () => F.Fire("Cmdsave_Click")));
                F.Get<TextBox>("TxtprofileName").Text = "Tolerance";
                try
                {
                    // With zero tolerance the gap of 10 must be refused with one message, and the
                    // ID stays 0.
                    AllowDiffht(0);
                    Assert.Equal(1, Ui.Answer(DialogResult.OK, () => F.Fire("Cmdsave_Click")));
                    Assert.Equal(0, F.Get<int>("IntProfileID"));
                    // A tolerance of 10 covers the gap exactly, so the save goes through without a
                    // message box and an ID is assigned.
                    AllowDiffht(10);
                    F.Fire("Cmdsave_Click");
                    Assert.NotEqual(0, F.Get<int>("IntProfileID"));
                }
                finally
                {
                    // Reset even on failure, because the option lives in the shared database and
                    // the other tests save with an exact fit.
                    AllowDiffht(0);
                }
            }
        }

        /// <summary>
        /// Opens a fresh form and shows a stored type S profile, as picking it from the two lists
        /// and pressing View does.
        /// </summary>
        static FrmNewPrintProfile Viewed(int Id)
        {
            FrmNewPrintProfile F = Ui.NewForm();
            F.Get<ComboBox>("cmdViewProfileFor").SelectedValue = "S";
            F.Get<ComboBox>("CmbProfile").SelectedValue = Id;
            F.Fire("CmdView_Click");
            return F;
        }

        [Fact]
        public void ViewProfile_LoadsItsFieldsOnALockedPage()
        {
            int Id;
            using (FrmNewPrintProfile F = Ui.SavedProfile()) { F.Place("BillNo"); Id = F.Get<int>("IntProfileID"); }
            using (FrmNewPrintProfile F = Viewed(Id))
            {
                Assert.Equal("BillNo", F.Fields().Single().Text);
                // A viewed profile is read-only until Edit: the page and the field-select button
                // are disabled.
                Assert.False(F.Get<PictureBox>("PicMain").Enabled);
                Assert.False(F.Get<ToolStripButton>("TSBFieldSelect").Enabled);
                Assert.Equal("STATUS : ACTIVE", F.Get<ToolStripStatusLabel>("TSSStatus").Text);
            }
        }

        [Fact]
        public void EditProfile_WritesSnapshotAndUnlocksPage()
        {
            int Id;
            using (FrmNewPrintProfile F = Ui.SavedProfile("Edit Me")) Id = F.Get<int>("IntProfileID");
            using (FrmNewPrintProfile F = Viewed(Id))
            {
                F.Fire("BtnEdit_Click");
                Assert.True(F.Get<PictureBox>("PicMain").Enabled);
                // Edit writes one snapshot under ../Export/PrintProfile, named from the ID, the
                // profile name with its space turned into an underscore, and fourteen further
                // characters.
                Assert.Single(Directory.GetFiles("../Export/PrintProfile", Id + "_Edit_Me_??????????????.xml"));
                F.Fire("editProfileToolStripMenuItem_Click");
                Assert.True(F.Get<Panel>("PnlProfile").Visible);
            }
        }

        [Fact]
        public void ExportOnline_StoresXmlWithBackticks_CancelWritesNothing()
        {
            int Id;
            using (FrmNewPrintProfile F = Ui.SavedProfile("O'Neil")) Id = F.Get<int>("IntProfileID");
            // The upload writes type, ID and name joined by underscores into the
            // ProfileServerFolder setting's folder, so the file only appears if the upload
            // happens.
            string StrFile = Path.Combine(ConfigurationManager.AppSettings["ProfileServerFolder"], "S_" + Id + "_O'Neil.xml");
            using (FrmNewPrintProfile F = Viewed(Id))
            {
                // Cancel at the first prompt must stop the export before any file is written.
                Ui.Answer(DialogResult.Cancel, () => F.Fire("Cmdexportprofile_Click"));
                Assert.False(File.Exists(StrFile));
                // Answering No is expected to pass through two prompts and still upload, with the
                // apostrophe written as a backtick.
                Assert.Equal(2, Ui.Answer(DialogResult.No, () => F.Fire("Cmdexportprofile_Click")));
                Assert.Contains("O`Neil", File.ReadAllText(StrFile));
            }
        }

        [Fact]
        public void ChangeProfileFor_Yes_RemovesTheOldTypesOwnFields()
        {
            using (FrmNewPrintProfile F = Ui.SavedProfile())
            {
                PrnLabel Customer = F.Place("CustomerName"), BillNo = F.Place("BillNo");
                F.Get<ComboBox>("CmbProfileFor").SelectedValue = "P";
                F.Sizes(280);
                // Heights of 280 against sections of 270 make this save fail: two messages are
                // expected and CustomerName is still stored.
                Assert.Equal(2, Ui.Answer(DialogResult.Yes, () => F.Fire("Cmdsave_Click")));
                Assert.NotNull(Ui.Stored(Customer));
                // With the heights matching again the save goes through; CustomerName, a field of
                // type S only, leaves the page and the database, and BillNo stays.
                F.Sizes(270);
                Ui.Answer(DialogResult.Yes, () => F.Fire("Cmdsave_Click"));
                Assert.Null(Ui.Stored(Customer));
                Assert.NotNull(Ui.Stored(BillNo));
                Assert.Equal(new[] { "BillNo" }, F.Fields().Select(Lbl => Lbl.Text));
            }
        }

        [Fact]
        public void PlaceFields_FromColumnList_AddLabel_AndPaste()
        {
            using (FrmNewPrintProfile F = Ui.SavedProfile())
            {
                PrnLabel Field = F.Place("Qty", 2);
                // A column placed in section 2 lands at left 10, top 100 with a default 100 by 20
                // size, and is stored with PPD_Section 2.
                Assert.Equal(new Rectangle(10, 100, 100, 20), Field.Bounds);
                Assert.Equal(2, Convert.ToInt32(Ui.Stored(Field)["PPD_Section"]));
                F.Fire("pictureBox1_Click");
                PrnLabel Label = F.Place("Text", 2);
                Assert.Equal(Color.LightBlue, Label.BackColor);
                F.ClickField(Label);
                // Ctrl+C then Ctrl+V copies the clicked label; the copy gets the highest ID and is
                // stored with field type Label.
                F.Key(Keys.Control | Keys.C);
                F.Key(Keys.Control | Keys.V);
                Assert.Equal(new[] { "Qty", "Text", "Text" }, F.Fields().OrderBy(Lbl => Lbl.ID).Select(Lbl => Lbl.Text));
                Assert.Equal("Label", Ui.Stored(F.Fields().OrderBy(Lbl => Lbl.ID).Last())["PPD_FieldType"].ToString());
            }
        }

        [Fact]
        public void Select_ByTree_CtrlA_AndEscapeRestoresColours()
        {
            using (FrmNewPrintProfile F = Ui.SavedProfile())
            {
                F.Fire("pictureBox1_Click");
                PrnLabel Field = F.Place("BillNo"), Label = F.Place("Text"), Line = F.Place("Horizontal Line");
                TreeView Tree = F.Get<TreeView>("TVPrintField");
                // Tree nodes are keyed by the field's control Name under the node of its section,
                // here section 0.
                Tree.SelectedNode = Tree.Nodes[0].Nodes[Field.Name];
                F.Call("TVPrintField_AfterSelect", Tree, new TreeViewEventArgs(Tree.SelectedNode));
                Assert.Same(Field, F.Get<PrnDesign>("dd").ObjCurrent);
                Assert.True(F.Get<Panel>("PnlPrintField").Visible);
                F.Key(Keys.Escape);
                F.Key(Keys.Control | Keys.A);
                Assert.Equal(3, F.Get<PrnLabel[]>("_Labels").Length);
                Assert.Equal(Color.Green, Line.BackColor);
                F.Key(Keys.Escape);
                Assert.Empty(F.Get<PrnLabel[]>("_Labels"));
                // A second Escape clears the Ctrl+A selection and turns its green back into each
                // field's own colour: white for a data field, light blue for a text label, opaque
                // black for a line.
                Assert.Equal(new[] { Color.White, Color.LightBlue, Color.FromArgb(255, 0, 0, 0) }, new[] { Field.BackColor, Label.BackColor, Line.BackColor });
            }
        }

        [Fact]
        public void Move_CtrlArrowSavedOnRelease_Drag_AndAlign()
        {
            using (FrmNewPrintProfile F = Ui.SavedProfile())
            {
                PrnLabel First = F.Place("ItemName", 2), Second = F.Place("Qty", 2);
                F.ClickField(First);
                // Ctrl+Right moves the field 1 pixel at once but stores the new left only when
                // Control is released: 10 before, 11 after.
                F.Call("FrmNewPrintProfile_KeyDown", null, new KeyEventArgs(Keys.Control | Keys.Right));
                Assert.Equal(10, Convert.ToInt32(Ui.Stored(First)["PPD_Left"]));
                F.Call("FrmNewPrintProfile_KeyUp", null, new KeyEventArgs(Keys.ControlKey));
                Assert.Equal(11, Convert.ToInt32(Ui.Stored(First)["PPD_Left"]));

                // A drag pressed at (5,5) and released at (45,25) shifts by 40 and 20, taking Qty
                // from (10,100) to a stored (50,120).
                F.Call("ctrlToMove_MouseDown", Second, new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0));
                F.Call("ctrlToMove_MouseMove", Second, new MouseEventArgs(MouseButtons.Left, 0, 45, 25, 0));
                F.Call("ctrlToMove_MouseUp", Second, new MouseEventArgs(MouseButtons.Left, 1, 45, 25, 0));
                Assert.Equal(new[] { 50, 120 }, new[] { "PPD_Left", "PPD_Top" }.Select(Col => Convert.ToInt32(Ui.Stored(Second)[Col])));

                F.Key(Keys.Escape);
                F.Key(Keys.Control | Keys.A);
                // Align left is expected to give the second selected field the first one's left
                // edge and to store it.
                F.Fire("TSBAlign_Click", F.Get<ToolStripButton>("TSBLeft"));
                Assert.Equal(F.Get<PrnLabel[]>("_Labels")[0].Left, Convert.ToInt32(Ui.Stored(F.Get<PrnLabel[]>("_Labels")[1])["PPD_Left"]));
            }
        }

        [Fact]
        public void Move_OutOfSectionIsRefused_AndTheFieldsAlreadyMovedGoBack()
        {
            using (FrmNewPrintProfile F = Ui.SavedProfile())
            {
                PrnLabel Bottom = F.Place("BillNo");
                F.ClickField(Bottom);
                // The step down is refused and BillNo stays at top 10; no message box is answered
                // here.
                F.Key(Keys.Control | Keys.Down);
                Assert.Equal(10, Bottom.Top);

                F.Place("BillDate");
                F.Key(Keys.Escape);
                F.Key(Keys.Control | Keys.A);
                PrnLabel[] Selected = F.Get<PrnLabel[]>("_Labels");
                // Tops 5 and 10 let the first field move but not the second, so this checks that a
                // partly applied move is undone.
                Selected[0].Top = 5;
                Selected[1].Top = 10;
                // One refusal message covers the whole move, after which both fields are back at 5
                // and 10.
                Assert.Equal(1, Ui.Answer(DialogResult.OK, () => F.Key(Keys.Control | Keys.Down)));
                Assert.Equal(new[] { 5, 10 }, Selected.Select(Lbl => Lbl.Top));
            }
        }

        [Fact]
        public void ResizeLines_WithAltArrows()
        {
            using (FrmNewPrintProfile F = Ui.SavedProfile())
            {
                PrnLabel Horizontal = F.Place("Horizontal Line", 2), Vertical = F.Place("Vertical Line", 2);
                F.ClickField(Horizontal);
                // Alt+Right widens the horizontal line by one pixel, from 100 to 101.
                F.Call("FrmNewPrintProfile_KeyDown", null, new KeyEventArgs(Keys.Alt | Keys.Right));
                F.ClickField(Vertical);
                F.Call("FrmNewPrintProfile_KeyDown", null, new KeyEventArgs(Keys.Alt | Keys.Down));
                // Releasing Alt stores the vertical line's new height, 51 after one Alt+Down.
                F.Call("FrmNewPrintProfile_KeyUp", null, new KeyEventArgs(Keys.Menu));
                Assert.Equal(new[] { 101, 51 }, new[] { Horizontal.Width, Convert.ToInt32(Ui.Stored(Vertical)["PPD_Height"]) });
            }
        }

        [Fact]
        public void Delete_ShiftDeleteAndRemove_TakeTheChildrenOfAQueryField()
        {
            using (FrmNewPrintProfile F = Ui.SavedProfile())
            {
                objectsWithChild(F, out PrnLabel Parent, out PrnLabel Child);
                F.ClickField(Parent);
                // Shift+Delete on a query field must remove its children as well, from the page
                // and from Prnt_Details.
                F.Key(Keys.Shift | Keys.Delete);
                Assert.Empty(F.Fields());
                Assert.Null(Ui.Stored(Child));

                objectsWithChild(F, out Parent, out Child);
                Assert.Same(F.Get<ContextMenuStrip>("CMTemp"), Ui.RightClick(Parent));
                F.Fire("removeToolStripMenuItem_Click");
                Assert.Empty(F.Fields());
                Assert.Null(Ui.Stored(Parent));
                Assert.Null(Ui.Stored(Child));
            }
        }

        static void objectsWithChild(FrmNewPrintProfile F, out PrnLabel Parent, out PrnLabel Child)
        {
            Parent = F.Place("ItemName", 2);
            Child = F.Place("Qty", 2);
            // A non-zero QryID marks the parent as a query field, and the child points to it
            // through ParentID; both are set in memory only, after placing.
            Parent.QryID = 1;
            Child.ParentID = Parent.ID;
        }

        [Fact]
        public void BoxMenu_SendsToBackAndBringsToFront()
        {
            using (FrmNewPrintProfile F = Ui.SavedProfile())
            {
                PrnLabel Box = F.Place("Box", 2);
                F.Place("ItemName", 2);
                Control.ControlCollection Page = F.Get<PictureBox>("PicMain").Controls;
                Assert.Same(F.Get<ContextMenuStrip>("BoxMenu"), Ui.RightClick(Box));
                F.Fire("sendToBackToolStripMenuItem_Click");
                // Index 0 is the front of the control z-order, so sending to back moves the box to
                // the last index and bringing to front moves it to 0.
                Assert.Equal(Page.Count - 1, Page.GetChildIndex(Box));
                F.Fire("bringToFrontToolStripMenuItem_Click");
                Assert.Equal(0, Page.GetChildIndex(Box));
            }
        }

        [Fact]
        public void PrinterTypeAndPaperMode_SwitchTheirInputs()
        {
            using (FrmNewPrintProfile F = Ui.NewForm())
            {
                // Printer type at index 1 enables ChkwinPrint and disables CboSize.
                F.Get<ComboBox>("CmbPrinterType").SelectedIndex = 1;
                Assert.Equal(new[] { true, false }, new[] { F.Get<CheckBox>("ChkwinPrint").Enabled, F.Get<ComboBox>("CboSize").Enabled });
                F.Get<ComboBox>("cmbPaperMode").SelectedIndex = 1;
                TextBox Rows = F.Get<TextBox>("txtnoofrows");
                Rows.Text = "12";
                Assert.False(Rows.ReadOnly);
                // Returning paper mode to index 0 resets the row count to 0 and locks it again.
                F.Get<ComboBox>("cmbPaperMode").SelectedIndex = 0;
                Assert.Equal("0", Rows.Text);
                Assert.True(Rows.ReadOnly);
            }
        }

        [Fact]
        public void GetControlByName_IsOdd_IsFileLocked()
        {
            using (FrmNewPrintProfile F = Ui.SavedProfile())
            {
                PrnLabel Field = F.Place("BillNo");
                Assert.Same(Field, F.GetControlByName(F, Field.Name));
                Assert.Null(F.GetControlByName(F, "PrnLabel0"));
            }
            Assert.True(FrmNewPrintProfile.IsOdd(-3));
            Assert.False(FrmNewPrintProfile.IsOdd(4));
            FileInfo File = new FileInfo(Path.GetTempFileName());
            // Opened with FileShare.None, the file counts as locked; once closed it does not, and
            // a deleted file counts as locked again.
            using (File.Open(FileMode.Open, FileAccess.Read, FileShare.None)) Assert.True(FrmNewPrintProfile.IsFileLocked(File));
            Assert.False(FrmNewPrintProfile.IsFileLocked(File));
            File.Delete();
            Assert.True(FrmNewPrintProfile.IsFileLocked(File));
        }
    }
}
