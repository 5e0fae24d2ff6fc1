/*
 * Converts Dictionary<string, string> to and from a flat JSON object whose values are all strings;
 * Read walks the tokens itself and throws JsonException on any other shape.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace IxreVik.Common;

public class MyStringDictionaryConverter : JsonConverter<Dictionary<string, string>>
{
    public override Dictionary<string, string> Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        var dictionary = new Dictionary<string, string>();

        if (reader.TokenType != JsonTokenType.StartObject)
        {
            throw new JsonException("Expected StartObject token.");
        }

        while (reader.Read())
        {
            if (reader.TokenType == JsonTokenType.EndObject)
            {
                break;
            }

            if (reader.TokenType != JsonTokenType.PropertyName)
            {
                throw new JsonException("Expected PropertyName token.");
            }

            string key = reader.GetString();
            // Moves to the value; a number, null, array or nested object there throws, e.g.
            // {"a":1} fails.
            reader.Read();

            if (reader.TokenType != JsonTokenType.String)
            {
                throw new JsonException("Expected String token for value.");
            }

            string value = reader.GetString();
            // The indexer lets a repeated key keep its last value: {"a":"1","a":"2"} gives a =
            // "2".
            dictionary[key] = value;
        }

        return dictionary;
    }

    public override void Write(Utf8JsonWriter                     writer,
                               Dictionary<string, string>         value,
                               JsonSerializerOptions              options)
    {
        writer.WriteStartObject();

        foreach (var kvp in value)
        {
            writer.WritePropertyName(kvp.Key);
            // A null value is written as JSON null, while Read accepts only string values.
            writer.WriteStringValue(kvp.Value);
        }

        writer.WriteEndObject();
    }
}
