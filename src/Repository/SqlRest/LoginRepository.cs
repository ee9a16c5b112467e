/*
 * Makes the abstract REST login repository concrete. Only the auth token reaches the base class;
 * the context argument is not kept.
 */
using Microsoft.EntityFrameworkCore;
using Belbeza.Models;
using Belbeza.Repository.Interface;
using Belbeza.Repository.Rest;
using Belbeza.Repository.Sql;

namespace Belbeza.Repository.SqlRest
{
    public class LoginRepository : RestLoginRepository
    {
        public LoginRepository(BelbezaContext db, string authToken) : base(authToken)
        {
        }
    }
}
