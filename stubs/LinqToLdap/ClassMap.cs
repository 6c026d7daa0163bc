// Stand-in for the LinqToLdap package: class mappings between objects and directory entries.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Novell.Directory.Ldap;

namespace LinqToLdap.Mapping
{
    public interface IClassMap
    {
        IClassMap PerformMapping(string namingContext = null, string objectCategory = null, bool includeObjectCategory = true, IEnumerable<string> objectClasses = null, bool includeObjectClasses = true);
    }

    /// <summary>
    /// Maps the properties of T to the attributes of the entries under a naming context.
    /// </summary>
    public abstract class ClassMap<T> : IClassMap
    {
        internal string SearchBase;
        internal string Category;
        internal readonly List<PropertyMapping> Properties = new List<PropertyMapping>();
        internal PropertyMapping DistinguishedNameMapping;

        public abstract IClassMap PerformMapping(string namingContext = null, string objectCategory = null, bool includeObjectCategory = true, IEnumerable<string> objectClasses = null, bool includeObjectClasses = true);

        public ClassMap<T> NamingContext(string _namingContext)
        {
            SearchBase = _namingContext;
            return this;
        }

        public ClassMap<T> ObjectCategory(string _objectCategory)
        {
            Category = _objectCategory;
            return this;
        }

        /// <summary>
        /// Maps a property to the attribute of its own name, unless Named gives another.
        /// </summary>
        protected PropertyMapping Map(Expression<Func<T, object>> _property)
        {
            var mapping = new PropertyMapping(_property);
            Properties.Add(mapping);
            return mapping;
        }

        protected void DistinguishedName(Expression<Func<T, object>> _property, string _attributeName)
        {
            DistinguishedNameMapping = new PropertyMapping(_property).Named(_attributeName);
        }

        /// <summary>
        /// Returns the attribute that a property of T is mapped to.
        /// </summary>
        internal string AttributeOf(MemberInfo _member)
        {
            var mapping = Properties.Concat(new[] { DistinguishedNameMapping }).FirstOrDefault(p => p.Property.Name == _member.Name);
            if (mapping == null)
                throw new NotSupportedException(string.Format("{0}.{1} is not mapped.", typeof(T).Name, _member.Name));
            return mapping.AttributeName;
        }

        internal T Read(LdapEntry _entry)
        {
            T item = Activator.CreateInstance<T>();
            DistinguishedNameMapping.Property.SetValue(item, _entry.getAttribute(DistinguishedNameMapping.AttributeName).StringValue);
            foreach (var mapping in Properties)
            {
                LdapAttribute attribute = _entry.getAttribute(mapping.AttributeName);
                string[] values = attribute == null ? new string[0] : attribute.StringValueArray;
                Type type = mapping.Property.PropertyType;
                if (type == typeof(string[]))
                    mapping.Property.SetValue(item, values);
                else if (values.Length > 0)
                    mapping.Property.SetValue(item, Convert.ChangeType(values[0], type, CultureInfo.InvariantCulture));
            }
            return item;
        }

        /// <summary>
        /// Replaces every mapped attribute but the DN with the item's values; no value removes the attribute.
        /// </summary>
        internal LdapModification[] Write(T _item)
        {
            return Properties.Select(mapping =>
            {
                object value = mapping.Property.GetValue(_item);
                var values = value as string[] ?? new[] { Convert.ToString(value, CultureInfo.InvariantCulture) };
                var attribute = new LdapAttribute(mapping.AttributeName);
                foreach (string text in values.Where(v => !string.IsNullOrEmpty(v)))
                    attribute.addValue(text);
                return new LdapModification(LdapModification.REPLACE, attribute);
            }).ToArray();
        }
    }

    public class PropertyMapping
    {
        internal readonly PropertyInfo Property;
        internal string AttributeName;

        internal PropertyMapping(LambdaExpression _property)
        {
            Property = (PropertyInfo)MemberOf(_property.Body);
            AttributeName = Property.Name;
        }

        /// <summary>
        /// Returns the property read by x => x.Property, also where the value is converted to object.
        /// </summary>
        internal static MemberInfo MemberOf(Expression _expression)
        {
            var conversion = _expression as UnaryExpression;
            return ((MemberExpression)(conversion != null ? conversion.Operand : _expression)).Member;
        }

        public PropertyMapping Named(string _attributeName)
        {
            AttributeName = _attributeName;
            return this;
        }
    }
}
