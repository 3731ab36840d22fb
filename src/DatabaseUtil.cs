namespace GarreDor
{
    #region using directives

    using System;
    using System.Configuration;
    using System.Data;
    using Npgsql;

    #endregion

    /// <summary>
    /// Runs queries against the database of the PrjPrinter connection string.
    /// </summary>
    public class DatabaseUtil
    {
        private readonly string StrConnection = ConfigurationManager.ConnectionStrings["PrjPrinter"].ConnectionString;

        /// <summary>
        /// First column of the first row, or DefaultValue when there is no row or it is NULL.
        /// </summary>
        public object GetValue(string StrQuery, object DefaultValue, params NpgsqlParameter[] Params)
        {
            object Value = Run(StrQuery, Params, Cmd => Cmd.ExecuteScalar());
            return Value == null || Value == DBNull.Value ? DefaultValue : Value;
        }

        public DataTable GetDataTable(string StrQuery, params NpgsqlParameter[] Params)
        {
            DataTable Dt = new DataTable();
            Run(StrQuery, Params, Cmd => new NpgsqlDataAdapter(Cmd).Fill(Dt));
            return Dt;
        }

        public int ExecuteQuery(string StrQuery, params NpgsqlParameter[] Params)
        {
            return (int)Run(StrQuery, Params, Cmd => Cmd.ExecuteNonQuery());
        }

        private object Run(string StrQuery, NpgsqlParameter[] Params, Func<NpgsqlCommand, object> Action)
        {
            using (NpgsqlConnection Con = new NpgsqlConnection(StrConnection))
            using (NpgsqlCommand Cmd = new NpgsqlCommand(StrQuery, Con))
            {
                Con.Open();
                Cmd.Parameters.AddRange(Params);
                return Action(Cmd);
            }
        }
    }
}
