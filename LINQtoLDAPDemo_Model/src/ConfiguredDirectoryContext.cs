using LinqToLdap;
using System.Configuration;
namespace LINQtoLDAPDemo_Model
{
    /// <summary>
    /// A "new" DirectoryContext that runs code before instantiating a new one in order to set up first-time configuration.
    /// </summary>
    internal class ConfiguredDirectoryContext
    {
        private static LdapConfiguration _configuration;
        private ConfiguredDirectoryContext()
        {
            _configuration = new LdapConfiguration();
            _configuration.ConfigureFactory(ConfigurationManager.AppSettings["computerName"]);
            _configuration.AddMapping(new UserMapping());
            _configuration.AddMapping(new GroupMapping());
            // Static storage lets the parameterless DirectoryContext in the getter find this
            // configuration.
            _configuration.UseStaticStorage();
        }

        public static DirectoryContext DirectoryContext
        {
            get
            {
                // The private constructor fills the static configuration, so only the first access
                // pays for setup; every later access only builds a fresh context from that stored
                // configuration.
                if (_configuration == null)
                    new ConfiguredDirectoryContext();
                return new DirectoryContext();
            }
        }
    }
}
