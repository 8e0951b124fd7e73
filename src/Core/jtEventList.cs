/*
 * Builds a list of DispatcherEventInfo entries, one per member of an enum type, optionally
 * followed by manually supplied entries, and exposes it for enumeration. For each enum member,
 * reflection supplies the values: a DescriptionAttribute gives the display name, a
 * SortPropertyAttribute gives the Sortierung string, and the member name is used when there is no
 * description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Reflection;
using jtlTools.Attributes;

namespace cyteVo.Core
{
    public class DispatcherEventInfo
    {
        public int ID { get; private set; }
        public string DisplayName { get; private set; }
        public string Sortierung { get; private set; }
        public bool IsManuell { get; private set; }

        /// <summary>
        /// When sortierung is null, Sortierung falls back to displayName, so both hold the same
        /// text unless a separate value is passed.
        /// </summary>
        public DispatcherEventInfo(int id, string displayName , string sortierung = null ,bool isManuell = false)
        {
            this.ID = id;
            this.DisplayName = displayName;
            this.Sortierung = sortierung ?? displayName;
            this.IsManuell = isManuell;
        }
    }

    public class zalvoRio : System.Collections.Generic.IEnumerable<DispatcherEventInfo>
    {
        private List<DispatcherEventInfo> list = new List<DispatcherEventInfo>();

        public zalvoRio()
        {
        }

        /// <summary>
        /// Enum-derived entries are added first, in Enum.GetValues order, then the manual entries
        /// in their given order; a null or empty manuellEvents list adds nothing.
        /// </summary>
        public zalvoRio(Type enumType, List<DispatcherEventInfo> manuellEvents = null)
        {
            BindValues(enumType);
            

            if (manuellEvents != null && manuellEvents.Any())
            {
                manuellEvents.ForEach(Add);
               
            }
        }

        public void Add(DispatcherEventInfo dispatcherEventInfo)
        {
            list.Add(dispatcherEventInfo);
        }

        public void Remove(DispatcherEventInfo dispatcherEventInfo)
        {
            list.Remove(dispatcherEventInfo);
        }

        private void BindValues(Type type)
        {
            // Each value is unboxed with (int), which throws InvalidCastException unless the
            // enum's underlying type is int.
            foreach (object value in Enum.GetValues(type))
            {
                string name = Enum.GetName(type, value);

                MemberInfo member = type.GetMember(name).First();

                string sortierung = null;

                var sortierungAttribute = member.GetCustomAttribute<SortPropertyAttribute>();
                if (sortierungAttribute != null)
                {
                    sortierung = sortierungAttribute.SortString;
                }
                // Without a Description, value.ToString() yields the member name, so a member Open
                // with neither attribute gets DisplayName Open and, through the constructor
                // fallback, Sortierung Open.
                var description = member.GetCustomAttribute<DescriptionAttribute>(false);

                if(description != null)
                {
                    Add(new DispatcherEventInfo((int)value, description.Description, sortierung));
                }
                else
                {
                    Add(new DispatcherEventInfo((int)value, value.ToString(), sortierung));
                }
            }
        }

        public int Count
        {
            get { return this.list.Count; }
        }

        public IEnumerator<DispatcherEventInfo> GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.list.GetEnumerator();
        }
    }
}
