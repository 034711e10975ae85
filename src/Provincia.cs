/*
 * Maintains the provincias table in the Caregest database, where each row holds an ID, the owning
 * country's paisID and the province name in the sLookUp column. Insert, Update and Delete each run
 * one statement on their own connection and report success as a nonzero affected-row count. Delete
 * first calls InUse, which looks for pessoal rows whose ProvinciaNascimento points at the
 * province, and refuses to delete when one exists or the check fails. Retrieve maps a single row,
 * and both Lista overloads collect IDs and call Retrieve for each.
 */
using System;
using System.Collections.Generic;

using CliBase;
using MySql.Data.MySqlClient;

namespace ElroNor
{
    public class Provincia:CliBaseNET
    {
        /// <summary>
        /// Only Retrieve populates these fields, and the public getters are read-only, so changes
        /// go through Update rather than through this object.
        /// </summary>
        protected int _provinciaID;
        protected int _paisID;
        protected string _provincia;

        public int ProvinciaID { get { return _provinciaID; } }
        public int PaisID { get { return _paisID; } }
        public string Prov{ get { return _provincia; } }

        public Provincia(System_Users hUser)
        {
            this.cUser = hUser;
        }

        public override string ToString()
        {
            return _provincia;
        }

        public bool Insert(int paisID,string provincia)
        {
            string sql = "INSERT INTO provincias (paisID,sLookUp) VALUES (" + paisID + ",@provincia)";

            using (MySqlConnection connection = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    connection.Open();

                    using (MySqlCommand cmd = new MySqlCommand(sql, connection))
                    {
                        cmd.Parameters.AddWithValue("@provincia", provincia);
                        return (cmd.ExecuteNonQuery() != 0);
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
        /// Renames the province with the given ID, building the new value with cd.MAKESQL. False
        /// means either that no row matched the ID or that an exception was reported through
        /// OnNotify.
        /// </summary>
        public bool Update(int provinciaID,string provincia)
        {
            string sql = "UPDATE provincias SET sLookUp=" + cd.MAKESQL(provincia) + " WHERE ID=" + provinciaID;

            using (MySqlConnection connection = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    connection.Open();

                    using (MySqlCommand cmd = new MySqlCommand(sql, connection))
                    {
                        return (cmd.ExecuteNonQuery() != 0);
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
        /// ExecuteScalar returns null when the query gives no rows, so any matching pessoal row
        /// makes this true. On error it also returns true, which makes Delete refuse to remove a
        /// province whose use could not be checked.
        /// </summary>
        public bool InUse(int provinciaID)
        {
            string sql = "SELECT ProvinciaNascimento FROM pessoal WHERE ProvinciaNascimento=" + provinciaID;

            using (MySqlConnection connection = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    connection.Open();

                    using (MySqlCommand cmd = new MySqlCommand(sql, connection))
                    {
                        return (cmd.ExecuteScalar() != null);
                    }
                }
                catch (Exception ex)
                {
                    OnNotify(EventArgs.Empty, ex.Message);
                    return true;
                }
            }
        }

        /// <summary>
        /// Deletes only when InUse reports false. A province that is still referenced, or whose
        /// check failed, gives false without running the DELETE. False is also returned when the ID
        /// matches no row.
        /// </summary>
        public bool Delete(int provinciaID)
        {
            if (false == InUse(provinciaID))
            {
                string sql = "DELETE FROM provincias WHERE ID=" + provinciaID;

                using (MySqlConnection connection = new MySqlConnection(dbm.ConString("Caregest")))
                {
                    try
                    {
                        connection.Open();

                        using (MySqlCommand cmd = new MySqlCommand(sql, connection))
                        {
                            return (cmd.ExecuteNonQuery() != 0);
                        }
                    }
                    catch (Exception ex)
                    {
                        OnNotify(EventArgs.Empty, ex.Message);
                        return false;
                    }
                }
            }
            else
                return false;
        }

        /// <summary>
        /// Builds a new instance from the row's ID, paisID and sLookUp columns. Returns null when
        /// no row has this ID or when reading fails.
        /// </summary>
        public Provincia Retrieve(int provID)
        {
            string sql = "SELECT * FROM provincias WHERE ID=" + provID;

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
                                Provincia prov = new Provincia(this.cUser);
                                prov._paisID = Convert.ToInt32(dr["paisID"]);
                                prov._provincia = dr["sLookUp"].ToString();
                                prov._provinciaID = Convert.ToInt32(dr["ID"]);

                                return prov;
                            }
                            else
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

        /// <summary>
        /// Returns the provinces of one country. Each row supplies only its ID here; the full
        /// record comes from a separate Retrieve query, and rows that come back null are skipped.
        /// On error the list gathered so far is returned.
        /// </summary>
        public List<Provincia> Lista(int paisID)
        {
            List<Provincia> provincias = new List<Provincia>();

            string sql = "SELECT * FROM provincias WHERE paisID=" + paisID;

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
                                int provinciaID = Convert.ToInt32(dr["ID"]);

                                Provincia prov = new Provincia(this.cUser).Retrieve(provinciaID);
                                if (prov != null)
                                    provincias.Add(prov);
                            }
                            return provincias;
                        }
                    }
                }
                catch (Exception ex)
                {
                    OnNotify(EventArgs.Empty, ex.Message);
                    return provincias;
                }
            }
        }

        /// <summary>
        /// Same as the filtered overload, but covers every province of every country.
        /// </summary>
        public List<Provincia> Lista()
        {
            List<Provincia> provincias = new List<Provincia>();

            string sql = "SELECT * FROM provincias";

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
                                int provinciaID = Convert.ToInt32(dr["ID"]);

                                Provincia prov = new Provincia(this.cUser).Retrieve(provinciaID);
                                if (prov!=null)
                                    provincias.Add(prov);
                            }
                            return provincias;
                        }
                    }
                }
                catch (Exception ex)
                {
                    OnNotify(EventArgs.Empty, ex.Message);
                    return provincias;
                }
            }
        }
    }
}
