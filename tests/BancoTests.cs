/*
 * Runs one bank through Banco end to end: two inserts, a listing, an edit read back through
 * Retrieve and through direct SQL, then the delete check once a staff row points at one bank.
 * Names carry fresh Db ids, so rows left by other runs in the shared database cannot match the
 * Single lookups.
 */
using System.Linq;
using Xunit;

namespace ElroNor.Tests
{
    public class BancoTests
    {
        [Fact]
        public void BanksAreAddedEditedListedAfterThePlaceholderAndKeptWhileInUse()
        {
            var banco = new Banco(Db.User);
            string a = Db.NewName("Banco A"), b = Db.NewName("Banco B");
            Assert.True(banco.Insert("BA", a, 1, 2));
            Assert.True(banco.Insert("BB", b, 1, 3));

            var list = banco.Lista();
            Assert.Equal(9999, list[0].BancoID);
            var added = list.Skip(1).Single(x => x.Nome == a);
            Assert.Contains(list.Skip(1), x => x.Nome == b);
            Assert.Equal("BA", added.Codigo);
            Assert.Equal(2, added.CidadeID);

            Assert.True(banco.Update(added.BancoID, "BC", a + " renamed", 4, 5));
            var edited = banco.Retrieve(added.BancoID);
            Assert.Equal(a + " renamed", edited.Nome);
            Assert.Equal("BC", edited.Codigo);
            Assert.Equal(4, edited.PaisID);
            Assert.Equal("tester", Db.Scalar("Caregest", "SELECT EdtOperador FROM banco WHERE bancoID=@p0", added.BancoID));

            // This pessoal_banco row makes the first bank in use. The second bank has no such row,
            // so it is the free one that DeletesOnlyWhenFree expects Delete to remove.
            Db.Exec("Caregest", "INSERT INTO pessoal_banco (bnkID) VALUES (@p0)", added.BancoID);
            int other = list.Single(x => x.Nome == b).BancoID;
            Db.DeletesOnlyWhenFree(banco.InUse, banco.Delete, banco.Retrieve, added.BancoID, other);
        }
    }
}
