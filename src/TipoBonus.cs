/*
 * Stores, changes and reads bonus types in the tipo_bonus table, and builds a list of them for
 * selection. Each public method opens its own MySQL connection, runs one SQL statement and closes
 * the connection before it returns. The statement is built by string concatenation: the option is
 * written as "P" or "V" and each flag as "S" or "N". Retrieve turns one row back into a new
 * TipoBonus, and Lista calls Retrieve for every row. Errors are not thrown; they are passed to
 * OnNotify and the caller gets false, null or the list built so far.
 */
using System;
using System.Collections.Generic;
using System.Data.Sql;
using MySql.Data.MySqlClient;
using CliBase;

namespace ElroNor
{
    #region Tipo de Bonus
    /// <summary>
    /// Tipo de Bonus
    /// </summary>
    public class TipoBonus:CliBaseNET
    {
        /// <summary>
        /// Only filled on objects built by Retrieve or on the Lista placeholder (9999); Insert does
        /// not give the calling instance an ID.
        /// </summary>
        protected int _tipoID;
        /// <summary>
        /// Id do Tipo de BOnus
        /// </summary>
        public int TipoID
        {
            get { return _tipoID; }
        }

        protected string _tipo;
        /// <summary>
        /// Tipo de BOnus
        /// </summary>
        public string Tipo
        {
            get { return _tipo; }
        }

        /// <summary>
        /// Kept in the BOption column as "P" for BonusOption.P and "V" for any other value.
        /// </summary>
        protected BonusOption _option;
        /// <summary>
        /// Tipo de Operacao (Percentagem,Valor)
        /// </summary>
        public BonusOption Option
        {
            get { return _option; }
        }

        protected double _percentagem;
        /// <summary>
        /// Percentagem ou Valor
        /// </summary>
        public double Percentagem
        {
            get { return _percentagem; }
        }

        /// <summary>
        /// This and the other flags are kept as the text "S" or "N".
        /// </summary>
        protected bool _factor;
        /// <summary>
        /// Consonante ao Factor ou não
        /// </summary>
        public bool Factor
        {
            get { return _factor; }
        }

        protected string _descfactor;
        /// <summary>
        /// Descrição do Factor
        /// </summary>
        public string DescFactor
        {
            get { return _descfactor; }
        }

        protected string _fieldname;
        /// <summary>
        /// Nome do Campo
        /// </summary>
        public string FieldName
        {
            get { return _fieldname; }
        }

        protected bool _Dias_Trabalho;
        /// <summary>
        /// Dias de Trabalho
        /// </summary>
        public bool DiasTrabalho
        {
            get { return _Dias_Trabalho; }
        }

        protected bool _Falta_Invalida;
        /// <summary>
        /// Falta inválida
        /// </summary>
        public bool FaltaInvalida
        {
            get { return _Falta_Invalida; }
        }

