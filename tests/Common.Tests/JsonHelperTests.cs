/*
 * Checks JsonHelper.Clone in its generic and type-argument forms. The copy must be deep, null must
 * give null, and a serializer failure must reach the caller. The failure case builds an
 * application whose Parent is itself, which makes Newtonsoft.Json throw a
 * JsonSerializationException.
 */
using Newtonsoft.Json;
using Telvibex.Common;
using Telvibex.Datamodel.Common;
using Telvibex.Datamodel.CustomerRelation;
using Xunit;

namespace Common.Tests
{
    public class JsonHelperTests
    {
        [Fact]
        public void Clone_CopiesDeep_GivesDefaultOnNull_AndThrowsOnFailure()
        {
            var original = new SoftwareNutzung { LicenseKey = "K-1", Registrierung = new Registrierung { UserName = "max", Kunde = new Kunde { KundenNummer = "4711" } } };

            SoftwareNutzung copy = JsonHelper.Clone(original);
            var untyped = (SoftwareNutzung)JsonHelper.Clone(original, typeof(SoftwareNutzung));

            // A distinct Kunde instance shows that nested objects are copied, not shared.
            Assert.NotSame(original.Registrierung.Kunde, copy.Registrierung.Kunde);
            Assert.Equal(("K-1", "max", "4711"), (copy.LicenseKey, copy.Registrierung.UserName, copy.Registrierung.Kunde.KundenNummer));
            Assert.Equal("4711", untyped.Registrierung.Kunde.KundenNummer);

            // Null input comes back as the type's default, here null, without throwing.
            Assert.Null(JsonHelper.Clone<SoftwareNutzung>(null));
            // A reference loop cannot be serialized: the failure reaches the caller.
            var loop = new SoftwareNutzung { VersionOfSoftware = new SoftwareVersion() };
            loop.VersionOfSoftware.Software = new TelvibexApplication();
            loop.VersionOfSoftware.Software.Parent = loop.VersionOfSoftware.Software;
            Assert.Throws<JsonSerializationException>(() => JsonHelper.Clone(loop));
            Assert.Throws<JsonSerializationException>(() => JsonHelper.Clone(loop, typeof(SoftwareNutzung)));
        }
    }
}
