/*
 * Holds one shared HttpClient for REST calls, created once by the static constructor and reached
 * through Instance. SetupNewRequest resets the client's default headers to a single JSON Accept
 * header.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Essentials;
using Newtonsoft.Json;
using Plugin.Toast;
using BrameRo.Models;
using static BrameRo.Globals;

namespace BrameRo
{
    public class RestService
    {
        static readonly RestService _instance;
        HttpClient _client;
        static RestService()  
        {  
            _instance = new RestService();  
        }  
   
        RestService() 
        {  
            _client = new HttpClient();

            // BaseServerURI is read only once, so later changes to it leave the client unchanged;
            // if it is empty, requests need absolute URIs.
            if (BaseServerURI != null && BaseServerURI != "")
            {
                _client.BaseAddress = new Uri(BaseServerURI);
            }
        }  

        public static RestService Instance  
        {  
            get  
            {    
                return _instance;  
            }  
        }

        public HttpClient Client { get => _client; }

        public void SetupNewRequest()
        {
            // Default headers apply to every request on this shared client.
            Client.DefaultRequestHeaders.Clear();
            Client.DefaultRequestHeaders.Accept.Clear();
            Client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }
    }
}