        /// <summary>
        /// Formatação como String
        /// </summary>
        /// <returns>String</returns>
        public override String ToString()
        {
            // Returns null for an instance that Retrieve did not fill, because the constructor
            // leaves _tipo unset.
            return _tipo;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="hUser">Utilizador actual</param>
        public TipoBonus(System_Users hUser)
        {
            // Only the user is stored; every field keeps its default until Retrieve copies a row
            // into a new instance.
            cUser = hUser;
        }

        /// <summary>
        /// Insere em disco
        /// </summary>
        public Boolean Insert(string Tipo, BonusOption BOption, double Percentagem, bool Factor, string DescFactor,
            string FieldName, bool Dias_Trabalho, bool Falta_Invalida) 
        {
            // Example: Insert("Turno", BonusOption.P, 10, true, "x", "f", false, false) writes "P"
            // for the option and "S", "N", "N" for the three flags, in the same column order as
            // the list above.
            string sqlcmd = "INSERT INTO tipo_bonus (Tipo,BOption,Percentagem,Factor,DescFactor,FieldName,Dias_Trabalho,Falta_Invalida) " +
                "VALUES (" + cd.MAKESQL(Tipo) + "," + cd.MAKESQL((BOption == BonusOption.P ? "P" : "V")) + "," + cd.MAJNUM(Percentagem) +
                "," + cd.MAKESQL(Factor ? "S" : "N") + "," + cd.MAKESQL(DescFactor) + "," + cd.MAKESQL(FieldName) + "," +
                cd.MAKESQL(Dias_Trabalho ? "S" : "N") + "," + cd.MAKESQL(Falta_Invalida ? "S" : "N") + ")";
            // The using block disposes the connection on every path, including when the catch
            // block returns.
            using (MySqlConnection cn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    cn.Open();
                    // True when at least one row was affected; a statement that affects no row
                    // gives false.
                    using (MySqlCommand cmd = new MySqlCommand(sqlcmd, cn))
                        return cmd.ExecuteNonQuery() != 0;
                }
                catch (Exception e)
                {
                    // The exception does not reach the caller, so its message in OnNotify is the
                    // only detail of the failure.
                    OnNotify(EventArgs.Empty, e.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Actualiza em disco
        /// </summary>
        public Boolean Update(int tipoID, string Tipo, BonusOption BOption, double Percentagem, bool Factor, 
            string DescFactor, string FieldName, bool Dias_Trabalho, bool Falta_Invalida)
        {
            // The WHERE clause selects only by TipoID, so an ID with no row affects zero rows and
            // the method returns false without any notification.
            string sqlcmd = "UPDATE tipo_bonus SET Tipo=" + cd.MAKESQL(Tipo) + ",BOption=" +
                cd.MAKESQL(BOption == BonusOption.P ? "P" : "V") + ",Percentagem=" + cd.MAJNUM(Percentagem) +
                ",Factor=" + cd.MAKESQL(Factor ? "S" : "N") + ",DescFactor=" + cd.MAKESQL(DescFactor) +
                ",FieldName=" + cd.MAKESQL(FieldName) + ",Dias_Trabalho=" + cd.MAKESQL(Dias_Trabalho ? "S" : "N") +
                ",Falta_Invalida=" + cd.MAKESQL(Falta_Invalida ? "S" : "N") + " WHERE TipoID=" + tipoID.ToString();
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
        /// Recupera de disco
        /// </summary>
        public TipoBonus Retrieve(int tipoID)
        {
            // Returns a new object and leaves the calling instance unchanged, so callers must use
            // the return value.
            string sqlcmd = "SELECT * FROM tipo_bonus WHERE TipoID=" + tipoID.ToString();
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
                                // The new object gets the same user, so its own database calls and
                                // notifications run for that user.
                                TipoBonus t = new TipoBonus(cUser);
                                t._descfactor = dr["DescFactor"].ToString();
                                // Only an exact "S" counts as true; "s", "N", an empty value or
                                // NULL all read as false.
                                t._Dias_Trabalho = dr["Dias_Trabalho"].ToString().Equals("S");
                                t._factor = dr["Factor"].ToString().Equals("S");
                                t._Falta_Invalida = dr["Falta_Invalida"].ToString().Equals("S");
                                t._fieldname = dr["FieldName"].ToString();
                                // Only an exact "P" gives BonusOption.P; any other text, including
                                // empty, gives BonusOption.V.
                                t._option = (dr["BOption"].ToString().Equals("P") ? BonusOption.P : BonusOption.V);
                                t._percentagem = Convert.ToDouble(dr["Percentagem"]);
                                t._tipo = dr["Tipo"].ToString();
                                // The ID is taken from the argument, not read from the row.
                                t._tipoID = tipoID;
                                return t;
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
        public List<TipoBonus> Lista()
        {
            string sqlcmd = "SELECT * FROM tipo_bonus";
            List<TipoBonus> ltb = new List<TipoBonus>();
            using (MySqlConnection cn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    cn.Open();
                    using (MySqlCommand scmd = new MySqlCommand(sqlcmd, cn))
                    {
                        using (MySqlDataReader dr = scmd.ExecuteReader())
                        {
                            // The list always starts with a placeholder whose ID is 9999 and whose
                            // text is the translated "new" entry, before any real row. Two rows in
                            // the table give a list of three.
                            TipoBonus t = new TipoBonus(cUser);
                            t._tipoID = 9999;
                            t._tipo = cd.Translate("<Novo...>@@<New...>");
                            ltb.Add(t);
                            while (dr.Read())
                            {
                                // Each row leads to a separate Retrieve with its own connection
                                // while this reader is still open. Rows that Retrieve cannot load
                                // are left out.
                                int id = Convert.ToInt32(dr["TipoID"]);
                                t = (new TipoBonus(cUser)).Retrieve(id);
                                if (t != null) ltb.Add(t);
                            }
                            return ltb;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Depending on where the failure happened, the returned list may be empty,
                    // hold only the placeholder, or hold the rows read so far.
                    OnNotify(EventArgs.Empty, e.Message);
                    return ltb;
                }
            }
        }

    }
    #endregion
}
