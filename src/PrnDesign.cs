namespace Calleria.PrintDesign
{
    /// <summary>
    /// The design page's state: the field being worked on and the printer type it is laid out for.
    /// </summary>
    public class PrnDesign
    {
        public PrnLabel ObjCurrent { get; set; }
        public int printmode { get; set; }
    }
}
