/*
 * Loads salary levels (name, grade and salary) from the nivel table through the Caregest
 * connection string. Lista reads every nivelID and then calls Retrieve once for each row, so each
 * record is filled by its own query on a fresh connection. Retrieve is the only place where
 * columns are mapped to fields. Both methods report database errors through OnNotify instead of
 * throwing.
 */
using System;
using System.Collections.Generic;

using CliBase;
using MySql.Data.MySqlClient;

namespace ElroNor
{
    public class Nivel : CliBaseNET
    {
        /// <summary>
        /// Only Retrieve sets these fields, on a new instance, and the getters below expose them
        /// read-only.
        /// </summary>
        protected int _nivelID;
        protected string _nivel;
        protected string _escalao;
        protected double _salario;

        public int NivelID { get { return _nivelID; } }
        public string sNivel{ get { return _nivel; } }
        public string Escalao { get { return _escalao; } }
        public double Salario { get { return _salario; } }

        public override string ToString()
        {
            return _nivel;
        }

        public Nivel(System_Users hUser)
        {
            this.cUser = hUser;
        }

        /// <summary>
        /// Returns every level that Retrieve could load and skips rows whose lookup gives null. If
        /// an exception stops the read partway, the levels gathered so far are returned, so an
        /// empty list can mean either no rows or an immediate error.
        /// </summary>
        public List<Nivel> Lista()
        {
            List<Nivel> nivels = new List<Nivel>();

            string sql = "SELECT * FROM nivel";

            using (MySqlConnection connection = new MySqlConnection(dbm.ConString("Caregest")))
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
                                int nivelID = Convert.ToInt32(dr["nivelID"]);

                                // A new Nivel with the same user runs the lookup for this row and
                                // opens a second connection while this reader stays open on the
                                // first.
                                Nivel n = new Nivel(this.cUser).Retrieve(nivelID);
                                if (n != null)
                                    nivels.Add(n);

                            }
                            return nivels;
                        }
                    }
                }
                catch (Exception ex)
                {
                    OnNotify(EventArgs.Empty, ex.Message);
                    return nivels;
                }
            }
        }

        public Nivel Retrieve(int nivelID)
        {
            string sql = "SELECT * FROM nivel WHERE NivelID=" + nivelID;

            using (MySqlConnection connection = new MySqlConnection(dbm.ConString("Caregest")))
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
                                Nivel n = new Nivel(this.cUser);
                                n._nivelID = Convert.ToInt32(dr["nivelID"]);
                                n._nivel = dr["Nivel"].ToString();
                                n._escalao = dr["Escalao"].ToString();
                                n._salario = Convert.ToDouble(dr["Salario"]);

                                return n;
                            }
                            return null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    OnNotify(EventArgs.Empty, ex.Message);
                    return null;
                }
            }
        }
    }
}
