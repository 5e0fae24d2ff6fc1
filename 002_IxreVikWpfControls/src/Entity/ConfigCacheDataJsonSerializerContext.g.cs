#nullable disable

namespace IxreVik.WpfControls.Entity
{
    [global::System.Text.Json.Serialization.JsonSerializable(typeof(global::IxreVik.WpfControls.Entity.ConfigCacheData))]
    internal partial class ConfigCacheDataJsonSerializerContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
