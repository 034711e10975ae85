/*
 * Manages discount types in the tipodesconto table: insert, update, delete, single-row retrieval
 * and a full list. Every method opens its own MySQL connection and runs one concatenated SQL
 * statement. The description is kept in the TipoEmprestimo column, the option as "P" or "V", and
 * the INSS and IRPS flags as "S" or "N". Delete first calls InUse, which looks for the ID in
 * pessoal_emprestimos, and does not delete when a reference is found or the check fails. Errors go
 * to OnNotify and the caller gets false, null, true (from InUse) or a partial list instead of an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Data.Sql;
using MySql.Data.MySqlClient;
using CliBase;

namespace ElroNor
{
    #region Tipo de Desconto
    /// <summary>
    /// Tipo de Desconto
    /// </summary>
    public class TipoDesconto : CliBaseNET
    {
        /// <summary>
        /// Set only on instances built by Retrieve; this instance's Insert leaves it at zero.
        /// </summary>
        protected int _tipoID;
        /// <summary>
        /// Id do Tipo de Desconto
        /// </summary>
        public int TipoID
        {
            get { return _tipoID; }
        }

        /// <summary>
        /// Mapped to the TipoEmprestimo column, not to a column named Descricao.
        /// </summary>
        protected string _Descricao;
        /// <summary>
        /// Descrição
        /// </summary>
        public string Descricao
        {
            get { return _Descricao; }
        }

        /// <summary>
        /// Kept as "P" for DescontoOption.P and "V" for any other option.
        /// </summary>
        protected DescontoOption _Tipo;
        /// <summary>
        /// Tipo de Dedução (Percentagem, Valor)
        /// </summary>
        public DescontoOption Tipo
        {
            get { return _Tipo; }
        }

        protected double _percentagem;
        /// <summary>
        /// Percentagem
        /// </summary>
        public double Percentagem
        {
            get { return _percentagem; }
        }

        /// <summary>
        /// Both INSS and IRPS are kept as the text "S" or "N" in columns of the same name.
        /// </summary>
        protected bool _INSS;
        /// <summary>
        /// Calcula INSS
        /// </summary>
        public bool INSS
        {
            get { return _INSS; }
        }

        protected bool _IRPS;
        /// <summary>
        /// Calcula IRPS
        /// </summary>
        public bool IRPS
        {
            get { return _IRPS; }
        }

        protected string _FieldName;
        /// <summary>
        /// Nome de Campo
        /// </summary>
        public string FieldName
        {
            get { return _FieldName; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="hUser">Utilizador actual</param>
        public TipoDesconto(System_Users hUser)
        {
            // Only the user is set; the data fields stay at their defaults until Retrieve fills a
            // new instance.
            cUser = hUser;
        }

        /// <summary>
        /// Formatação como String
        /// </summary>
        public override string ToString()
        {
            // Goes through the Descricao property, so it is null on an instance that was not built
            // by Retrieve.
            return Descricao;
        }

        /// <summary>
        /// Insere em disco
        /// </summary>
        public Boolean Insert(string descricao, DescontoOption option, double percentagem, bool INSS, bool IRPS, string FieldName)
        {
            // The column order matches the VALUES list. The description goes into TipoEmprestimo
            // and the option is written as "P" only for DescontoOption.P.
            string sqlcmd = "INSERT INTO tipodesconto (TipoEmprestimo,Tipo,Percentagem,INSS,IRPS,FieldName) " + 
                "VALUES (" +
                cd.MAKESQL(descricao) + "," +
                cd.MAKESQL((option == DescontoOption.P ? "P" : "V")) + "," +
                cd.MAJNUM(percentagem) + "," +
                cd.MAKESQL((INSS? "S" : "N")) + "," +
                cd.MAKESQL((IRPS ? "S" : "N")) + "," +
                cd.MAKESQL(FieldName) + ")";

            // The connection is disposed when the using block ends, also after the catch returns
            // false.
            using (MySqlConnection cn = new MySqlConnection(dbm.ConString("Caregest")))
            {
               try
               {
                   cn.Open();
                   // True when at least one row was inserted.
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
        /// Actualizar em disco
        /// </summary>
        public Boolean Update(int tipoID, string descricao, DescontoOption option, double percentagem, bool INSS, bool IRPS, string FieldName)
        {
            // Example: Update(3, "Adiantamento", DescontoOption.V, 500, false, true, "c") writes
            // "V", "N" and "S" to the row with tipoID 3. No such row means zero rows affected and
            // false.
            string sqlcmd = "UPDATE tipodesconto SET TipoEmprestimo=" + cd.MAKESQL(descricao) + ",Tipo=" + cd.MAKESQL((option == DescontoOption.P ? "P" : "V")) +
                ",Percentagem=" + cd.MAJNUM(percentagem) + ",INSS=" + cd.MAKESQL((INSS ? "S" : "N")) + ",IRPS=" + cd.MAKESQL((IRPS ? "S" : "N")) + ",FieldName=" + cd.MAKESQL(FieldName) 
                + " WHERE tipoID=" + tipoID.ToString();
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
        /// Verifica se está a ser usado
        /// </summary>
        public Boolean InUse(int tipoID)
        {
            // Only the first matching reference in pessoal_emprestimos is read, which is enough to
            // decide.
            string sqlcmd = "SELECT TipoID FROM pessoal_emprestimos WHERE TipoID=" + tipoID.ToString();
            using (MySqlConnection cn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    cn.Open();
                    using (MySqlCommand scmd = new MySqlCommand(sqlcmd, cn))
                    {
                        using (MySqlDataReader dr = scmd.ExecuteReader())
                        {
                            // The WHERE clause already filters on this ID, so any row found
                            // normally compares equal, e.g. 5 gives "5" against "5" and the method
                            // returns true.
                            if (dr.Read())
                                return dr["TipoID"].ToString().Equals(tipoID.ToString());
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
        /// Apagar de disco
        /// </summary>
        public Boolean Delete(int tipoID)
        {
            // A true from InUse, including one caused by a failed check, makes Delete return false
            // with no statement run. The check and the delete use separate connections.
            if (InUse(tipoID)) return false;
            string sqlcmd = "DELETE FROM tipodesconto WHERE tipoID=" + tipoID.ToString();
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
        /// Recuperar de disco
        /// </summary>
        public TipoDesconto Retrieve(int tipoID)
        {
            // Returns a new object or null (no row or an error); the instance it is called on is
            // not filled.
            string sqlcmd = "SELECT * FROM tipodesconto WHERE tipoID=" + tipoID.ToString();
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
                                TipoDesconto td = new TipoDesconto(cUser);
                                // The description is read from TipoEmprestimo, the same column
                                // that Insert and Update write.
                                td._Descricao = dr["TipoEmprestimo"].ToString();
                                td._FieldName = dr["FieldName"].ToString();
                                // Only an exact "S" gives true for INSS and IRPS; any other stored
                                // value gives false.
                                td._INSS = dr["INSS"].ToString().Equals("S");
                                td._IRPS = dr["IRPS"].ToString().Equals("S");
                                // A NULL Percentagem throws here, and Retrieve then returns null
                                // through the catch.
                                td._percentagem = Convert.ToDouble(dr["Percentagem"]);
                                // Any stored value other than "P" maps to DescontoOption.V.
                                td._Tipo = (dr["Tipo"].ToString().Equals("P") ? DescontoOption.P : DescontoOption.V);
                                // The ID comes from the argument, not from the row.
                                td._tipoID = tipoID;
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
        public List<TipoDesconto> Lista()
        {
            // This list has no placeholder entry; it holds only rows that Retrieve could load.
            string sqlcmd = "SELECT * FROM tipodesconto";
            List<TipoDesconto> ltd = new List<TipoDesconto>();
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
                                // Each ID is loaded again through Retrieve, which opens a second
                                // connection while this reader is still open.
                                int id = Convert.ToInt32(dr["tipoID"]);
                                TipoDesconto td = (new TipoDesconto(cUser)).Retrieve(id);
                                if (td != null) ltd.Add(td);
                            }
                            return ltd;
                        }
                    }
                }
                catch (Exception e)
                {
                    // On failure, the rows collected so far are returned, so an empty list can
                    // mean no rows or an early error.
                    OnNotify(EventArgs.Empty, e.Message);
                    return ltd;
                }
            }
        }
    }
    #endregion
}
