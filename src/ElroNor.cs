/*
 * Maps rows of several MySQL tables onto read-only objects, one class per table, with insert,
 * update, delete and lookup calls. Each instance is created with a System_Users value kept in
 * cUser. The classes hand that value to every object they build, and Banco takes from it the
 * operator it stamps on writes. Each call builds its SQL text, opens its own connection and runs
 * one statement. Lista methods read ids first and then call Retrieve once per id. Errors are
 * caught, their message goes to OnNotify, and the call returns false, null or the list gathered so
 * far.
 */
using System;
using System.Collections.Generic;
using CliBase;
using MySql.Data.MySqlClient;

namespace ElroNor
{
    /// <summary>
    /// Holds one row of the areainss table. The fields have no setters and the constructor only
    /// keeps the user, so an instance gets its data only when Retrieve builds it.
    /// </summary>
    public class AreaINSS : CliBaseNET
    {
        protected int _areaID;
        protected string _areaINSS;
        protected string _actividade;
        protected string _contribuinte;
        protected string _nome;
        protected string _morada;
        protected string _localidade;
        protected string _caixa_posta;
        protected string _telefone;
        protected int _compID;

        public int AreaID { get { return _areaID; } } 
        /// <summary>
        /// A member cannot share its enclosing class's name in C#, so this property carries an s
        /// prefix instead of being called AreaINSS.
        /// </summary>
        public string sAreaINSS { get { return _areaINSS; } }
        public string Actividade { get { return _actividade; } }
        public string Contribuinte { get { return _contribuinte; } }
        public string Nome { get { return _nome; } }
        public string Morada { get { return _morada; } }
        public string Localidade { get { return _localidade; } }
        public string CaixaPostal { get { return _caixa_posta; } }
        public string Telefone { get { return _telefone; } }
        public int CompID { get { return _compID; } }

        /// <summary>
        /// Only stores the user. Every other field keeps its default (0 or null) until Retrieve
        /// fills a new instance.
        /// </summary>
        public AreaINSS(System_Users hUser)
        {
            cUser = hUser;
        }

        /// <summary>
        /// Returns null for an instance not built by Retrieve, since _areaINSS is set only there.
        /// </summary>
        public override string ToString()
        {
            return _areaINSS;
        }

