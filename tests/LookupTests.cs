/*
 * Checks the lookup classes by writing their rows with direct SQL through Db.Exec, then reading
 * them back with Retrieve and Lista. Most rows go into Caregest, countries into torrovik, and
 * fiscal periods and years into financial. Fresh ids from Db.NewId keep these rows apart from rows
 * left by other runs. For the same reason, most lists are checked with Contains rather than
 * counts.
 */
using System;
using System.Linq;
using Xunit;

namespace ElroNor.Tests
{
    /// <summary>
    /// Lookups that the library only reads: their rows are put in with SQL of the test's own.
    /// </summary>
    public class LookupTests
    {
        [Fact]
        public void SocialSecurityAreaIsReadAndListed()
        {
            int id = Db.NewId();
            // Only the id and the name are bound. The other columns are literals, and xxcod 7 must
            // read back as CompID.
            Db.Exec("Caregest", "INSERT INTO areainss (areaID,areaINSS,actividade,nome,telefone,xxcod) VALUES (@p0,@p1,'Saude','Elro','555',7)",
                id, "Area " + id);

            var area = new AreaINSS(Db.User).Retrieve(id);
            Assert.Equal("Area " + id, area.sAreaINSS);
            Assert.Equal("Saude", area.Actividade);
            Assert.Equal("555", area.Telefone);
            Assert.Equal(7, area.CompID);
            Assert.Contains(new AreaINSS(Db.User).Lista(), x => x.AreaID == id);
        }

        [Fact]
        public void CategoriesAreListedAfterThePlaceholderAndInUseOnlyWhenLinked()
        {
            int used = Db.NewId(), free = Db.NewId();
            // Two categories go in with one statement, with @p0/@p1 and @p2/@p3 each pairing an id
            // with its name.
            Db.Exec("Caregest", "INSERT INTO categorias (CategoriaId,Categoria) VALUES (@p0,@p1),(@p2,@p3)",
                used, "Cat " + used, free, "Cat " + free);
            // Only the used category gets a pessoal_categorias row, and that row is what InUse is
            // expected to detect.
            Db.Exec("Caregest", "INSERT INTO pessoal_categorias (Pers_ID,CategoriaID) VALUES (1,@p0)", used);

            var categoria = new Categoria(Db.User);
            Assert.Equal("Cat " + used, categoria.Retrieve(used).sCategoria);
            var list = categoria.Lista();
            // Lista opens with an entry whose id is 9999, so the real rows are checked after
            // Skip(1).
            Assert.Equal(9999, list[0].CategoriaID);
            Assert.Contains(list.Skip(1), x => x.CategoriaID == free);
            Assert.True(categoria.InUse(used));
            Assert.False(categoria.InUse(free));
        }

        [Fact]
        public void CitiesOfOneCountryAreReadAndListed()
        {
            int pais = Db.NewId(), a = Db.NewId(), b = Db.NewId();
            // The values are bound in the order a, b, pais, a fresh id, pais + 1. So Beira and
            // Tete belong to pais, and Outra belongs to pais + 1. Lista(pais) must then return
            // exactly a and b.
            Db.Exec("Caregest", "INSERT INTO cidade (ID,paisID,sLookUp) VALUES (@p0,@p2,'Beira'),(@p1,@p2,'Tete'),(@p3,@p4,'Outra')",
                a, b, pais, Db.NewId(), pais + 1);

            var city = new CidadeMorada(Db.User).Retrieve(b);
            Assert.Equal("Tete", city.Cidade);
            Assert.Equal(pais, city.PaisID);
            Assert.Equal(new[] { a, b }, new CidadeMorada(Db.User).Lista(pais).Select(x => x.CidadeID).OrderBy(x => x));
        }

