using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Calleria.PrintDesign;
using GarreDor;
using Npgsql;
using PrjPrinter;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrjPrinter.Tests
{
    /// <summary>
    /// Drives the real form as a person does: its handlers run by reflection, message boxes
    /// answered by a timer.
    /// </summary>
    static class Ui
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        public static T Get<T>(this FrmNewPrintProfile F, string Name) => (T)typeof(FrmNewPrintProfile).GetField(Name, Any).GetValue(F);

        public static object Call(this FrmNewPrintProfile F, string Name, params object[] Args) => typeof(FrmNewPrintProfile).GetMethod(Name, Any).Invoke(F, Args);

        public static void Fire(this FrmNewPrintProfile F, string Handler, object Sender = null) => F.Call(Handler, Sender, EventArgs.Empty);

        /// <summary>
        /// Clicks the field on the page: pressed and released.
        /// </summary>
        public static void ClickField(this FrmNewPrintProfile F, PrnLabel Lbl)
        {
            F.Call("ctrlToMove_MouseDown", Lbl, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            F.Call("ctrlToMove_MouseUp", Lbl, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
        }

        /// <summary>
        /// Presses the keys, then lets go of every modifier.
        /// </summary>
        public static void Key(this FrmNewPrintProfile F, Keys Keys)
        {
            F.Call("FrmNewPrintProfile_KeyDown", null, new KeyEventArgs(Keys));
            F.Call("FrmNewPrintProfile_KeyUp", null, new KeyEventArgs(Keys.ControlKey));
        }

        /// <summary>
        /// Runs Act and answers each message box it opens with Result; returns how many there were.
        /// </summary>
        public static int Answer(DialogResult Result, Action Act)
        {
            int Count = 0;
            using (Timer T = new Timer { Interval = 100 })
            {
                T.Tick += (s, e) =>
                {
                    foreach (Form Box in Application.OpenForms.Cast<Form>().ToList().Where(Box => Box.GetType().Name == "MessageBoxForm"))
                    {
                        Box.DialogResult = Result;
                        Count++;
                    }
                };
                T.Start();
                Act();
            }
            return Count;
        }

        /// <summary>
        /// Opens the control's context menu as a right-click does. Under Mono only a right-click
        /// sets SourceControl, through this internal method; Show leaves it unset.
        /// </summary>
        public static ContextMenuStrip RightClick(Control Target)
        {
            typeof(ContextMenuStrip).GetMethod("SetSourceControl", Any).Invoke(Target.ContextMenuStrip, new object[] { Target });
            return Target.ContextMenuStrip;
        }

        public static FrmNewPrintProfile NewForm()
        {
            FrmNewPrintProfile F = new FrmNewPrintProfile();
            F.Show();
            return F;
        }

        /// <summary>
        /// A new profile saved from the Profile panel: paper 270 x 200, sections 10, 20, 200, 30, 10.
        /// </summary>
        public static FrmNewPrintProfile SavedProfile(string StrName = null, string StrFor = "S")
        {
            FrmNewPrintProfile F = NewForm();
            F.Get<TextBox>("TxtprofileName").Text = StrName ?? "Test " + Guid.NewGuid().ToString("N").Substring(0, 8);
            F.Get<ComboBox>("CmbProfileFor").SelectedValue = StrFor;
            F.Sizes(270, 200, 10, 20, 200, 30, 10);
            F.Fire("Cmdsave_Click");
            return F;
        }

        public static void Sizes(this FrmNewPrintProfile F, params int[] Sizes)
        {
            string[] Boxes = { "txtpaperHeight", "txtpaperwidth", "txtpaperHeader", "txtpageheader", "txtpagedetails", "txtpagefooter", "txtpaperfooter" };
            for (int i = 0; i < Sizes.Length; i++) F.Get<TextBox>(Boxes[i]).Text = Sizes[i].ToString();
        }

        /// <summary>
        /// Double-clicks the column in the list of the section and returns the field it placed.
        /// </summary>
        public static PrnLabel Place(this FrmNewPrintProfile F, string StrColumn, int Section = 0)
        {
            F.Get<ComboBox>("CmbSection").SelectedIndex = Section;
            ListBox Lst = F.Get<ListBox>("LstSelectColumn");
            Lst.SelectedIndex = Lst.FindStringExact(StrColumn);
            F.Fire("LstSelectColumn_DoubleClick");
            return F.Fields().OrderBy(Lbl => Lbl.ID).Last();
        }

        public static PrnLabel[] Fields(this FrmNewPrintProfile F) => F.Get<PictureBox>("PicMain").Controls.OfType<PrnLabel>().ToArray();

        /// <summary>
        /// The field's stored Prnt_Details row, or null when it has none.
        /// </summary>
        public static System.Data.DataRow Stored(PrnLabel Lbl) =>
            new DatabaseUtil().GetDataTable("select * from Prnt_Details where PPD_ID=@ID", new NpgsqlParameter("ID", Lbl.ID)).Rows.Cast<System.Data.DataRow>().FirstOrDefault();
    }
}
