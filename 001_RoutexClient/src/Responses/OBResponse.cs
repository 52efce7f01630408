using System.Text.Json;
using Alnerel.Routex.Client.Internal;
using Alnerel.Routex.Client.Models;

namespace Alnerel.Routex.Client.Responses;

/// <summary>
/// The response to an operation: a Result, a Dialog, a Redirect or a RedirectHandle.
/// </summary>
public abstract class OBResponse
{
    private readonly JsonElement _json;

    protected OBResponse(JsonElement json) => _json = json;

    /// <summary>
    /// The first key found decides the variant, checked in the order Result, Dialog, Redirect,
    /// RedirectHandle, so an object with several keys is read as the earliest. An object with none
    /// of them throws InvalidOperationException.
    /// </summary>
    public static OBResponse FromJson(JsonElement json)
    {
        if (json.TryGetProperty("Result", out _))
            return Responses.Result.FromJson(json);
        if (json.TryGetProperty("Dialog", out _))
            return Dialog.FromJson(json);
        if (json.TryGetProperty("Redirect", out _))
            return Redirect.FromJson(json);
        if (json.TryGetProperty("RedirectHandle", out _))
            return RedirectHandle.FromJson(json);
        throw new InvalidOperationException("Unknown OBResponse type");
    }

    /// <summary>
    /// Returns the element this response was built from, unchanged, including keys the typed
    /// properties ignore.
    /// </summary>
    public JsonElement ToJson() => _json;
}

/// <summary>The provider demands interactive input, described by <see cref="Input"/>.</summary>
public sealed class Dialog : OBResponse
{
    public DialogContext? Context { get; }
    public string? Message { get; }
    public Image? Image { get; }
    public DialogInput Input { get; }

    private Dialog(JsonElement json) : base(json)
    {
        var d = json.GetProperty("Dialog");
        // A missing context or message, or a non-string value such as JSON null, leaves the
        // property null instead of throwing.
        if (d.TryGetProperty("context", out var ctx) && ctx.ValueKind == JsonValueKind.String)
            Context = EnumMapping.ParseEnum<DialogContext>(ctx.GetString());
        if (d.TryGetProperty("message", out var msg) && msg.ValueKind == JsonValueKind.String)
            Message = msg.GetString();
        // Image is read only when it is a JSON object. mimeType and data are then required:
        // GetProperty throws KeyNotFoundException when one is missing, and invalid Base64 throws
        // FormatException.
        if (d.TryGetProperty("image", out var img) && img.ValueKind == JsonValueKind.Object)
            Image = new()
            {
                MimeType = img.GetProperty("mimeType").GetString()!,
                Data = Convert.FromBase64String(img.GetProperty("data").GetString()!),
                HhdUcData = img.TryGetProperty("hhdUcData", out var hhd) && hhd.ValueKind == JsonValueKind.String ? Convert.FromBase64String(hhd.GetString()!) : null,
            };
        // Input is required: a Dialog without an input key throws KeyNotFoundException.
        var input = d.GetProperty("input");
        Input = ParseInput(input);
    }

