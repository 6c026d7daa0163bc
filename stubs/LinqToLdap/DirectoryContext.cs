// Stand-in for the LinqToLdap package: the directory context, its LINQ queries and their pages.
using System;
using System.Collections;
using System.Collections.Generic;
using SearchScope = System.DirectoryServices.Protocols.SearchScope;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using LinqToLdap.Collections;
using LinqToLdap.Mapping;
using Novell.Directory.Ldap;

namespace LinqToLdap
{
    /// <summary>
    /// Works with the directory on one connection, taken from the configured factory until Dispose.
    /// </summary>
    public class DirectoryContext : IDisposable
    {
        private readonly LdapConfiguration configuration;
        private LdapConnection connection;

        /// <summary>
        /// Uses the configuration stored by LdapConfiguration.UseStaticStorage.
        /// </summary>
        public DirectoryContext()
        {
            configuration = LdapConfiguration.StaticConfiguration;
            connection = configuration.Factory.Take();
        }

        public IQueryable<T> Query<T>(SearchScope _scope = SearchScope.Subtree)
        {
            return new DirectoryQuery<T>(this, configuration.GetMapping<T>(), _scope, null);
        }

        /// <summary>
        /// Writes the entry's mapped attributes to the directory entry at its distinguished name.
        /// </summary>
        public void Update<T>(T _entry)
        {
            ClassMap<T> map = configuration.GetMapping<T>();
            connection.Modify((string)map.DistinguishedNameMapping.Property.GetValue(_entry), map.Write(_entry));
        }

        internal List<T> Search<T>(ClassMap<T> _map, SearchScope _scope, string _filter)
        {
            // SearchScope's Base, OneLevel and Subtree have the values of LDAP's scopes.
            LdapSearchResults results = connection.Search(_map.SearchBase, (int)_scope, _filter, null, false);
            var items = new List<T>();
            while (results.hasMore())
                items.Add(_map.Read(results.next()));
            return items;
        }

        public void Dispose()
        {
            if (connection != null)
                configuration.Factory.Give(connection);
            connection = null;
        }
    }

    /// <summary>
    /// A query whose Where clauses become the LDAP filter that the server evaluates; OrderBy and
    /// Take then work on the entries read.
    /// </summary>
    internal class DirectoryQuery<T> : IOrderedQueryable<T>, IQueryProvider
    {
        private readonly DirectoryContext context;
        private readonly ClassMap<T> map;
        private readonly SearchScope scope;

        internal DirectoryQuery(DirectoryContext _context, ClassMap<T> _map, SearchScope _scope, Expression _expression)
        {
            context = _context;
            map = _map;
            scope = _scope;
            Expression = _expression ?? Expression.Constant(this);
        }

        public Type ElementType { get { return typeof(T); } }
        public Expression Expression { get; private set; }
        public IQueryProvider Provider { get { return this; } }

        public IQueryable<TElement> CreateQuery<TElement>(Expression _expression)
        {
            return (IQueryable<TElement>)new DirectoryQuery<T>(context, map, scope, _expression);
        }

        public IQueryable CreateQuery(Expression _expression)
        {
            return CreateQuery<T>(_expression);
        }

        public TResult Execute<TResult>(Expression _expression)
        {
            throw new NotSupportedException(_expression.ToString());
        }

        public object Execute(Expression _expression)
        {
            throw new NotSupportedException(_expression.ToString());
        }

