/*
 * Reads and writes DateTime values as JSON strings in one fixed format, by default
 * Consts.MyTimeFormat_Perfect, using the invariant culture both ways, so writing and then reading
 * with the same format gives the value back.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace IxreVik.Common;

public class MyJsonConverter : JsonConverter<DateTime>
{
    private string _dateTimeFormat;

    public MyJsonConverter() => _dateTimeFormat = Consts.MyTimeFormat_Perfect;

    public MyJsonConverter(string dateTimeFormat) => _dateTimeFormat = dateTimeFormat;

    public override DateTime Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // Text that does not match the format exactly makes deserialization fail with
        // JsonException instead of falling back to other formats.
        if (DateTime.TryParseExact(reader.GetString(), _dateTimeFormat, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var result))
        {
            return result;
        }
        else
        {
            throw new JsonException($"日期格式不正确, 应当是: {_dateTimeFormat}");
        }
    }

    public override void Write(Utf8JsonWriter writer, DateTime value, JsonSerializerOptions options)
    {
        writer.WriteStringValue(value.ToString(_dateTimeFormat, System.Globalization.CultureInfo.InvariantCulture));
    }
}
