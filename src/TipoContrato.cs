/*
 * Reads and writes contract types kept in the quadro table, where the Quadro column holds the name
 * and three columns hold a duration in days, months and years. An instance built with only a user
 * acts as a gateway for calls. Retrieve and Lista return new instances filled from the row, which
 * then serve as records through the read-only properties. Each method opens its own connection
 * from the "Caregest" connection string. Database errors are passed to OnNotify with the exception
 * message and turned into false, null or the list gathered so far.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MySql.Data.MySqlClient;

namespace ElroNor
{
    public class TipoContrato : CliBase.CliBaseNET
    {
        /// <summary>
        /// Only Retrieve fills these fields; on a gateway instance they keep their defaults, 0 and
        /// null.
        /// </summary>
        protected int _tipoID;
        protected string _contrato;
        protected int _duracaoDias;
        protected int _duracaoMes;
        protected int _duracaoAnos;

        /// <summary>
        /// Gives the contract name as the display text, which is null for an instance not filled by
        /// Retrieve.
        /// </summary>
        public override string ToString()
        {
            return _contrato;
        }

        public int TipoID { get { return _tipoID; } }
        public string Contrato { get { return _contrato; } }
        public int DuracaoDias { get { return _duracaoDias; } }
        public int DuracaoMes { get { return _duracaoMes; } }
        public int DuracaoAnos { get { return _duracaoAnos; } }

        /// <summary>
        /// Stores the user whose operadorID is written into inserted and updated rows.
        /// </summary>
        public TipoContrato(CliBase.System_Users hUser)
        {
            cUser = hUser;
        }

        /// <summary>
        /// Returns true when the insert affects at least one row. The current operator and time are
        /// stored with the new row.
        /// </summary>
        public Boolean Insert(string contrato, int duracaoDias, int duracaoMes, int duracaoAnos)
        {
            string strSql = "INSERT INTO quadro (Quadro,duracaoDias,duracaoMes,duracaoAnos,operador,dataInt) VALUES (" +
                cd.MAKESQL(contrato) + "," +
                duracaoDias.ToString() + "," +
                duracaoMes.ToString() + "," +
                duracaoAnos.ToString() + "," +
                cd.MAKESQL(cUser.operadorID) + "," +
                cd.MAKEDATE(DateTime.Now) + ")";

            using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(strSql, conn))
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
        /// True when at least one row in pessoal_categorias refers to this type. For example,
        /// tipoID 5 reads a row whose tipoContrato is "5", and the string comparison matches. No
        /// row, or an error, gives false.
        /// </summary>
        public Boolean InUse(int tipoID)
        {
            string strSql = "SELECT tipoContrato FROM pessoal_categorias WHERE tipoContrato=" + tipoID.ToString();

            using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(strSql, conn))
                    {
                        using (MySqlDataReader rs = cmd.ExecuteReader())
                        {
                            // Only the first row is checked, since one reference is enough.
                            if (rs.Read()) return tipoID.ToString().Equals(rs["tipoContrato"].ToString());
                            return false;
                        }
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
        /// Rewrites the name and the three durations of the row whose quadroID equals tipoID,
        /// recording the editing operator in edtoperador and the time in dataInt. Returns false
        /// when no row matched or the command failed.
        /// </summary>
        public Boolean Update(int tipoID, string contrato, int duracaoDias, int duracaoMes, int duracaoAnos)
        {
            string strSql = "UPDATE quadro SET Quadro=" + cd.MAKESQL(contrato) +
                ",duracaoDias=" + duracaoDias.ToString() +
                ",duracaoMes=" + duracaoMes.ToString() +
                ",duracaoAnos=" + duracaoAnos.ToString() +
                ",edtoperador=" + cd.MAKESQL(cUser.operadorID) +
                ",dataInt=" + cd.MAKEDATE(DateTime.Now) +
                " WHERE quadroID=" + tipoID.ToString();

            using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(strSql, conn))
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
        /// Builds a fresh instance for the matching row rather than filling this one, so the caller
        /// must use the return value. Null means no row or an error.
        /// </summary>
        public TipoContrato Retrieve(int tipoID)
        {
            string strSql = "SELECT * FROM Quadro WHERE quadroID=" + tipoID.ToString();

            using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(strSql, conn))
                    {
                        using (MySqlDataReader rs = cmd.ExecuteReader())
                        {
                            if (rs.Read())
                            {
                                // The new record shares this instance's user, so it can itself be
                                // used for later calls.
                                TipoContrato c = new TipoContrato(cUser);
                                c._contrato = rs["Quadro"].ToString();
                                c._duracaoAnos = Convert.ToInt32(rs["duracaoAnos"]);
                                c._duracaoDias = Convert.ToInt32(rs["duracaoDias"]);
                                c._duracaoMes = Convert.ToInt32(rs["duracaoMes"]);
                                c._tipoID = Convert.ToInt32(rs["quadroID"]);
                                return c;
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

        /// <summary>
        /// Collects every contract type. An error partway returns those read before it, so an empty
        /// list can mean either no rows or a failure.
        /// </summary>
        public List<TipoContrato> Lista()
        {
            List<TipoContrato> l = new List<TipoContrato>();
            string strSql = "SELECT * FROM Quadro";

            using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(strSql, conn))
                    {
                        using (MySqlDataReader rs = cmd.ExecuteReader())
                        {
                            while (rs.Read())
                            {
                                // Only the id is taken here. Each row is loaded again through
                                // Retrieve, which opens a second connection per row while this
                                // reader stays open.
                                int quadroID = Convert.ToInt32(rs["quadroID"]);
                                TipoContrato c = new TipoContrato(cUser).Retrieve(quadroID);
                                // A row that Retrieve cannot load is left out instead of stopping
                                // the loop.
                                if (c != null) l.Add(c);
                            }
                            return l;
                        }
                    }
                }
                catch (Exception ex)
                {
                    OnNotify(EventArgs.Empty, ex.Message);
                    return l;
                }
            }
        }
    }
}