        public IEnumerator<T> GetEnumerator()
        {
            var calls = new List<MethodCallExpression>();
            for (var call = Expression as MethodCallExpression; call != null; call = call.Arguments[0] as MethodCallExpression)
                calls.Insert(0, call);
            string filter = "(&" + Equality("objectCategory", map.Category)
                + string.Concat(calls.Where(c => c.Method.Name == "Where").Select(c => ToFilter(Lambda(c).Body))) + ")";
            IEnumerable<T> items = context.Search(map, scope, filter);
            foreach (var call in calls)
            {
                if (call.Method.Name == "OrderBy")
                {
                    Delegate key = Lambda(call).Compile();
                    items = items.OrderBy(item => Convert.ToString(key.DynamicInvoke(item), CultureInfo.InvariantCulture), StringComparer.OrdinalIgnoreCase);
                }
                else if (call.Method.Name == "Take")
                    items = items.Take((int)Evaluate(call.Arguments[1]));
                else if (call.Method.Name != "Where")
                    throw new NotSupportedException(call.Method.Name);
            }
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private static LambdaExpression Lambda(MethodCallExpression _call)
        {
            return (LambdaExpression)((UnaryExpression)_call.Arguments[1]).Operand;
        }

        /// <summary>
        /// Translates ==, Equals, ||, &amp;&amp; and values.Contains(x.Property) into an LDAP filter.
        /// </summary>
        private string ToFilter(Expression _predicate)
        {
            var binary = _predicate as BinaryExpression;
            var call = _predicate as MethodCallExpression;
            if (_predicate.NodeType == ExpressionType.AndAlso || _predicate.NodeType == ExpressionType.OrElse)
                return (_predicate.NodeType == ExpressionType.AndAlso ? "(&" : "(|") + ToFilter(binary.Left) + ToFilter(binary.Right) + ")";
            if (_predicate.NodeType == ExpressionType.Equal)
                return Equality(AttributeOf(binary.Left), Evaluate(binary.Right));
            if (call != null && call.Method.Name == "Equals")
                return call.Object != null ? Equality(AttributeOf(call.Object), Evaluate(call.Arguments[0]))
                    : Equality(AttributeOf(call.Arguments[0]), Evaluate(call.Arguments[1]));
            if (call != null && call.Method.Name == "Contains" && call.Object == null)
            {
                string attribute = AttributeOf(call.Arguments[1]);
                var values = ((IEnumerable)Evaluate(call.Arguments[0])).Cast<object>();
                return "(|" + string.Concat(values.Select(v => Equality(attribute, v))) + ")";
            }
            throw new NotSupportedException(_predicate.ToString());
        }

        private string AttributeOf(Expression _property)
        {
            return map.AttributeOf(PropertyMapping.MemberOf(_property));
        }

        /// <summary>
        /// Evaluates a value of the query, such as a captured variable or member.
        /// </summary>
        private static object Evaluate(Expression _value)
        {
            return Expression.Lambda(_value).Compile().DynamicInvoke();
        }

        private static string Equality(string _attribute, object _value)
        {
            string text = Convert.ToString(_value, CultureInfo.InvariantCulture);
            // LDAP holds no empty values, so null and "" both ask for the attribute to be absent.
            if (string.IsNullOrEmpty(text))
                return "(!(" + _attribute + "=*))";
            // Escapes as RFC 4515 says.
            var escaped = new StringBuilder();
            foreach (char c in text)
                escaped.Append("\\*()\0".IndexOf(c) >= 0 ? "\\" + ((int)c).ToString("x2") : c.ToString());
            return "(" + _attribute + "=" + escaped + ")";
        }
    }

    public static class QueryableExtensions
    {
        /// <summary>
        /// Reads all matches of the query and returns the page of _pageSize entries that starts at
        /// _nextPage, the first page when it is not given.
        /// </summary>
        public static ILdapPage<T> ToPage<T>(this IQueryable<T> _query, int _pageSize, int _nextPage = 0)
        {
            T[] matches = _query.ToArray();
            int nextPage = _nextPage + _pageSize;
            return new LdapPage<T>(matches.Skip(_nextPage).Take(_pageSize), _pageSize, nextPage, nextPage < matches.Length);
        }
    }
}

namespace LinqToLdap.Collections
{
    public interface ILdapPage<T> : IEnumerable<T>
    {
        int PageSize { get; }
        /// <summary>
        /// Where the next page starts, to hand to ToPage.
        /// </summary>
        int NextPage { get; }
        bool HasNextPage { get; }
    }

    internal class LdapPage<T> : List<T>, ILdapPage<T>
    {
        internal LdapPage(IEnumerable<T> _items, int _pageSize, int _nextPage, bool _hasNextPage) : base(_items)
        {
            PageSize = _pageSize;
            NextPage = _nextPage;
            HasNextPage = _hasNextPage;
        }

        public int PageSize { get; private set; }
        public int NextPage { get; private set; }
        public bool HasNextPage { get; private set; }
    }
}
