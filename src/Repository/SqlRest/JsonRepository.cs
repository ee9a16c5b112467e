/*
 * Concrete REST-backed JSON repository that only passes the auth token on to RestJsonRepository.
 */
using Microsoft.EntityFrameworkCore.Diagnostics;
using Belbeza.Models;
using Belbeza.Repository.Interface;

namespace Belbeza.Repository.SqlRest
{
    public class JsonRepository : Belbeza.Repository.Rest.RestJsonRepository
    {
        public JsonRepository(string authToken) : base(authToken) {
        }
    }
}
