/*
 * Puts a selection marker around one control. Four hidden black squares are made once.
 * SelectControl takes the control from the event sender, so it can be wired straight to a Click
 * event, moves the squares onto that control's parent and shows them. MoveHandles must be called
 * again after the control moves or resizes. HideHandles only hides them and leaves the last
 * selection set.
 */
namespace Calleria.PrintDesign
{
    #region using directives

    using System;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    #endregion

    /// <summary>
    /// Marks the selected control with four small black handles at its corners.
    /// </summary>
    public class PrnSelectBox
    {
        private const int HandleSize = 5;
        private readonly Panel[] Handles = Enumerable.Range(0, 4).Select(i => new Panel { Size = new Size(HandleSize, HandleSize), BackColor = Color.Black, Visible = false }).ToArray();
        private Control ObjSelected;

        public void SelectControl(object sender, EventArgs e)
        {
            ObjSelected = (Control)sender;
            foreach (Panel Handle in Handles)
            {
                Handle.Parent = ObjSelected.Parent;
                Handle.Visible = true;
            }
            MoveHandles();
        }

        public void MoveHandles()
        {
            if (ObjSelected == null) return;
            // Each square sits just outside a corner: a control at Left 10, Top 20, sized 100 by
            // 20, gets squares at (5,15), (110,15), (5,40) and (110,40).
            Handles[0].Location = new Point(ObjSelected.Left - HandleSize, ObjSelected.Top - HandleSize);
            Handles[1].Location = new Point(ObjSelected.Right, ObjSelected.Top - HandleSize);
            Handles[2].Location = new Point(ObjSelected.Left - HandleSize, ObjSelected.Bottom);
            Handles[3].Location = new Point(ObjSelected.Right, ObjSelected.Bottom);
            foreach (Panel Handle in Handles)
            {
                Handle.BringToFront();
            }
        }

        public void HideHandles()
        {
            foreach (Panel Handle in Handles)
            {
                Handle.Visible = false;
            }
        }
    }
}
