using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace calraFen
{
    /// <summary>
    /// Settings kept as key and value: the values of the dialogs and views (column layout, import
    /// formats, statistic selections). Each value is written with its type, so it reads back as what
    /// was stored.
    /// </summary>
    /// <remarks>
    /// The XML form is an element holding one <c>&lt;Setting Key="…" Type="…"&gt;</c> per value: simple
    /// values as their invariant text, an <see cref="XmlElement"/> as itself, a string dictionary as
    /// <c>&lt;Item Key="…"&gt;</c> children and any other value in the form of the XML serializer.
    /// </remarks>
    public class FormSettings
    {
        private const string SettingElement = "Setting";
        private const string KeyAttribute = "Key";
        private const string TypeAttribute = "Type";
        private const string XmlType = "xml";
        private const string DictionaryType = "dictionary";

        /// <summary>
        /// Keys are compared ordinally, so "Width" and "width" are two different settings.
        /// </summary>
        private readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.Ordinal);

        /// <summary>The keys of the stored values.</summary>
        public IEnumerable<string> Keys => values.Keys;

        public bool HasSetting(string key) => values.ContainsKey(key);

        /// <summary>
        /// The value stored under <paramref name="key"/> as a <typeparamref name="T"/>, or
        /// <paramref name="defaultValue"/> when there is none or it does not convert.
        /// </summary>
        public T GetSetting<T>(string key, T defaultValue)
        {
            if (!values.TryGetValue(key, out object value))
            {
                return defaultValue;
            }

            if (value is T typed)
            {
                return typed;
            }

            try
            {
                // For a nullable T the conversion aims at the underlying type, so a stored "5"
                // read as int? gives 5.
                Type target = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                if (target.IsEnum)
                {
                    return (T)Enum.ToObject(target, Convert.ToInt32(value, CultureInfo.InvariantCulture));
                }
                if (value is string text)
                {
                    return (T)FromText(target, text);
                }
                // Both sides are convertible here: a stored int 3 read as long gives 3L, but 300
                // read as byte throws OverflowException and the default comes back.
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                {
                    return (T)Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception exc) when (exc is FormatException or InvalidCastException or OverflowException or ArgumentException)
            {
                // a value of another kind is no value of this one
            }

            // Also reached when the value is neither text nor convertible, e.g. a dictionary asked
            // for as an int.
            return defaultValue;
        }

        /// <summary>Stores <paramref name="value"/> under <paramref name="key"/>; null removes the key.</summary>
        public void StoreSetting<T>(string key, T value)
        {
            if (value is null)
            {
                values.Remove(key);
                return;
            }

            // ImportNode copies the element into a document of its own, so later edits to the
            // caller's document do not reach the stored value. GetSetting hands that stored copy
            // out as it is, not a further copy.
            values[key] = value is XmlElement element ? Detached(element) : value;
        }

        /// <summary>Removes every value whose key starts with <paramref name="prefix"/>.</summary>
        public void RemoveSettings(string prefix)
        {
            // The keys are copied first, because removing entries while enumerating the dictionary
            // would throw. An empty prefix matches every key and clears everything.
            foreach (string key in values.Keys.Where(k => k.StartsWith(prefix, StringComparison.Ordinal)).ToList())
            {
                values.Remove(key);
            }
        }

        /// <summary>
        /// Takes over the values written in <paramref name="element"/>; with <paramref name="overwrite"/>
        /// a value read replaces one stored under the same key, otherwise the stored one stays.
        /// </summary>
        public void ReadSettings(XmlElement element, bool overwrite)
        {
            if (element is null)
            {
                return;
            }

            foreach (XmlElement setting in element.ChildNodes.OfType<XmlElement>().Where(e => e.LocalName == SettingElement))
            {
                string key = setting.GetAttribute(KeyAttribute);
                // Without overwrite, a key already held is skipped before its value is even
                // parsed. A setting without a key is never taken over.
                if (string.IsNullOrEmpty(key) || (!overwrite && values.ContainsKey(key)))
                {
                    continue;
                }

                object value = ReadValue(setting);
                // Null from ReadValue (an xml or serialized setting without a child element)
                // leaves any value already under the key in place instead of removing it.
                if (value is not null)
                {
                    values[key] = value;
                }
            }
        }

        /// <summary>Writes the values whose key <paramref name="include"/> accepts, one element each.</summary>
        public void WriteSettings(XmlWriter writer, Func<string, bool> include)
        {
            // Ordinal key order keeps the written file the same from one save to the next when
            // nothing changed.
            foreach (KeyValuePair<string, object> pair in values.OrderBy(p => p.Key, StringComparer.Ordinal))
            {
                if (include(pair.Key))
                {
                    WriteValue(writer, pair.Key, pair.Value);
                }
            }
        }

        /// <summary>
        /// Reads the values of a settings file on the local disk, replacing those stored under the same keys.
        /// </summary>
        public void LoadFromFile(string path)
        {
            // With no resolver, no DTD or external entity is fetched while loading.
            var document = new XmlDocument { XmlResolver = null };
            using (Stream stream = File.OpenRead(path))
            {
                document.Load(stream);
            }

            ReadSettings(document.DocumentElement, true);
        }

        /// <summary>The settings an element holds; none for no element.</summary>
        public static FormSettings FromElement(XmlElement element)
        {
            var settings = new FormSettings();
            settings.ReadSettings(element, true);
            return settings;
        }

        /// <summary>All values as an element of the given name.</summary>
        public XmlElement ToElement(string name)
        {
            var document = new XmlDocument();
            // The nodes reach the document only when the writer is closed, so DocumentElement is
            // read after the using block.
            using (XmlWriter writer = document.CreateNavigator()!.AppendChild())
            {
                writer.WriteStartElement(name);
                WriteSettings(writer, _ => true);
                writer.WriteEndElement();
            }

            return document.DocumentElement!;
        }

        private static XmlElement Detached(XmlElement element)
        {
            var document = new XmlDocument();
            return (XmlElement)document.AppendChild(document.ImportNode(element, true))!;
        }

        private static void WriteValue(XmlWriter writer, string key, object value)
        {
            writer.WriteStartElement(SettingElement);
            writer.WriteAttributeString(KeyAttribute, key);
            switch (value)
            {
                case XmlElement element:
                    writer.WriteAttributeString(TypeAttribute, XmlType);
                    element.WriteTo(writer);
                    break;
                // Any IDictionary<string, string> is written this way and reads back as a
                // Dictionary<string, string>. A null item value writes no text and reads back as
                // "".
                case IDictionary<string, string> dictionary:
                    writer.WriteAttributeString(TypeAttribute, DictionaryType);
                    foreach (KeyValuePair<string, string> item in dictionary)
                    {
                        writer.WriteStartElement("Item");
                        writer.WriteAttributeString(KeyAttribute, item.Key);
                        writer.WriteString(item.Value);
                        writer.WriteEndElement();
                    }
                    break;
                default:
                    Type type = value.GetType();
                    // FullName carries no assembly, so on reading Type.GetType and then this
                    // assembly are searched. A type from another assembly reads back as its text.
                    writer.WriteAttributeString(TypeAttribute, type.FullName);
                    if (IsSimple(type))
                    {
                        writer.WriteString(ToText(value));
                    }
                    else
                    {
                        var namespaces = new XmlSerializerNamespaces();
                        // The empty prefix mapping keeps the serializer from adding xsi and xsd
                        // declarations to every setting.
                        namespaces.Add("", "");
                        new XmlSerializer(type).Serialize(writer, value, namespaces);
                    }
                    break;
            }
            writer.WriteEndElement();
        }

        private static object ReadValue(XmlElement setting)
        {
            string typeName = setting.GetAttribute(TypeAttribute);
            if (typeName == XmlType)
            {
                XmlElement content = setting.ChildNodes.OfType<XmlElement>().FirstOrDefault();
                return content is null ? null : Detached(content);
            }

            if (typeName == DictionaryType)
            {
                var dictionary = new Dictionary<string, string>();
                foreach (XmlElement item in setting.ChildNodes.OfType<XmlElement>())
                {
                    // Of two items with the same key, the later one wins.
                    dictionary[item.GetAttribute(KeyAttribute)] = item.InnerText;
                }
                return dictionary;
            }

            // A setting without a Type attribute is read as a string.
            Type type = string.IsNullOrEmpty(typeName)
                ? typeof(string)
                : Type.GetType(typeName) ?? typeof(FormSettings).Assembly.GetType(typeName);
            if (type is null)
            {
                // Of a kind this build does not know: kept as its text.
                return setting.InnerText;
            }

            try
            {
                if (IsSimple(type))
                {
                    return FromText(type, setting.InnerText);
                }

                XmlElement content = setting.ChildNodes.OfType<XmlElement>().FirstOrDefault();
                if (content is null)
                {
                    return null;
                }

                using var reader = new XmlNodeReader(content);
                return new XmlSerializer(type).Deserialize(reader);
            }
            catch (Exception exc) when (exc is FormatException or InvalidOperationException or OverflowException or ArgumentException)
            {
                // A value that no longer parses as its type is kept as its text. GetSetting then
                // tries to convert that text again, or returns the default.
                return setting.InnerText;
            }
        }

        /// <summary>
        /// ToText and FromText must agree on every type listed here, or a value will not read back
        /// as the type it was written as.
        /// </summary>
        private static bool IsSimple(Type type)
            => type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
               || type == typeof(DateTime) || type == typeof(Guid) || type == typeof(TimeSpan);

        /// <summary>
        /// Each form here is the one FromText reads back: a TimeSpan of 90 minutes as "PT1H30M", a
        /// bool as "true", an enum by its member name.
        /// </summary>
        private static string ToText(object value) => value switch
        {
            DateTime date => XmlConvert.ToString(date, XmlDateTimeSerializationMode.RoundtripKind),
            bool flag => XmlConvert.ToString(flag),
            TimeSpan span => XmlConvert.ToString(span),
            Enum enumValue => enumValue.ToString(),
            IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString() ?? ""
        };

        private static object FromText(Type type, string text)
        {
            if (type == typeof(string))
                return text;
            if (type == typeof(DateTime))
                return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
            // bool.TryParse takes "True" and "true", and XmlConvert.ToBoolean also takes "1" and
            // "0", so both written forms read back.
            if (type == typeof(bool))
                return bool.TryParse(text, out bool flag) ? flag : XmlConvert.ToBoolean(text);
            if (type == typeof(Guid))
                return Guid.Parse(text);
            if (type == typeof(TimeSpan))
                return XmlConvert.ToTimeSpan(text);
            // A char must be exactly one character long; "" and "ab" both throw FormatException.
            if (type == typeof(char))
                return text.Length == 1 ? text[0] : throw new FormatException(text);
            // Enum.Parse takes member names, a comma list of flags and plain numbers, all
            // case-sensitively.
            if (type.IsEnum)
                return Enum.Parse(type, text);
            // Invariant culture: "1.5" read as decimal is 1.5 whatever the user's culture.
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
