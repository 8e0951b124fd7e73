/*
 * Checks how zalvoRio builds its event list from an enum type plus manual events. Enum members
 * come first, with display names from Description or else the member name, and sort strings from
 * SortProperty or else the display name. Manual events follow them, and the list accepts Add and
 * Remove.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using cyteVo.Core;
using jtlTools.Attributes;
using Xunit;

namespace cyteVo.Tests
{
    enum TestEvents
    {
        [Description("Angelegt")]
        [SortProperty("2")]
        Created = 1,
        Changed = 5,
        [Description("Gelöscht")]
        Deleted = 9
    }

    enum ByteEvents : byte
    {
        Created
    }

    public class EventListTests
    {
        [Fact]
        public void EventListHoldsEnumValuesThenManualEvents()
        {
            var manual = new DispatcherEventInfo(100, "Manuell", null, true);

            var list = new zalvoRio(typeof(TestEvents), new List<DispatcherEventInfo> { manual });

            // Changed has no attributes, so its name serves for both display and sorting; Deleted
            // has only a Description, which also becomes its sort string.
            Assert.Equal(new[] { (1, "Angelegt", "2"), (5, "Changed", "Changed"), (9, "Gelöscht", "Gelöscht"), (100, "Manuell", "Manuell") },
                list.Select(e => (e.ID, e.DisplayName, e.Sortierung)));
            Assert.Same(manual, list.Last());
            var added = new DispatcherEventInfo(101, "Zusatz");
            list.Add(added);
            Assert.Equal(5, list.Count);
            list.Remove(added);
            Assert.Equal(4, list.Count);
        }

        [Fact]
        public void EventListNeedsAnIntEnum()
        {
            // ByteEvents has a byte underlying type, and building the list from it throws
            // InvalidCastException, so the constructor expects int-based enums.
            Assert.Throws<InvalidCastException>(() => new zalvoRio(typeof(ByteEvents)));
        }
    }
}
