/*
 * Hands out repository instances that share one set of database options and one auth token. Each
 * read of Login or Json builds a new repository, and Login also builds a new BelbezaContext, so
 * repeated reads never return the same object.
 */
using Microsoft.EntityFrameworkCore;
using Belbeza.Repository.Interface;
using Belbeza.Repository.Sql;
using Belbeza.Repository.SqlRest;

namespace Belbeza.Repository.Sql
{
    public class BelbezaRepositoryGateway : IBelbezaRepositoryGateway
    {
        private readonly DbContextOptions<BelbezaContext> _dbOptions;
        private readonly string _authToken;
        public BelbezaRepositoryGateway(DbContextOptionsBuilder<BelbezaContext> dbOptionsBuilder, string authToken)
        {
            _dbOptions = dbOptionsBuilder.Options;
            _authToken = authToken;
        }
        public ILoginRepository Login => new LoginRepository(new BelbezaContext(_dbOptions), _authToken);
        public IJsonRepository Json => new JsonRepository(_authToken);
    }
}
