/*
 * Loads rows of the fyrmst table in the "financial" database into fyrmst objects, either one row
 * by code or every row ordered by code, and defines value equality over them. Each reader opens
 * its own connection per call and builds new instances that carry the current user. On any
 * exception the message goes to OnNotify instead of being thrown: Retrieve then returns null, and
 * List returns whatever rows it had read so far.
 */
using CliBase;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;

namespace ElroNor {
    public class fyrmst : CliBaseNET {

        /// <summary>
        /// These start as "" and 0 and feed Equals, == and GetHashCode together with FYRSTA and
        /// FYRSTE; the FYRCOD property is a separate value and is never compared.
        /// </summary>
        string _fyrcod = "";
        int _semester = 0;

        #region Constructor
        /// <summary>
        /// The user stored here is handed on to every record that Retrieve and List create.
        /// </summary>
        public fyrmst(System_Users hUser) {
            this.cUser = hUser;
        }

        #endregion
        #region Override
        public string FYRCOD { get; set; }
        public DateTime FYRDTS { get; set; }
        public DateTime FYRSTE { get; set; }
        public string FYRSTF { get; set; }
        public string FYRSTA  { get; set; }
        public float  FYREXR { get; set; }

        /// <summary>
        /// Returns null until a reader or caller sets FYRCOD.
        /// </summary>
        public override string ToString() {
            return this.FYRCOD;
        }
        /// <summary>
        /// The code is sent as a parameter, and a null code is sent as an empty string; only the
        /// first matching row is read, and null means no row or a caught error.
        /// </summary>
        public fyrmst Retrieve(string cod) {
            string hSQL =
                "SELECT fyrmst.* " +
                    "FROM fyrmst " +
                "WHERE fyrcod=@cod";
            using (var conn = new MySqlConnection(dbm.ConString("financial"))) {
                try {
                    conn.Open();

                    using (var cmd = new MySqlCommand(hSQL, conn)) {
                        cmd.Parameters.AddWithValue("@cod", cod ?? "");
                        using (var reader = cmd.ExecuteReader()) {
                            if (reader.Read()) {
                                var record = new fyrmst(this._cUser);
                                record.FYRCOD = reader["fyrcod"].ToString();
                                // The fyrdte column fills FYRSTE; a DBNull makes
                                // Convert.ToDateTime throw, which lands in the catch and yields
                                // null.
                                record.FYRDTS = Convert.ToDateTime(reader["fyrdts"]);
                                record.FYRSTE = Convert.ToDateTime(reader["fyrdte"]);
                                record.FYRSTF = reader["fyrstf"].ToString();
                                record.FYRSTA = reader["fyrsta"].ToString();
                                // float.Parse reads the text with the current culture, so empty or
                                // non-numeric text throws and Retrieve returns null.
                                record.FYREXR = float.Parse(reader["fcyexr"].ToString());
                               

                                return record;
                            } else
                                return null;
                        }
                    }
                }
                catch (Exception ex) {
                    this.OnNotify(EventArgs.Empty, ex.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Unlike Retrieve, this never fills FYREXR, so every listed record keeps 0 there; on error
        /// the caller gets the rows read before the failure, possibly none.
        /// </summary>
        public List<fyrmst> List() {
            List<fyrmst> list_record = new List<fyrmst>();
            string hSQL =
                 "SELECT fyrmst.* " +
                     "FROM fyrmst " +
                 "ORDER By fyrcod";

            using (var conn = new MySqlConnection(dbm.ConString("financial"))) {
                try {
                    conn.Open();
                    using (var cmd = new MySqlCommand(hSQL, conn)) {
                        using (var reader = cmd.ExecuteReader()) {
                            while (reader.Read()) {
                                var record = new fyrmst(this.cUser);
                                record.FYRCOD = reader["fyrcod"].ToString();
                                record.FYRDTS = Convert.ToDateTime(reader["fyrdts"]);
                                record.FYRSTE = Convert.ToDateTime(reader["fyrdte"]);
                                record.FYRSTF = reader["fyrstf"].ToString();
                                record.FYRSTA = reader["fyrsta"].ToString();
                                   

                                list_record.Add(record);
                            }
                            return list_record;
                        }
                    }
                }
                catch (Exception ex) {
                    this.OnNotify(EventArgs.Empty, ex.Message);
                    return list_record;
                }
            }
        }
       

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }

            // The as cast yields null for any other type, so such objects compare unequal.
            fyrmst cs = obj as fyrmst;
            if ((Object)cs == null) return false;
            return _fyrcod == cs._fyrcod
                && _semester == cs._semester
                && this.FYRSTA == cs.FYRSTA
                && cs.FYRSTE == this.FYRSTE;
        }

        public bool Equals(fyrmst cp) {
            if ((object)cp == null)
                return false;
            return _fyrcod == cp._fyrcod
                && _semester == cp._semester
                && this.FYRSTA == cp.FYRSTA
                && cp.FYRSTE == this.FYRSTE;
        }

        /// <summary>
        /// Uses the same four values as Equals, so equal objects hash alike; a null FYRSTA hashes
        /// as "" rather than throwing.
        /// </summary>
        public override int GetHashCode() {
            return _fyrcod.GetHashCode() ^ _semester ^ (FYRSTA ?? "").GetHashCode() ^ FYRSTE.GetHashCode();
        }

        /// <summary>
        /// The casts to object below keep the null checks from calling this operator again.
        /// </summary>
        public static bool operator ==(fyrmst a, fyrmst b) {
            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(a, b)) {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)a == null) || ((object)b == null)) {
                return false;
            }

            return a._fyrcod == b._fyrcod
                && a._semester == b._semester
                && a.FYRSTA == b.FYRSTA
                && a.FYRSTE == b.FYRSTE;
        }

        public static bool operator !=(fyrmst a, fyrmst b) {
            return !(a == b);
        }
        #endregion
    }
}