        /// <summary>
        /// Returns a new instance instead of filling this one, so any throwaway AreaINSS can serve
        /// as the caller, as Lista does. For areaID 5 the query is SELECT * FROM areainss WHERE
        /// areaID=5, and only the first matching row is read.
        /// </summary>
        public AreaINSS Retrieve(int areaID)
        {
            string sSQL = "SELECT * FROM areainss WHERE areaID=" + areaID.ToString();

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        using (MySqlDataReader SQLReader = SQLComm.ExecuteReader())
                        {
                            if (SQLReader.Read())
                            {
                                AreaINSS item = new AreaINSS(cUser);
                                // Convert.ToInt32 throws on a DBNull column. That exception lands
                                // in the catch, so the whole call returns null.
                                item._areaID = Convert.ToInt32(SQLReader["areaID"]);
                                item._areaINSS = SQLReader["areaINSS"].ToString();
                                item._actividade = SQLReader["actividade"].ToString();
                                item._caixa_posta = SQLReader["caixa_posta"].ToString();
                                // _compID is filled from the column named xxcod.
                                item._compID = Convert.ToInt32(SQLReader["xxcod"]);
                                item._contribuinte = SQLReader["contribuinte"].ToString();
                                item._localidade = SQLReader["localidade"].ToString();
                                item._morada = SQLReader["morada"].ToString();
                                item._nome = SQLReader["nome"].ToString();
                                item._telefone = SQLReader["telefone"].ToString();

                                return item;
                            }

                            // A missing row returns null, the same value an error returns. Only
                            // the OnNotify message tells the two apart.
                            return null;
                        }
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return null; }
            }
        }

        /// <summary>
        /// The first query is used only for ids, and each row is reloaded through Retrieve, which
        /// opens a further connection while this reader stays open, so n rows mean n+1 connections.
        /// Rows come back in whatever order the server returns them, since there is no ORDER BY. A
        /// row Retrieve cannot load is skipped. After an exception the rows gathered so far are
        /// returned, not null.
        /// </summary>
        public List<AreaINSS> Lista()
        {
            List<AreaINSS> tmpList = new List<AreaINSS>();
            string sSQL = "SELECT * FROM areainss";

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        using (MySqlDataReader SQLReader = SQLComm.ExecuteReader())
                        {
                            while (SQLReader.Read())
                            {
                                int areaID = Convert.ToInt32(SQLReader["areaID"]);
                                AreaINSS item = new AreaINSS(cUser).Retrieve(areaID);
                                if (item != null) tmpList.Add(item);
                            }

                            return tmpList;
                        }
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return tmpList;  }
            }
        }
    }

    /// <summary>
    /// Maps the area table. Unlike AreaINSS it can also insert and update rows.
    /// </summary>
    public class AreaFiscal : CliBaseNET
    {
        protected int _areaID;
        protected string _codigo;
        protected string _area;

        public int AreaID { get { return _areaID; } }
        public string Codigo { get { return _codigo; } }
        public string Area { get { return _area; } }

        public AreaFiscal(System_Users hUser)
        {
            cUser = hUser;
        }

        public override string ToString()
        {
            return _area;
        }

        /// <summary>
        /// Both values go through cd.MAKESQL before being placed in the VALUES list. The result is
        /// true when the server reports at least one affected row, and false on zero or on any
        /// exception.
        /// </summary>
        public bool Insert(string codigo, string area)
        {
            string sSQL = "INSERT INTO area (Codigo,Area) VALUES (" +
                cd.MAKESQL(codigo) + "," + cd.MAKESQL(area) + ")";

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        return (SQLComm.ExecuteNonQuery() != 0);
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return false; }
            }
        }

        /// <summary>
        /// Rewrites both columns of the row with areaID. An id with no row affects nothing and
        /// returns false, the same result as a failed connection.
        /// </summary>
        public bool Update(int areaID, string codigo, string area)
        {
            string sSQL = "UPDATE area SET Codigo=" + cd.MAKESQL(codigo) + ",Area=" + cd.MAKESQL(area) +
                " WHERE areaID=" + areaID.ToString();

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        return (SQLComm.ExecuteNonQuery() != 0);
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return false; }
            }
        }

        /// <summary>
        /// The column area is read into _area and Codigo into _codigo. A NULL areaID would throw in
        /// Convert.ToInt32 and return null through the catch.
        /// </summary>
        public AreaFiscal Retrieve(int areaID)
        {
            string sSQL = "SELECT * FROM area WHERE areaID=" + areaID.ToString();

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                { 
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        using (MySqlDataReader SQLReader = SQLComm.ExecuteReader())
                        {
                            if (SQLReader.Read())
                            {
                                AreaFiscal item = new AreaFiscal(cUser);
                                item._area = SQLReader["area"].ToString();
                                item._areaID = Convert.ToInt32(SQLReader["areaID"]);
                                item._codigo = SQLReader["Codigo"].ToString();

                                return item;
                            }

                            return null;
                        }
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return null; }
            }
        }

        /// <summary>
        /// Differs from AreaINSS.Lista in its error result: after an exception it returns null, not
        /// a partial list, so callers must check for null.
        /// </summary>
        public List<AreaFiscal> Lista()
        {
            List<AreaFiscal> tmpList = new List<AreaFiscal>();
            string sSQL = "SELECT * FROM area";

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        using (MySqlDataReader SQLReader = SQLComm.ExecuteReader())
                        {
                            while (SQLReader.Read())
                            {
                                int areaID = Convert.ToInt32(SQLReader["areaID"]);
                                AreaFiscal item = new AreaFiscal(cUser).Retrieve(areaID);
                                if (item != null) tmpList.Add(item);
                            }

                            return tmpList;
                        }
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return null; }
            }
        }
    }

    /// <summary>
    /// Maps the banco table, where the bank name is stored in the column banco and the code in the
    /// column sigla.
    /// </summary>
    public class Banco : CliBaseNET
    {
        protected int _bancoID;
        protected string _codigo;
        protected string _nome;
        protected int _paisID;
        protected int _cidadeID;

        public int BancoID { get { return _bancoID; } }
        public int CidadeID { get { return _cidadeID; } }
        public string Codigo { get { return _codigo; } }
        public string Nome { get { return _nome; } }
        public int PaisID { get { return _paisID; } }

        public Banco(System_Users hUser)
        {
            cUser = hUser;
        }

        public override string ToString()
        {
            return _nome;
        }

        /// <summary>
        /// The argument order (codigo, nome) is the reverse of the column order (banco, sigla):
        /// nome goes to banco and codigo to sigla. The row is stamped with cUser.operadorID and the
        /// current local time. The SQL is built before the try, so a null cUser throws to the
        /// caller and never reaches OnNotify.
        /// </summary>
        public bool Insert(string codigo, string nome, int paisID, int cidadeID)
        {
            string sSQL = "INSERT INTO banco (banco, sigla, paisID, cidadeID, operador, dataInt) VALUES (" +
                cd.MAKESQL(nome) + "," + cd.MAKESQL(codigo) + "," + paisID.ToString() + "," + cidadeID.ToString() +
                "," + cd.MAKESQL( cUser.operadorID ) + "," + cd.MAKEDATE(DateTime.Now) + ")";

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        return (SQLComm.ExecuteNonQuery() != 0);
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return false; }
            }
        }

        /// <summary>
        /// Records the editor and edit time in EdtOperador and Edtdata, and leaves the insert
        /// stamps operador and dataInt as they were. As in Insert, the SQL is built outside the
        /// try.
        /// </summary>
        public bool Update(int bancoID, string codigo, string nome, int paisID, int cidadeID)
        {
            string sSQL = "UPDATE banco SET banco=" + cd.MAKESQL(nome) + ",sigla=" + cd.MAKESQL(codigo) +
                ",cidadeID=" + cidadeID.ToString() + ",paisID=" + paisID.ToString() + 
                ",EdtOperador=" + cd.MAKESQL(cUser.operadorID) + ",Edtdata=" + cd.MAKEDATE(DateTime.Now) +
                " WHERE bancoID=" + bancoID.ToString();

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        return (SQLComm.ExecuteNonQuery() != 0);
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return false; }
            }
        }

        /// <summary>
        /// Looks for a pessoal_banco row whose bnkID equals bancoID. The same command runs twice on
        /// one connection. First ExecuteNonQuery runs, and a non-zero result lets the second run go
        /// ahead. That second run is a reader whose first row is compared with bancoID. Any
        /// exception returns true, so a check that cannot finish counts as in use and blocks
        /// Delete.
        /// </summary>
        public bool InUse(int bancoID)
        {
            string sSQL = "SELECT * FROM pessoal_banco WHERE bnkID=" + bancoID.ToString();

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        if (SQLComm.ExecuteNonQuery() != 0)
                        {
                            using (MySqlDataReader SQLReader = SQLComm.ExecuteReader())
                            {
                                if (SQLReader.Read())
                                {
                                    // The WHERE clause already limits bnkID to bancoID, so any row
                                    // read here compares equal and returns true.
                                    return (Convert.ToInt32(SQLReader["bnkID"]) == bancoID);
                                }

                                return false;
                            }
                        }

                        return false;
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return true; }
            }
        }

        /// <summary>
        /// The InUse check runs on its own connection before the delete opens another. false comes
        /// back both for a bank that is still referenced and for a delete that failed or matched no
        /// row.
        /// </summary>
        public bool Delete(int bancoID)
        {
            string sSQL = "DELETE FROM banco WHERE bancoID=" + bancoID.ToString();

            if (InUse(bancoID)) return false;
            else
            {
                using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConString("Caregest")))
                {
                    try
                    {
                        SQLConn.Open();

                        using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                        {
                            return (SQLComm.ExecuteNonQuery() != 0);
                        }
                    }
                    catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return false; }
                }
            }
        }

        /// <summary>
        /// cidadeID and paisID are read with Convert.ToInt32, so a NULL in either column ends in
        /// the catch and returns null instead of a Banco.
        /// </summary>
        public Banco Retrieve(int bancoID)
        {
            string sSQL = "SELECT * FROM banco WHERE bancoID="  + bancoID.ToString();

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        using (MySqlDataReader SQLReader = SQLComm.ExecuteReader())
                        {
                            if (SQLReader.Read())
                            {
                                Banco item = new Banco(cUser);
                                item._bancoID = Convert.ToInt32(SQLReader["bancoID"]);
                                item._nome = SQLReader["banco"].ToString();
                                item._codigo = SQLReader["sigla"].ToString();
                                item._cidadeID = Convert.ToInt32(SQLReader["cidadeID"]);
                                item._paisID = Convert.ToInt32(SQLReader["paisID"]);

                                return item;
                            }

                            return null;
                        }
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return null; }
            }
        }

        /// <summary>
        /// Sorted by name through ORDER BY banco. A placeholder entry is put ahead of the real
        /// rows.
        /// </summary>
        public List<Banco> Lista()
        {
            string sSQL = "SELECT * FROM banco ORDER BY banco"; 
            List<Banco> tmpLista = new List<Banco>();

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        using (MySqlDataReader SQLReader = SQLComm.ExecuteReader())
                        {
                            // The placeholder has id 9999, an empty code, paisID 0 and the text
                            // from cd.Translate as its name. It is added only after ExecuteReader
                            // succeeds. An error in Open or ExecuteReader therefore returns an
                            // empty list, while a later error returns the placeholder plus the
                            // rows already loaded.
                            Banco item = new Banco(cUser);
                            item._bancoID = 9999;
                            item._cidadeID = 0;
                            item._codigo = "";
                            item._nome = cd.Translate("<Novo ...>@@<New ...>");
                            tmpLista.Add(item);

                            while (SQLReader.Read())
                            {
                                int ID = Convert.ToInt32(SQLReader["bancoID"]);

                                // item is reused for each loaded row. The placeholder is already
                                // in the list, so reassigning the variable does not remove it.
                                item = new Banco(cUser).Retrieve(ID);
                                if (item != null) tmpLista.Add(item);
                            }

                            return tmpLista;
                        }
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return tmpLista; }
            }
        }
    }

    /// <summary>
    /// Maps the batch table. Besides the data columns it keeps four deduction and six bonus labels,
    /// which Retrieve fills only when their column is not null.
    /// </summary>
    public class Batch : CliBaseNET
    {
        protected int _batchID;
        protected string _batchCode;
        protected DateTime _Data;
        protected string _passwd;
        protected string _Descricao;
        protected int _mes;
        protected int _ano;
        protected BatchStatus _situacao;
        protected string _deduct1;
        protected string _deduct2;
        protected string _deduct3;
        protected string _deduct4;
        protected string _bonus1;
        protected string _bonus2;
        protected string _bonus3;
        protected string _bonus4;
        protected string _bonus5;
        protected string _bonus6;
        protected DateTime _startDate;
        protected DateTime _endDate;
        protected int _compID;

        public override string ToString()
        {
            // Shows the id, so an instance not loaded through Retrieve displays 0.
            return _batchID.ToString();
        }

        public Batch(System_Users hUser)
        {
            cUser = hUser;
        }

        public int batchID { get { return _batchID; } }
        public int Mes { get { return _mes; } }
        public int Ano { get { return _ano; } }

        /// <summary>
        /// The next id is the current MAX(batchID) plus one. For example, with ids 3, 7 and 12 the
        /// result is 13, and with no rows it is 1. A result of 0 means an error was reported, so 0
        /// is never a real next id here.
        /// </summary>
        public int NextBatchID()
        {
            string sSQL = "SELECT MAX(batchID) AS MaxID FROM batch";

            // Batch reads and writes go through the "torrovik" connection, not the "Caregest" one
            // the other classes use, so batches live in a separate database.
            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConnectionString("torrovik")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        using (MySqlDataReader SQLReader = SQLComm.ExecuteReader())
                        {
                            // An empty table still yields one row, whose MaxID is NULL. Read
                            // therefore succeeds, and the cd.IsNull branch gives 0 + 1. The
                            // Read-false branch returns 0, the same value the catch returns.
                            if (SQLReader.Read()) return (cd.IsNull(SQLReader["MaxID"]) ? 0 : Convert.ToInt32(SQLReader["MaxID"])) + 1;
                            return 0;
                        }
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return 0; }
            }
        }

        /// <summary>
        /// batchID is not in the column list, so its value is left to the database rather than
        /// taken from NextBatchID. status is written as one letter: L for BatchStatus.Locked and U
        /// for every other value. The deduct and bonus columns are not written here.
        /// </summary>
        public bool Insert(string code, DateTime data, string passwd, string descricao, int mes, int ano, BatchStatus status, DateTime start_date, DateTime end_date)
        {
            string sSQL = "INSERT INTO batch (batchCode,Data,passwd,Descricao,mes,ano,situacao,startDate,endDate) VALUES (" +
                cd.MAKESQL(code) + "," + cd.MAKEDATE(data) + "," + cd.MAKESQL(passwd) + "," + cd.MAKESQL(descricao) + "," +
                mes.ToString() + "," + ano.ToString() + "," + cd.MAKESQL(status == BatchStatus.Locked ? "L" : "U") + "," + 
                cd.MAKEDATE(start_date) + "," + cd.MAKEDATE(end_date) + ")"; 

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConnectionString("torrovik")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        return (SQLComm.ExecuteNonQuery() != 0); 
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return false; }
            }
        }

        /// <summary>
        /// Rewrites every column Insert writes for the row with batchID, using the same L/U mapping
        /// for status. Zero affected rows and an exception both return false.
        /// </summary>
        public bool Update(int batchID, string code, DateTime data, string passwd, string descricao, int mes, int ano, BatchStatus status, DateTime start_date, DateTime end_date)
        {
            string sSQL = "UPDATE batch SET batchCode=" + cd.MAKESQL(code) + ",Data=" + cd.MAKEDATE(data) + 
                ",passwd=" + cd.MAKESQL(passwd) + ",Descricao=" + cd.MAKESQL(descricao) + ",mes=" + mes.ToString()  + 
                ",ano=" + ano.ToString() + ",situacao=" + cd.MAKESQL(status == BatchStatus.Locked ? "L" : "U") +
                ",startDate=" + cd.MAKEDATE(start_date) + ",endDate=" + cd.MAKEDATE(end_date) + 
                " WHERE batchID=" + batchID.ToString();

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConnectionString("torrovik")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        return SQLComm.ExecuteNonQuery() != 0;
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return false; }
            }
        }

        /// <summary>
        /// Unlike Banco.Delete, no usage check runs first. The row is removed as soon as the
        /// statement succeeds.
        /// </summary>
        public bool Delete(int batchID)
        {
            string sSQL = "DELETE FROM batch WHERE batchID=" + batchID.ToString();

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConnectionString("torrovik")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        return SQLComm.ExecuteNonQuery() != 0;
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return false; }
            }
        }

        /// <summary>
        /// _batchID is set from the argument, not read from the row, so Retrieve(42) on an existing
        /// row yields batchID 42 whatever the column holds.
        /// </summary>
        public Batch Retrieve(int batchID)
        { 
            string sSQL = "SELECT * FROM batch WHERE batchID=" + batchID.ToString();

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConnectionString("torrovik")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        using (MySqlDataReader SQLReader = SQLComm.ExecuteReader())
                        {
                            if (SQLReader.Read())
                            {
                                Batch item = new Batch(cUser);
                                // Convert.ToInt32 on a NULL ano or mes throws, which the catch
                                // turns into a null result.
                                item._ano = Convert.ToInt32( SQLReader["ano"]);
                                item._batchCode = SQLReader["batchCode"].ToString();
                                item._batchID = batchID;
                                item._Descricao = SQLReader["Descricao"].ToString();
                                item._mes = Convert.ToInt32(SQLReader["mes"]);
                                
                                DateTime Dt;
                                // Each date column is turned into text and parsed back with
                                // DateTime.TryParse. A NULL column becomes empty text, which fails
                                // to parse, and so does any unparseable value. Either way the
                                // field stays at DateTime.MinValue and the load does not fail.
                                if (DateTime.TryParse(SQLReader["Data"].ToString(), out Dt)) item._Data = Dt;
                                if (DateTime.TryParse(SQLReader["startDate"].ToString(), out Dt)) item._startDate = Dt;
                                if (DateTime.TryParse(SQLReader["endDate"].ToString(), out Dt)) item._endDate = Dt;

                                // These fields stay null when cd.IsNull reports the column as
                                // null, instead of taking the text form of the null value.
                                if (!cd.IsNull(SQLReader["deduct1"])) item._deduct1 = SQLReader["deduct1"].ToString();
                                if (!cd.IsNull(SQLReader["deduct2"])) item._deduct2 = SQLReader["deduct2"].ToString();
                                if (!cd.IsNull(SQLReader["deduct3"])) item._deduct3 = SQLReader["deduct3"].ToString();
                                if (!cd.IsNull(SQLReader["deduct4"])) item._deduct4 = SQLReader["deduct4"].ToString();

                                if (!cd.IsNull(SQLReader["bonus1"])) item._bonus1 = SQLReader["bonus1"].ToString();
                                if (!cd.IsNull(SQLReader["bonus2"])) item._bonus2 = SQLReader["bonus2"].ToString();
                                if (!cd.IsNull(SQLReader["bonus3"])) item._bonus3 = SQLReader["bonus3"].ToString();
                                if (!cd.IsNull(SQLReader["bonus4"])) item._bonus4 = SQLReader["bonus4"].ToString();
                                if (!cd.IsNull(SQLReader["bonus5"])) item._bonus5 = SQLReader["bonus5"].ToString();
                                if (!cd.IsNull(SQLReader["bonus6"])) item._bonus6 = SQLReader["bonus6"].ToString();
                                
                                return item;
                            }

                            return null;
                        }
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return null; }
            }
        }

        /// <summary>
        /// Selects only BatchID and loads each batch through Retrieve, one extra connection per
        /// row. Both ano and mes must match exactly, and there is no range. Returns null after an
        /// exception and an empty list when nothing matches.
        /// </summary>
        public List<Batch> Lista(int ano, int mes)
        {
            string sSQL = "SELECT BatchID FROM batch WHERE ano=" + ano.ToString() + " AND mes=" + mes.ToString();
            List<Batch> TmpList = new List<Batch>();

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConnectionString("torrovik")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        using (MySqlDataReader SQLReader = SQLComm.ExecuteReader())
                        {
                            while (SQLReader.Read())
                            {
                                int ID = Convert.ToInt32(SQLReader["BatchID"]);
                                Batch item = new Batch(cUser).Retrieve(ID);
                                if (item != null) TmpList.Add(item);
                            }

                            return TmpList;
                        }
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return null; }
            }
        }

        /// <summary>
        /// Same as the month overload but filtered on ano alone, so it returns batches of every
        /// month of that year. It also returns null on error.
        /// </summary>
        public List<Batch> Lista(int ano)
        {
            string sSQL = "SELECT BatchID FROM batch WHERE ano=" + ano.ToString();
            List<Batch> TmpList = new List<Batch>();

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConnectionString("torrovik")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        using (MySqlDataReader SQLReader = SQLComm.ExecuteReader())
                        {
                            while (SQLReader.Read())
                            {
                                int ID = Convert.ToInt32(SQLReader["BatchID"]);
                                Batch item = new Batch(cUser).Retrieve(ID);
                                if (item != null) TmpList.Add(item);
                            }

                            return TmpList;
                        }
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return null; }
            }
        }
    }

    /// <summary>
    /// Maps the categorias table and checks whether pessoal_categorias still refers to a category.
    /// </summary>
    public class Categoria : CliBaseNET
    {
        protected int _categoriaID;
        protected string _categoria;
        protected int _compID;

        public Categoria(System_Users hUser)
        {
            cUser = hUser;
        }

        public int CategoriaID { get { return _categoriaID; } }
        /// <summary>
        /// Like sAreaINSS, this property is prefixed because a member cannot share its class's
        /// name.
        /// </summary>
        public string sCategoria { get { return _categoria; } }

        public override string ToString()
        {
            return _categoria;
        }

        /// <summary>
        /// ExecuteScalar yields the first column of the first row, or null when no row matches, so
        /// any row that refers to the category makes this true. An exception returns false here,
        /// the opposite of Banco.InUse, so a failed check reads as not in use.
        /// </summary>
        public bool InUse(int categoriaID)
        {
            string sSQL = "SELECT CategoriaID FROM pessoal_categorias WHERE CategoriaID=" +
                categoriaID.ToString();

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        return SQLComm.ExecuteScalar() != null;
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return false; }
            }
        }

        public Categoria Retrieve(int categoriaID)
        {
            // The query writes CategoriaId while InUse writes CategoriaID. MySQL column names are
            // not case-sensitive, so both name the same column.
            string sSQL = "SELECT * FROM categorias WHERE CategoriaId=" + categoriaID.ToString();

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        using (MySqlDataReader SQLReader = SQLComm.ExecuteReader())
                        {
                            if (SQLReader.Read())
                            {
                                Categoria item = new Categoria(cUser);
                                item._categoriaID = Convert.ToInt32(SQLReader["CategoriaId"]);
                                item._categoria = SQLReader["Categoria"].ToString();

                                return item;
                            }

                            return null;
                        }
                    }
                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return null; }
            }
        }

        /// <summary>
        /// Sorted by Categoria, with a placeholder of id 9999 and a cd.Translate label placed
        /// first, as in Banco.Lista. An error after the placeholder is added returns it with the
        /// rows loaded so far. An error before that returns an empty list.
        /// </summary>
        public List<Categoria> Lista()
        {
            List<Categoria> tmpList = new List<Categoria>();
            string sSQL = "SELECT * FROM categorias ORDER BY Categoria";

            using (MySqlConnection SQLConn = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    SQLConn.Open();

                    using (MySqlCommand SQLComm = new MySqlCommand(sSQL, SQLConn))
                    {
                        using (MySqlDataReader SQLReader = SQLComm.ExecuteReader())
                        {
                            Categoria item = new Categoria(cUser);
                            item._categoriaID = 9999;
                            item._categoria = cd.Translate("<Novo...>@@<New...>");
                            tmpList.Add(item);

                            while (SQLReader.Read())
                            {
                                int ID = Convert.ToInt32(SQLReader["CategoriaId"]);
                                // Each id is reloaded through Retrieve on a fresh instance. A null
                                // result, from a missing row or an error, is skipped, so the list
                                // keeps going.
                                item = new Categoria(cUser).Retrieve(ID);
                                if (item != null) tmpList.Add(item);
                            }

                            return tmpList;
                        }
                    }

                }
                catch (Exception eSQL) { OnNotify(new EventArgs(), eSQL.Message); return tmpList; }
            }
        }
    }
}
