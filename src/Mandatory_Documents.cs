/*
 * Reads and writes rows of the mandatory_documents table, one row per document type with a name, a
 * description and a mandatory flag. Every method opens its own connection from
 * dbm.ConString("Caregest") and disposes it when done, so calls need no particular order and share
 * no state besides the inherited cUser. Failures never reach the caller as exceptions: each catch
 * passes the message to OnNotify and returns false, null or the list built so far. The flag is
 * stored as the text "S" for true and "N" for false, and is read back as true only when it equals
 * "S".
 */
using CliBase;
using System;
using System.Collections.Generic;
using System.Data.Common;
using MySql.Data.MySqlClient;
using System.Text;

namespace ElroNor
{
    /// <summary>
    /// An instance is both a record (the four properties) and the gateway that loads and saves such
    /// records. Retrieve and Lista return new instances rather than filling this one.
    /// </summary>
    public class Mandatory_Documents : CliBaseNET
    {
        #region Data
        /// <summary>
        /// Set only by Retrieve and Lista from the DocID column. Insert does not set it on this
        /// object.
        /// </summary>
        public int DocID { get; set; }
        public string Document_Name { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Kept here as a bool but stored as "S" or "N". Insert, Update and Retrieve do the
        /// mapping.
        /// </summary>
        public bool Mandatory { get; set; }
        #endregion
        #region Method
        /// <summary>
        /// Returns the name, so an instance converted to text reads as its document name. The name
        /// is null on a fresh instance until Retrieve or Lista fills it.
        /// </summary>
        public override string ToString()
        {
            return Document_Name;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="_Users"></param>
        public Mandatory_Documents(System_Users _Users)
        {
            // Stores the user in the inherited cUser. Retrieve and Lista hand this same user to
            // every instance they build.
            this.cUser = _Users;
        }
        /// <summary>
        /// Add new document(etype) to table
        /// </summary>
        /// <param name="document_name"></param>
        /// <param name="description"></param>
        /// <param name="mandatory"></param>
        /// <returns></returns>
        public bool Insert(string document_name, string description, bool mandatory)
        {
            //Build SQL Insert statement
            string SQL = "INSERT INTO mandatory_documents (Document_Name, Description, Mandatory) VALUES (@docName, @docDescription, @Mandatory)";
            // The using block disposes the connection on every exit, including the returns inside
            // try and catch.
            using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();

                    using (MySqlCommand cmd = new MySqlCommand(SQL, conn))
                    {
                        cmd.Parameters.Add("@docName", MySqlDbType.VarString).Value = document_name;
                        cmd.Parameters.Add("@docDescription", MySqlDbType.VarString).Value = description;
                        // The column is bound as an enum parameter holding "S" or "N". For
                        // example, mandatory=true sends "S".
                        cmd.Parameters.Add("@Mandatory", MySqlDbType.Enum).Value = (mandatory) ? "S" : "N";
                        // True when at least one row was inserted. A statement that fails goes to
                        // the catch below instead.
                        return (cmd.ExecuteNonQuery() != 0);
                    }
                }
                catch (Exception e)
                {
                    // Errors are reported through OnNotify rather than thrown, so callers only see
                    // false.
                    OnNotify(EventArgs.Empty, e.Message);
                    return false;
                }
            }
        }
        /// <summary>
        /// Update document(type) to table
        /// </summary>
        /// <param name="docId"></param>
        /// <param name="document_name"></param>
        /// <param name="description"></param>
        /// <param name="mandatory"></param>
        /// <returns></returns>
        public bool Update(int docId, string document_name, string description, bool mandatory)
        {
            //Build SQL Update statement
            string SQL = "UPDATE mandatory_documents SET Document_Name=@docName, Description=@docDescription, Mandatory=@Mandatory WHERE DocID=" + docId.ToString();

            // docId is an int formatted into the WHERE text, while the three edited values are
            // bound as parameters.
            using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();

                    using (MySqlCommand cmd = new MySqlCommand(SQL, conn))
                    {
                        cmd.Parameters.Add("@docName", MySqlDbType.VarString).Value = document_name;
                        cmd.Parameters.Add("@docDescription", MySqlDbType.VarString).Value = description;
                        cmd.Parameters.Add("@Mandatory", MySqlDbType.Enum).Value = (mandatory) ? "S" : "N";
                        // False both when no row has this DocID and when the command fails.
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
        /// Deletes document(type) from table
        /// </summary>
        /// <param name="docId"></param>
        /// <returns></returns>
        public bool Delete(int docId)
        {
            // Deletes by key only. A missing DocID gives zero affected rows and so returns false,
            // the same as a failed command.
            string SQL = "DELETE FROM mandatory_documents WHERE DocID=" + docId.ToString();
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
        /// <summary>
        /// Retrieves a document(type)
        /// </summary>
        /// <param name="docID"></param>
        /// <returns>Mandatory_Documents</returns>
        public Mandatory_Documents Retrieve(int docID)
        {
            // The filter is written as lower-case docID. MySQL column names are case-insensitive,
            // so this still matches the DocID column.
            string SQL = "SELECT * FROM mandatory_documents WHERE docID=" + docID.ToString();

            using (MySqlConnection conn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conn.Open();

                    using (MySqlCommand cmd = new MySqlCommand(SQL, conn))
                    {
                        using (MySqlDataReader dr = cmd.ExecuteReader())
                        {
                            // Only the first row is used. No row gives null, the same value an
                            // error gives.
                            if (dr.Read())
                            {
                                Mandatory_Documents md = new Mandatory_Documents(this.cUser);
                                md.DocID = dr.GetInt32("DocID");
                                md.Document_Name = dr.GetString("Document_Name");
                                // GetString throws on a NULL column, and the catch turns that into
                                // a null result. A row with a NULL Description therefore cannot be
                                // loaded.
                                md.Description = dr.GetString("Description");
                                // Any stored value other than exactly "S" reads as false.
                                md.Mandatory = dr.GetString("Mandatory") == "S";
                                return md;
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
        /// Lists all documents
        /// </summary>
        public List<Mandatory_Documents> Lista()
        {
            string SQL = "SELECT * FROM mandatory_documents";
            // Created before the try, so after an error the method returns whatever rows were read
            // before it, possibly none.
            List<Mandatory_Documents> mandDocs = new List<Mandatory_Documents>();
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
                                Mandatory_Documents md = new Mandatory_Documents(this.cUser);
                                md.DocID = dr.GetInt32("DocID");
                                md.Document_Name = dr.GetString("Document_Name");
                                md.Description = dr.GetString("Description");
                                md.Mandatory = dr.GetString("Mandatory") == "S";
                                mandDocs.Add(md);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                }
            }
            // An empty list means either an empty table or an error that was already reported
            // through OnNotify.
            return mandDocs;
        }
        #endregion
    }
}
