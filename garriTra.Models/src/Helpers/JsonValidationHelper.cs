/*
 * Checks whether a JSON string matches the schema Json.NET generates from a .NET type. It answers
 * false for malformed JSON, a null schema, a mismatch or any exception thrown along the way.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using System.Runtime.CompilerServices;

namespace garriTra.Models.Helpers
{
    public static class JsonValidationHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Valid(string jsonString, Type jsonType)
        {
            try
            {
                var obj = JToken.Parse(jsonString);
                var generator = new JsonSchemaGenerator();
                var schema = generator.Generate(jsonType);
                if (schema == null)
                    return false;

                IList<string> messages;
                // The validation messages are discarded, and only the overall result is returned.
                return obj.IsValid(schema, out messages);
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
