/*
 * Maintains the INSS status lookup table tbl_situacao_inss in the Caregest database, where each
 * row is a situacaoID and a situacao text. Insert binds the text as a parameter, while Update and
 * Delete target a row by ID. Delete runs only after InUse reports that no pessoal row uses the ID.
 * Retrieve builds one instance from a row and Lista calls it for each ID, so a listing costs one
 * query per status plus the first. Failures go to OnNotify and come back as false, null, true (for
 * InUse) or a partial list.
 */
using System;
using System.Collections.Generic;
using CliBase;
using MySql.Data.MySqlClient;

namespace ElroNor
{
    public class SituacaoINSS : CliBaseNET
    {
        /// <summary>
        /// Only Retrieve sets these fields, on a fresh instance, and the lowercase properties
        /// expose them read-only.
        /// </summary>
        protected int _situacaoID;
        protected string _situacao;
        
        public int situacaoID {get{ return _situacaoID; } }
        public string situacao{ get{ return _situacao; } }

        public override string ToString()
        {
            return _situacao;
        }

        public SituacaoINSS(System_Users hUser)
        {
            this.cUser = hUser;
        }

        /// <summary>
        /// Returns true when the server reports a row inserted. On an exception the message is sent
        /// to OnNotify and false is returned.
        /// </summary>
        public bool Insert(string situacao)
        {
            string sql = "INSERT INTO tbl_situacao_inss (situacao) VALUES (@situacao)";

            using (MySqlConnection connection = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    connection.Open();

                    using (MySqlCommand cmd = new MySqlCommand(sql, connection))
                    {
                        cmd.Parameters.AddWithValue("@situacao", situacao);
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
        /// The text goes through cd.MAKESQL before it is placed in the statement. Returns false
        /// when no row has this ID or when an exception occurs.
        /// </summary>
        public bool Update(int situacaoID,string situacao)
        {
            string sql = "UPDATE tbl_situacao_inss SET situacao=" + cd.MAKESQL(situacao) + " WHERE situacaoID=" + situacaoID;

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
        /// Queries pessoal and returns true only if a row is read and its nivelID text equals the
        /// ID's text. Because the WHERE already filters on that value, any returned row makes this
        /// true. Returns true on failure so that Delete leaves the row in place.
        /// </summary>
        public bool InUse(int situacaoID)
        {
            string sql="SELECT nivelID FROM pessoal WHERE nivelID=" + situacaoID;

            using (MySqlConnection connection = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    connection.Open();

                    using(MySqlCommand cmd=new MySqlCommand(sql,connection))
                    {
                        using (MySqlDataReader dr = cmd.ExecuteReader())
                        {
                            if (dr.Read())
                            {
                                return (dr["nivelID"].ToString().Equals(situacaoID.ToString()));
                            }
                            else
                                return false;
                        }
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
        /// Skips the DELETE and returns false when InUse is true or its check failed. Otherwise,
        /// false means no row had this ID.
        /// </summary>
        public bool Delete(int situacaoID)
        {
            if (false == InUse(situacaoID))
            {
                string sql = "DELETE FROM tbl_situacao_inss WHERE situacaoID=" + situacaoID;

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
        /// Returns null when the ID is absent or when reading fails. The two cases can be told
        /// apart only by the OnNotify call.
        /// </summary>
        public SituacaoINSS Retrieve(int situacaoID)
        {
            string sql = "SELECT * FROM tbl_situacao_inss WHERE situacaoID=" + situacaoID;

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
                                SituacaoINSS situacao = new SituacaoINSS(this.cUser);
                                situacao._situacao = dr["situacao"].ToString();
                                situacao._situacaoID = Convert.ToInt32(dr["situacaoID"]);

                                return situacao;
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
        /// Selects only IDs and fills each entry through Retrieve. Null results are dropped, and an
        /// error returns what was collected so far.
        /// </summary>
        public List<SituacaoINSS> Lista()
        {
            string sql = "SELECT situacaoID FROM tbl_situacao_inss";

            List<SituacaoINSS> situacoes = new List<SituacaoINSS>();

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
                                int situacaoID = Convert.ToInt32(dr["situacaoID"]);

                                SituacaoINSS situacao = new SituacaoINSS(this.cUser).Retrieve(situacaoID);
                                if (situacao != null) situacoes.Add(situacao);
                            }
                            return situacoes;
                        }
                    }
                }
                catch (Exception ex)
                {
                    OnNotify(EventArgs.Empty, ex.Message);
                    return situacoes;
                }
            }
        }
    }
}
