// Stand-in for the LinqToLdap package (no registry here serves it): only the members that this
// solution calls, talking LDAP through Novell.Directory.Ldap from Mono.
using System;
using System.Collections.Generic;
using System.Linq;
using LinqToLdap.Mapping;
using Novell.Directory.Ldap;

namespace LinqToLdap
{
    /// <summary>
    /// Holds the connection factory and the class mappings that a DirectoryContext works with.
    /// </summary>
    public class LdapConfiguration
    {
        internal static LdapConfiguration StaticConfiguration;
        internal ConnectionFactory Factory;
        private readonly List<IClassMap> mappings = new List<IClassMap>();

        /// <summary>
        /// Each DirectoryContext opens its own connection to "host[:port]" and closes it on Dispose.
        /// </summary>
        public ConnectionFactory ConfigureFactory(string _server)
        {
            return Factory = new ConnectionFactory(_server, false);
        }

        /// <summary>
        /// DirectoryContexts share the connections of a pool, taking one on creation and giving it back on Dispose.
        /// </summary>
        public ConnectionFactory ConfigurePooledFactory(string _server)
        {
            return Factory = new ConnectionFactory(_server, true);
        }

        public LdapConfiguration AddMapping(IClassMap _classMap)
        {
            mappings.Add(_classMap.PerformMapping());
            return this;
        }

        /// <summary>
        /// Stores this configuration for every DirectoryContext created without one.
        /// </summary>
        public LdapConfiguration UseStaticStorage()
        {
            StaticConfiguration = this;
            return this;
        }

        internal ClassMap<T> GetMapping<T>()
        {
            return mappings.OfType<ClassMap<T>>().First();
        }
    }

    /// <summary>
    /// Opens connections to one server, at most MaxPoolSize of them at a time.
    /// </summary>
    public class ConnectionFactory
    {
        private readonly string server;
        private readonly bool pooled;
        private readonly Stack<LdapConnection> idleConnections = new Stack<LdapConnection>();
        private int maxPoolSize = int.MaxValue;
        private int connectionsInUse;

        internal ConnectionFactory(string _server, bool _pooled)
        {
            server = _server;
            pooled = _pooled;
        }

        public ConnectionFactory MaxPoolSizeIs(int _size)
        {
            maxPoolSize = _size;
            return this;
        }

        internal LdapConnection Take()
        {
            lock (idleConnections)
            {
                if (connectionsInUse >= maxPoolSize)
                    throw new InvalidOperationException(string.Format("The connection pool is exhausted: all {0} connections are in use.", maxPoolSize));
                connectionsInUse++;
                if (idleConnections.Count > 0)
                    return idleConnections.Pop();
            }
            string[] hostAndPort = server.Split(':');
            var connection = new LdapConnection();
            connection.Connect(hostAndPort[0], hostAndPort.Length > 1 ? int.Parse(hostAndPort[1]) : LdapConnection.DEFAULT_PORT);
            return connection;
        }

        internal void Give(LdapConnection _connection)
        {
            lock (idleConnections)
            {
                connectionsInUse--;
                if (pooled)
                {
                    idleConnections.Push(_connection);
                    return;
                }
            }
            _connection.Disconnect();
        }
    }
}
