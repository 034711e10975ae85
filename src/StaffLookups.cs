/*
 * Defines read-and-edit lookup objects over MySQL tables: cities, departments, districts, teams,
 * functions and issuing places for identity cards. Every class derives from CliBase.CliBaseNET,
 * and its constructor stores the user in the inherited cUser field. The same class serves both as
 * the loader and as the loaded value: Retrieve builds a fresh instance from one row, and each
 * Lista selects IDs and then calls Retrieve once per row, each call on its own connection. Every
 * database call catches exceptions, reports the message through OnNotify, and returns null, a bool
 * or the list built so far. Three of the list methods put an extra entry with ID 9999 and a
 * translated "new" label in front of the loaded rows.
 */
using System.Collections.Generic;
using System;
using MySql.Data.MySqlClient;

namespace ElroNor
{
    /// <summary>
    /// One row of the cidade table: its ID, the paisID it belongs to and the sLookUp text shown as
    /// the city name. The fields are written only by Retrieve, on the new instance it returns.
    /// </summary>
    public class CidadeMorada: CliBase.CliBaseNET
    {
        /// <summary>
        /// These stay 0 and null on an instance that only went through the constructor, because
        /// nothing but Retrieve assigns them.
        /// </summary>
        protected int _cidadeID;
        protected int _paisID;
        protected string _cidade;
        public int CidadeID
        {
            get { return _cidadeID; }
        }
        public int PaisID
        {
            get { return _paisID; }
        }
        /// <summary>
        /// The object's text form is the city name, so a list of these shows names. It returns null
        /// for an instance that Retrieve never filled.
        /// </summary>
        public override string ToString()
        {
            return _cidade;
        }
        public string Cidade
        {
            get { return _cidade; }
        }
        /// <summary>
        /// Only the user is stored and no query runs here. Retrieve and Lista pass cUser on, so
        /// every object they create carries the same user.
        /// </summary>
        public CidadeMorada(CliBase.System_Users hUser)
        {
            cUser = hUser;
        }
        /// <summary>
        /// Returns a new object and leaves this one unchanged. It returns null both when no row
        /// matches and after an error, so a caller cannot tell the two apart from the result alone.
        /// Example: Retrieve(5) reads the row with ID 5.
        /// </summary>
        public CidadeMorada Retrieve(int cidadeID)
        {
            // The ID is an int, so its text is only digits with an optional minus sign.
            String sSQL = "SELECT * FROM cidade WHERE ID=" + cidadeID.ToString();
            // The using block disposes the connection on every exit path, including the returns
            // inside the catch.
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {
                        using (MySqlDataReader myReader = cmdDB.ExecuteReader())
                        {
                            // Only the first row is read. If more than one row had this ID, the
                            // rest would be ignored.
                            if (myReader.Read())
                            {
                                CidadeMorada CM = new CidadeMorada(cUser);
                                // Convert.ToInt32 throws on a NULL column (DBNull). The catch
                                // below then turns that into OnNotify plus a null result.
                                CM._cidadeID = Convert.ToInt32(myReader["ID"]);
                                CM._paisID = Convert.ToInt32(myReader["paisID"]);
                                // Convert.ToString of a DBNull value gives an empty string, so a
                                // NULL name comes back as "" and not null.
                                CM._cidade = Convert.ToString(myReader["sLookUp"]);
                           
                                return CM;
                            }
                            else
                                return null;
                        }

                    }
                }
                catch (Exception e)
                {
                    // OnNotify is the only place the error text goes. The method itself gives back
                    // just null.
                    OnNotify(EventArgs.Empty, e.Message);
                    return null;
                }
            }
        }

        /// <summary>
        /// Works in two stages: the outer reader yields the IDs of the cities in the given country,
        /// and each ID is loaded again through Retrieve on a second connection. A country with N
        /// cities therefore costs N+1 queries. There is no ORDER BY, so the order is whatever the
        /// database returns.
        /// </summary>
        public List<CidadeMorada> Lista(int paisID)
        {
            String sSQL = "SELECT * FROM cidade WHERE PaisID=" + paisID.ToString();
            List<CidadeMorada> LL = new List<CidadeMorada>();
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {

                        using (MySqlDataReader myReader = cmdDB.ExecuteReader())
                        {

                            while (myReader.Read())
                            {
                                Int32 cidadeID = Convert.ToInt32(myReader["ID"]);
                                // A throwaway instance exists only to call Retrieve. A city that
                                // Retrieve cannot load comes back null and is left out.
                                CidadeMorada CM = new CidadeMorada(cUser).Retrieve(cidadeID);
                                if (CM != null)
                                    LL.Add(CM);
                            }
                            return LL;
                        }

                    }
                }
                catch (Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    // LL may already hold the cities added before the exception, so the caller can
                    // get a partial list with no sign other than the OnNotify message.
                    return LL;
                }
            }
        }

    }
    /// <summary>
    /// One row of the departamento table: deptID, codigo and the departamento name. Retrieve loads
    /// only those three; the DateTime and count fields keep their defaults (DateTime.MinValue and
    /// 0) on objects built here.
    /// </summary>
    public class Departamento : CliBase.CliBaseNET
    {
        protected int _deptID;
        protected string _codigo;
        protected string _departamento;
        protected DateTime _hr_entrada;
        protected DateTime _hr_saida;
        protected DateTime _hr_pause_out;
        protected DateTime _hr_pause_in;
        protected DateTime _hr_entrada_late;
        protected DateTime _hr_entrada_begin;
        protected Int32 _count_as_workday;
        protected int _compID;
        public string Codigo
        {
            get { return _codigo; }
        }
        public int DeptID
        {
            get { return _deptID; }
        }
        public string Departament
        {
            get { return _departamento; }
        }

        public Departamento(CliBase.System_Users hUser)
        {
            cUser = hUser;
        }
        /// <summary>
        /// Null on an instance that Retrieve never filled.
        /// </summary>
        public override string ToString()
        {
            return _departamento;
        }
        /// <summary>
        /// True when at least one pessoal_categorias row uses this department. After a query error
        /// this method returns false, so an error reads as "not in use". Distrito.InUse and
        /// LocalEmissaoBI.InUse return true in that case.
        /// </summary>
        public bool InUse(Int32 deptID)
        {
            String sSQL = "SELECT deptID FROM pessoal_categorias WHERE deptID=" + deptID.ToString();
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {
                        // ExecuteScalar returns null when the query yields no rows. The WHERE
                        // clause never matches a NULL deptID, so a match always gives a non-null
                        // value.
                        return cmdDB.ExecuteScalar() != null;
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
        /// Counts the distinct people listed under this object's own _deptID, not under an
        /// argument, so call it on an object returned by Retrieve. On a plain constructed object
        /// _deptID is 0, and the count is for deptID 0.
        /// </summary>
        public Int32 CountFuncionarios()
        {
            // DISTINCT counts each person once. Example: rows (Pers_ID 7, dept 3), (7, 3) and (9,
            // 3) give Funcs = 2 for department 3.
            String sSQL = "SELECT Count(DISTINCT Pers_ID) AS Funcs FROM pessoal_categorias WHERE deptID=" + _deptID.ToString();
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {
                        using (MySqlDataReader myReader = cmdDB.ExecuteReader())
                        {
                            // An aggregate query like this returns a row even when nothing
                            // matches, with a count of 0. The else branch is a fallback.
                            if (myReader.Read())
                            {
                                return Convert.ToInt32(myReader["Funcs"]);
                            }
                            else
                                return 0;
                        }

                    }
                }
                catch (Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    // A query error also yields 0, the same as a department with no staff.
                    return 0;
                }
            }
        }

        /// <summary>
        /// Returns a new Departamento, or null when no row matches or after an error reported
        /// through OnNotify.
        /// </summary>
        public Departamento Retrieve(Int32 deptID)
        {
            String sSQL = "SELECT * FROM departamento WHERE deptID=" + deptID.ToString();
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {
                        using (MySqlDataReader myReader = cmdDB.ExecuteReader())
                        {
                            if (myReader.Read())
                            {
                                Departamento D = new Departamento(cUser);
                                D._deptID = Convert.ToInt32(myReader["deptID"]);
                                D._codigo = Convert.ToString(myReader["codigo"]);
                                // The name read here is what ToString and Departament return.
                                D._departamento = Convert.ToString(myReader["departamento"]);
                     
                                return D;
                            }
                            else
                                return null;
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
        /// The SQL orders by the departamento name, and IDs are then reloaded one by one through
        /// Retrieve, so the list keeps that order. Each row costs one extra query.
        /// </summary>
        public List<Departamento> Lista()
        {
            List<Departamento> LL = new List<Departamento>();
            String sSQL = "SELECT * FROM departamento ORDER BY departamento";
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {

                        using (MySqlDataReader myReader = cmdDB.ExecuteReader())
                        {

                            Departamento D = new Departamento(cUser);
                            D._deptID = 9999;
                            D._departamento = cd.Translate("<Novo...>@@<New...>");
                            while (myReader.Read())
                            {
                                Int32 deptID = Convert.ToInt32(myReader["deptID"]);
                                // D is reassigned on every row. Only objects that Retrieve loaded
                                // go into LL; a null result is skipped.
                                D = new Departamento(cUser).Retrieve(deptID);
                                if (D != null)
                                    LL.Add(D);
                            }
                            return LL;
                        }

                    }
                }
                catch (Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    // Returns whatever was loaded before the error, which may be empty.
                    return LL;
                }
            }
        }

    }

    /// <summary>
    /// One row of the distritos table: ID, provinciaID and the sLookUp name.
    /// pessoal.DistritoNascimento refers to it by ID, and InUse checks that link.
    /// </summary>
    public class Distrito : CliBase.CliBaseNET
    {
        protected int _distritoID;
        protected int _provinciaID;
        protected string _distrito;
        public int DistritoID
        {
            get { return _distritoID; }
        }
        public int ProvinciaID
        {
            get { return _provinciaID; }
        }
        /// <summary>
        /// The name as read by Retrieve, or null on an unfilled instance.
        /// </summary>
        public string Dist
        {
            get { return _distrito; }
        }
        public Distrito(CliBase.System_Users hUser)
        {
            cUser = hUser;
        }
        public override string ToString()
        {
            return _distrito;
        }
        public bool Insert(int provinciaID, string distrito)
        {
            String sSQL = "INSERT INTO distritos (ProvinciaID,sLookUp) VALUES (" + provinciaID.ToString() + ",@distrito)";
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {
                        // The cast to object lets ?? pick between a string and DBNull.Value. A
                        // null name is stored as SQL NULL instead of leaving the parameter without
                        // a value.
                        cmdDB.Parameters.AddWithValue("@distrito", (object)distrito ?? DBNull.Value);
                        return cmdDB.ExecuteNonQuery() != 0;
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
        /// Changes only the name. The district stays in its province. Returns false when the row
        /// count is 0 or after an error.
        /// </summary>
        public bool Update(int distritoID, string distrito)
        {
            String sSQL = "UPDATE distritos SET sLookUp=@distrito WHERE ID=" + distritoID.ToString();
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {
                        cmdDB.Parameters.AddWithValue("@distrito", (object)distrito ?? DBNull.Value);
                        return cmdDB.ExecuteNonQuery() != 0;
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
        /// True when any person has this district as DistritoNascimento. An error also yields true,
        /// after OnNotify, so Delete then refuses to run.
        /// </summary>
        public bool InUse(int distritoID)
        {
            String sSQL = "SELECT DistritoNascimento FROM pessoal WHERE DistritoNascimento=" + distritoID.ToString();
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {
                        // A NULL column value would come back as DBNull, not null, but the WHERE
                        // equality never matches NULL, so a found row always counts as in use.
                        return cmdDB.ExecuteScalar() != null;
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
        /// Deletes a district only when no person has it as DistritoNascimento. InUse returns true
        /// on a query error, so a failed check blocks the DELETE. Returns true only when at least
        /// one row was removed.
        /// </summary>
        public bool Delete(int distritoID)
        {
            if (!InUse(distritoID))
            {
                String sSQL = "DELETE FROM distritos WHERE ID=" + distritoID.ToString();
                using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
                {
                    try
                    {
                        conDB.Open();
                        using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                        {
                            return cmdDB.ExecuteNonQuery() != 0;
                        }
                    }
                    catch (Exception e)
                    {
                        OnNotify(EventArgs.Empty, e.Message);
                        return false;
                    }
                }
            }
            else
                return false;

        }

        /// <summary>
        /// Returns a new Distrito filled from the row, or null when none matches or after an error.
        /// </summary>
        public Distrito Retrieve(int distID)
        {
            String sSQL = "SELECT * FROM distritos WHERE ID=" + distID.ToString();
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {
                        using (MySqlDataReader myReader = cmdDB.ExecuteReader())
                        {
                            if (myReader.Read())
                            {
                                Distrito D = new Distrito(cUser);
                                D._distritoID = Convert.ToInt32(myReader["ID"]);
                                D._distrito = Convert.ToString(myReader["sLookUp"]);
                                // Convert.ToInt32 throws on a NULL provinciaID. The catch then
                                // makes the whole Retrieve return null.
                                D._provinciaID = Convert.ToInt32(myReader["provinciaID"]);
                                return D;
                            }
                            else
                                return null;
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
        /// Every district across all provinces, with no placeholder and no ORDER BY. Each ID is
        /// reloaded through Retrieve, one query per row.
        /// </summary>
        public List<Distrito> Lista()
        {
            List<Distrito> LL = new List<Distrito>();
            String sSQL = "SELECT * FROM distritos";
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {

                        using (MySqlDataReader myReader = cmdDB.ExecuteReader())
                        {

                            while (myReader.Read())
                            {
                                Int32 distritoID = Convert.ToInt32(myReader["ID"]);
                                Distrito D = new Distrito(cUser).Retrieve(distritoID);
                                if (D != null)
                                    LL.Add(D);
                            }
                            return LL;
                        }

                    }
                }
                catch (Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    return LL;
                }
            }
        }

        /// <summary>
        /// Districts of one province, with a placeholder entry first. Once the reader opens, the
        /// list always has at least that entry: a province with no districts gives Count 1. If the
        /// error comes before this point, for example at Open, the list is empty.
        /// </summary>
        public List<Distrito> Lista(int provID)
        {
            List<Distrito> LL = new List<Distrito>();
            String sSQL = "SELECT * FROM distritos WHERE ProvinciaID=" + provID.ToString();
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {

                        using (MySqlDataReader myReader = cmdDB.ExecuteReader())
                        {
                            // The placeholder is not from the table. Its ID is set to 9999, its
                            // ProvinciaID stays 0, and its text comes from cd.Translate. Callers
                            // can test DistritoID against 9999 to tell it apart from real rows.
                            Distrito D = new Distrito(cUser);
                            D._distritoID = 9999;
                            D._distrito = cd.Translate("<Novo ...>@@<New ...>");
                            LL.Add(D);

                            while (myReader.Read())
                            {
                                Int32 distritoID = Convert.ToInt32(myReader["ID"]);
                                // Real rows follow the placeholder in reader order. A row that
                                // Retrieve returns as null is skipped.
                                D = new Distrito(cUser).Retrieve(distritoID);
                                if (D != null)
                                    LL.Add(D);
                            }
                            return LL;
                        }

                    }
                }
                catch (Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    return LL;
                }
            }
        }

    }
    /// <summary>
    /// One row of the equipa table: EqpID and the Equipa name, loaded only by Retrieve.
    /// </summary>
    public class Equipa : CliBase.CliBaseNET
    {
        protected int _equipaID;
        protected string _equipa;
        public int EquipaID
        {
            get { return _equipaID; }
        }
        public string sEquipa
        {
            get { return _equipa; }
        }
        public override string ToString()
        {
            return _equipa;
        }
        public Equipa(CliBase.System_Users hUser)
        {
            cUser = hUser;
        }
        /// <summary>
        /// Looks the team up by EqpID. Returns a new object, or null when no row matches or after
        /// an error reported through OnNotify.
        /// </summary>
        public Equipa Retrieve(int equipaID)
        {
            String sSQL = "SELECT * FROM equipa WHERE EqpID=" + equipaID.ToString();
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {
                        using (MySqlDataReader myReader = cmdDB.ExecuteReader())
                        {
                            if (myReader.Read())
                            {
                                Equipa E = new Equipa(cUser);
                                E._equipaID = Convert.ToInt32(myReader["EqpID"]);
                                // A NULL name becomes "" through Convert.ToString.
                                E._equipa = Convert.ToString(myReader["Equipa"]);
                                return E;
                            }
                            else
                                return null;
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
        /// The placeholder goes in before the loop, so it sits ahead of the rows ordered by equipa.
        /// Example: teams B and A give [placeholder 9999, A, B].
        /// </summary>
        public List<Equipa> Lista()
        {
            String sSQL = "SELECT * FROM equipa ORDER BY equipa";
            List<Equipa> LL = new List<Equipa>();
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {
                        using (MySqlDataReader myReader = cmdDB.ExecuteReader())
                        {
                            Equipa E = new Equipa(cUser);
                            E._equipaID = 9999;
                            // The ID 9999 and the translated label mark this entry as not coming
                            // from the equipa table.
                            E._equipa = cd.Translate("<Novo ...>@@<New ...>");
                            LL.Add(E);

                            while (myReader.Read())
                            {
                                Int32 equipaID = Convert.ToInt32(myReader["EqpID"]);
                                // Each ID is loaded again on its own connection while the outer
                                // reader is still open on the first one.
                                E = new Equipa(cUser).Retrieve(equipaID);
                                if (E != null)
                                    LL.Add(E);
                            }
                            return LL;
                        }

                    }
                }
                catch (Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    // After an error the list may hold just the placeholder, or nothing if the
                    // failure came before it was added.
                    return LL;
                }
            }
        }

    }

    /// <summary>
    /// One row of the funcao table: funID and the funcao name, loaded only by Retrieve.
    /// </summary>
    public class Funcao : CliBase.CliBaseNET
    {
        protected int _funID;
        protected string _funcao;
        public int funcaoID
        {
            get { return _funID; }
        }
        public string sfuncao
        {
            get { return _funcao; }
        }

        public override string ToString()
        {
            return _funcao;
        }
        public Funcao(CliBase.System_Users hUser)
        {
            cUser = hUser;
        }
        /// <summary>
        /// Looks the function up by funID. Returns null when no row matches or after an error
        /// reported through OnNotify.
        /// </summary>
        public Funcao Retrieve(int funID)
        {
            String sSQL = "SELECT * FROM funcao WHERE funID=" + funID.ToString();
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {
                        using (MySqlDataReader myReader = cmdDB.ExecuteReader())
                        {
                            if (myReader.Read())
                            {
                                Funcao F = new Funcao(cUser);
                                F._funID = Convert.ToInt32(myReader["funID"]);
                                F._funcao = Convert.ToString(myReader["funcao"]);
                                
                                return F;
                            }
                            else
                                return null;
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
        /// Same shape as Equipa.Lista: a 9999 placeholder first, then the functions in funcao
        /// order, each reloaded through Retrieve.
        /// </summary>
        public List<Funcao> Lista()
        {
            String sSQL = "SELECT * FROM funcao ORDER BY funcao";
            List<Funcao> LL = new List<Funcao>();
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {
                        using (MySqlDataReader myReader = cmdDB.ExecuteReader())
                        {
                            Funcao F = new Funcao(cUser);
                            F._funID = 9999;
                            F._funcao = cd.Translate("<Novo...>@@<New...>");
                            LL.Add(F);

                            while (myReader.Read())
                            {
                                Int32 funcaoID = Convert.ToInt32(myReader["funID"]);
                                // A function that Retrieve fails to load is skipped, so the list
                                // can be shorter than the row count.
                                F = new Funcao(cUser).Retrieve(funcaoID);
                                if (F != null)
                                    LL.Add(F);
                            }
                            return LL;
                        }

                    }
                }
                catch (Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    return LL;
                }
            }
        }

    }
    /// <summary>
    /// One row of local_emissao_bi: the LocalBIID and the LocalBI text. The LocalBI column in
    /// pessoal refers to it by ID, as InUse checks.
    /// </summary>
    public class LocalEmissaoBI : CliBase.CliBaseNET
    {
        protected int _localBIID;
        protected string _localBI;
        public int LocalBIID
        {
            get { return _localBIID; }
        }
        public string LocalBI
        {
            get { return _localBI; }
        }

        public override string ToString()
        {
            return _localBI;
        }
        public LocalEmissaoBI(CliBase.System_Users hUser)
        {
            cUser = hUser;
        }
        /// <summary>
        /// Only the text is supplied; the INSERT gives no ID. A null text is stored as SQL NULL.
        /// Returns true when a row count above 0 comes back, and false after an error.
        /// </summary>
        public bool Insert(string LocalBI)
        {
            String sSQL = "INSERT INTO local_emissao_bi (localBI) VALUES (@localBI)";
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {
                        cmdDB.Parameters.AddWithValue("@localBI", (object)LocalBI ?? DBNull.Value);
                        return cmdDB.ExecuteNonQuery() != 0;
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
        /// The parameters LocalBIID and LocalBI share the names of this class's properties. Inside
        /// the method they refer to the arguments, not to this object's fields.
        /// </summary>
        public bool Update(int LocalBIID, string LocalBI)
        {
            // The ID is written into the SQL text as digits, while the new text goes in as a
            // parameter.
            String sSQL = "UPDATE local_emissao_bi SET LocalBI=@localBI WHERE LocalBIID=" + LocalBIID.ToString();
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {
                        cmdDB.Parameters.AddWithValue("@localBI", (object)LocalBI ?? DBNull.Value);
                        return cmdDB.ExecuteNonQuery() != 0;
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
        /// Tests whether any row in pessoal still refers to this issuing place through its LocalBI
        /// column. The first row's value is compared with the ID as text. A query failure is
        /// reported through OnNotify and yields true, so Delete does not go ahead.
        /// </summary>
        public bool InUse(int LocalBIID)
        {
            String sSQL = "SELECT LocalBI FROM pessoal WHERE LocalBI=" + LocalBIID.ToString();
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {
                        using (MySqlDataReader myReader = cmdDB.ExecuteReader())
                        {
                            if (myReader.Read())
                            {
                                // The column value is compared as text with the ID's digits.
                                // Example: for ID 12 a row with LocalBI 12 gives
                                // "12".Equals("12"), which is true.
                                return Convert.ToString(myReader["LocalBI"]).Equals(LocalBIID.ToString());
                            }
                            else
                                return false;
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
        /// Deletes only when InUse returns false. InUse returns true after a query error, so the
        /// DELETE does not run after a failed check. Returns true only when at least one row was
        /// removed.
        /// </summary>
        public bool Delete(int LocalBIID)
        {
            if (!InUse(LocalBIID))
            {
                String sSQL = "DELETE FROM local_emissao_bi WHERE LocalBIID=" + LocalBIID.ToString();
                using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
                {
                    try
                    {
                        conDB.Open();
                        using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                        {
                            return cmdDB.ExecuteNonQuery() != 0;
                        }
                    }
                    catch (Exception e)
                    {
                        OnNotify(EventArgs.Empty, e.Message);
                        return false;
                    }
                }
            }
            else
                return false;

        }

        /// <summary>
        /// Returns a new object, or null when no row matches or after an error reported through
        /// OnNotify.
        /// </summary>
        public LocalEmissaoBI Retrieve(int LocalBIID)
        {
            String sSQL = "SELECT * FROM local_emissao_bi WHERE LocalBIID=" + LocalBIID.ToString();
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {
                        using (MySqlDataReader myReader = cmdDB.ExecuteReader())
                        {
                            if (myReader.Read())
                            {
                                LocalEmissaoBI LM = new LocalEmissaoBI(cUser);
                                LM._localBI = Convert.ToString(myReader["LocalBI"]);
                                // A NULL LocalBIID would throw here and make Retrieve return null.
                                LM._localBIID = Convert.ToInt32(myReader["LocalBIID"]);
                                return LM;
                            }
                            else
                                return null;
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
        /// Only the IDs are selected, and each one is reloaded through Retrieve. A row that
        /// Retrieve cannot load is left out.
        /// </summary>
        public List<LocalEmissaoBI> Lista()
        {
            String sSQL = "SELECT LocalBIID FROM local_emissao_bi";
            List<LocalEmissaoBI> LL = new List<LocalEmissaoBI>();
            using (MySqlConnection conDB = new MySqlConnection(dbm.ConString("Caregest")))
            {
                try
                {
                    conDB.Open();
                    using (MySqlCommand cmdDB = new MySqlCommand(sSQL, conDB))
                    {

                        using (MySqlDataReader myReader = cmdDB.ExecuteReader())
                        {

                            while (myReader.Read())
                            {
                                Int32 localBIID = Convert.ToInt32(myReader["LocalBIID"]);
                                // Each ID gets its own connection and query while the outer reader
                                // stays open.
                                LocalEmissaoBI LM = new LocalEmissaoBI(cUser).Retrieve(localBIID);
                                if (LM != null)
                                    LL.Add(LM);
                            }
                            return LL;
                        }

                    }
                }
                catch (Exception e)
                {
                    OnNotify(EventArgs.Empty, e.Message);
                    // After an error the list holds the entries loaded so far.
                    return LL;
                }
            }
        }
    }
}
