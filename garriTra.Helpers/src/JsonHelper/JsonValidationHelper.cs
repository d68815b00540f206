/*
 * Checks whether a JSON string fits the schema that Newtonsoft.Json.Schema generates from a .NET
 * type. It returns false on a parse error, a missing schema or any exception, and logs exceptions.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Schema;
using System.Runtime.CompilerServices;
using garriTra.Logger;

namespace garriTra.Helpers.JsonHelper
{
    public static class JsonValidationHelper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Valid(string jsonString, Type jsonType)
        {
            try
            {
                var token = JToken.Parse(jsonString);
                var generator = new JsonSchemaGenerator();
                var schema = generator.Generate(jsonType);
                if (schema == null)
                    return false;
                // The error messages gathered by IsValid are discarded, and only the pass or fail
                // result is returned.
                return token.IsValid(schema, out IList<string> errors);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed valid json");
                return false;
            }
        }
    }
}
