/*
 * Wraps System.Text.Json with one set of options: the custom DateTime and string-dictionary
 * converters, public fields included, trailing commas allowed, and relaxed escaping. Every call
 * builds a new options object, which lets the typeInfo overloads set TypeInfoResolver on it
 * without changing options used elsewhere.
 */
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;
using System.Text.Encodings.Web;

namespace IxreVik.Common;

public static class MyJsonSerializer
{
    public static JsonSerializerOptions GetMyJsonSerializerOptions() =>
        new JsonSerializerOptions
        {
            Converters =
            {
                new MyJsonConverter(),
                new MyStringDictionaryConverter()
            },
            IncludeFields = true,
            AllowTrailingCommas = true, //允许结尾存在多余的逗号

            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping //序列化 url 和中文的时候不会序列化成 unicode(\u0026 和 \u79d1)
        };

    public static T Deserialize<T>(string json) => JsonSerializer.Deserialize<T>(json, GetMyJsonSerializerOptions());

    public static T Deserialize<T>(string json, JsonTypeInfo<T> typeInfo)
    {
        var jsonSerializerOptions = GetMyJsonSerializerOptions();
        // Only the resolver is taken from typeInfo; its other options, such as its own converters
        // or naming policy, are replaced by the ones built here.
        jsonSerializerOptions.TypeInfoResolver = typeInfo.Options.TypeInfoResolver;

        return JsonSerializer.Deserialize<T>(json, jsonSerializerOptions);
    }

    public static string Serialize(object obj) => JsonSerializer.Serialize(obj, GetMyJsonSerializerOptions());

    public static string Serialize<T>(T obj, JsonTypeInfo<T> typeInfo)
    {
        var jsonSerializerOptions = GetMyJsonSerializerOptions();
        jsonSerializerOptions.TypeInfoResolver = typeInfo.Options.TypeInfoResolver;

        return JsonSerializer.Serialize(obj, jsonSerializerOptions);
    }
}
