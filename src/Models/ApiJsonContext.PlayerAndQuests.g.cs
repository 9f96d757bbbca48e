using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace GalriRix.Models;

internal partial class ApiJsonContext : JsonSerializerContext, IJsonTypeInfoResolver
{
    private static JsonPropertyInfo[] PlayerStatePropInit(JsonSerializerOptions options)
    {
        JsonPropertyInfo[] array = new JsonPropertyInfo[11];
        JsonPropertyInfoValues<bool> values = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalriRix.Models.PlayerState),
            Converter = null,
            Getter = (object obj) => ((global::GalriRix.Models.PlayerState)obj).Online,
            Setter = delegate(object obj, bool value)
            {
                ((global::GalriRix.Models.PlayerState)obj).Online = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Online",
            JsonPropertyName = null
        };
        array[0] = JsonMetadataServices.CreatePropertyInfo(options, values);
        JsonPropertyInfoValues<string> values2 = new JsonPropertyInfoValues<string>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalriRix.Models.PlayerState),
            Converter = null,
            Getter = (object obj) => ((global::GalriRix.Models.PlayerState)obj).Species,
            Setter = delegate(object obj, string value)
            {
                ((global::GalriRix.Models.PlayerState)obj).Species = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Species",
            JsonPropertyName = null
        };
        array[1] = JsonMetadataServices.CreatePropertyInfo(options, values2);
        JsonPropertyInfoValues<double?> values3 = new JsonPropertyInfoValues<double?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalriRix.Models.PlayerState),
            Converter = null,
            Getter = (object obj) => ((global::GalriRix.Models.PlayerState)obj).Growth,
            Setter = delegate(object obj, double? value)
            {
                ((global::GalriRix.Models.PlayerState)obj).Growth = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Growth",
            JsonPropertyName = null
        };
        array[2] = JsonMetadataServices.CreatePropertyInfo(options, values3);
        JsonPropertyInfoValues<double?> values4 = new JsonPropertyInfoValues<double?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalriRix.Models.PlayerState),
            Converter = null,
            Getter = (object obj) => ((global::GalriRix.Models.PlayerState)obj).Health,
            Setter = delegate(object obj, double? value)
            {
                ((global::GalriRix.Models.PlayerState)obj).Health = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Health",
            JsonPropertyName = null
        };
        array[3] = JsonMetadataServices.CreatePropertyInfo(options, values4);
        JsonPropertyInfoValues<double?> values5 = new JsonPropertyInfoValues<double?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalriRix.Models.PlayerState),
            Converter = null,
            Getter = (object obj) => ((global::GalriRix.Models.PlayerState)obj).Stamina,
            Setter = delegate(object obj, double? value)
            {
                ((global::GalriRix.Models.PlayerState)obj).Stamina = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Stamina",
            JsonPropertyName = null
        };
        array[4] = JsonMetadataServices.CreatePropertyInfo(options, values5);
        JsonPropertyInfoValues<double?> values6 = new JsonPropertyInfoValues<double?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalriRix.Models.PlayerState),
            Converter = null,
            Getter = (object obj) => ((global::GalriRix.Models.PlayerState)obj).Hunger,
            Setter = delegate(object obj, double? value)
            {
                ((global::GalriRix.Models.PlayerState)obj).Hunger = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Hunger",
            JsonPropertyName = null
        };
        array[5] = JsonMetadataServices.CreatePropertyInfo(options, values6);
        JsonPropertyInfoValues<double?> values7 = new JsonPropertyInfoValues<double?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalriRix.Models.PlayerState),
            Converter = null,
            Getter = (object obj) => ((global::GalriRix.Models.PlayerState)obj).Thirst,
            Setter = delegate(object obj, double? value)
            {
                ((global::GalriRix.Models.PlayerState)obj).Thirst = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Thirst",
            JsonPropertyName = null
        };
        array[6] = JsonMetadataServices.CreatePropertyInfo(options, values7);
        JsonPropertyInfoValues<double?> values8 = new JsonPropertyInfoValues<double?>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalriRix.Models.PlayerState),
            Converter = null,
            Getter = (object obj) => ((global::GalriRix.Models.PlayerState)obj).Oxygen,
            Setter = delegate(object obj, double? value)
            {
                ((global::GalriRix.Models.PlayerState)obj).Oxygen = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Oxygen",
            JsonPropertyName = null
        };
        array[7] = JsonMetadataServices.CreatePropertyInfo(options, values8);
        JsonPropertyInfoValues<bool> values9 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalriRix.Models.PlayerState),
            Converter = null,
            Getter = (object obj) => ((global::GalriRix.Models.PlayerState)obj).Prime,
            Setter = delegate(object obj, bool value)
            {
                ((global::GalriRix.Models.PlayerState)obj).Prime = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Prime",
            JsonPropertyName = null
        };
        array[8] = JsonMetadataServices.CreatePropertyInfo(options, values9);
        JsonPropertyInfoValues<bool> values10 = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalriRix.Models.PlayerState),
            Converter = null,
            Getter = (object obj) => ((global::GalriRix.Models.PlayerState)obj).Paused,
            Setter = delegate(object obj, bool value)
            {
                ((global::GalriRix.Models.PlayerState)obj).Paused = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Paused",
            JsonPropertyName = null
        };
        array[9] = JsonMetadataServices.CreatePropertyInfo(options, values10);
        JsonPropertyInfoValues<global::GalriRix.Models.StorageSlot[]> values11 = new JsonPropertyInfoValues<global::GalriRix.Models.StorageSlot[]>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalriRix.Models.PlayerState),
            Converter = null,
            Getter = (object obj) => ((global::GalriRix.Models.PlayerState)obj).StorageSlots,
            Setter = delegate(object obj, global::GalriRix.Models.StorageSlot[] value)
            {
                ((global::GalriRix.Models.PlayerState)obj).StorageSlots = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "StorageSlots",
            JsonPropertyName = null
        };
        array[10] = JsonMetadataServices.CreatePropertyInfo(options, values11);
        return array;
    }

    private void PlayerStateSerializeHandler(Utf8JsonWriter writer, global::GalriRix.Models.PlayerState? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }
        writer.WriteStartObject();
        writer.WriteBoolean(PropName_Online, value.Online);
        writer.WriteString(PropName_Species, value.Species);
        writer.WritePropertyName(PropName_Growth);
        JsonSerializer.Serialize(writer, value.Growth, NullableDouble);
        writer.WritePropertyName(PropName_Health);
        JsonSerializer.Serialize(writer, value.Health, NullableDouble);
        writer.WritePropertyName(PropName_Stamina);
        JsonSerializer.Serialize(writer, value.Stamina, NullableDouble);
        writer.WritePropertyName(PropName_Hunger);
        JsonSerializer.Serialize(writer, value.Hunger, NullableDouble);
        writer.WritePropertyName(PropName_Thirst);
        JsonSerializer.Serialize(writer, value.Thirst, NullableDouble);
        writer.WritePropertyName(PropName_Oxygen);
        JsonSerializer.Serialize(writer, value.Oxygen, NullableDouble);
        writer.WriteBoolean(PropName_Prime, value.Prime);
        writer.WriteBoolean(PropName_Paused, value.Paused);
        writer.WritePropertyName(PropName_StorageSlots);
        StorageSlotArraySerializeHandler(writer, value.StorageSlots);
        writer.WriteEndObject();
    }

    public JsonTypeInfo<PrimeBalance> PrimeBalance => _PrimeBalance ?? (_PrimeBalance = (JsonTypeInfo<PrimeBalance>)Options.GetTypeInfo(typeof(PrimeBalance)));

    private JsonTypeInfo<PrimeBalance> Create_PrimeBalance(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<PrimeBalance>(options, out JsonTypeInfo<PrimeBalance> jsonTypeInfo))
        {
            JsonObjectInfoValues<PrimeBalance> objectInfo = new JsonObjectInfoValues<PrimeBalance>
            {
                ObjectCreator = () => new PrimeBalance(),
                PropertyMetadataInitializer = (JsonSerializerContext _) => PrimeBalancePropInit(options),
                SerializeHandler = PrimeBalanceSerializeHandler
            };
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    private static JsonPropertyInfo[] PrimeBalancePropInit(JsonSerializerOptions options)
    {
        JsonPropertyInfo[] array = new JsonPropertyInfo[2];
        JsonPropertyInfoValues<int> values = new JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalriRix.Models.PrimeBalance),
            Converter = null,
            Getter = (object obj) => ((global::GalriRix.Models.PrimeBalance)obj).Remaining,
            Setter = delegate(object obj, int value)
            {
                ((global::GalriRix.Models.PrimeBalance)obj).Remaining = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Remaining",
            JsonPropertyName = null
        };
        array[0] = JsonMetadataServices.CreatePropertyInfo(options, values);
        JsonPropertyInfoValues<int> values2 = new JsonPropertyInfoValues<int>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalriRix.Models.PrimeBalance),
            Converter = null,
            Getter = (object obj) => ((global::GalriRix.Models.PrimeBalance)obj).Limit,
            Setter = delegate(object obj, int value)
            {
                ((global::GalriRix.Models.PrimeBalance)obj).Limit = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Limit",
            JsonPropertyName = null
        };
        array[1] = JsonMetadataServices.CreatePropertyInfo(options, values2);
        return array;
    }

    private void PrimeBalanceSerializeHandler(Utf8JsonWriter writer, global::GalriRix.Models.PrimeBalance? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }
        writer.WriteStartObject();
        writer.WriteNumber(PropName_Remaining, value.Remaining);
        writer.WriteNumber(PropName_Limit, value.Limit);
        writer.WriteEndObject();
    }

    public JsonTypeInfo<QuestBoard> QuestBoard => _QuestBoard ?? (_QuestBoard = (JsonTypeInfo<QuestBoard>)Options.GetTypeInfo(typeof(QuestBoard)));

    private JsonTypeInfo<QuestBoard> Create_QuestBoard(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<QuestBoard>(options, out JsonTypeInfo<QuestBoard> jsonTypeInfo))
        {
            JsonObjectInfoValues<QuestBoard> objectInfo = new JsonObjectInfoValues<QuestBoard>
            {
                ObjectCreator = () => new QuestBoard(),
                PropertyMetadataInitializer = (JsonSerializerContext _) => QuestBoardPropInit(options),
                SerializeHandler = QuestBoardSerializeHandler
            };
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }

    private static JsonPropertyInfo[] QuestBoardPropInit(JsonSerializerOptions options)
    {
        JsonPropertyInfo[] array = new JsonPropertyInfo[3];
        JsonPropertyInfoValues<bool> values = new JsonPropertyInfoValues<bool>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalriRix.Models.QuestBoard),
            Converter = null,
            Getter = (object obj) => ((global::GalriRix.Models.QuestBoard)obj).Enabled,
            Setter = delegate(object obj, bool value)
            {
                ((global::GalriRix.Models.QuestBoard)obj).Enabled = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Enabled",
            JsonPropertyName = null
        };
        array[0] = JsonMetadataServices.CreatePropertyInfo(options, values);
        JsonPropertyInfoValues<long> values2 = new JsonPropertyInfoValues<long>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalriRix.Models.QuestBoard),
            Converter = null,
            Getter = (object obj) => ((global::GalriRix.Models.QuestBoard)obj).ServerTime,
            Setter = delegate(object obj, long value)
            {
                ((global::GalriRix.Models.QuestBoard)obj).ServerTime = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "ServerTime",
            JsonPropertyName = null
        };
        array[1] = JsonMetadataServices.CreatePropertyInfo(options, values2);
        JsonPropertyInfoValues<global::GalriRix.Models.QuestPeriod[]> values3 = new JsonPropertyInfoValues<global::GalriRix.Models.QuestPeriod[]>
        {
            IsProperty = true,
            IsPublic = true,
            IsVirtual = false,
            DeclaringType = typeof(global::GalriRix.Models.QuestBoard),
            Converter = null,
            Getter = (object obj) => ((global::GalriRix.Models.QuestBoard)obj).Periods,
            Setter = delegate(object obj, global::GalriRix.Models.QuestPeriod[] value)
            {
                ((global::GalriRix.Models.QuestBoard)obj).Periods = value;
            },
            IgnoreCondition = null,
            HasJsonInclude = false,
            IsExtensionData = false,
            NumberHandling = null,
            PropertyName = "Periods",
            JsonPropertyName = null
        };
        array[2] = JsonMetadataServices.CreatePropertyInfo(options, values3);
        return array;
    }

    private void QuestBoardSerializeHandler(Utf8JsonWriter writer, global::GalriRix.Models.QuestBoard? value)
    {
        if (value == null)
        {
            writer.WriteNullValue();
            return;
        }
        writer.WriteStartObject();
        writer.WriteBoolean(PropName_Enabled, value.Enabled);
        writer.WriteNumber(PropName_ServerTime, value.ServerTime);
        writer.WritePropertyName(PropName_Periods);
        QuestPeriodArraySerializeHandler(writer, value.Periods);
        writer.WriteEndObject();
    }

    public JsonTypeInfo<QuestEntry> QuestEntry => _QuestEntry ?? (_QuestEntry = (JsonTypeInfo<QuestEntry>)Options.GetTypeInfo(typeof(QuestEntry)));

    private JsonTypeInfo<QuestEntry> Create_QuestEntry(JsonSerializerOptions options)
    {
        if (!TryGetTypeInfoForRuntimeCustomConverter<QuestEntry>(options, out JsonTypeInfo<QuestEntry> jsonTypeInfo))
        {
            JsonObjectInfoValues<QuestEntry> objectInfo = new JsonObjectInfoValues<QuestEntry>
            {
                ObjectCreator = () => new QuestEntry(),
                PropertyMetadataInitializer = (JsonSerializerContext _) => QuestEntryPropInit(options),
                SerializeHandler = QuestEntrySerializeHandler
            };
            jsonTypeInfo = JsonMetadataServices.CreateObjectInfo(options, objectInfo);
            jsonTypeInfo.NumberHandling = null;
        }
        jsonTypeInfo.OriginatingResolver = this;
        return jsonTypeInfo;
    }
}
