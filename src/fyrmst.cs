using CliBase;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;

namespace ElroNor {
    public class fyrmst : CliBaseNET {

        string _fyrcod = "";
        int _semester = 0;

        #region Constructor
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

        public override string ToString() {
            return this.FYRCOD;
        }
        public fyrmst Retrieve(string cod) {
            string Il =
                "SELECT fyrmst.* " +
                    "FROM fyrmst " +
                "WHERE fyrcod=@cod";
            using (var DBSETT = new MySqlConnection(dbm.ConString("financial"))) {
                try {
                    DBSETT.Open();

                    using (var cmdi = new MySqlCommand(Il, DBSETT)) {
                        // A null code is sent as an empty string, so the query still runs with a
                        // parameter value.
                        cmdi.Parameters.AddWithValue("@cod", cod ?? "");
                        using (var dtt = cmdi.ExecuteReader()) {
                            // Only the first matching row is read. No row gives null.
                            if (dtt.Read()) {
                                var tt = new fyrmst(this._cUser);
                                tt.FYRCOD = dtt["fyrcod"].ToString();
                                tt.FYRDTS = Convert.ToDateTime(dtt["fyrdts"]);
                                // The end date comes from the fyrdte column. A null date makes
                                // Convert.ToDateTime throw into the catch below.
                                tt.FYRSTE = Convert.ToDateTime(dtt["fyrdte"]);
                                tt.FYRSTF = dtt["fyrstf"].ToString();
                                tt.FYRSTA = dtt["fyrsta"].ToString();
                                // A null or non-numeric rate makes float.Parse throw under the
                                // current culture. The catch then reports it, and the method
                                // returns null for the whole record.
                                tt.FYREXR = float.Parse(dtt["fcyexr"].ToString());
                               

                                return tt;
                            } else
                                return null;
                        }
                    }
                }
                catch (Exception er) {
                    // Errors are reported through OnNotify rather than thrown. Callers must treat
                    // null as both "not found" and "failed".
                    this.OnNotify(EventArgs.Empty, er.Message);
                    return null;
                }
            }
        }

        public List<fyrmst> List() {
            List<fyrmst> fisyear = new List<fyrmst>();
            string Il =
                 "SELECT fyrmst.* " +
                     "FROM fyrmst " +
                 "ORDER By fyrcod";

            using (var DBSETT = new MySqlConnection(dbm.ConString("financial"))) {
                try {
                    DBSETT.Open();
                    using (var cmdi = new MySqlCommand(Il, DBSETT)) {
                        using (var dtt = cmdi.ExecuteReader()) {
                            while (dtt.Read()) {
                                var tt = new fyrmst(this.cUser);
                                tt.FYRCOD = dtt["fyrcod"].ToString();
                                tt.FYRDTS = Convert.ToDateTime(dtt["fyrdts"]);
                                tt.FYRSTE = Convert.ToDateTime(dtt["fyrdte"]);
                                tt.FYRSTF = dtt["fyrstf"].ToString();
                                // List never reads the rate column, so listed records keep
                                // FYREXR at 0. Only Retrieve fills it.
                                tt.FYRSTA = dtt["fyrsta"].ToString();
                                   

                                fisyear.Add(tt);
                            }
                            return fisyear;
                        }
                    }
                }
                catch (Exception er) {
                    this.OnNotify(EventArgs.Empty, er.Message);
                    // After a failure, the caller gets the rows read before the error, which may
                    // be a partial list, and is not told which rows are missing.
                    return fisyear;
                }
            }
        }
       

        public override bool Equals(object obj) {
            if (obj == null) {
                return false;
            }

            fyrmst cs = obj as fyrmst;
            if ((Object)cs == null) return false;
            // Equality uses the private fields, the status and the end date. FYRCOD, FYRDTS,
            // FYRSTF and FYREXR take no part.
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

        public override int GetHashCode() {
            return _fyrcod.GetHashCode() ^ _semester ^ (FYRSTA ?? "").GetHashCode() ^ FYRSTE.GetHashCode();
        }

        /// <summary>
        /// Null checks cast to object so that they don't call this operator again.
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