    /// <summary>
    /// Checks Confirmation, Selection and Field in that order, and the first key present wins. None
    /// of them throws InvalidOperationException.
    /// </summary>
    private static DialogInput ParseInput(JsonElement input)
    {
        if (input.TryGetProperty("Confirmation", out var confirmation))
            return new Confirmation(new ConfirmationContext(Base64Helpers.Decode(confirmation.GetProperty("context").GetString()!)))
            {
                // Read only when it is a JSON number. GetInt32 throws FormatException for a number
                // that is not a whole Int32, such as 1.5.
                PollingDelaySecs = confirmation.TryGetProperty("pollingDelaySecs", out var pdelay) && pdelay.ValueKind == JsonValueKind.Number ? pdelay.GetInt32() : null,
            };
        if (input.TryGetProperty("Selection", out var selection))
        {
            // Options keep the order of the JSON array. An empty array gives an empty Options
            // list.
            var options = new List<SelectionOption>();
            foreach (var o in selection.GetProperty("options").EnumerateArray())
                options.Add(new()
                {
                    Key = o.GetProperty("key").GetString()!,
                    Label = o.GetProperty("label").GetString()!,
                    Explanation = o.TryGetProperty("explanation", out var expl) && expl.ValueKind == JsonValueKind.String ? expl.GetString() : null,
                });
            return new Selection(new InputContext(Base64Helpers.Decode(selection.GetProperty("context").GetString()!)))
            {
                Options = options.ToArray(),
            };
        }
        if (input.TryGetProperty("Field", out var field))
            return new Field(new InputContext(Base64Helpers.Decode(field.GetProperty("context").GetString()!)))
            {
                Type = EnumMapping.ParseEnum<InputType>(field.GetProperty("type").GetString()),
                SecrecyLevel = EnumMapping.ParseEnum<SecrecyLevel>(field.GetProperty("secrecyLevel").GetString()),
                MinLength = field.TryGetProperty("minLength", out var minLen) && minLen.ValueKind == JsonValueKind.Number ? minLen.GetInt32() : null,
                MaxLength = field.TryGetProperty("maxLength", out var maxLen) && maxLen.ValueKind == JsonValueKind.Number ? maxLen.GetInt32() : null,
            };
        throw new InvalidOperationException("Unknown dialog input type");
    }

    internal static Dialog FromJson(JsonElement json) => new(json);
}

/// <summary>What input a Dialog demands: a <see cref="Confirmation"/>, a <see cref="Selection"/>,
/// or a <see cref="Field"/>.</summary>
public abstract class DialogInput
{
    /// <summary>
    /// The private protected constructor keeps subclasses inside this assembly, so Confirmation,
    /// Selection and Field stay the only variants.
    /// </summary>
    private protected DialogInput() { }
}

/// <summary>A polling dialog: nothing to enter, only a confirmation with <see cref="Context"/>.</summary>
public sealed class Confirmation : DialogInput
{
    public ConfirmationContext Context { get; }
    public int? PollingDelaySecs { get; init; }

    internal Confirmation(ConfirmationContext context) => Context = context;
}

/// <summary>The provider demands a choice of one of the <see cref="Options"/>.</summary>
public sealed class Selection : DialogInput
{
    public required IReadOnlyList<SelectionOption> Options { get; init; }
    public InputContext Context { get; }

    internal Selection(InputContext context) => Context = context;
}

/// <summary>One option of a <see cref="Selection"/> dialog.</summary>
public sealed class SelectionOption
{
    public required string Key { get; init; }
    public required string Label { get; init; }
    public string? Explanation { get; init; }
}

/// <summary>The provider demands a text input.</summary>
public sealed class Field : DialogInput
{
    /// <summary>Which input the dialog wants.</summary>
    public required InputType Type { get; init; }
    public required SecrecyLevel SecrecyLevel { get; init; }
    /// <summary>Smallest length of a valid value, if given.</summary>
    public int? MinLength { get; init; }
    /// <summary>Largest length of a valid value, if given.</summary>
    public int? MaxLength { get; init; }
    public InputContext Context { get; }

    internal Field(InputContext context) => Context = context;
}

/// <summary>An image shown as part of a dialog.</summary>
public sealed class Image
{
    public required string MimeType { get; init; }
    public required byte[] Data { get; init; }
    public byte[]? HhdUcData { get; init; }
}

/// <summary>A non-interactive response together with the session data the server sent.</summary>
/// <typeparam name="TResult">Type of the service-specific <see cref="Result"/>.</typeparam>
public sealed class NonInteractiveResponse<TResult>
{
    public required TResult Result { get; init; }
    public byte[]? Session { get; init; }
    public byte[]? ConnectionData { get; init; }
}
