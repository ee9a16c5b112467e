/*
 * Entity Framework context for the app's SQL store, configured entirely by the options passed in.
 */
using System.Security.Cryptography;
using Microsoft.EntityFrameworkCore;

namespace Belbeza.Repository.Sql;

public class BelbezaContext : DbContext
{
    public BelbezaContext(DbContextOptions<BelbezaContext> options) : base(options)
    {
    }
}
