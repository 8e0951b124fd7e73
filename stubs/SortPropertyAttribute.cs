using System;

// Stand-in for the SortPropertyAttribute of an outside tools library that can't be had here.
namespace jtlTools.Attributes
{
    public class SortPropertyAttribute : Attribute
    {
        public string SortString { get; private set; }

        public SortPropertyAttribute(string sortString)
        {
            this.SortString = sortString;
        }
    }
}
