/*
 * Loads marital-status rows from the estado_civil table of the "Caregest" database into
 * EstadoCivil objects. A loader instance built with a user creates new objects through Retrieve,
 * and Lista builds a list by reading every mID and passing each one to Retrieve. Errors go to
 * OnNotify, and callers then get null or a partial list.
 */
using System.Collections.Generic;
using System;
using MySql.Data.MySqlClient;
using CliBase;

namespace ElroNor
{
    public class EstadoCivil : CliBaseNET
    {
        /// <summary>
        /// Only Retrieve sets this, on the new object it creates, so an object made by the
        /// constructor alone holds 0 and null.
        /// </summary>
        protected int _estadoID;
        protected string _estado;

        public int EstadoID { get { return _estadoID; } }
        public string Estado { get { return _estado; } }

        /// <summary>
        /// Each object that Retrieve creates gets this same user.
        /// </summary>
        public EstadoCivil(System_Users hUser)
        {
            cUser = hUser;
        }

        public override string ToString()
        {
            return _estado;
        }

        /// <summary>
        /// Maps each named status to a fixed mID, for example SOLTEIRO to 1 and CASADO to 2. Any
        /// other enum value falls to mID 5.
        /// </summary>
        public EstadoCivil Retrieve(ESTADO_CIVIL estado)
        {
            switch (estado)
            {
                case ESTADO_CIVIL.CASADO:
                    return Retrieve(2);
                case ESTADO_CIVIL.DIVORCIADO:
                    return Retrieve(4);
                case ESTADO_CIVIL.SOLTEIRO:
                    return Retrieve(1);
                case ESTADO_CIVIL.UNIAO_MARITAL:
                    return Retrieve(3);
                default:
                    return Retrieve(5);
            }
        }

        public EstadoCivil Retrieve(int estadoID)
        {
            string strSQL = "SELECT * FROM estado_civil WHERE mID=" + estadoID.ToString();
            using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(strSQL, conn))
                    {
                        using (MySqlDataReader dr = cmd.ExecuteReader())
                        {
                            // Only the first matching row is read, and no row gives null.
                            if (dr.Read())
                            {
                                EstadoCivil hEtd = new EstadoCivil(cUser);
                                hEtd._estadoID = Convert.ToInt32(dr["mID"]);
                                hEtd._estado = dr["estado"].ToString();
                                return hEtd;
                            }
                            else
                                return null;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including opening the connection, is reported and returns null.
                    OnNotify(EventArgs.Empty, ex.Message);
                    return null;
                }
            }
        }

        public List<EstadoCivil> Lista()
        {
            List<EstadoCivil> ls = new List<EstadoCivil>();
            string strSQL = "SELECT * FROM estado_civil";
            using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(strSQL, conn))
                    {
                        using (MySqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                int mid = Convert.ToInt32(dr["mID"]);
                                // Each row is fetched again through Retrieve on its own
                                // connection. Rows for which it returns null are skipped.
                                EstadoCivil hEtd = new EstadoCivil(cUser).Retrieve(mid);
                                if (hEtd != null)
                                    ls.Add(hEtd);
                            }
                            return ls;
                        }
                    }
                }
                catch (Exception ex)
                {
                    OnNotify(EventArgs.Empty, ex.Message);
                    // Entries added before the failure are kept.
                    return ls;
                }
            }
        }
    }
}
