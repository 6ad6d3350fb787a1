// Stand-in for the maker's diagnostic library (LorbeZo.Diagnostic), which can't be had here:
// it writes plain lines to standard error.
using System;
using RestSharp;

namespace LorbeZo.Diagnostic
{
    public static class RestSharpLogger
    {
        public static void WriteRequest(RestClient client, RestRequest request)
        {
            Console.Error.WriteLine("REQUEST " + request.Method + " " + client.BuildUri(request));
            foreach (var parameter in request.Parameters)
            {
                Console.Error.WriteLine("  " + parameter.Type + " " + parameter.Name + ": " + parameter.Value);
            }
        }

        public static void WriteResponse(IRestResponse response)
        {
            Console.Error.WriteLine("RESPONSE " + (int)response.StatusCode + " " + response.Content);
        }
    }
}
