/*
 * Tests the number formats given by NumberDecimalSeparators and the reflection helpers. The
 * helpers are tried on a small fixture hierarchy: ReflectedBase, with a Tag-marked property, a
 * plain property and a public field, plus two sealed subclasses. Described gives one enum member
 * with a Description attribute and one without.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Shared.Format;
using Shared.Format.Extensions;
using Shared.Reflection.Helpers;
using Trainer.CustomAttributes;

namespace Shared.Tests
{
    /// <summary>
    /// GetAllSubclassOf must find exactly the two subclasses below, and can leave one out when
    /// asked.
    /// </summary>
    public abstract class ReflectedBase
    {
        [Tag]
        public string Binding { get; set; }

        public string Plain { get; set; }

        /// <summary>
        /// A public field, so the member helpers are checked on fields as well as properties;
        /// GetMembers returns Binding, Plain, Number in that order.
        /// </summary>
        public int Number;
    }

    public sealed class ReflectedItem : ReflectedBase
    {
    }

    public sealed class ReflectedOther : ReflectedBase
    {
        public ReflectedOther()
        {
        }

        /// <summary>
        /// The constructor that GetInstanceOf picks when given one string argument.
        /// </summary>
        public ReflectedOther(string binding)
        {
            Binding = binding;
        }
    }

    public enum Described
    {
        /// <summary>
        /// GetDescription returns this text; Bare has no attribute and gives its member name
        /// instead.
        /// </summary>
        [Description("With text")]
        WithText,
        Bare
    }

    public class FormatAndReflectionTests
    {
        [Fact]
        public void NumberDecimalSeparators_GiveTheirNumberFormat()
        {
            Assert.Equal("1,5", 1.5.ToString(NumberDecimalSeparators.Comma.GetNumberFormatInfo()));
            // All four names compare equal to Dot, so they are one enum value under different
            // names and format with a dot.
            foreach (var dot in new[] { NumberDecimalSeparators.Dot, NumberDecimalSeparators.Period, NumberDecimalSeparators.Point, NumberDecimalSeparators.DefinedByInterface })
            {
                Assert.Equal(NumberDecimalSeparators.Dot, dot);
                Assert.Equal("1.5", 1.5.ToString(dot.GetNumberFormatInfo()));
            }
            // The comma format also parses, reading "1,5" back as 1.5.
            Assert.Equal(1.5, Convert.ToDouble("1,5", NumberDecimalSeparators.Comma.GetNumberFormatInfo()));
        }

        [Fact]
        public void Reflection_FindsSubclassesMakesInstancesAndReachesMembers()
        {
            var types = Types.GetAllSubclassOf(typeof(ReflectedBase));
            Assert.Equal(new[] { typeof(ReflectedItem), typeof(ReflectedOther) }, types.OrderBy(type => type.Name));
            // The second argument leaves ReflectedItem out of the result.
            Assert.Equal(new[] { typeof(ReflectedOther) }, Types.GetAllSubclassOf(typeof(ReflectedBase), typeof(ReflectedItem)));

            var item = (ReflectedOther)Types.GetInstanceOf(typeof(ReflectedOther), new object[] { "tag:1" });
            Assert.Equal("tag:1", item.Binding);

            // Only Binding carries [Tag], so exactly one property comes back.
            PropertyInfo tag = Assert.Single(item.GetProperties<TagAttribute>());
            tag.SetValue<string>(item, "tag:2");
            Assert.Equal("tag:2", tag.GetValue<string>(item));

            var members = Members.GetMembers(item);
            Assert.Equal(new[] { "Binding", "Plain", "Number" }, members.Select(member => member.Name));
            MemberInfo number = members.Single(member => member.Name == "Number");
            // SetValue and GetValue work on the field member Number as well as on properties.
            number.SetValue(item, 7);
            Assert.Equal(7, number.GetValue<object>(item));
            Assert.Equal(typeof(int), Members.GetType(number));
            Assert.NotNull(members[0].GetMemberAttribute<TagAttribute>());
            Assert.Null(members[1].GetMemberAttribute<TagAttribute>());

            Assert.Equal("With text", Described.WithText.GetDescription());
            Assert.Equal("Bare", Described.Bare.GetDescription());
        }
    }
}