        [Fact]
        public void DepartmentsAreReadListedCheckedAndCountTheirDistinctStaff()
        {
            int dept = Db.NewId(), empty = Db.NewId();
            Db.Exec("Caregest", "INSERT INTO departamento (deptID,codigo,departamento) VALUES (@p0,'FIN','Financas'),(@p1,'RH','Pessoal')", dept, empty);
            // Three links to dept come from two distinct persons, 1 and 2, so CountFuncionarios is
            // expected to give 2, not 3.
            Db.Exec("Caregest", "INSERT INTO pessoal_categorias (Pers_ID,CategoriaID,deptID) VALUES (1,1,@p0),(1,2,@p0),(2,1,@p0)", dept);

            var d = new Departamento(Db.User).Retrieve(dept);
            Assert.Equal("FIN", d.Codigo);
            Assert.Equal("Financas", d.Departament);
            Assert.Equal(2, d.CountFuncionarios());
            // InUse takes the id to check as an argument. The empty department has no
            // pessoal_categorias row.
            Assert.True(d.InUse(dept));
            Assert.False(d.InUse(empty));
            var list = new Departamento(Db.User).Lista();
            Assert.Contains(list, x => x.DeptID == empty);
            // Unlike the category, team and function lists, the department list carries no 9999
            // entry.
            Assert.DoesNotContain(list, x => x.DeptID == 9999);
        }

        [Fact]
        public void TeamsAndFunctionsAreReadAndListedAfterThePlaceholder()
        {
            int eqp = Db.NewId(), fun = Db.NewId();
            Db.Exec("Caregest", "INSERT INTO equipa (EqpID,Equipa) VALUES (@p0,'Turno A')", eqp);
            Db.Exec("Caregest", "INSERT INTO funcao (funID,funcao) VALUES (@p0,'Enfermeiro')", fun);

            Assert.Equal("Turno A", new Equipa(Db.User).Retrieve(eqp).sEquipa);
            var teams = new Equipa(Db.User).Lista();
            // The team list, and the function list below, each open with a 9999 entry ahead of the
            // real rows.
            Assert.Equal(9999, teams[0].EquipaID);
            Assert.Contains(teams.Skip(1), x => x.EquipaID == eqp);

            Assert.Equal("Enfermeiro", new Funcao(Db.User).Retrieve(fun).sfuncao);
            var functions = new Funcao(Db.User).Lista();
            Assert.Equal(9999, functions[0].funcaoID);
            Assert.Contains(functions.Skip(1), x => x.funcaoID == fun);
        }

        [Fact]
        public void MaritalStatusIsReadByIdAndByEnumAndListed()
        {
            var estado = new EstadoCivil(Db.User);
            // The test writes no marital-status rows, so ids 1 to 5 must already exist in the
            // database. The Lista check expects exactly those five.
            Assert.Equal("Solteiro", estado.Retrieve(1).Estado);
            // Retrieve also accepts an ESTADO_CIVIL value: CASADO, UNIAO_MARITAL, DIVORCIADO and
            // VIUVO map to ids 2 through 5.
            Assert.Equal(2, estado.Retrieve(ESTADO_CIVIL.CASADO).EstadoID);
            Assert.Equal(3, estado.Retrieve(ESTADO_CIVIL.UNIAO_MARITAL).EstadoID);
            Assert.Equal(4, estado.Retrieve(ESTADO_CIVIL.DIVORCIADO).EstadoID);
            Assert.Equal(5, estado.Retrieve(ESTADO_CIVIL.VIUVO).EstadoID);
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, estado.Lista().Select(x => x.EstadoID).OrderBy(x => x));
        }

        [Fact]
        public void SalaryLevelsAreReadAndListed()
        {
            int id = Db.NewId();
            // The salary is bound as a parameter, so its fractional part reaches the database
            // without passing through culture-dependent text.
            Db.Exec("Caregest", "INSERT INTO nivel (nivelID,Nivel,Escalao,Salario) VALUES (@p0,'N1','E2',@p1)", id, 12500.5);

            var nivel = new Nivel(Db.User).Retrieve(id);
            Assert.Equal("N1", nivel.sNivel);
            Assert.Equal("E2", nivel.Escalao);
            Assert.Equal(12500.5, nivel.Salario);
            Assert.Contains(new Nivel(Db.User).Lista(), x => x.NivelID == id);
        }

