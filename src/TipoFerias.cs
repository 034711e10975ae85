/*
 * Two record-plus-gateway classes over the tipo_ferias and quadro tables, followed by small enums.
 * Each method opens and disposes its own connection from dbm.ConString("Caregest"), reports any
 * exception through OnNotify and returns false, null or a partial list instead of throwing. Both
 * Lista methods first read each row's key and then call Retrieve once per key, so N rows cost N+1
 * queries and each record loads exactly as a single fetch does. TipoFuncionario.Delete calls InUse
 * first and deletes only when no pessoal row refers to the category.
 */
using CliBase;
using System;
using System.Collections.Generic;
using System.Data.Common;
using MySql.Data.MySqlClient;

namespace ElroNor
{
    /// <summary>
    /// Leave type record in the tipo_ferias table, keyed by LicencaID.
    /// </summary>
    public class TipoFerias : CliBaseNET
    {
        /// <summary>
        /// Corresponds to the LicencaID column. Only Retrieve sets it, and it uses the id it was
        /// asked for rather than a value read from the row.
        /// </summary>
        public int TipoID
        {
            get;
            set;
        }
        public string Tipo
        {
            get;
            set;
        }
        public string Nome
        {
            get;
            set;
        }
        /// <summary>
        /// nLimit, nFirst and nSecond map to integer columns of the same names. Insert and Update
        /// write them into the SQL text as literal digits rather than as parameters.
        /// </summary>
        public Int32 nLimit
        {
            get;
            set;
        }
        public Int32 nFirst
        {
            get;
            set;
        }
        public Int32 nSecond
        {
            get;
            set;
        }
        /// <summary>
        /// Stored as text and bound as a parameter in Insert and Update. A NULL column reads back
        /// as an empty string, because DBNull converts to "".
        /// </summary>
        public string Plan
        {
            get;
            set;
        }
        /// <summary>
        /// Insert and Update do not write it either.
        /// </summary>
        public string Cor
        {
            get;
            set;
        }

