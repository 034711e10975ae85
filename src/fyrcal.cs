/*
 * Reads rows of the fyrcal table, through dbm.ConString("financial"), into fyrcal objects. Callers
 * get either one row for a fyrcod and FYCPER pair or every row for a fyrcod ordered by FYCPER. The
 * string keys are sent as MySqlCommand parameters rather than concatenated. Errors go to OnNotify;
 * Retrieve then returns null, while List returns whatever it had collected.
 */
using CliBase;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;

namespace ElroNor
{
    public class fyrcal : CliBaseNET
    {
        public string FYRCOD { get; set; }
        public int FYCPER { get; set; }
        public string FYCDES { get; set; }
        public DateTime FYCDTS { get; set; }
        public DateTime FYCDTE { get; set; }
        public short FYCSTF { get; set; }
        
        public fyrcal(System_Users hUser)
        {
            cUser = hUser;
        }

        public override string ToString()
        {
            return FYCDES;
        }

        public fyrcal Retrieve(string cod, int mes)
        {
            string hSQL = "SELECT fyrcal.* FROM fyrcal WHERE fyrcod=@cod AND FYCPER=" + mes;
            using (var conn = new MySqlConnection(dbm.ConString("financial")))
            {
                try
                {
                    conn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(hSQL, conn))
                    {
                        cmd.Parameters.AddWithValue("@cod", cod ?? "");
                        using (var reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                fyrcal record = new fyrcal(_cUser);
                                record.FYRCOD = reader["FYRCOD"].ToString();
                                record.FYCDES = reader["FYCDES"].ToString();
                                record.FYCPER = Convert.ToInt32(reader["FYCPER"]);
                                record.FYCDTS = Convert.ToDateTime(reader["FYCDTS"]);
                                record.FYCDTE = Convert.ToDateTime(reader["FYCDTE"]);
                                // Convert.ToInt16 throws for a stored value outside -32768..32767,
                                // and the method then returns null.
                                record.FYCSTF = Convert.ToInt16(reader["FYCSTF"]);

                                return record;
                            }
                            else
                            {
                                return null;
                            }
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
        /// Returns every row for the given fyrcod, sorted by fycper. On an exception it returns the
        /// list built so far rather than null: a failure partway through the read gives a shorter
        /// list, and a failure before reading gives an empty one.
        /// </summary>
        public List<fyrcal> List(string fyrcod)
        {
            var list_record = new List<fyrcal>();

            string hSQL = "SELECT fyrcal.* FROM fyrcal WHERE fyrcod=@fyrcod ORDER By fycper";
            using (var conn = new MySqlConnection(dbm.ConString("financial")))
            {
                try
                {
                    conn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(hSQL, conn))
                    {
                        // fyrcod is passed unchanged here, whereas Retrieve replaces a null code
                        // with an empty string.
                        cmd.Parameters.AddWithValue("@fyrcod", fyrcod);
                        using (var reader = cmd.ExecuteReader())
                        {
                            
                            while (reader.Read())
                            {
                                fyrcal record = new fyrcal(cUser);
                                record.FYRCOD = reader["FYRCOD"].ToString();
                                record.FYCDES = reader["FYCDES"].ToString();
                                record.FYCPER = Convert.ToInt32(reader["FYCPER"]);
                                record.FYCDTS = Convert.ToDateTime(reader["FYCDTS"]);
                                record.FYCDTE = Convert.ToDateTime(reader["FYCDTE"]);
                                record.FYCSTF = Convert.ToInt16(reader["FYCSTF"]);

                                list_record.Add(record);
                            }
                            return list_record;
                        }
                    }
                }
                catch (Exception ex)
                {
                    OnNotify(EventArgs.Empty, ex.Message);
                    return list_record;
                }
            }
        }

    }
}
