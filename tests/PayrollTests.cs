/*
 * Runs the payroll types through their full cycle: Batch in the torrovik database, and TipoBonus
 * and TipoDesconto in Caregest. The batch test empties the batch table first, so it depends on
 * tests running one at a time. The deduction test ends with the shared in-use delete check from
 * Db.
 */
using System;
using System.Linq;
using Xunit;

namespace ElroNor.Tests
{
    /// <summary>
    /// Payroll batches, bonus and deduction types.
    /// </summary>
    public class PayrollTests
    {
        [Fact]
        public void BatchesAreNumberedAddedEditedListedByYearAndMonthAndDeleted()
        {
            var batch = new Batch(Db.User);
            // With the table emptied, NextBatchID is expected to start at 1.
            Db.Exec("torrovik", "DELETE FROM batch");
            Assert.Equal(1, batch.NextBatchID());
            // A fresh id serves as the year, so Lista(ano) sees only this test's batches.
            int ano = Db.NewId();
            var start = new DateTime(2026, 3, 1);
            // The direct SQL reads below show BatchStatus.Locked stored as L in situacao and
            // Unlocked stored as U.
            Assert.True(batch.Insert("B1", start, "pw", "Marco", 3, ano, BatchStatus.Locked, start, start.AddDays(30)));
            Assert.True(batch.Insert("B2", start, "pw", "Abril", 4, ano, BatchStatus.Unlocked, start, start.AddDays(30)));
            int max = Convert.ToInt32(Db.Scalar("torrovik", "SELECT MAX(batchID) FROM batch"));
            // After the inserts, NextBatchID is one more than the highest batchID. For example, a
            // maximum of 2 gives 3.
            Assert.Equal(max + 1, batch.NextBatchID());

            Assert.Equal(2, batch.Lista(ano).Count);
            // Lista(ano, month) narrows the year's batches to one month. Single requires exactly
            // one batch for month 3.
            var march = batch.Lista(ano, 3).Single();
            Assert.Equal(3, march.Mes);
            int id = march.batchID;
            Assert.Equal("L", Db.Scalar("torrovik", "SELECT situacao FROM batch WHERE batchID=@p0", id));
            int april = batch.Lista(ano, 4).Single().batchID;
            Assert.Equal("U", Db.Scalar("torrovik", "SELECT situacao FROM batch WHERE batchID=@p0", april));

            // The update moves the batch from month 3 to month 5 and unlocks it, so month 3 is
            // empty afterwards.
            Assert.True(batch.Update(id, "B1", start, "pw", "Marco", 5, ano, BatchStatus.Unlocked, start, start.AddDays(30)));
            Assert.Equal("U", Db.Scalar("torrovik", "SELECT situacao FROM batch WHERE batchID=@p0", id));
            Assert.Equal(5, batch.Retrieve(id).Mes);
            Assert.Empty(batch.Lista(ano, 3));

            Assert.True(batch.Delete(id));
            Assert.Null(batch.Retrieve(id));
            // Only the April batch remains for the year.
            Assert.Single(batch.Lista(ano));
        }

        [Fact]
        public void BonusTypesAreAddedEditedReadAndListedAfterThePlaceholder()
        {
            var bonus = new TipoBonus(Db.User);
            string name = Db.NewName("Turno");
            // The argument order follows the reads below: name, option, percentage, Factor, a text
            // that is not read back, FieldName, DiasTrabalho, FaltaInvalida.
            Assert.True(bonus.Insert(name, BonusOption.P, 12.5, true, "factor", "bonus1", true, false));
            var list = bonus.Lista();
            // The bonus list opens with a 9999 entry. The deduction list further down has none.
            Assert.Equal(9999, list[0].TipoID);
            var added = list.Skip(1).Single(x => x.Tipo == name);
            Assert.Equal(BonusOption.P, added.Option);
            Assert.Equal(12.5, added.Percentagem);
            Assert.True(added.Factor);
            Assert.True(added.DiasTrabalho);
            Assert.False(added.FaltaInvalida);
            Assert.Equal("bonus1", added.FieldName);

            Assert.True(bonus.Update(added.TipoID, name, BonusOption.V, 500, false, "", "bonus2", false, true));
            var read = bonus.Retrieve(added.TipoID);
            Assert.Equal(BonusOption.V, read.Option);
            // Percentagem reads back 500 after the option is switched to V.
            Assert.Equal(500, read.Percentagem);
            Assert.False(read.Factor);
            Assert.True(read.FaltaInvalida);
        }

        [Fact]
        public void DeductionTypesAreAddedEditedListedAndKeptWhileInUse()
        {
            var desconto = new TipoDesconto(Db.User);
            string a = Db.NewName("Emprestimo"), b = Db.NewName("Adiantamento");
            // The argument order follows the reads below: description, option, amount, INSS, IRPS,
            // FieldName.
            Assert.True(desconto.Insert(a, DescontoOption.P, 7.5, true, false, "deduct1"));
            Assert.True(desconto.Insert(b, DescontoOption.V, 1000, false, true, "deduct2"));
            var list = desconto.Lista();
            Assert.DoesNotContain(list, x => x.TipoID == 9999);
            var added = list.Single(x => x.Descricao == a);
            Assert.Equal(DescontoOption.P, added.Tipo);
            Assert.Equal(7.5, added.Percentagem);
            Assert.True(added.INSS);
            Assert.False(added.IRPS);
            int other = list.Single(x => x.Descricao == b).TipoID;

            Assert.True(desconto.Update(added.TipoID, a, DescontoOption.V, 250, false, true, "deduct3"));
            var read = desconto.Retrieve(added.TipoID);
            Assert.Equal(DescontoOption.V, read.Tipo);
            Assert.True(read.IRPS);
            Assert.Equal("deduct3", read.FieldName);

            // A loan row that references the first type puts it in use. The second type is the
            // free one that Delete may remove.
            Db.Exec("Caregest", "INSERT INTO pessoal_emprestimos (TipoID) VALUES (@p0)", added.TipoID);
            Db.DeletesOnlyWhenFree(desconto.InUse, desconto.Delete, desconto.Retrieve, added.TipoID, other);
        }
    }
}
