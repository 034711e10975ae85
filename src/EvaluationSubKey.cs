/*
 * Maps rows of the evaluation_subkpi table to EvaluationSubKey objects, following the same pattern
 * as the KPI class. Each instance holds one row's values and also runs the queries, with the
 * current user kept in cUser for the audit columns. Rows are grouped by subId: Lista(int) filters
 * on it, and Insert and Update take it as an argument. Update, Delete and Retrieve address a
 * single row by its Id column. Write methods return a bool and read methods return new objects, a
 * list or null. Exceptions while opening or running a command are reported through OnNotify and
 * become false or null.
 */
using CliBase;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;

namespace ElroNor
{
    public class EvaluationSubKey : CliBase.CliBaseNET
    {

        /// <summary>
        /// Stores the user in the inherited cUser field. Insert and Update read its operadorID, and
        /// every reader passes it on to the objects it creates.
        /// </summary>
        public EvaluationSubKey( CliBase.System_Users _users)
        {
            cUser = _users;
        }
        /// <summary>
        /// Returns Critical_Success_Factor, so lists and bound controls display that text. It is
        /// null on an unfilled object.
        /// </summary>
        public override string ToString()
        {
            return Critical_Success_Factor;
        }

        /// <summary>
        /// This row's own key, filled from the Id column or from LAST_INSERT_ID() after Insert.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// The grouping value stored in the subId column, which Lista(int) compares against its
        /// argument. It is separate from Id, so many rows can share one SubId.
        /// </summary>
        public int SubId { get; set; }
        public string Code { get; set; }
        public string Critical_Success_Factor { get; set; }
        public string Objective { get; set; }
        public string Action { get; set; }
        /// <summary>
        /// Read and written as a double. No range check is applied here.
        /// </summary>
        public double Weight { get; set; }
        public DateTime Deadline { get; set; }
        public string Measurement { get; set; }
        public string Comments { get; set; }
        public bool Active { get; set; }
        /// <summary>
        /// Audit fields filled by every reader from the Operador, DataInt and EdtOperador columns.
        /// No property holds the edit time that Update writes.
        /// </summary>
        public string Operador { get; set; }
        public DateTime DataInt { get; set; }
        public string EdtOperador { get; set; }

        /// <summary>
        /// Inserts one row for the given subId and, on success, stores the new key in this
        /// instance's Id. The deadline is stored as given. Operador and DataInt come from
        /// cUser.operadorID and the current time. Returns false when nothing was inserted, when no
        /// key comes back, or when an exception occurs.
        /// </summary>
        public bool Insert(int subId, string code, string critical_Success_Factor, string objective, string action, double weight, string measurement, DateTime deadline,
            string comments, bool active)
        {
            // The column list and the VALUES list must stay in the same order, for example
            // comments before deadline in both. subId is an int and is appended directly, while
            // the other values go through cd's helpers.
            string hSQL = "INSERT INTO evaluation_subkpi (" +
                "subId, " +
                "code, " +
                "critical_Success_Factor, " +
                "objective, " +
                "action, " +
                "weight, " +
                "measurement, " +
                "comments," +
                "deadline, " +
                "activo, " +
                "Operador, " +
                "DataInt" +
                ") VALUES (" + subId               + "," +
                cd.MAKESQL(code)                + "," +
                cd.MAKESQL(critical_Success_Factor) + "," +
                cd.MAKESQL(objective)           + "," +
                cd.MAKESQL(action)              + "," +
                cd.MAJNUM(weight)               + "," +
                cd.MAKESQL(measurement)          + "," +
                cd.MAKESQL(comments)            + "," +
                cd.MAKETIME(deadline)           + "," +
                cd.MAKESQL(active ? "S":"N")       + "," +
                cd.MAKESQL(cUser.operadorID)     + "," +
                cd.MAKETIME(DateTime.Now) +
                ")";
            using (var conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(hSQL, conn))
                    {
                        // A zero row count means the INSERT did nothing, so the key lookup is
                        // skipped and false is returned.
                        if (cmd.ExecuteNonQuery() != 0)
                        {
                            // The key is read on the same open connection, because MySQL tracks
                            // LAST_INSERT_ID() per connection. Opening a new connection here would
                            // not return this row's key.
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
                    // Any failure to open, insert or read the key ends here, and the caller sees
                    // only false.
                    OnNotify(EventArgs.Empty, ex.Message);
                    return false;
                }
            }
        }

