/*
 * Puts the three evaluation classes through insert, read, update, list and delete against the
 * Caregest database. Evaluation and EvaluationSubKey expose the new row's id through Id after
 * Insert. Mandatory_Documents does not, so its test finds the new row by a unique name in Lista
 * instead.
 */
using System;
using System.Linq;
using Xunit;

namespace ElroNor.Tests
{
    /// <summary>
    /// Evaluation KPIs, their sub-KPIs and the mandatory documents.
    /// </summary>
    public class EvaluationTests
    {
        [Fact]
        public void KpisAreAddedWithTheirNewIdEditedReadListedAndDeleted()
        {
            int dept = Db.NewId();
            // The department row is written directly so that Departamento.Retrieve has a row to
            // return at the Update step below.
            Db.Exec("Caregest", "INSERT INTO departamento (deptID,codigo,departamento) VALUES (@p0,'Q','Qualidade')", dept);
            var kpi = new Evaluation(Db.User);
            Assert.True(kpi.Insert("K1", "Pontualidade", "c", 0, 10, 5.5, null, true));
            int id = kpi.Id;
            // Id must equal MAX(id) right after Insert. The assembly turns off parallel test runs,
            // so no other test can insert a KPI in between.
            Assert.Equal(id, Convert.ToInt32(Db.Scalar("Caregest", "SELECT MAX(id) FROM evaluation_kpi")));

            var read = kpi.Retrieve(id);
            Assert.Equal("Pontualidade", read.Description);
            Assert.Equal(5.5, read.PassScore);
            Assert.True(read.Active);
            // A KPI inserted with a null department reads back with Department null.
            Assert.Null(read.Department);

            var department = new Departamento(Db.User).Retrieve(dept);
            Assert.True(kpi.Update(id, "K1", "Assiduidade", "c2", 1, 20, 10, department, false));
            read = kpi.Retrieve(id);
            Assert.Equal("Assiduidade", read.Description);
            Assert.Equal(20, read.MaxScore);
            Assert.False(read.Active);
            // Update takes a Departamento object, but Retrieve gives back the department's numeric
            // id, which is compared here with dept.
            Assert.Equal(dept, read.Department);
            Assert.Contains(kpi.Lista(), x => x.Id == id && x.Code == "K1");

            Assert.True(kpi.Delete(id));
            Assert.Null(kpi.Retrieve(id));
        }

        [Fact]
        public void SubKpisAreAddedEditedReadListedByParentAndDeleted()
        {
            // No KPI row is created for parent, and the sub-KPI inserts below are still expected
            // to succeed.
            int parent = Db.NewId();
            var deadline = new DateTime(2026, 6, 30);
            var sub = new EvaluationSubKey(Db.User);
            Assert.True(sub.Insert(parent, "S1", "Atender", "obj", "acc", 0.25, "inquerito", deadline, "c", true));
            // Id is read straight after each Insert, so it holds that call's new row. The two ids
            // must differ.
            int first = sub.Id;
            Assert.True(sub.Insert(parent, "S2", "Registar", "obj", "acc", 0.75, "auditoria", deadline, "c", false));
            int second = sub.Id;
            Assert.NotEqual(first, second);

            var read = sub.Retrieve(first);
            // SubId reads back the parent id that was passed first to Insert.
            Assert.Equal(parent, read.SubId);
            Assert.Equal("Atender", read.Critical_Success_Factor);
            Assert.Equal(0.25, read.Weight);
            Assert.Equal(deadline, read.Deadline);
            Assert.True(read.Active);
            // Operador after the insert, and EdtOperador after the update below, are expected to
            // hold Db.User's operadorID, tester.
            Assert.Equal("tester", read.Operador);
            Assert.False(sub.Retrieve(second).Active);

            Assert.True(sub.Update(first, parent, "S1", "Atender bem", "obj", "acc", 0.5, "inquerito", deadline.AddDays(1), "c", true));
            Assert.Equal("Atender bem", sub.Retrieve(first).Critical_Success_Factor);
            Assert.Equal("tester", sub.Retrieve(first).EdtOperador);
            // Lista(parent) has no asserted order, so the ids are sorted before being compared
            // with first and second.
            Assert.Equal(new[] { first, second }, sub.Lista(parent).Select(x => x.Id).OrderBy(x => x));
            Assert.Contains(sub.Lista(), x => x.Id == second);

            // Deleting through a fresh instance shows that Delete needs only the id, and no state
            // left by the earlier Insert calls.
            Assert.True(new EvaluationSubKey(Db.User).Delete(second));
            Assert.Null(sub.Retrieve(second));
            Assert.Single(sub.Lista(parent));
        }

        [Fact]
        public void MandatoryDocumentsAreAddedEditedReadListedAndDeleted()
        {
            var doc = new Mandatory_Documents(Db.User);
            string name = Db.NewName("Registo criminal");
            // Insert returns only a bool, so the new document is found in Lista by its unique
            // name.
            Assert.True(doc.Insert(name, "certidao", true));
            var added = doc.Lista().Single(x => x.Document_Name == name);
            Assert.True(added.Mandatory);
            Assert.Equal("certidao", added.Description);

            Assert.True(doc.Update(added.DocID, name, "copia", false));
            var read = doc.Retrieve(added.DocID);
            Assert.False(read.Mandatory);
            Assert.Equal("copia", read.Description);

            Assert.True(doc.Delete(added.DocID));
            Assert.Null(doc.Retrieve(added.DocID));
        }
    }
}
