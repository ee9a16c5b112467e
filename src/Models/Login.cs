/*
 * The REST server's user list: its results, each with a record number, user name and auth token.
 */
namespace Belbeza.Models
{
    public class Login
    {
        public int recNo { get; set; }
        public string userName { get; set; }
        public string authToken { get; set; }
    }

    public class LoginGridListEnvelope
    {
        public List<Login> results { get; set; }
    }
}
