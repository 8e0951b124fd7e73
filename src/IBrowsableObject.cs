/*
 * Contract for objects that are looked up by an integer key and shown by a text value.
 */
using System.Collections.Generic;

namespace cyteVo
{
    public interface IBrowsableObject
    {
        int BrowsePK { get; }

        void fillByBrowsePK(int browsePK);

        string DisplayValue { get; }

        IEnumerable<IBrowsableObject> FilterList { get; }
    }
}
