/*
 * Maps a print profile header to one Prnt_Header row by reflection. Every public property is a
 * column named like the property minus its first three characters, so a new property needs a
 * matching column. SavePrintHeaderData builds an insert or an update from those names, with one
 * parameter per property. GetPrintHeaderData fills every property back from the row, converting
 * each value to the property's type.
 */
namespace Calleria.PrintDesign
{
    #region using directives

    using System;
    using System.Data;
    using System.Linq;
    using System.Reflection;
    using GarreDor;
    using Npgsql;

    #endregion

    /// <summary>
    /// A print profile's header, one Prnt_Header row. Each property is stored in the column named
    /// like it without its Str/Dbl/Int prefix.
    /// </summary>
    public class PrntSave
    {
        /// <summary>
        /// Zero means not stored yet: SavePrintHeaderData then inserts and replaces it with the key
        /// the database returns.
        /// </summary>
        public int IntPPH_ProfileID { get; set; }
        public string StrPPH_ProfileName { get; set; } = "";
        public string StrPPH_ProfileFor { get; set; } = "";
        public string StrPPH_OrderName { get; set; } = "";
        public string StrPPH_GroupbyName { get; set; } = "";
        public float DblPPH_PaperHeight { get; set; }
        public float DblPPH_PaperWidth { get; set; }
        public float DblPPH_PaperHeader { get; set; }
        public float DblPPH_PageHeader { get; set; }
        public float DblPPH_PageDetail { get; set; }
        public float DblPPH_PageFooter { get; set; }
        public float DblPPH_PaperFooter { get; set; }
        public float DblPPH_AckWidth { get; set; }
        public float DblPPH_AckHeight { get; set; }
        public int IntPPH_NoOfRows { get; set; }
        public int IntPPH_NoOfCopy { get; set; }
        public int IntPPH_Default { get; set; }
        public int IntPPH_Winprint { get; set; }
        public int IntPPH_PaperModel { get; set; }
        public int IntPPH_PrinterType { get; set; }
        public string StrPPH_PrinterName { get; set; } = "";
        public int IntPPH_forward { get; set; }
        public int IntPPH_Backward { get; set; }
        public int IntPPH_linespace { get; set; }
        public int IntPPH_GroupbyTotal { get; set; }
        public int IntPPH_Active { get; set; }
        public int IntPPH_manualSpc { get; set; }
        public int IntPPH_Automail { get; set; }
        public int IntPPH_CopyTobottom { get; set; }
        public float DblPPH_CopySpace { get; set; }
        public int IntPPH_rawkind { get; set; }
        public string StrPPH_orientation { get; set; } = "";
        public string StrPPH_Copydesc { get; set; } = "";
        public int IntPPH_Scape { get; set; }

        /// <summary>
        /// Drops exactly three leading characters, so StrPPH_ProfileName maps to PPH_ProfileName
        /// and IntPPH_ProfileID to PPH_ProfileID; every property needs a three-character prefix.
        /// </summary>
        private static string Column(PropertyInfo Prop)
        {
            return Prop.Name.Substring(3);
        }

        /// <summary>
        /// Inserts the header when IntPPH_ProfileID is 0 and takes the new ID, else updates its row.
        /// </summary>
        public void SavePrintHeaderData()
        {
            // The ID is kept out of the column list, so the insert lets the database assign it and
            // the update never rewrites the key.
            PropertyInfo[] Props = GetType().GetProperties().Where(Prop => Prop.Name != nameof(IntPPH_ProfileID)).ToArray();
            // Parameters cover every property, the ID included, because the update's where clause
            // needs @PPH_ProfileID; the insert leaves that one unused.
            NpgsqlParameter[] Params = GetType().GetProperties().Select(Prop => new NpgsqlParameter(Column(Prop), Prop.GetValue(this))).ToArray();
            if (IntPPH_ProfileID == 0)
            {
                // The returning clause hands back the new key, which is stored so the next call
                // updates this same row instead of inserting again.
                string StrQuery = "insert into Prnt_Header (" + string.Join(",", Props.Select(Column)) + ") values (" + string.Join(",", Props.Select(Prop => "@" + Column(Prop))) + ") returning PPH_ProfileID";
                IntPPH_ProfileID = Convert.ToInt32(new DatabaseUtil().GetValue(StrQuery, 0, Params));
            }
            else
            {
                new DatabaseUtil().ExecuteQuery("update Prnt_Header set " + string.Join(",", Props.Select(Prop => Column(Prop) + "=@" + Column(Prop))) + " where PPH_ProfileID=@PPH_ProfileID", Params);
            }
        }

        /// <summary>
        /// Loads every property from the profile's Prnt_Header row.
        /// </summary>
        public void GetPrintHeaderData(int IntProfileID)
        {
            // Reads the first row of the first table, so the profile must exist; with no row, the
            // Rows indexer throws.
            DataRow Row = new PrintData().GetDSPrnHeader(IntProfileID).Tables[0].Rows[0];
            foreach (PropertyInfo Prop in GetType().GetProperties())
            {
                // Convert.ChangeType turns each column value into the property's type, for example
                // a numeric column into float.
                Prop.SetValue(this, Convert.ChangeType(Row[Column(Prop)], Prop.PropertyType));
            }
        }
    }
}