        /// <summary>
        /// Overwrites every editable column of the row whose Id column equals the Id parameter.
        /// This includes subId, so an update can move a row into another group. EdtOperador and
        /// EdtData receive the current user and time. Returns true when the server reports at least
        /// one affected row.
        /// </summary>
        public bool Update(int Id, int subId, string code, string critical_Success_Factor, string objective, string action, double weight, string measurement,
            DateTime deadline, string comments, bool active)
        {
            string hSQL = "UPDATE evaluation_subkpi SET " +
                "subId="                            + subId            + "," +
                "code="                             + cd.MAKESQL(code)              + "," +
                "critical_Success_Factor="          + cd.MAKESQL(critical_Success_Factor) + "," +
                "objective="                        + cd.MAKESQL(objective)         + "," +
                "action="                           + cd.MAKESQL(action)            + "," +
                "weight="                           + cd.MAJNUM(weight)             + "," +
                "measurement="                      + cd.MAKESQL(measurement)           + "," +
                "deadline="                         + cd.MAKEDATE(deadline)         + "," +
                "comments="                         + cd.MAKESQL(comments)          + "," +
                "activo="                           + cd.MAKESQL(active ? "S":"N")     + "," +
                "EdtOperador="                      + cd.MAKESQL(cUser.operadorID)   + "," +
                "EdtData="                          + cd.MAKETIME(DateTime.Now) +
                " WHERE Id=" + Id.ToString();
            using (var conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(hSQL, conn))
                    {
                        // ExecuteNonQuery gives the affected row count, so zero means no row had
                        // that Id.
                        return ( cmd.ExecuteNonQuery() != 0 );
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
        /// The argument is compared with the Id column, so this removes one row by its own key, not
        /// every row of a subId group. Returns false when nothing matched or the command failed.
        /// </summary>
        public bool Delete(int subId)
        {
            string hSQL = "DELETE FROM evaluation_subkpi WHERE Id=" + subId.ToString();
            using (var conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(hSQL, conn))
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
        /// Returns all rows whose subId equals the argument, in server order. Returns an empty list
        /// when none match and null when an exception occurs.
        /// </summary>
        public List<EvaluationSubKey> Lista(int subId)
        {
            var hLista = new List<EvaluationSubKey>();

            string hSQL = "SELECT * FROM evaluation_subkpi WHERE subId=" + subId.ToString();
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
                            // A new object per row, carrying the same user, so entries can be
                            // edited independently.
                            EvaluationSubKey hItem = new EvaluationSubKey(cUser);
                            hItem.Id = Convert.ToInt32(reader["Id"]);
                            hItem.SubId = Convert.ToInt32(reader["subId"]);
                            hItem.Code = reader["code"].ToString();
                            hItem.Critical_Success_Factor = reader["critical_Success_Factor"].ToString();
                            hItem.Objective = reader["objective"].ToString();
                            hItem.Action = reader["action"].ToString();
                            hItem.Weight = Convert.ToDouble(reader["weight"]);
                            hItem.Measurement = reader["measurement"].ToString();
                            // Convert.ToDateTime throws if deadline or DataInt is NULL. That ends
                            // the whole read, and the method returns null instead of a partial
                            // list.
                            hItem.Deadline = Convert.ToDateTime(reader["deadline"]);
                            hItem.Comments = reader["comments"].ToString();
                            hItem.Active = reader["activo"].ToString() == "S";
                            hItem.Operador = reader["Operador"].ToString();
                            hItem.DataInt = Convert.ToDateTime(reader["DataInt"]);
                            // A NULL EdtOperador, or any NULL text column above, becomes an empty
                            // string, because DBNull.ToString() returns "".
                            hItem.EdtOperador = reader["EdtOperador"].ToString();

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

        /// <summary>
        /// Same row mapping as Lista(int), but over the whole table with no filter. Returns an
        /// empty list when the table is empty and null on error.
        /// </summary>
        public List<EvaluationSubKey> Lista()
        {
            var hLista = new List<EvaluationSubKey>();

            string hSQL = "SELECT * FROM evaluation_subkpi";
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
                            EvaluationSubKey hItem = new EvaluationSubKey(cUser);
                            hItem.Id = Convert.ToInt32(reader["Id"]);
                            hItem.SubId = Convert.ToInt32(reader["subId"]);
                            hItem.Code = reader["code"].ToString();
                            hItem.Critical_Success_Factor = reader["critical_Success_Factor"].ToString();
                            hItem.Objective = reader["objective"].ToString();
                            hItem.Action = reader["action"].ToString();
                            hItem.Weight = Convert.ToDouble(reader["weight"]);
                            hItem.Measurement = reader["measurement"].ToString();
                            hItem.Deadline = Convert.ToDateTime(reader["deadline"]);
                            hItem.Comments = reader["comments"].ToString();
                            hItem.Active = reader["activo"].ToString() == "S";
                            hItem.Operador = reader["Operador"].ToString();
                            hItem.DataInt = Convert.ToDateTime(reader["DataInt"]);
                            hItem.EdtOperador = reader["EdtOperador"].ToString();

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
        /// <summary>
        /// Loads the row with the given Id into a new object, or returns null when no row matches
        /// or on error. Unlike the KPI class's Retrieve, it also fills Operador, DataInt and
        /// EdtOperador.
        /// </summary>
        public EvaluationSubKey Retrieve(int Id)
        {
            string hSQL = "SELECT * FROM evaluation_subkpi WHERE Id=" + Id;
            using (var conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();
                    using (MySqlCommand cmd = new MySqlCommand(hSQL, conn))
                    using (var reader = cmd.ExecuteReader())
                    {
                        // Built before Read, but returned only when a row exists. Otherwise it is
                        // discarded and null is returned.
                        EvaluationSubKey hItem = new EvaluationSubKey(cUser);
                        if (reader.Read())
                        {
                            hItem.Id = Convert.ToInt32(reader["Id"]);
                            hItem.SubId = Convert.ToInt32(reader["subId"]);
                            hItem.Code = reader["code"].ToString();
                            hItem.Critical_Success_Factor = reader["critical_Success_Factor"].ToString();
                            hItem.Objective = reader["objective"].ToString();
                            hItem.Action = reader["action"].ToString();
                            hItem.Weight = Convert.ToDouble(reader["weight"]);
                            hItem.Measurement = reader["measurement"].ToString();
                            hItem.Deadline = Convert.ToDateTime(reader["deadline"]);
                            hItem.Comments = reader["comments"].ToString();
                            hItem.Active = reader["activo"].ToString() == "S";
                            hItem.Operador = reader["Operador"].ToString();
                            hItem.DataInt = Convert.ToDateTime(reader["DataInt"]);
                            hItem.EdtOperador = reader["EdtOperador"].ToString();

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
                    // Read errors, including a NULL date column, are reported and collapse to
                    // null, the same result as a missing row.
                    OnNotify(EventArgs.Empty, ex.Message);
                    return null;
                }
            }
        }
    }
}
