/*
 * Tests for the Fenriria.Shared.Core extension methods, written with xUnit. The areas covered are
 * XML conversion, placeholder templates, dotted property paths and form-text conversion in the
 * setter, plus type checks, null checks and ObjectNavigator serialization. Each test builds its
 * own objects, so no state passes between tests. Product and Brand give nested instance paths, and
 * Cfg gives static properties for the type-rooted overloads.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Fenriria.Shared.Core;
using Xunit;

namespace Fenriria.Shared.Core.Tests {
    public class Brand {
        public string Name { get; set; }
        public int Count { get; set; }
    }

    public class Product {
        public string Name { get; set; }
        public Brand Brand { get; set; } = new Brand();
        public Guid Id { get; set; }
        public DateTime? Made { get; set; }
        public int Stock { get; set; }
        public decimal Price { get; set; }
        public double Weight { get; set; }
        public bool? Active { get; set; }
        public long Code { get; set; }
        /// <summary>
        /// IsDefaultValueComparesWithAttribute compares the current value against this attribute
        /// value.
        /// </summary>
        [DefaultValue("none")]
        public string Note { get; set; }
    }

    /// <summary>
    /// The tests use this type as a static root, so paths such as "Cfg.Version" and "Current.Name"
    /// resolve without an instance.
    /// </summary>
    public class Cfg {
        public static string Version { get; set; } = "2";
        public static Brand Current { get; } = new Brand { Name = "Zed" };
    }

    public class SharedCoreTests {
        /// <summary>
        /// Returns a fresh object for each test, so a change made in one test cannot leak into
        /// another.
        /// </summary>
        private static Product Sample() {
            return new Product { Name = "Tea", Stock = 5, Brand = new Brand { Name = "Acme" } };
        }

        [Fact]
        public void XmlRoundTripKeepsElementsAttributesAndText() {
            var xDocument = XDocument.Parse("<a k=\"v\"><b>text</b></a>");
            XmlDocument xmlDocument = xDocument.ToXmlDocument();
            Assert.Equal("v", xmlDocument.DocumentElement.GetAttribute("k"));
            // Compares serialized text, so element names, attributes and text must all survive the
            // conversion to XmlDocument and back.
            Assert.Equal(xDocument.ToString(), xmlDocument.ToXDocument().ToString());
        }

        [Fact]
        public void ExtractAndReplaceFillsPlainAndNestedKeys() {
            Assert.Equal("Tea by Acme", Sample().ExtractAndReplace("{Name} by {Brand.Name}"));
        }

        [Fact]
        public void ExtractAndReplaceContinueOnNullAndUnchangedInput() {
            var p = Sample();
            // The flag decides what happens to an unresolved placeholder: true leaves it as
            // written, and false replaces it with an empty string, as the next line shows.
            Assert.Equal("Tea {Brand.Missing}", p.ExtractAndReplace("{Name} {Brand.Missing}", true));
            Assert.Equal("Tea ", p.ExtractAndReplace("{Name} {Brand.Missing}", false));
            // With a null source, the template is expected back unchanged rather than an
            // exception.
            Assert.Equal("{Name}", ((object)null).ExtractAndReplace("{Name}"));
            Assert.Equal("", p.ExtractAndReplace(""));
        }

        [Fact]
        public void ExtractAndReplacePrefixPicksOnlyPrefixedKeys() {
            var p = Sample();
            // Only keys that start with the "m." prefix are resolved, with the prefix removed
            // first. "{Brand.Name}" has no prefix, so it stays literal.
            Assert.Equal("Tea Acme {Brand.Name}", p.ExtractAndReplace("{m.Name} {m.Brand.Name} {Brand.Name}", "m"));
            // The prefix and the static type combine. "m.Cfg.Version" loses "m.", then resolves
            // against Cfg to "2", while the unprefixed key stays as written.
            Assert.Equal("Tea v2 {Cfg.Version}", p.ExtractAndReplace("{m.Name} v{m.Cfg.Version} {Cfg.Version}", "m", typeof(Cfg)));
        }

        [Fact]
        public void ExtractAndReplaceStaticTypesAndEncoders() {
            var p = Sample();
            Assert.Equal("Tea v2", p.ExtractAndReplace("{Name} v{Cfg.Version}", typeof(Cfg)));
            // The encoder receives a StringBuilder holding the replacement value, so it can wrap
            // or escape the text before it is inserted.
            Assert.Equal("[Tea]", p.ExtractAndReplace("{Name}", sb => sb.Insert(0, "[").Append("]")));
        }

        [Fact]
        public void GetPropertyValueReadsPath() {
            Assert.Equal("Acme", Sample().GetPropertyValue("Brand.Name"));
        }

        [Fact]
        public void GetPropertyValueConvertsAndMisses() {
            var p = Sample();
            Assert.Equal("5", p.GetPropertyValue<string>("Stock"));
            // A missing property gives default(T), here 0, instead of throwing.
            Assert.Equal(0, p.GetPropertyValue<int>("Missing"));
            Assert.Equal(5, p.GetPropertyValue<int?>("Stock"));
            Assert.Null(p.GetPropertyValue("Brand.Missing"));
            // A null object partway along the path gives null instead of a NullReferenceException.
            Assert.Null(new Product { Brand = null }.GetPropertyValue("Brand.Name"));
            Assert.Equal("Zed", typeof(Cfg).GetStaticPropertyValue("Current.Name"));
            Assert.Null(typeof(Cfg).GetStaticPropertyValue("Missing"));
        }

        [Fact]
        public void HasPropertyFollowsPathOnObjectAndType() {
            var p = Sample();
            Assert.True(p.HasProperty("Brand.Name"));
            Assert.False(p.HasProperty("Brand.Missing"));
            // The type overloads check property declarations only, so no instance is needed and a
            // null Brand would not matter.
            Assert.True(typeof(Product).HasProperty("Brand.Name"));
            Assert.True(typeof(Cfg).HasProperty("Current.Name"));
            Assert.False(typeof(Product).HasProperty("Brand.Missing"));
            Assert.False(typeof(Product).HasProperty("Missing.Name"));
        }

        [Fact]
        public void SetPropertyValueAssignsPath() {
            var p = Sample();
            Assert.True(p.SetPropertyValue("Brand.Name", "Zed"));
            Assert.Equal("Zed", p.Brand.Name);
        }

        [Fact]
        public void SetPropertyValueConvertsFormText() {
            var p = new Product { Price = 3m, Weight = 4d };
            var id = Guid.NewGuid();
            Assert.True(p.SetPropertyValue("Id", id.ToString()));
            // A date string with a UTC offset is expected to yield only the calendar date at
            // midnight, so both the time and the offset are dropped.
            Assert.True(p.SetPropertyValue("Made", "Wed May 1 00:00:00 UTC+0200 2024"));
            // Decimal-looking text goes into an int property: "12.00" becomes 12.
            Assert.True(p.SetPropertyValue("Stock", "12.00"));
            // Empty text for a non-nullable int still counts as a success and stores 0.
            Assert.True(p.SetPropertyValue("Brand.Count", ""));
            // DBNull for non-nullable decimal and double stores 0 rather than failing.
            Assert.True(p.SetPropertyValue("Price", DBNull.Value));
            Assert.True(p.SetPropertyValue("Weight", DBNull.Value));
            Assert.True(p.SetPropertyValue("Code", "42"));
            Assert.Equal(id, p.Id);
            Assert.Equal(new DateTime(2024, 5, 1), p.Made);
            Assert.Equal(12, p.Stock);
            Assert.Equal(0, p.Brand.Count);
            Assert.Equal(0m, p.Price);
            Assert.Equal(0d, p.Weight);
            Assert.Equal(42L, p.Code);
            Assert.True(p.SetPropertyValue("Price", "7"));
            Assert.Equal(7m, p.Price);
            Assert.True(p.SetPropertyValue("Weight", "2"));
            Assert.Equal(2d, p.Weight);
        }

        [Fact]
        public void SetPropertyValueBooleanFormText() {
            var p = new Product();
            // Checkbox form values: "on" and "true" set true, while "off" and empty text set
            // false.
            p.SetPropertyValue("Active", "on");
            Assert.True(p.Active);
            p.SetPropertyValue("Active", "off");
            Assert.False(p.Active);
            p.SetPropertyValue("Active", "true");
            Assert.True(p.Active);
            p.SetPropertyValue("Active", "");
            Assert.False(p.Active);
        }

        [Fact]
        public void SetPropertyValueAnswersFalseWhenUnassignable() {
            var p = Sample();
            // Text that cannot be converted, an empty path and an unknown property all return
            // false and leave the existing value in place, as the Stock check below confirms.
            Assert.False(p.SetPropertyValue("Stock", "abc"));
            Assert.False(p.SetPropertyValue("Brand.Count", "abc"));
            Assert.False(p.SetPropertyValue("", "x"));
            Assert.False(p.SetPropertyValue("Missing", "x"));
            Assert.Equal(5, p.Stock);
        }

        [Fact]
        public void IsDefaultValueComparesWithAttribute() {
            var p = new Product { Note = "none", Name = "none" };
            Assert.True(typeof(Product).GetProperty("Note").IsDefaultValue(p));
            // Name has no DefaultValue attribute, so it is not treated as default even though it
            // holds the same text as Note.
            Assert.False(typeof(Product).GetProperty("Name").IsDefaultValue(p));
            p.Note = "other";
            Assert.False(typeof(Product).GetProperty("Note").IsDefaultValue(p));
            // Here the check runs on a PropertyInfo and looks at the property's type, int, rather
            // than at the PropertyInfo itself.
            Assert.True(typeof(Product).GetProperty("Stock").IsValueTypeOrString());
            Assert.True(typeof(string).IsValueTypeOrString());
            Assert.False(typeof(Brand).IsValueTypeOrString());
        }

        [Fact]
        public void GuidStrippedAndIsGuid() {
            var id = Guid.NewGuid();
            // Stripped matches the "N" format: 32 hex digits with no hyphens.
            Assert.Equal(id.ToString("N"), id.Stripped());
            Assert.True(id.ToString().IsGuid());
            // IsGuid rejects the stripped form, so it accepts only the hyphenated form checked on
            // the line above.
            Assert.False(id.Stripped().IsGuid());
            Assert.False(((string)null).IsGuid());
        }

        [Fact]
        public void TypeClassification() {
            Assert.True(typeof(Guid?).IsGuidType() && typeof(Guid).IsGuidType());
            Assert.True(typeof(DateTime?).IsDateType() && typeof(DateTime).IsDateType());
            Assert.True(typeof(int?).IsIntType() && typeof(int).IsIntType());
            Assert.True(typeof(decimal?).IsDecimalType() && typeof(decimal).IsDecimalType());
            Assert.True(typeof(bool?).IsBooleanType() && typeof(bool).IsBooleanType());
            Assert.True(typeof(double?).IsDoubleType() && typeof(double).IsDoubleType());
            // The checks match exact types: long is not treated as int, and float is not treated
            // as double.
            Assert.False(typeof(long).IsIntType() || typeof(float).IsDoubleType() || typeof(string).IsGuidType());
            // Reference types such as string count as nullable, alongside Nullable<T>.
            Assert.True(typeof(string).IsNullable() && typeof(int?).IsNullable());
            Assert.False(typeof(int).IsNullable());
        }

        [Fact]
        public void ValueChecks() {
            Assert.True("123".IsNumber());
            Assert.False("12a".IsNumber() || "".IsNumber());
            // DBNull counts as null, while a boxed zero does not.
            Assert.True(((object)null).IsNull() && DBNull.Value.IsNull());
            Assert.False(0.IsNull());
            // A DateTime holding default(DateTime) counts the same as null.
            Assert.True(((DateTime?)null).IsNullOrDefault() && ((DateTime?)default(DateTime)).IsNullOrDefault());
            Assert.False(((DateTime?)DateTime.Now).IsNullOrDefault());
        }

        [Fact]
        public void ForEachRunsEveryActionAndRejectsNull() {
            var seen = new List<string>();
            new[] { 1, 2 }.ForEach(i => seen.Add("a" + i), i => seen.Add("b" + i));
            // Order matters: every action runs on one element before the next element starts.
            Assert.Equal(new[] { "a1", "b1", "a2", "b2" }, seen);
            // A null source and an empty action list both throw ArgumentException.
            Assert.Throws<ArgumentException>(() => ((int[])null).ForEach(i => { }));
            Assert.Throws<ArgumentException>(() => new[] { 1 }.ForEach());
        }

        [Fact]
        public void EnsureDefaultReplacesNullAndDBNull() {
            Assert.Equal(0m, SharedCoreConvert.EnsureDefault<decimal>(null));
            Assert.Equal(0, SharedCoreConvert.EnsureDefault<int>(DBNull.Value));
            // A non-null value is returned as is, even when it is not of type T.
            Assert.Equal("x", SharedCoreConvert.EnsureDefault<int>("x"));
        }

        [Fact]
        public void ObjectNavigatorSplitsPathAndSerializesContext() {
            // The path splits at the first dot only, so "B.C" stays together as the rest of the
            // navigation.
            var navigator = new ObjectNavigator("A.B.C");
            Assert.Equal("A", navigator.PropertyName);
            Assert.Equal("B.C", navigator.ObjectNavigation);
            Assert.True(navigator.HasObjectNavigation);
            Assert.False(new ObjectNavigator("A").HasObjectNavigation);

            var serializer = new XmlSerializer(typeof(ObjectNavigator));
            var writer = new StringWriter();
            serializer.Serialize(writer, new ObjectNavigator("A.B.C") { ObjectTypeName = "Brand", Identifier = "A.Name" });
            var element = XElement.Parse(writer.ToString());
            // ObjectTypeName and Identifier are expected as XML attributes, not as child elements.
            Assert.Equal("Brand", (string)element.Attribute("ObjectTypeName"));
            Assert.Equal("A.Name", (string)element.Attribute("Identifier"));
            var read = (ObjectNavigator)serializer.Deserialize(new StringReader(writer.ToString()));
            Assert.Equal("Brand", read.ObjectTypeName);
            Assert.Equal("A.Name", read.Identifier);
            // The path split is expected to survive deserialization, so the navigation must be
            // written out along with the two attributes.
            Assert.Equal("A", read.PropertyName);
            Assert.Equal("B.C", read.ObjectNavigation);
            Assert.True(read.HasObjectNavigation);
        }
    }
}