        /// <summary>
        /// Returns Nome, which is null until Retrieve fills it.
        /// </summary>
        public override string ToString()
        {
            return Nome;
        }
        /// <summary>
        /// Stores the user in the inherited cUser. Retrieve and Lista pass it on to the instances
        /// they create.
        /// </summary>
        public TipoFerias(System_Users hUser)
        {
            this.cUser = hUser;
        }
        /// <summary>
        /// Takes every value as an argument and ignores this object's properties. The new LicencaID
        /// is not read back, so finding it needs a later Lista.
        /// </summary>
        public bool Insert(string Nome, Int32 nlimit, Int32 nfirst, Int32 nsecond, string plan)
        {
            string SQL = "INSERT INTO tipo_ferias (Nome,nLimit,nFirst,nSecond,Plan) VALUES ";
            SQL += "(@Nome";
            // Example: nlimit=22 appends ",22", which yields a VALUES list shaped like
            // (@Nome,22,…,@Plan).
            SQL += "," + nlimit.ToString();
            SQL += "," + nfirst.ToString();
            SQL += "," + nsecond.ToString();
            SQL += ",@Plan";
            SQL += ")";

            using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();

                    using (MySqlCommand cmd = new MySqlCommand(SQL, conn))
                    {
                        // Only the two text values are parameters. AddWithValue infers their MySQL
                        // type from the .NET value.
                        cmd.Parameters.AddWithValue("@Nome", Nome);
                        cmd.Parameters.AddWithValue("@Plan", plan);
                        return (cmd.ExecuteNonQuery() != 0);
                    }
                }
                catch (Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    return false;
                }
            }
        }
        /// <summary>
        /// Id is matched against LicencaID, the same key Retrieve uses. Returns false when no row
        /// has that key or when the command fails.
        /// </summary>
        public bool Update(int Id, string Nome, Int32 nlimit, Int32 nfirst, Int32 nsecond, string plan)
        {
            string SQL = "UPDATE tipo_ferias SET ";
            SQL += "Nome=@Nome";
            SQL += ",nLimit=" + nlimit.ToString();
            SQL += ",nFirst=" + nfirst.ToString();
            SQL += ",nSecond=" + nsecond.ToString();
            SQL += ",Plan=@Plan";
            // Example: Id 4 gives the text " WHERE LicencaID=4".
            SQL += " WHERE LicencaID=" + Id.ToString();

            using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();

                    using (MySqlCommand cmd = new MySqlCommand(SQL, conn))
                    {
                        cmd.Parameters.AddWithValue("@Nome", Nome);
                        cmd.Parameters.AddWithValue("@Plan", plan);
                        return (cmd.ExecuteNonQuery() != 0);
                    }
                }
                catch (Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    return false;
                }
            }
        }
        /// <summary>
        /// Returns null both when no row matches and when the query fails. Cor is never filled, and
        /// Tipo is copied from Nome.
        /// </summary>
        public TipoFerias Retrieve(int tipoID)
        {
            string SQL = "SELECT * " +
                                "FROM tipo_ferias " +
                                "WHERE LicencaID=" + tipoID.ToString();
            using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();

                    using (MySqlCommand cmd = new MySqlCommand(SQL, conn))
                    {
                        using (MySqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                            {
                                TipoFerias n = new TipoFerias(this.cUser);
                                n.Nome = dr["Nome"].ToString();
                                // Convert.ToInt32 throws on a NULL column, so such a row ends in
                                // the catch and Retrieve returns null.
                                n.nFirst = System.Convert.ToInt32(dr["nFirst"]);
                                n.nSecond = System.Convert.ToInt32(dr["nSecond"]);
                                n.nLimit = System.Convert.ToInt32(dr["nLimit"]);
                                n.Plan = dr["Plan"].ToString();
                                n.TipoID = tipoID;
                                n.Tipo = n.Nome;
                                return n;
                            }
                            else return null;
                        }
                    }
                }
                catch (Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    return null;
                }
            }
        }
        /// <summary>
        /// Only LicencaID is taken from each row of this query. The full record is then fetched
        /// through Retrieve on a separate connection while this reader stays open.
        /// </summary>
        public List<TipoFerias> Lista()
        {
            string SQL = "SELECT * FROM tipo_ferias";
            List<TipoFerias> li = new List<TipoFerias>();
            using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();

                    using (MySqlCommand cmd = new MySqlCommand(SQL, conn))
                    {
                        using (MySqlDataReader dr = cmd.ExecuteReader())
                        {
                            while (dr.Read())
                            {
                                int nTipo = System.Convert.ToInt32(dr["LicencaID"]);
                                TipoFerias fp = new TipoFerias(this.cUser).Retrieve(nTipo);
                                // Keys that Retrieve cannot load are skipped, so the list can be
                                // shorter than the table. Retrieve has already reported any error
                                // through OnNotify.
                                if (fp != null) li.Add(fp);
                            }
                            return li;
                        }
                    }
                }
                catch (Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    // Records added before the failure stay in the returned list.
                    return li;
                }
            }
        }
    }

    /// <summary>
    /// Category record over the quadro table. Its id and name are read-only from outside and are
    /// set only by Retrieve and Lista, which write the protected fields of the new instances they
    /// build.
    /// </summary>
    public class TipoFuncionario : CliBaseNET
    {
        /// <summary>
        /// Stays 0 on an instance that was only constructed. Lista sets it to 9999 on the
        /// placeholder entry.
        /// </summary>
        protected int _quadroID;
        protected string _quadro;

        public int QuadroID { get { return _quadroID; } }

        public string Quadro { get { return _quadro; } }

        /// <summary>
        /// Returns null for an instance that was constructed but never loaded.
        /// </summary>
        public override string ToString()
        {
            return this._quadro;
        }

        public TipoFuncionario(System_Users hUser)
        {
            this.cUser = hUser;
        }
        /// <summary>
        /// Only the name is written. The new quadroID is not read back.
        /// </summary>
        public bool Insert(string quadro)
        {
            string SQL = "INSERT INTO quadro (quadro) VALUES (@quadro)";

            using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();

                    using (MySqlCommand cmd = new MySqlCommand(SQL, conn))
                    {
                        cmd.Parameters.AddWithValue("@quadro", quadro);
                        return (cmd.ExecuteNonQuery() != 0);
                    }
                }
                catch (Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    return false;
                }
            }
        }
        /// <summary>
        /// Renames the row with this quadroID. Returns false when no row matches or on error.
        /// </summary>
        public bool Update(int quadroID, string quadro)
        {
            string SQL = "UPDATE quadro SET ";
            SQL += "quadro=@quadro";
            SQL += " WHERE quadroID=" + quadroID.ToString();

            using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();

                    using (MySqlCommand cmd = new MySqlCommand(SQL, conn))
                    {
                        cmd.Parameters.AddWithValue("@quadro", quadro);
                        return (cmd.ExecuteNonQuery() != 0);
                    }
                }
                catch (Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    return false;
                }
            }
        }
        /// <summary>
        /// True when any pessoal row has this category in Tipo_Quadro. A query error also returns
        /// true, so Delete does not go ahead.
        /// </summary>
        public bool InUse(int quadroID)
        {
            // May match many pessoal rows, but only the first one is read.
            string SQL = "SELECT Tipo_Quadro FROM pessoal WHERE Tipo_Quadro=" + quadroID.ToString();
            using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();

                    using (MySqlCommand cmd = new MySqlCommand(SQL, conn))
                    {
                        using (MySqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                            {
                                // The WHERE clause already limits rows to this id, so the text
                                // comparison (for example 7 against "7") is true for any row
                                // returned.
                                return dr["Tipo_Quadro"].ToString().Equals(quadroID.ToString());
                            }
                            else return false;
                        }
                    }
                }
                catch (Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    return true;
                }
            }
        }
        /// <summary>
        /// False covers three cases: the category is in use, InUse failed (it returns true on
        /// error), or no quadro row has this id.
        /// </summary>
        public bool Delete(int quadroID)
        {
            // The check and the delete are two separate statements on two separate connections.
            if (this.InUse(quadroID) == false)
            {
                string SQL = "DELETE FROM quadro WHERE quadroID=" + quadroID.ToString();

                using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
                {
                    try
                    {
                        conn.Open();

                        using (MySqlCommand cmd = new MySqlCommand(SQL, conn))
                        {
                            return (cmd.ExecuteNonQuery() != 0);
                        }
                    }
                    catch (Exception e)
                    {
                        OnNotify(EventArgs.Empty, e.Message);
                        return false;
                    }
                }
            }

            else return false;
        }
        /// <summary>
        /// Returns null when no row matches or after a reported error.
        /// </summary>
        public TipoFuncionario Retrieve(int quadroID)
        {
            string SQL = "SELECT * " +
                                "FROM quadro " +
                                "WHERE quadroID=" + quadroID.ToString();
            using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();

                    using (MySqlCommand cmd = new MySqlCommand(SQL, conn))
                    {
                        using (MySqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                            {
                                TipoFuncionario q = new TipoFuncionario(this.cUser);
                                // The protected fields of another instance are reachable here
                                // because this code is inside TipoFuncionario itself.
                                q._quadro = dr["quadro"].ToString();
                                q._quadroID = System.Convert.ToInt32(dr["quadroID"]);
                                return q;
                            }
                            else return null;
                        }
                    }
                }
                catch (Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    return null;
                }
            }
        }
        /// <summary>
        /// Returns categories sorted by name, led by a placeholder entry when addnew is true.
        /// </summary>
        public List<TipoFuncionario> Lista(bool addnew = true)
        {
            string SQL = "SELECT quadroID FROM quadro ORDER BY quadro";
            List<TipoFuncionario> li = new List<TipoFuncionario>();
            using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();

                    using (MySqlCommand cmd = new MySqlCommand(SQL, conn))
                    {
                        using (MySqlDataReader dr = cmd.ExecuteReader())
                        {
                            // The placeholder is added only after ExecuteReader succeeds. A
                            // failure in Open or ExecuteReader returns an empty list, while a
                            // failure during reading keeps the placeholder.
                            if (addnew)
                            {
                                TipoFuncionario t = new TipoFuncionario(this.cUser);
                                // Callers can test for 9999 to spot the placeholder, but a real
                                // row with quadroID 9999 would carry the same id.
                                t._quadroID = 9999;
                                // The label is whatever cd.Translate returns for this fixed
                                // literal.
                                t._quadro = cd.Translate("<Novo ...>@@<New ...>");
                                li.Add(t);
                            }
                            while (dr.Read())
                            {
                                int tipoID = System.Convert.ToInt32(dr["quadroID"]);
                                // Retrieve is called in reader order, so the name ordering from
                                // the query carries over to the list.
                                TipoFuncionario f = new TipoFuncionario(this.cUser).Retrieve(tipoID);
                                if (f != null) li.Add(f);
                            }
                            return li;
                        }
                    }
                }
                catch (Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    return li;
                }
            }
        }
    }

    /// <summary>
    /// Members take 0 and 1 in declaration order, so default(SEX) is M.
    /// </summary>
    public enum SEX { M, F }

    /// <summary>
    /// Implicit values run from 0 to 4 in declaration order, so the default is SOLTEIRO.
    /// </summary>
    public enum ESTADO_CIVIL { SOLTEIRO, CASADO, UNIAO_MARITAL, DIVORCIADO, VIUVO }

    /// <summary>
    /// Implicit values run from 0 to 3, so the default is BI.
    /// </summary>
    public enum DOCUMENTO_IDENTIFICACAO { BI, DIRE, PASSAPORTE, TALAO}

    /// <summary>
    /// Explicit values start at 1, so default(BonusOption), which is 0, matches no named member.
    /// </summary>
    public enum BonusOption { P = 1, V = 2 }

    /// <summary>
    /// Same numbering as BonusOption, but a separate type, so converting between the two needs a
    /// cast.
    /// </summary>
    public enum DescontoOption { P = 1, V = 2 }
}
