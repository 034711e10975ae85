/*
 * Maps rows of the evaluation_kpi MySQL table to Evaluation objects and back. Insert, Update and
 * Delete build one SQL statement from their arguments, run it on a new connection and return a
 * bool. Retrieve and Lista read rows into new Evaluation instances. An instance is both a data
 * record and the object that runs the queries: callers create it with the current user, then call
 * its methods, and each write stamps that user's operadorID into the audit columns. Exceptions
 * raised while opening or running a command are caught, passed to OnNotify with their message, and
 * turned into false or null instead of being rethrown.
 */
using CliBase;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;


namespace ElroNor
{
    public class Evaluation : CliBase.CliBaseNET
    {

        /// <summary>
        /// Keeps the user in the inherited cUser field. Every write reads cUser.operadorID, and
        /// Retrieve and Lista hand the same user to each object they build.
        /// </summary>
        public Evaluation(CliBase.System_Users _Users)
        {
            cUser = _Users;
        }

        /// <summary>
        /// Returns Description, so list controls and string formatting show the description text.
        /// It is null for an object that was never filled.
        /// </summary>
        public override string ToString()
        {
            return Description;
        }
        /// <summary>
        /// Row key. Insert sets it from LAST_INSERT_ID(), and Retrieve and Lista set it from the id
        /// column. Update and Delete take the key as a parameter and do not read this property.
        /// </summary>
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public string Comments { get; set; }
        /// <summary>
        /// Read from minscore, maxscore and passscore. No code here checks that PassScore lies
        /// between MinScore and MaxScore.
        /// </summary>
        public double MinScore { get; set; }
        public double MaxScore { get; set; }
        public double PassScore { get; set; }
        /// <summary>
        /// Null when the departamento column is NULL. Insert and Update take a Departamento object
        /// instead and write its DeptID.
        /// </summary>
        public Int32? Department { get; set; }
        /// <summary>
        /// Stored as 'S' or 'N' in activo. Any other stored value reads back as false.
        /// </summary>
        public bool Active { get; set; }
        /// <summary>
        /// Audit fields for creator, creation time, editor and edit time. Insert and Update write
        /// the matching columns from cUser.operadorID and DateTime.Now. Retrieve and Lista never
        /// read them, so loaded objects keep their defaults here.
        /// </summary>
        public string Operador { get; set; }
        public DateTime DataInt { get; set; }
        public string EdtOperador { get; set; }
        public DateTime EdtDataInt { get; set; }

