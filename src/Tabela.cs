/*
 * Generic helpers over the Caregest database for callers that work with arbitrary tables.
 * GetDataSet loads a whole table into a DataSet, ExecuteSQL runs any non-query statement, and
 * GetPrimaryKey looks up a table's key column in information_schema. Each call opens and closes
 * its own connection.
 */
using System;
using CliBase;

using MySql.Data;
using MySql.Data.MySqlClient;

using System.Data;

namespace ElroNor
{
    public class Tabela:CliBaseNET
    {
        public Tabela(System_Users hUser)
        {
            this.cUser = hUser;
        }

        /// <summary>
        /// sFilter is appended right after the table name with no separator, so it must begin with
        /// a space. For example, "provincias" with " WHERE paisID=3" gives "SELECT * FROM
        /// provincias WHERE paisID=3", and an empty filter appends ";". The filled DataTable is
        /// named after sTable. Unlike the other methods, this one does not catch exceptions, so
        /// they reach the caller.
        /// </summary>
        public DataSet GetDataSet(string sTable, string sFilter="")
        {
            string fil = string.IsNullOrEmpty(sFilter) ? ";" : sFilter;

            string sql = "SELECT * FROM " + sTable + fil;

            using (MySqlConnection connection = new MySqlConnection(dbm.ConString("Caregest")))
            {
                connection.Open();

                MySqlDataAdapter adapter = new MySqlDataAdapter(sql, connection);
                DataSet dSet = new DataSet();

                adapter.Fill(dSet, sTable);

                return dSet;
            }
        }


        /// <summary>
        /// Returns true only when the statement reports a nonzero affected-row count, so a
        /// statement that succeeds but touches no rows also gives false.
        /// </summary>
        public bool ExecuteSQL(string sql)
        {
            using (MySqlConnection connection = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    connection.Open();

                    using (MySqlCommand cmd = new MySqlCommand(sql, connection))
                    {
                        return cmd.ExecuteNonQuery() != 0;
                    }
                }
                catch (Exception ex)
                {
                    OnNotify(EventArgs.Empty, ex.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Returns the column from the first row read, or "" when the table has no primary key or
        /// the query fails. For a multi-column key, only one column is returned.
        /// </summary>
        public string GetPrimaryKey(string sDatabase,string sTabela)
        {
            string sql = "SELECT k.column_name FROM information_schema.table_constraints t " +
                         "JOIN information_schema.key_column_usage k " +
                         "USING(constraint_name,table_schema,table_name) " +
                         "WHERE t.constraint_type='PRIMARY KEY' AND t.table_schema=@database " +
                         "AND t.table_name=@tabela;";

            using (MySqlConnection connection = new MySqlConnection(dbm.ConString("Caregest")))
                {
                    try
                    {
                        connection.Open();

                        using (MySqlCommand cmd = new MySqlCommand(sql,connection))
                        {
                            cmd.Parameters.AddWithValue("@database", sDatabase);
                            cmd.Parameters.AddWithValue("@tabela", sTabela);

                            using (MySqlDataReader dr = cmd.ExecuteReader())
                            {
                                if (dr.Read())
                                {
                                    return dr[0].ToString();
                                }
                                else
                                    return "";
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        OnNotify(EventArgs.Empty, ex.Message);
                        return "";
                    }
                }
        }
    }
}
