/*
 * Loads countries (a name and a standard code) from the paises table. Its connection string comes
 * from dbm.ConnectionString with "torrovik", not from the ConString call the other lookup classes
 * here use. Lista collects every paisID and passes each one to Retrieve, which maps one row to a
 * new instance. Errors go to Notification together with the SQL text, and the methods return null
 * or a partial list instead of throwing.
 */
using System;
using System.Collections.Generic;

using CliBase;
using MySql.Data;
using MySql.Data.MySqlClient;

namespace ElroNor
{
    public class PaisNascimento : CliBaseNET
    {
        protected int _paisID;
        protected string _pais;
        protected string _std_code;

        public PaisNascimento(System_Users hUser)
        {
            this.cUser = hUser;
        }

        public int PaisID { get { return _paisID; } }
        public string Pais { get { return _pais; } }
        public string StdCode { get { return _std_code; } }

        public override string ToString()
        {
            return _pais;
        }

        /// <summary>
        /// The ID is copied from the argument because the query selects only Pais and std_code.
        /// Returns null when no row matches or when any exception occurs.
        /// </summary>
        public PaisNascimento Retrieve(int paisID)
        {
            string sql = "SELECT Pais,std_code FROM paises WHERE paisID=" + paisID;

            using (MySqlConnection connection = new MySqlConnection(dbm.ConnectionString("torrovik")))
            {
                try
                {
                    connection.Open();

                    using (MySqlCommand cmd = new MySqlCommand(sql, connection))
                    {
                        using (MySqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                            {
                                PaisNascimento p = new PaisNascimento(this.cUser);
                                p._paisID = paisID;
                                p._pais = dr["Pais"].ToString();
                                p._std_code = dr["std_code"].ToString();

                                return p;
                            }
                            else
                                return null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Notification("Error retrieving pais:(" + ex.Message + ") [sql=" + sql + "]");
                    return null;
                }
            }
        }

        /// <summary>
        /// If an error interrupts the read, returns the countries loaded so far. Entries that
        /// Retrieve cannot load are left out.
        /// </summary>
        public List<PaisNascimento> Lista()
        {
            string sql = "SELECT * FROM paises";

            List<PaisNascimento> lstPaises = new List<PaisNascimento>();

            using (MySqlConnection connection = new MySqlConnection(dbm.ConnectionString("torrovik")))
            {
                try
                {
                    connection.Open();

                    using (MySqlCommand cmd = new MySqlCommand(sql, connection))
                    {
                        using (MySqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                // The value is turned into a string before conversion. A NULL
                                // paisID therefore becomes an empty string, Convert.ToInt32
                                // throws, and the listing ends in the catch with whatever was
                                // gathered.
                                int paisID = Convert.ToInt32(dr["paisID"].ToString());

                                PaisNascimento p = new PaisNascimento(this.cUser).Retrieve(paisID);
                                if (p != null) lstPaises.Add(p);
                            }
                            return lstPaises;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Notification("Error listing pais:(" + ex.Message + ") [sql=" + sql + "]");
                    return lstPaises;
                }
            }
        }
    }
}
