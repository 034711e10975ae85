/*
 * Covers behaviour shared across classes: Person's name text and ordering, Tabela's raw SQL and
 * DataSet access, null results for absent keys, and how errors reach a Notify handler. The last
 * test points CLIBASE_SERVER at a port that refuses connections to force failures, and restores it
 * in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace ElroNor.Tests
{
    /// <summary>
    /// Person, generic table access, missing rows and error reporting.
    /// </summary>
    public class GeneralTests
    {
        /// <summary>
        /// Person is used through a minimal subclass that adds no members.
        /// </summary>
        class Pessoa : Person { }

        [Fact]
        public void PersonGivesItsFullNameAndOrdersByName()
        {
            var ana = new Pessoa { Nome = "Ana", Apelido = "Silva" };
            var rui = new Pessoa { Nome = "Rui", Apelido = "Abreu" };
            // NomeCompleto gives the surname upper-cased, a space, then the first name.
            // Nome_Completo gives the same text.
            Assert.Equal("SILVA Ana", ana.NomeCompleto);
            Assert.Equal("SILVA Ana", ana.Nome_Completo());

            var people = new List<Person> { rui, ana };
            // Sorting with CompareTo puts Ana before Rui, even though Rui's surname Abreu sorts
            // first, so the order follows Nome.
            people.Sort((x, y) => x.CompareTo(y));
            Assert.Equal(new[] { "Ana", "Rui" }, people.Select(p => p.Nome));
            // Comparing with an argument that is not a Person is expected to throw
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => ana.CompareTo("Ana"));
        }

        [Fact]
        public void TablesAreReadAsDataSetsWrittenBySqlAndTellTheirPrimaryKey()
        {
            var tabela = new Tabela(Db.User);
            int id = Db.NewId();
            // The id is an int from Db.NewId, so concatenating it into the SQL text needs no
            // quoting.
            Assert.True(tabela.ExecuteSQL("INSERT INTO equipa (EqpID,Equipa) VALUES (" + id + ",'Noite')"));

            var all = tabela.GetDataSet("equipa");
            Assert.Contains(all.Tables["equipa"].Rows.Cast<System.Data.DataRow>(), r => Convert.ToInt32(r["EqpID"]) == id);
            // The second argument is passed as filter text, including its leading space and WHERE.
            var one = tabela.GetDataSet("equipa", " WHERE EqpID=" + id);
            Assert.Equal("Noite", one.Tables["equipa"].Rows.Cast<System.Data.DataRow>().Single()["Equipa"]);

            // GetPrimaryKey returns the key column name, bancoID for banco. An empty string is
            // expected for pessoal.
            Assert.Equal("bancoID", tabela.GetPrimaryKey("Caregest", "banco"));
            Assert.Equal("", tabela.GetPrimaryKey("Caregest", "pessoal"));
        }

        [Fact]
        public void MissingIdsGiveNullWithoutANotification()
        {
            var messages = new List<string>();
            var banco = new Banco(Db.User);
            banco.Notify += (sender, e, message) => messages.Add(message);
            // Id -1 and the code nenhum are not expected to exist, so each Retrieve gives null.
            // Only banco has a handler, so the final Empty check covers Banco alone.
            Assert.Null(banco.Retrieve(-1));
            Assert.Null(new AreaINSS(Db.User).Retrieve(-1));
            Assert.Null(new Batch(Db.User).Retrieve(-1));
            Assert.Null(new Evaluation(Db.User).Retrieve(-1));
            Assert.Null(new EvaluationSubKey(Db.User).Retrieve(-1));
            Assert.Null(new Mandatory_Documents(Db.User).Retrieve(-1));
            Assert.Null(new TipoFerias(Db.User).Retrieve(-1));
            Assert.Null(new TipoBonus(Db.User).Retrieve(-1));
            Assert.Null(new fyrmst(Db.User).Retrieve("nenhum"));
            Assert.Null(new fyrcal(Db.User).Retrieve("nenhum", 1));
            Assert.Empty(messages);
        }

        [Fact]
        public void FailingCallsReachTheCallersHandlerWithTheServersMessage()
        {
            var messages = new List<string>();
            var tabela = new Tabela(Db.User);
            tabela.Notify += (sender, e, message) => { Assert.Same(tabela, sender); messages.Add(message); };
            // The table does not exist, so ExecuteSQL returns false and hands the server's message
            // to the handler, with tabela as sender.
            Assert.False(tabela.ExecuteSQL("DELETE FROM nao_existe"));
            Assert.Contains("nao_existe' doesn't exist", Assert.Single(messages));

            var pais = new PaisNascimento(Db.User);
            pais.Notify += (sender, e, message) => messages.Add(message);
            string server = Environment.GetEnvironmentVariable("CLIBASE_SERVER");
            try
            {
                // Port 1 on the loopback address refuses connections, so each call inside this
                // block fails to connect.
                Environment.SetEnvironmentVariable("CLIBASE_SERVER", "Server=127.0.0.1;Port=1;Uid=x;Pwd=y;SslMode=None");
                Assert.Null(pais.Retrieve(1));
                // The new Banco has no handler. Its Lista still returns, with nothing after its
                // first entry.
                Assert.Empty(new Banco(Db.User).Lista().Skip(1));
            }
            finally
            {
                // Restoring the saved value, even when it was null, puts later tests back on the
                // real server.
                Environment.SetEnvironmentVariable("CLIBASE_SERVER", server);
            }
            // messages[0] is the tabela error and messages[1] the pais one. A count of 2 shows
            // that nothing else was collected, since the handler-less Banco reports to no one
            // here.
            Assert.StartsWith("Error retrieving pais:(", messages[1]);
            Assert.Equal(2, messages.Count);
        }
    }
}
