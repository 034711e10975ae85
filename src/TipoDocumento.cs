/*
 * Keeps document types, each with an ID and a name, in the tipo_documento table. Insert, Update,
 * Delete, Retrieve and Lista each open their own MySQL connection for one statement. Delete runs
 * only after InUse finds no person in pessoal whose TipoDoc holds the ID. Lista reads only the IDs
 * and loads each row through Retrieve. Failures are reported through OnNotify and turned into
 * false, null, true (from InUse) or a partial list.
 */
using System;
using System.Collections.Generic;
using System.Data.Sql;
using MySql.Data.MySqlClient;
using CliBase;

namespace ElroNor
{
    #region Tipo de Documento
    /// <summary>
    /// Tipo de Documento
    /// </summary>
    public class TipoDocumento:CliBaseNET
    {
        /// <summary>
        /// Filled only by Retrieve, which reads it from the row.
        /// </summary>
        protected int _tipoID;
        /// <summary>
        /// ID do Tipo de Documento
        /// </summary>
        public int TipoID
        {
            get { return _tipoID; }
        }

        protected string _tipo;
        /// <summary>
        /// Nome
        /// </summary>
        public string Tipo
        {
            get { return _tipo; }
        }

        /// <summary>
        /// Formatação como String
        /// </summary>
        public override string ToString()
        {
            // Null for an instance that was not built by Retrieve.
            return _tipo;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="hUser">Utilizador actual</param>
        public TipoDocumento(System_Users hUser)
        {
            // Only the user is stored; the ID and name stay unset on this instance.
            cUser = hUser;
        }

        /// <summary>
        /// Insere em disco
        /// </summary>
        public Boolean Insert(string tipo)
        {
            // Only the name is written; the ID is not set in the statement or on this instance.
            string sqlcmd = "INSERT INTO tipo_documento (tipo) VALUES (" + cd.MAKESQL(tipo) + ")";
            using (MySqlConnection cn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    cn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(sqlcmd, cn))
                        return cmd.ExecuteNonQuery() != 0;
                }
                catch(Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Actualiza em disco
        /// </summary>
        public Boolean Update(int tipoID, string tipo)
        {
            // Renames the row with this ID. An unknown ID affects zero rows and returns false with
            // no notification.
            string sqlcmd = "UPDATE tipo_documento SET tipo=" + cd.MAKESQL(tipo) + " WHERE tipoID=" + tipoID.ToString();
            using (MySqlConnection cn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    cn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(sqlcmd, cn))
                        return cmd.ExecuteNonQuery() != 0;
                }
                catch (Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Verifica se está em uso
        /// </summary>
        public Boolean InUse(int tipoID)
        {
            // The ID counts as in use when any row in pessoal has it in TipoDoc; only the first
            // such row is read.
            string sqlcmd = "SELECT TipoDoc FROM pessoal WHERE TipoDoc=" + tipoID.ToString();
            using (MySqlConnection cn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    cn.Open();
                    using (MySqlCommand scmd = new MySqlCommand(sqlcmd, cn))
                    {
                        using (MySqlDataReader dr = scmd.ExecuteReader())
                        {
                            // Because of the WHERE filter, a row found normally matches, e.g. ID 2
                            // gives "2" against "2" and the method returns true.
                            if (dr.Read())
                                return dr["TipoDoc"].ToString().Equals(tipoID.ToString());
                            else
                                return false;
                        }
                    }
                }
                catch(Exception e)
                {
                    // A failed query answers true, so Delete does not go ahead.
                    OnNotify(EventArgs.Empty, e.Message);
                    return true;
                }
            }
        }

        /// <summary>
        /// Apaga de disco
        /// </summary>
        public Boolean Delete(int tipoID)
        {
            // A true from InUse, including one caused by a failed check, skips the delete and
            // returns false. The check and the delete use separate connections.
            if (!InUse(tipoID))
            {
                // Returns true only when a row was actually deleted.
                string sqlcmd = "DELETE FROM tipo_documento WHERE tipoID=" + tipoID.ToString();
                using (MySqlConnection cn = new MySqlConnection(dbm.ConString("Caregest")))
                {
                    try
                    {
                        cn.Open();
                        using (MySqlCommand cmd = new MySqlCommand(sqlcmd, cn))
                            return cmd.ExecuteNonQuery() != 0;
                    }
                    catch(Exception e)
                    {
                        OnNotify(EventArgs.Empty, e.Message);
                        return false;
                    }
                }
            }
            else
                return false;
        }

        /// <summary>
        /// Recupera de disco
        /// </summary>
        public TipoDocumento Retrieve(int tipoID)
        {
            // Returns a new object or null (no row or an error); the instance it is called on is
            // not changed.
            string sqlcmd = "SELECT * FROM tipo_documento WHERE tipoID=" + tipoID.ToString();
            using (MySqlConnection cn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    cn.Open();
                    using (MySqlCommand scmd = new MySqlCommand(sqlcmd, cn))
                    {
                        using (MySqlDataReader dr = scmd.ExecuteReader())
                        {
                            if (dr.Read())
                            {
                                TipoDocumento td = new TipoDocumento(cUser);
                                td._tipo = dr["tipo"].ToString();
                                // Unlike the other Retrieve methods here, the ID is read back from
                                // the row rather than copied from the argument.
                                td._tipoID = Convert.ToInt32(dr["tipoID"]);
                                return td;
                            }
                            else
                                return null;
                        }
                    }
                }
                catch(Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Lista de
        /// </summary>
        public List<TipoDocumento> Lista()
        {
            // Only IDs are selected here; each full row is read by a separate Retrieve on its own
            // connection while this reader is still open.
            string sqlcmd = "SELECT tipoID FROM tipo_documento";
            List<TipoDocumento> ltd = new List<TipoDocumento>();
            using (MySqlConnection cn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    cn.Open();
                    using (MySqlCommand scmd = new MySqlCommand(sqlcmd, cn))
                    {
                        using (MySqlDataReader dr = scmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                int tipoID = Convert.ToInt32(dr["tipoID"]);
                                TipoDocumento td = (new TipoDocumento(cUser)).Retrieve(tipoID);
                                // IDs for which Retrieve returns null are skipped, so the list can
                                // be shorter than the table.
                                if (td != null) ltd.Add(td);
                            }
                            return ltd;
                        }
                    }
                }
                catch (Exception e)
                {
                    // A failure returns the documents collected so far, possibly none.
                    OnNotify(EventArgs.Empty, e.Message);
                    return ltd;
                }
            }
        }
    }
    #endregion
}
