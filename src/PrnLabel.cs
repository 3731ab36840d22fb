namespace Calleria.PrintDesign
{
    using System.Windows.Forms;

    /// <summary>
    /// A field placed on the print page: a label, data field, summary, line or box.
    /// </summary>
    public class PrnLabel : Label
    {
        public int ID { get; set; }
        public string FieldType { get; set; }
        public int Section { get; set; }
        public int ParentID { get; set; }
        public int QryID { get; set; }
        public byte[] BKimage { get; set; }
    }
}
