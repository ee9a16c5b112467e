/*
 * Fetches an equipment list from the REST service for an eBaleID and hardware ID pair and
 * deserializes the JSON reply into EBaleData items. Each instance owns one HttpHelper bound to its
 * auth token.
 */
using Belbeza.Models;
using Belbeza.Repository.Exceptions;
using Belbeza.Repository.Interface;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using Belbeza.Utils;

namespace Belbeza.Repository.Rest
{
    public abstract class RestJsonRepository : IJsonRepository
    {
        private readonly HttpHelper _http;

        public RestJsonRepository(string authToken)
        {
            _http = new HttpHelper(authToken);
        }


        /// <summary>
        /// HTTP failures propagate from HttpHelper. A non-null response whose list is null returns
        /// null.
        /// </summary>
        public async System.Threading.Tasks.Task<List<EBaleData>> GetEquipmentList(string eBaleID, String hardwareID){
            Dictionary<String, String> urlParameters = new Dictionary<string, string>();
            urlParameters.Add("eBaleID", eBaleID);
            urlParameters.Add("hardwardID", hardwareID);
            string json = await _http.InvokeApiGetCall("api/belbeza/GetEGData", urlParameters);
            EBaleDataResponse result = JsonConvert.DeserializeObject<EBaleDataResponse>(json);
            // DeserializeObject yields null for an empty body or a JSON null, which becomes an
            // empty list here.
            if(result == null){
                return new List<EBaleData>();
            }
            return result.list;
        }
    }
}
