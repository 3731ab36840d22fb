/*
 * Database side of the profile designer. Each method runs a parameterized statement through
 * DatabaseUtil, which opens a new connection per call, against Prnt_Columns, Prnt_Header,
 * Prnt_Details and Prnt_ProfileFor. Column lists feed the designer's pickers, and header and
 * detail reads come back as one-table DataSets. Savedetails picks insert or update from the
 * field's ID and writes a new ID back onto the label.
 */
namespace Calleria.PrintDesign
{
    #region using directives

    using System;
    using System.Data;
    using System.Linq;
    using GarreDor;
    using Npgsql;

    #endregion

    /// <summary>
    /// Reads and writes print profiles: the columns a profile type offers, the header and the
    /// placed fields (Prnt_Details).
    /// </summary>
    public class PrintData
    {
        /// <summary>
        /// Holds only the connection string; each query opens and closes its own connection.
        /// </summary>
        private readonly DatabaseUtil ObjDb = new DatabaseUtil();

        /// <summary>
        /// FieldType and ColumnName of the profile type's columns: IntType 0 for header columns,
        /// 1 for detail columns.
        /// </summary>
        public DataTable GetColumnName(int IntType, int IntQryID, string StrProfileFor)
        {
            // The aliases give the result FieldType and ColumnName columns, which the form reads
            // by name.
            return ObjDb.GetDataTable("select PPC_FieldType as FieldType, PPC_ColumnName as ColumnName from Prnt_Columns where PPC_Type=@Type and PPC_QryID=@QryID and PPC_ProfileFor=@ProfileFor",
                new NpgsqlParameter("Type", IntType), new NpgsqlParameter("QryID", IntQryID), new NpgsqlParameter("ProfileFor", StrProfileFor));
        }

        /// <summary>
        /// Deletes the profile's fields whose text is a column of DtOld that DtNew lacks.
        /// </summary>
        public void ProfileMisMatchColumnRemove(int IntProfileID, DataTable DtOld, DataTable DtNew)
        {
            // Each old column is checked against every new one by exact ColumnName match. For
            // example, with old columns Qty and Rate and new Qty only, the profile's fields whose
            // text is Rate are deleted, in every section.
            foreach (DataRow Row in DtOld.Rows)
            {
                if (!DtNew.Rows.Cast<DataRow>().Any(New => New["ColumnName"].Equals(Row["ColumnName"])))
                {
                    // Runs one delete per missing column.
                    ObjDb.ExecuteQuery("delete from Prnt_Details where PPD_ProfileID=@ProfileID and PPD_Text=@Text",
                        new NpgsqlParameter("ProfileID", IntProfileID), new NpgsqlParameter("Text", Row["ColumnName"]));
                }
            }
        }

        public DataSet GetDSPrnHeader(int IntProfileID)
        {
            return DataSetOf("select * from Prnt_Header where PPH_ProfileID=@ProfileID", IntProfileID);
        }

        public DataSet GetDSPrnDetails(int IntProfileID)
        {
            // Ordered by PPD_ID, so SubReSetPage adds fields in the order they were first saved.
            return DataSetOf("select * from Prnt_Details where PPD_ProfileID=@ProfileID order by PPD_ID", IntProfileID);
        }

        private DataSet DataSetOf(string StrQuery, int IntProfileID)
        {
            DataSet Ds = new DataSet();
            // The DataSet holds just this one table, at index 0.
            Ds.Tables.Add(ObjDb.GetDataTable(StrQuery, new NpgsqlParameter("ProfileID", IntProfileID)));
            return Ds;
        }

        public void DeleteDetailsData(string StrID)
        {
            // int.Parse throws on text that is not a number, before any query runs.
            ObjDb.ExecuteQuery("delete from Prnt_Details where PPD_ID=@ID", new NpgsqlParameter("ID", int.Parse(StrID)));
        }

        /// <summary>
        /// Inserts the field when its ID is 0 and takes the new ID, else updates its row.
        /// </summary>
        public void Savedetails(PrnLabel Lbl, int IntProfileID, int IntPrintMode)
        {
            // One array serves both statements, and the insert does not use @ID. A null image is
            // sent as DBNull with an explicit bytea type. BackColor goes in as the ARGB int that
            // Color.FromArgb reads back.
            NpgsqlParameter[] Params =
            {
                new NpgsqlParameter("ID", Lbl.ID), new NpgsqlParameter("ProfileID", IntProfileID),
                new NpgsqlParameter("FieldType", Lbl.FieldType), new NpgsqlParameter("Text", Lbl.Text),
                new NpgsqlParameter("Section", Lbl.Section), new NpgsqlParameter("Left", Lbl.Left),
                new NpgsqlParameter("Top", Lbl.Top), new NpgsqlParameter("Width", Lbl.Width),
                new NpgsqlParameter("Height", Lbl.Height), new NpgsqlParameter("ParentID", Lbl.ParentID),
                new NpgsqlParameter("QryID", Lbl.QryID), new NpgsqlParameter("PrintMode", IntPrintMode),
                new NpgsqlParameter("BackColor", Lbl.BackColor.ToArgb()),
                new NpgsqlParameter("BKimage", (object)Lbl.BKimage ?? DBNull.Value) { NpgsqlDbType = NpgsqlTypes.NpgsqlDbType.Bytea }
            };
            // ID 0 marks a field not yet stored, such as those PastControl creates.
            if (Lbl.ID == 0)
            {
                // "returning PPD_ID" hands back the new key, which replaces the 0 so later saves
                // of this label take the update branch.
                Lbl.ID = Convert.ToInt32(ObjDb.GetValue("insert into Prnt_Details (PPD_ProfileID, PPD_FieldType, PPD_Text, PPD_Section, PPD_Left, PPD_Top, PPD_Width, PPD_Height, PPD_ParentID, PPD_QryID, PPD_PrintMode, PPD_BackColor, PPD_BKimage) " +
                    "values (@ProfileID, @FieldType, @Text, @Section, @Left, @Top, @Width, @Height, @ParentID, @QryID, @PrintMode, @BackColor, @BKimage) returning PPD_ID", 0, Params));
            }
            else
            {
                // Rewrites every column, ProfileID included, from the label's current state.
                ObjDb.ExecuteQuery("update Prnt_Details set PPD_ProfileID=@ProfileID, PPD_FieldType=@FieldType, PPD_Text=@Text, PPD_Section=@Section, PPD_Left=@Left, PPD_Top=@Top, PPD_Width=@Width, PPD_Height=@Height, " +
                    "PPD_ParentID=@ParentID, PPD_QryID=@QryID, PPD_PrintMode=@PrintMode, PPD_BackColor=@BackColor, PPD_BKimage=@BKimage where PPD_ID=@ID", Params);
            }
        }

        /// <summary>
        /// The profile types, PPF_Code and PPF_Name.
        /// </summary>
        public DataTable GetProfileFor()
        {
            return ObjDb.GetDataTable("select PPF_Code, PPF_Name from Prnt_ProfileFor");
        }

        /// <summary>
        /// PPH_ProfileID, PPH_ProfileName and PPH_Active of the profiles of one type.
        /// </summary>
        public DataTable GetProfileName(string StrProfileFor)
        {
            // Profiles of one type, ordered by ID, with their active flag included.
            return ObjDb.GetDataTable("select PPH_ProfileID, PPH_ProfileName, PPH_Active from Prnt_Header where PPH_ProfileFor=@ProfileFor order by PPH_ProfileID",
                new NpgsqlParameter("ProfileFor", StrProfileFor));
        }
    }
}
