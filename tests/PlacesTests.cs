/*
 * Tests the place lookups that the library also writes: fiscal areas, provinces and districts
 * scoped by a parent id, and ID-card issuing places. Provinces, districts and issuing places end
 * with the in-use delete check. In each case, a pessoal row that references one member of the pair
 * makes it the used one.
 */
using System.Linq;
using Xunit;

namespace ElroNor.Tests
{
    /// <summary>
    /// Fiscal areas, provinces, districts and ID-card issuing places.
    /// </summary>
    public class PlacesTests
    {
        [Fact]
        public void FiscalAreasAreAddedRenamedReadAndListed()
        {
            var area = new AreaFiscal(Db.User);
            string name = Db.NewName("Area");
            // The single quote in O'K checks that such a value is stored and read back intact.
            Assert.True(area.Insert("O'K", name));
            var added = area.Lista().Single(x => x.Area == name);
            Assert.Equal("O'K", added.Codigo);

            Assert.True(area.Update(added.AreaID, "AF2", name + " nova"));
            var read = area.Retrieve(added.AreaID);
            Assert.Equal("AF2", read.Codigo);
            Assert.Equal(name + " nova", read.Area);
        }

        [Fact]
        public void ProvincesAreAddedRenamedListedAndKeptWhileInUse()
        {
            // A fresh country id limits Lista(pais) to just these two provinces.
            int pais = Db.NewId();
            var provincia = new Provincia(Db.User);
            Assert.True(provincia.Insert(pais, "Sofala"));
            Assert.True(provincia.Insert(pais, "Niassa"));
            var list = provincia.Lista(pais);
            // Lista(pais) has no asserted order, so the names are sorted before comparing. This
            // list carries no 9999 entry.
            Assert.Equal(new[] { "Niassa", "Sofala" }, list.Select(x => x.Prov).OrderBy(x => x));
            int sofala = list.Single(x => x.Prov == "Sofala").ProvinciaID;
            int niassa = list.Single(x => x.Prov == "Niassa").ProvinciaID;

            // Update takes only the id and the new name. The province's country stays as it was,
            // as the PaisID read shows.
            Assert.True(provincia.Update(sofala, "Sofala Norte"));
            Assert.Equal("Sofala Norte", provincia.Retrieve(sofala).Prov);
            Assert.Equal(pais, provincia.Retrieve(sofala).PaisID);
            // Lista() without a country argument also returns provinces of other countries.
            Assert.Contains(provincia.Lista(), x => x.ProvinciaID == niassa);

            Db.Exec("Caregest", "INSERT INTO pessoal (ProvinciaNascimento) VALUES (@p0)", sofala);
            Db.DeletesOnlyWhenFree(provincia.InUse, provincia.Delete, provincia.Retrieve, sofala, niassa);
        }

        [Fact]
        public void DistrictsAreAddedRenamedListedAfterThePlaceholderAndKeptWhileInUse()
        {
            int prov = Db.NewId();
            var distrito = new Distrito(Db.User);
            Assert.True(distrito.Insert(prov, "Dondo"));
            Assert.True(distrito.Insert(prov, "Buzi"));
            var list = distrito.Lista(prov);
            // Lista(prov) opens with a 9999 entry, while the unfiltered Lista() below has none.
            Assert.Equal(9999, list[0].DistritoID);
            Assert.Equal(new[] { "Buzi", "Dondo" }, list.Skip(1).Select(x => x.Dist).OrderBy(x => x));
            int dondo = list.Single(x => x.Dist == "Dondo").DistritoID;
            int buzi = list.Single(x => x.Dist == "Buzi").DistritoID;

            Assert.True(distrito.Update(dondo, "Dondo Sede"));
            Assert.Equal("Dondo Sede", distrito.Retrieve(dondo).Dist);
            // Renaming leaves the district's province unchanged.
            Assert.Equal(prov, distrito.Retrieve(dondo).ProvinciaID);
            Assert.Contains(distrito.Lista(), x => x.DistritoID == buzi);
            Assert.DoesNotContain(distrito.Lista(), x => x.DistritoID == 9999);

            // The person row points at Dondo through DistritoNascimento, which makes Dondo the
            // used district and Buzi the free one.
            Db.Exec("Caregest", "INSERT INTO pessoal (DistritoNascimento) VALUES (@p0)", dondo);
            Db.DeletesOnlyWhenFree(distrito.InUse, distrito.Delete, distrito.Retrieve, dondo, buzi);
        }

        [Fact]
        public void IssuingPlacesAreAddedRenamedListedAndKeptWhileInUse()
        {
            var local = new LocalEmissaoBI(Db.User);
            string a = Db.NewName("Maputo"), b = Db.NewName("Beira");
            Assert.True(local.Insert(a));
            Assert.True(local.Insert(b));
            // Insert returns no id, so each place is found by its unique name.
            int idA = local.Lista().Single(x => x.LocalBI == a).LocalBIID;
            int idB = local.Lista().Single(x => x.LocalBI == b).LocalBIID;

            Assert.True(local.Update(idA, a + " Cidade"));
            Assert.Equal(a + " Cidade", local.Retrieve(idA).LocalBI);

            // The pessoal column LocalBI holds the issuing place id, so idA becomes in use and idB
            // stays free.
            Db.Exec("Caregest", "INSERT INTO pessoal (LocalBI) VALUES (@p0)", idA);
            Db.DeletesOnlyWhenFree(local.InUse, local.Delete, local.Retrieve, idA, idB);
        }
    }
}
