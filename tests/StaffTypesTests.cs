/*
 * Tests each staff lookup class (INSS situations, identity-document, contract, staff and leave
 * types) against the Caregest database. Every test inserts rows named through NewName, finds their
 * ids in Lista, then updates one and re-reads it with Retrieve. Three tests then add a pessoal row
 * pointing at the first id, and pass InUse, Delete, Retrieve and both ids to DeletesOnlyWhenFree.
 * The contract test checks InUse directly through pessoal_categorias.
 */
using System.Linq;
using Xunit;

namespace ElroNor.Tests
{
    /// <summary>
    /// INSS situations, identity-document, contract, staff and leave types.
    /// </summary>
    public class StaffTypesTests
    {
        [Fact]
        public void InssSituationsAreAddedRenamedListedAndKeptWhileInUse()
        {
            var situacao = new SituacaoINSS(Db.User);
            string a = Db.NewName("Activo"), b = Db.NewName("Isento");
            Assert.True(situacao.Insert(a));
            Assert.True(situacao.Insert(b));
            // Single fails if the name is missing or listed more than once, so each id lookup also
            // checks that Insert added exactly one row.
            int idA = situacao.Lista().Single(x => x.situacao == a).situacaoID;
            int idB = situacao.Lista().Single(x => x.situacao == b).situacaoID;

            Assert.True(situacao.Update(idA, a + "!"));
            Assert.Equal(a + "!", situacao.Retrieve(idA).situacao);

            // The situation id goes into pessoal's nivelID column, so only idA gets a referencing
            // row while idB stays free.
            Db.Exec("Caregest", "INSERT INTO pessoal (nivelID) VALUES (@p0)", idA);
            Db.DeletesOnlyWhenFree(situacao.InUse, situacao.Delete, situacao.Retrieve, idA, idB);
        }

        [Fact]
        public void DocumentTypesAreAddedEditedListedAndKeptWhileInUse()
        {
            var tipo = new TipoDocumento(Db.User);
            string a = Db.NewName("BI"), b = Db.NewName("DIRE");
            Assert.True(tipo.Insert(a));
            Assert.True(tipo.Insert(b));
            int idA = tipo.Lista().Single(x => x.Tipo == a).TipoID;
            int idB = tipo.Lista().Single(x => x.Tipo == b).TipoID;

            Assert.True(tipo.Update(idA, a + " novo"));
            Assert.Equal(a + " novo", tipo.Retrieve(idA).Tipo);

            Db.Exec("Caregest", "INSERT INTO pessoal (TipoDoc) VALUES (@p0)", idA);
            // When the check on pessoal fails, the type is kept.
            Db.Exec("Caregest", "RENAME TABLE pessoal TO pessoal_off");
            // With pessoal renamed, the in-use check cannot run, and Delete(idA) must report
            // false. The finally block restores the table name even if the assertion fails, so the
            // later steps still find pessoal.
            try { Assert.False(tipo.Delete(idA)); }
            finally { Db.Exec("Caregest", "RENAME TABLE pessoal_off TO pessoal"); }
            Db.DeletesOnlyWhenFree(tipo.InUse, tipo.Delete, tipo.Retrieve, idA, idB);
        }

        [Fact]
        public void ContractTypesAreAddedEditedReadListedAndCheckedForUse()
        {
            var contrato = new TipoContrato(Db.User);
            string name = Db.NewName("Prazo");
            // The three numbers are the day, month and year durations, as the assertions on
            // DuracaoDias, DuracaoMes and DuracaoAnos show.
            Assert.True(contrato.Insert(name, 10, 6, 1));
            var added = contrato.Lista().Single(x => x.Contrato == name);
            Assert.Equal(10, added.DuracaoDias);
            Assert.Equal(6, added.DuracaoMes);
            Assert.Equal(1, added.DuracaoAnos);

            Assert.True(contrato.Update(added.TipoID, name + " certo", 0, 0, 2));
            var read = contrato.Retrieve(added.TipoID);
            Assert.Equal(name + " certo", read.Contrato);
            Assert.Equal(2, read.DuracaoAnos);
            // Looks up the row in quadro by the contract's TipoID to check that Update recorded
            // the operator name "tester".
            Assert.Equal("tester", Db.Scalar("Caregest", "SELECT edtoperador FROM quadro WHERE quadroID=@p0", added.TipoID));

            // A new type must be free until a pessoal_categorias row refers to it through
            // tipoContrato.
            Assert.False(contrato.InUse(added.TipoID));
            Db.Exec("Caregest", "INSERT INTO pessoal_categorias (Pers_ID,tipoContrato) VALUES (1,@p0)", added.TipoID);
            Assert.True(contrato.InUse(added.TipoID));
        }

        [Fact]
        public void StaffTypesAreAddedEditedListedWithOrWithoutThePlaceholderAndKeptWhileInUse()
        {
            var tipo = new TipoFuncionario(Db.User);
            string a = Db.NewName("Efectivo"), b = Db.NewName("Eventual");
            Assert.True(tipo.Insert(a));
            Assert.True(tipo.Insert(b));
            var list = tipo.Lista();
            // The default Lista puts a placeholder entry with QuadroID 9999 first, ahead of the
            // inserted types.
            Assert.Equal(9999, list[0].QuadroID);
            int idA = list.Single(x => x.Quadro == a).QuadroID;
            int idB = list.Single(x => x.Quadro == b).QuadroID;
            // Lista(false) drops that placeholder but still lists the real types, such as idA.
            var plain = tipo.Lista(false);
            Assert.DoesNotContain(plain, x => x.QuadroID == 9999);
            Assert.Contains(plain, x => x.QuadroID == idA);

            Assert.True(tipo.Update(idA, a + " novo"));
            Assert.Equal(a + " novo", tipo.Retrieve(idA).Quadro);

            Db.Exec("Caregest", "INSERT INTO pessoal (Tipo_Quadro) VALUES (@p0)", idA);
            Db.DeletesOnlyWhenFree(tipo.InUse, tipo.Delete, tipo.Retrieve, idA, idB);
        }

        [Fact]
        public void LeaveTypesAreAddedEditedReadAndShowInTheList()
        {
            var tipo = new TipoFerias(Db.User);
            string name = Db.NewName("Anual");
            // The arguments map to nLimit, nFirst, nSecond and Plan, in the order the later
            // Retrieve assertions read them.
            Assert.True(tipo.Insert(name, 30, 15, 15, "A"));
            var added = tipo.Lista().Single(x => x.Nome == name);
            Assert.Equal(30, added.nLimit);
            // Lista fills both Nome and Tipo with the leave type's name.
            Assert.Equal(name, added.Tipo);

            Assert.True(tipo.Update(added.TipoID, name + " extra", 22, 11, 11, "B"));
            var read = tipo.Retrieve(added.TipoID);
            Assert.Equal(name + " extra", read.Nome);
            Assert.Equal(22, read.nLimit);
            Assert.Equal(11, read.nFirst);
            Assert.Equal(11, read.nSecond);
            Assert.Equal("B", read.Plan);
        }
    }
}
