// Stands in for bralevoSettings<T> of bralevoLib, the product maker's library, which no package registry serves.
using System.Globalization;
using System.Xml;
using System.Xml.Serialization;

namespace bralevoLib;

/// <summary>
/// Base of a program's settings file: a settings class derives from it with itself as
/// <typeparamref name="T"/> and is written to and read from its file as XML.
/// </summary>
/// <remarks>
/// Next to the properties of the derived class, the file holds the values stored with
/// <see cref="SetValue{TValue}(string, TValue)"/> under <c>Values</c>, and every element that no
/// member maps is kept in <see cref="BodyContent"/> and written back as it was read.
/// </remarks>
public class bralevoSettings<T> where T : bralevoSettings<T>
{
    private static readonly XmlSerializer Serializer = new(typeof(T));

    /// <summary>Whether the settings were read from a file.</summary>
    [XmlIgnore]
    public bool HasFile { get; set; }

    /// <summary>The values stored by key.</summary>
    [XmlArray("Values")]
    [XmlArrayItem("Value")]
    public List<bralevoSettingValue> Values { get; set; } = [];

    /// <summary>The elements of the file that no member maps.</summary>
    [XmlAnyElement]
    public XmlElement[]? BodyContent { get; set; }

    /// <summary>
    /// The value stored under <paramref name="key"/>, or <paramref name="defaultValue"/> when none is.
    /// </summary>
    /// <exception cref="FormatException">the stored text does not read as a <typeparamref name="TValue"/></exception>
    public TValue GetValue<TValue>(string key, TValue defaultValue)
    {
        var entry = Values.Find(v => v.Key == key);
        return entry == null ? defaultValue : FromText<TValue>(entry.Text);
    }

    /// <summary>
    /// Stores <paramref name="value"/> under <paramref name="key"/>; <see langword="null"/> removes the key.
    /// </summary>
    public void SetValue<TValue>(string key, TValue value)
    {
        Values.RemoveAll(v => v.Key == key);
        if (value != null)
        {
            Values.Add(new bralevoSettingValue { Key = key, Text = ToText(value) });
        }
    }

    /// <summary>
    /// Reads the settings in the file at <paramref name="path"/> into <paramref name="settings"/>.
    /// </summary>
    /// <returns>
    /// <see langword="true"/> when the file was read; <see langword="false"/> when there is no file,
    /// <paramref name="settings"/> then staying as it was.
    /// </returns>
    /// <exception cref="InvalidOperationException">the file does not hold settings of this kind</exception>
    public static bool OpenFile(string path, ref T settings)
    {
        if (!File.Exists(path))
        {
            return false;
        }

        using var stream = File.OpenRead(path);
        settings = (T)Serializer.Deserialize(stream)!;
        return true;
    }

    /// <summary>
    /// Writes <paramref name="settings"/> to the file at <paramref name="path"/>, replacing what it held.
    /// </summary>
    public static void SaveFile(string path, T settings)
    {
        // Written out whole before the file is touched, so a failure leaves the old file as it was.
        using var buffer = new MemoryStream();
        Serializer.Serialize(buffer, settings);
        File.WriteAllBytes(path, buffer.ToArray());
    }

    private static string ToText(object value) => value switch
    {
        DateTime date => XmlConvert.ToString(date, XmlDateTimeSerializationMode.RoundtripKind),
        bool flag => XmlConvert.ToString(flag),
        IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
        _ => value.ToString() ?? "",
    };

    private static TValue FromText<TValue>(string text)
    {
        Type type = typeof(TValue);
        object value;
        if (type == typeof(string))
        {
            value = text;
        }
        else if (type == typeof(DateTime))
        {
            value = XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
        }
        else if (type == typeof(bool))
        {
            value = XmlConvert.ToBoolean(text);
        }
        else if (type == typeof(Guid))
        {
            value = Guid.Parse(text);
        }
        else
        {
            value = Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
        return (TValue)value;
    }
}

/// <summary>One value of a settings file: its key and its text.</summary>
public class bralevoSettingValue
{
    [XmlAttribute("Key")]
    public string Key { get; set; } = "";

    [XmlText]
    public string Text { get; set; } = "";
}