        /// <summary>
        /// Inserts one row and, on success, copies the new auto-increment key into this instance's
        /// Id rather than into a new object. Returns false when no row was inserted, when the key
        /// query yields no row, or when an exception occurs. A null department writes SQL NULL.
        /// </summary>
        public bool Insert(string code, string description, string comments, double minscore, double maxscore, double passscore, Departamento department, bool active)
        {
            // Values are concatenated into the statement text. active becomes 'S' or 'N', and the
            // creation time is taken from DateTime.Now at the moment the string is built.
            string hSQL = "INSERT INTO evaluation_kpi (" +
                   "code, " +
                   "description, " +
                   "comments, " +
                   "minscore, " +
                   "maxscore, " +
                   "passscore," +
                   "departamento," +
                   "activo," +
                   "Operador," +
                   "DataInt" +
                    ") VALUES (" + cd.MAKESQL(code) + "," +
                   cd.MAKESQL(description) + "," +
                   cd.MAKESQL(comments) + "," +
                    cd.MAJNUM(minscore) + "," +
                    cd.MAJNUM(maxscore) + "," +
                    cd.MAJNUM(passscore) + "," +
                   (department == null ? "NULL" : department.DeptID.ToString()) + "," +
                   cd.MAKESQL(active ? "S" : "N") + "," +
                   cd.MAKESQL(cUser.operadorID) + "," +
                   cd.MAKETIME(DateTime.Now) +
                    ")";


            using (var conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(hSQL, conn))
                    {
                        // ExecuteNonQuery returns the affected row count, so zero means nothing
                        // was inserted and the key lookup is skipped.
                        if (cmd.ExecuteNonQuery() != 0)
                        {
                            // LAST_INSERT_ID() is kept per connection in MySQL. It must run on the
                            // same conn as the INSERT, before the using block disposes it, or it
                            // would not return this row's key.
                            using (var cmd2 = new MySqlCommand("SELECT LAST_INSERT_ID()", conn))
                            using (var reader = cmd2.ExecuteReader())
                            {
                                if (reader.Read())
                                {
                                    Id = Convert.ToInt32(reader[0]);
                                    return true;
                                }
                                else
                                { return false; }

                            }
                        }
                        else
                        { return false; }
                    }
                }
                catch (Exception ex)
                {
                    // The message goes to OnNotify and the caller only sees false, so callers have
                    // to check the return value.
                    OnNotify(EventArgs.Empty, ex.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Rewrites every editable column of the row whose id equals the Id parameter, which
        /// shadows the Id property. It records the editor and time in EdtOperador and EdtDataInt.
        /// Returns true only when the server reports at least one affected row.
        /// </summary>
        public bool Update(int Id, string code, string description, string comments, double minscore, double maxscore, double passscore, Departamento department, bool active)
        {
            string hSQL = "UPDATE evaluation_kpi SET code = " + cd.MAKESQL(code) + ",description = " + cd.MAKESQL(description) + ", comments = " + cd.MAKESQL(comments) + ", minscore = " + cd.MAJNUM(minscore) + ", maxscore=" + cd.MAJNUM(maxscore) + ", passscore = " + cd.MAJNUM(passscore) + ",departamento=" + (department == null ? "NULL" : department.DeptID.ToString()) + ", activo=" + cd.MAKESQL(active ? "S" : "N") + ", EdtOperador=" + cd.MAKESQL(cUser.operadorID) + ", EdtDataInt=" + cd.MAKETIME(DateTime.Now) + " WHERE id=" + Id.ToString();
            using (var conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(hSQL, conn))
                    {
                        if (cmd.ExecuteNonQuery() != 0)
                            return true;
                        else return false;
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
        /// Removes the row with the given id. Returns false when no row matched, for example an id
        /// that was already deleted, or when the command fails.
        /// </summary>
        public bool Delete(int Id)
        {
            string hSQL = "DELETE FROM evaluation_kpi WHERE id = " + Id;
            using (var conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(hSQL, conn))
                    {
                        if (cmd.ExecuteNonQuery() != 0)
                            return true;
                        else return false;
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
        /// Loads one row by id into a new Evaluation that shares this user. Returns null when no
        /// row matches or on error. The current instance is left unchanged.
        /// </summary>
        public Evaluation Retrieve(int Id)
        {
            string hSQL = "SELECT * FROM evaluation_kpi WHERE id = " + Id;
            using (var conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(hSQL, conn))
                    using (var reader = cmd.ExecuteReader())
                    {
                        // The object is created before Read, but it is returned only when a row
                        // was found.
                        Evaluation hItem = new Evaluation(cUser);
                        if (reader.Read())
                        {
                            hItem.Id = Convert.ToInt32(reader["id"]);
                            hItem.Code = reader["code"].ToString();
                            hItem.Description = reader["description"].ToString();
                            hItem.Comments = reader["comments"].ToString();
                            hItem.MinScore = Convert.ToDouble(reader["minscore"]);
                            hItem.MaxScore = Convert.ToDouble(reader["maxscore"]);
                            hItem.PassScore = Convert.ToDouble(reader["passscore"]);
                            hItem.Active = reader["activo"].ToString() == "S";
                            // departamento may be NULL. The DBNull check keeps Convert.ToInt32
                            // from throwing and leaves Department null.
                            hItem.Department = (reader["departamento"]) != DBNull.Value ? Convert.ToInt32(reader["departamento"]) : (int?)null;

                            return hItem;
                        }
                        else
                        {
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
        /// Reads every row of evaluation_kpi with no filter and no ORDER BY, so the order is
        /// whatever the server returns. Returns an empty list for an empty table but null on error,
        /// so callers must tell the two apart.
        /// </summary>
        public List<Evaluation> Lista()
        {
            var hLista = new List<Evaluation>();

            string hSQL = "SELECT * FROM evaluation_kpi";
            using (var conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(hSQL, conn))
                    using (var reader = cmd.ExecuteReader())
                    {
                        
                        while (reader.Read())
                        {
                            // A fresh object per row, so list entries share only the user and no
                            // other state.
                            Evaluation hItem = new Evaluation(cUser);
                            hItem.Id = Convert.ToInt32(reader["id"]);
                            hItem.Code = reader["code"].ToString();
                            hItem.Description = reader["description"].ToString();
                            hItem.Comments = reader["comments"].ToString();
                            hItem.MinScore = Convert.ToDouble(reader["minscore"]);
                            hItem.MaxScore = Convert.ToDouble(reader["maxscore"]);
                            hItem.PassScore = Convert.ToDouble(reader["passscore"]);
                            hItem.Active = reader["activo"].ToString() == "S";
                            hItem.Department = (reader["departamento"]) != DBNull.Value ? Convert.ToInt32(reader["departamento"]) : (int?)null;

                            hLista.Add(hItem);
                        }
                        return hLista;
                    }
                }
                catch (Exception ex)
                {
                    OnNotify(EventArgs.Empty, ex.Message);
                    return null;
                }
            }
        }

    }
}
