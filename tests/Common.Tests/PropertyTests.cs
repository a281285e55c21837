/*
 * Checks the reflection helpers of Property. GetValue turns strings into values of a given type,
 * with or without a culture. SetObjectValues writes a list of PropertyInfo/value pairs into an
 * object passed by ref, converting each value to its property's type, and SetPropertyValue writes
 * a single property found by name.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using Telvibex.Common;
using Telvibex.Datamodel.CustomerRelation;
using Xunit;

namespace Common.Tests
{
    public class PropertyTests
    {
        [Fact]
        public void GetValue_ParsesNumbersInEnGbUnlessACultureIsGiven()
        {
            // With no culture given, "1.5" parses with a dot as the decimal separator; with de-DE
            // the comma is the separator.
            Assert.Equal(1.5, Property.GetValue(typeof(double), "1.5"));
            Assert.Equal(1.5, Property.GetValue<double?>("1,5", new CultureInfo("de-DE")));
            Assert.Equal(1234, Property.GetValue(typeof(int?), "1234"));
            Assert.True(Property.GetValue<bool>("True"));
            // An empty string gives null for a nullable target.
            Assert.Null(Property.GetValue(typeof(double?), ""));
            Assert.Null(Property.GetValue<int?>(""));
            // Assert.Throws needs the exact type, so decimal must fail with a plain Exception, not
            // a derived one.
            Assert.Throws<Exception>(() => Property.GetValue(typeof(decimal), "1"));
        }

        [Fact]
        public void SetAndReadPropertiesByName()
        {
            // Held as object because SetObjectValues takes the instance by ref.
            object nutzung = new SoftwareNutzung();
            PropertyInfo P(string name) => typeof(SoftwareNutzung).GetProperty(name);
            var values = new List<KeyValuePairExt<PropertyInfo, object>>
            {
                new(P(nameof(SoftwareNutzung.TypeOfUser)), "Support"),
                new(P(nameof(SoftwareNutzung.BegrenztBis)), "2030-12-31"),
                new(P(nameof(SoftwareNutzung.LicenseKey)), "K-1"),
                new(P(nameof(SoftwareNutzung.Id)), 42),
            };

            Property.SetObjectValues(typeof(SoftwareNutzung), values, ref nutzung);
            var n = (SoftwareNutzung)nutzung;
            // The enum name became ETypeOfUser.Support, the date text a DateTime, and the int 42
            // the long Id.
            Assert.Equal((SoftwareNutzung.ETypeOfUser.Support, new DateTime(2030, 12, 31), "K-1", 42L), (n.TypeOfUser, n.BegrenztBis, n.LicenseKey, n.Id));
            Assert.Equal("K-1", Property.GetValusAsString(n, nameof(SoftwareNutzung.LicenseKey)));

            Assert.True(Property.SetPropertyValue(n, nameof(SoftwareNutzung.BegrenztVon), new DateTime(2030, 1, 1)));
            // Null is accepted because BegrenztBis is a nullable DateTime.
            Assert.True(Property.SetPropertyValue(n, nameof(SoftwareNutzung.BegrenztBis), null));
            Assert.True(Property.SetPropertyValue(n, nameof(SoftwareNutzung.Id), 7));
            Assert.Equal((new DateTime(2030, 1, 1), (DateTime?)null, 7L), (n.BegrenztVon, n.BegrenztBis, n.Id));
            // An unknown property name gives false instead of an exception.
            Assert.False(Property.SetPropertyValue(n, "NoSuchProperty", 1));
        }
    }
}
