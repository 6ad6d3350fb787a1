/*
 * Turns a failed REST response into an exception, preferring the service's JSON error body.
 * GetExeption tries the parsed body first, then the transport exception, then the transport
 * message, and last the HTTP status.
 */
using System;
using System.Text;
using RestSharp;
using LorbeZo.Diagnostic;
using LorbeZo.Security.Serialization;

namespace LorbeZo.Security.Plugins.ApiREST.DTO
{
    class Error
    {

        public string code;
        public string message;
        public string timestamp;
        public System.Collections.Generic.List<SubError> subErrors;

        /// <summary>
        /// Null when the body is not JSON, such as a proxy's error page.
        /// </summary>
        internal static Error FromJson(string json)
        {
            try
            {
                return SerializerFactory<Error>.Create(LorbeZo.Security.Serialization.SerializerType.Json).Deserialize(json);
            }
            catch (Newtonsoft.Json.JsonException)
            {
                return null;
            }
        }

        /// <summary>
        /// Writes "code - message" on the first line and one "field - rejectedValue - message" line
        /// per sub error, each ending in a newline; null members print as empty text.
        /// </summary>
        public string GetCompleteErrorMessage()
        {
            StringBuilder sMsg = new StringBuilder();

            sMsg.AppendLine(code + " - " + message);

            if (subErrors != null)
            {
                foreach (var item in subErrors)
                {
                    sMsg.AppendLine(item.field + " - " + item.rejectedValue + " - " + item.message);
                }
            }

            return sMsg.ToString();

        }

        internal static Exception GetExeption(IRestResponse response)
        {
            Exception exeption = null;

            // A body that is not the error JSON, or a literal null, falls through to the other sources.
            var error = String.IsNullOrEmpty(response.Content) ? null : Error.FromJson(response.Content);
            // Any JSON object parses, even one without these members, and then yields a message
            // built from empty fields.
            if (error != null)
            {
                exeption = new Exception(error.GetCompleteErrorMessage());
            }
            else if (response.ErrorException != null)
            {
                // The transport exception is returned as is, keeping its own type.
                exeption = response.ErrorException;
            }
            else if (response.ErrorMessage != null)
            {
                exeption = new Exception(response.ErrorMessage);
            }
            else
            {
                // Example: a 401 with an empty body and no transport error gives "Unauthorized - "
                // followed by the status description.
                exeption = new Exception(response.StatusCode + " - " + response.StatusDescription);
            }

            return exeption;
        }

        public class SubError
        {
            public string field;
            public string rejectedValue;
            public string message;
        }
    }
}
