/*
 * Code-based Entity Framework 6 configuration for SQLite. It registers the ADO.NET factory, the
 * EF6 provider factory and the EF6 provider services under both invariant names,
 * System.Data.SQLite and System.Data.SQLite.EF6, so either name in a connection string resolves.
 */
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;
using System.Data.SQLite.EF6;

namespace DbConfigManager
{
    public class SQLiteConfiguration : DbConfiguration
    {
        public SQLiteConfiguration()
        {
            var services = (DbProviderServices)SQLiteProviderFactory.Instance.GetService(typeof(DbProviderServices));

            SetProviderFactory("System.Data.SQLite", SQLiteFactory.Instance);
            SetProviderFactory("System.Data.SQLite.EF6", SQLiteProviderFactory.Instance);
            SetProviderServices("System.Data.SQLite", services);
            SetProviderServices("System.Data.SQLite.EF6", services);
            SetProviderFactoryResolver(new ProviderFactoryResolver());
        }

        // The netstandard System.Data.SQLite answers null for DbConnection.ProviderFactory.
        private class ProviderFactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                // SQLite connections get the SQLite factory directly; any other connection falls
                // back to the standard DbProviderFactories lookup.
                return connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);
            }
        }
    }
}
