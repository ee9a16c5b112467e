/*
 * Base for login repositories that read the user list from a REST endpoint through an HttpHelper
 * built from the auth token. GetUserList returns null when the response body deserializes to
 * nothing, and otherwise returns the envelope's results.
 */
using Belbeza.Models;
using Belbeza.Repository.Exceptions;
using Belbeza.Repository.Interface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Belbeza.Repository.Rest
{
    public abstract class RestLoginRepository : ILoginRepository
    {
        private readonly HttpHelper _http;

        public RestLoginRepository(string authToken)
        {
            _http = new HttpHelper(authToken);
        }

        public async System.Threading.Tasks.Task<List<Login>> GetUserList()
        {
            String json = await _http.InvokeApiGetCall("api/Login/GetLoginGridListAJS/", null);
            LoginGridListEnvelope loginGridListEnvelope = JsonConvert.DeserializeObject<LoginGridListEnvelope>(json);
            if (loginGridListEnvelope == null)
            {
                return null;
            }
            return loginGridListEnvelope.results;
        }
    }
}