        [Fact]
        public void CountriesAreReadAndListedFromTheBatchDatabase()
        {
            int id = Db.NewId();
            // Countries are stored in the torrovik database. The ç in the name checks that
            // non-ASCII text survives the round trip.
            Db.Exec("torrovik", "INSERT INTO paises (paisID,Pais,std_code) VALUES (@p0,'Moçambique','MZ')", id);

            var pais = new PaisNascimento(Db.User).Retrieve(id);
            Assert.Equal("Moçambique", pais.Pais);
            Assert.Equal("MZ", pais.StdCode);
            Assert.Contains(new PaisNascimento(Db.User).Lista(), x => x.PaisID == id);
        }

        [Fact]
        public void FiscalCalendarPeriodsAreReadAndListedInOrder()
        {
            string cod = "C" + Db.NewId();
            // Period 2 is inserted before period 1. List(cod) must still return Janeiro first, so
            // the listing follows period order, not insertion order.
            Db.Exec("financial", "INSERT INTO fyrcal (FYRCOD,FYCPER,FYCDES,FYCDTS,FYCDTE,FYCSTF) VALUES " +
                "(@p0,2,'Fevereiro','2026-02-01','2026-02-28',1),(@p0,1,'Janeiro','2026-01-01','2026-01-31',0)", cod);

            // Retrieve needs both the year code and the period number.
            var period = new fyrcal(Db.User).Retrieve(cod, 2);
            Assert.Equal("Fevereiro", period.FYCDES);
            Assert.Equal(new DateTime(2026, 2, 28), period.FYCDTE);
            Assert.Equal(1, period.FYCSTF);
            Assert.Equal(new[] { "Janeiro", "Fevereiro" }, new fyrcal(Db.User).List(cod).Select(x => x.FYCDES));
        }

        [Fact]
        public void FiscalYearsAreReadWithTheirRateListedAndComparedByStatusAndEndDate()
        {
            // The letter prefixes keep the three codes distinct strings even though they come from
            // one counter.
            string a = "A" + Db.NewId(), b = "B" + Db.NewId(), c = "C" + Db.NewId();
            // a and b share the end date and status O, but differ in start date, fyrstf and rate.
            // c matches a's dates and fyrstf but has status C.
            Db.Exec("financial", "INSERT INTO fyrmst (fyrcod,fyrdts,fyrdte,fyrstf,fyrsta,fcyexr) VALUES " +
                "(@p0,'2025-01-01','2025-12-31','F','O',63.5),(@p1,'2024-06-01','2025-12-31','X','O',1)," +
                "(@p2,'2025-01-01','2025-12-31','F','C',1)", a, b, c);

            var fyrmst = new fyrmst(Db.User);
            var year = fyrmst.Retrieve(a);
            Assert.Equal(new DateTime(2025, 1, 1), year.FYRDTS);
            // The end date is exposed as FYRSTE and the rate column fcyexr as FYREXR.
            Assert.Equal(new DateTime(2025, 12, 31), year.FYRSTE);
            Assert.Equal(63.5f, year.FYREXR);
            Assert.Contains(fyrmst.List(), x => x.FYRCOD == b && x.FYRSTA == "O");

            var same = fyrmst.Retrieve(b);
            var other = fyrmst.Retrieve(c);
            // The test expects equality to follow status and end date: a equals b despite a
            // different code, start date and rate, and differs from c, whose status is C.
            Assert.True(year.Equals(same));
            Assert.True(year.Equals((object)same));
            Assert.True(year == same);
            Assert.True(year != other);
            Assert.False(year.Equals(other));
            // Comparing with null through == is expected to give false rather than throw.
            Assert.False(year == null);
        }
    }
}
