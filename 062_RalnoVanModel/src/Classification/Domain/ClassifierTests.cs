/*
 * Checks that cloning a Classifier with no id yields a copy with id -1 whose category, confidence,
 * enabled flag, utilization bounds and name equal the source's.
 */
using System.Linq;
using RalnoVan.WiSpy;
using RalnoVan.Model.Classification.Domain;
using NUnit.Framework;
using RalnoVan.Diagnostics;

namespace RalnoVan.Model.Classification.Domain
{
    [TestFixture]
    public class ClassifierTests
    {
        [Test]
        public void CanCloneClassifier()
        {
            var c = new Classifier();
            // FirstOrDefault gives null when no categories are loaded, and the category assertion
            // then compares null with null and still passes.
            c.ItsCategory = ClassifierDataStore.ItsClassifierCategories.FirstOrDefault();
            c.ItsConfidence = 90;
            c.ItsLine = new byte[] { 5, 34, 67, 56, 200 };
            c.ItsEnabledFlag = true;
            c.ItsMaxUtilization = 80;
            c.ItsMinUtilization = 20;
            c.ItsName = "testing123";
            c.ItsScaleMhz = .3333f;
            c.ItsStdUtilization = 50;
            c.ItsUserDefinedFlag = true;

            var d = c.Clone();

            // The source stays without an id while the clone gets -1, just as
            // ClassifierSample.Clone does for a sample that has no id.
            Assert.IsFalse(c.ItsId.HasValue);
            Assert.IsTrue(d.ItsId.HasValue);
            Assert.AreEqual(-1, d.ItsId.Value);
            Assert.AreEqual(c.ItsCategory, d.ItsCategory);
            Assert.AreEqual(c.ItsConfidence, d.ItsConfidence);
            Assert.AreEqual(c.ItsEnabledFlag, d.ItsEnabledFlag);
            Assert.AreEqual(c.ItsMaxUtilization, d.ItsMaxUtilization);
            Assert.AreEqual(c.ItsMinUtilization, d.ItsMinUtilization);
            Assert.AreEqual(c.ItsName, d.ItsName);
        }
    }
}
