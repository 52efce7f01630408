/*
 * Collects shared helpers and small types for the application. It holds file-name constants for
 * the current storage layout and the older version-6 layout, and converts simple values to and
 * from invariant text. It builds the global autocomplete lists from the entry and tag tables. It
 * also declares the XML-serialized settings object, whose ignored properties read and write
 * through Global.AppSettings or the base class's GetValue/SetValue store. The remaining types are
 * a list filter, a fixed colour palette with a lookup for version-5 colour values, several
 * event-argument classes, and schedule classes that only hold data.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Xml.Serialization;
using calraFen.ViewModels;
using bralevoLib;
using static calraFen.Data;
using System.Xml;

namespace calraFen
{
    internal class GlobalHelper
    {
        internal const string AccountExtension = ".koracc";
        internal const string AccountExtensionVersion6 = ".xml";
        internal readonly string ApplicationName = "calraFen";

        internal readonly string FileBaseSettings = "BaseSettings.ini";
        internal readonly string FileSettings = "Settings.korcfg";
        /// <summary>
        /// The current layout has two such files: settings first, then shared data.
        /// </summary>
        internal string[] SettingsAndSharedFiles
        {
            get
            {
                return [FileSettings, FileShared];
            }
        }

        internal readonly string FileShared = "Shared.kordata";
        internal readonly string FileSettingsVersion6 = "calraFen.xml";
        internal readonly string FileCategoriesVersion6 = "Categories.xml";
        internal readonly string FileObjectsVersion6 = "Objects.xml";
        internal readonly string FileRulesVersion6 = "Rules.xml";
        internal readonly string FileAccountListVersion6 = "Accounts.xml";
        internal readonly string FileAccountListTextVersion6 = "Accounts.txt";
        internal readonly string FileColumnsVersion6 = "Columns.xml";
        internal readonly string FileFormSettingsVersion6 = "FormSettings.xml";
        internal string[] AccountListsVersion6
        {
            get
            {
                return [FileAccountListVersion6, FileAccountListTextVersion6];
            }
        }
        internal string[] SharedDataFilesVersion6
        {
            get
            {
                return [FileCategoriesVersion6, FileObjectsVersion6, FileRulesVersion6];
            }
        }
        internal string[] SettingsAndSharedFilesVersion6
        {
            get
            {
                // The order is the settings file, then categories, objects and rules, then form
                // settings and columns, which gives six names.
                return [.. new string[] { FileSettingsVersion6 }.Concat(SharedDataFilesVersion6).Append(FileFormSettingsVersion6).Append(FileColumnsVersion6)];
            }
        }
        internal string[] FilesVersion6
        {
            get
            {
                // Yields eight names: the six settings and shared-data files followed by the XML
                // and text account lists.
                return [.. SettingsAndSharedFilesVersion6.Concat(AccountListsVersion6)];
            }
        }


        /// <summary>
        /// Formats the handled types with invariant culture, so the decimal 1.5m always becomes
        /// "1.5" whatever the user's locale. ValueFromString reads such text back.
        /// </summary>
        public static string ValueToString(object value)
        {
            if (value is char)
            {
                return ((char)value).ToString();
            }
            if (value is string)
            {
                return value as string;
            }
            if (value is Int32)
            {
                return ((Int32)value).ToString(NumberFormatInfo.InvariantInfo);
            }
            if (value is Decimal)
            {
                return ((Decimal)value).ToString(NumberFormatInfo.InvariantInfo);
            }
            if (value is DateTime)
            {
                return ((DateTime)value).ToString(DateTimeFormatInfo.InvariantInfo);
            }
            if (value is Boolean)
            {
                return ((Boolean)value).ToString(NumberFormatInfo.InvariantInfo);
            }
            // Any other type, and null, gives an empty string rather than an exception.
            return string.Empty;
        }

        public static object ValueFromString(string type, string value)
        {
            // Lowercasing makes the match case-insensitive, so "Int32", "DateTime" and "Boolean"
            // all reach their cases.
            type = type.ToLowerInvariant();
            switch (type)
            {
                case ("char"):
                    return Convert.ToChar(value);
                case ("string"):
                    return Convert.ToString(value);
                // The prefix test catches every type name starting with "int", such as "int32",
                // and converts it with ToInt32.
                case string t when t.StartsWith("int"):
                    return Convert.ToInt32(value, NumberFormatInfo.InvariantInfo);
                case ("decimal"):
                    return Convert.ToDecimal(value, NumberFormatInfo.InvariantInfo);
                case ("datetime"):
                    return Convert.ToDateTime(value, DateTimeFormatInfo.InvariantInfo);
                case ("boolean"):
                    return Convert.ToBoolean(value, NumberFormatInfo.InvariantInfo);
            }
            // An unknown type name returns an empty string, not null. Text that does not parse as
            // a known type throws from Convert.
            return string.Empty;
        }
    }
    public class AutoCompleteEventArgs : EventArgs
    {
        /// <summary>
        /// Building the arguments rebuilds the global recipient, purpose and tag lists as a side
        /// effect. This happens only when they do not exist yet or a refresh is forced.
        /// </summary>
        public AutoCompleteEventArgs(bool forceRefresh)
        {
            if (Global.recipient == null | forceRefresh)
            {
                Stopwatch sw = new Stopwatch();
                sw.Start();
                Global.recipient = new StringCollection();
                Global.purpose = new StringCollection();
                Global.tags = new StringCollection();

                // Deleted rows are dropped first because reading the field values of a deleted
                // DataRow throws.
                var rows = Global.dataStorage.Entries.Cast<EntriesRow>()
                    .Where(br => br.RowState != DataRowState.Deleted)
                    .ToList();
                // A payee name is offered only when at least two non-deleted entries carry it,
                // ignoring case. The first spelling seen becomes the group key, so "Bakery" and
                // "bakery" add "Bakery" once, while a name used only once is left out.
                foreach (string name in rows.Select(br => Global.Payees.NameOf(br))
                    .Where(name => !string.IsNullOrWhiteSpace(name))
                    .GroupBy(name => name, StringComparer.OrdinalIgnoreCase)
                    .Where(g => g.Count() > 1)
                    .Select(g => g.Key))
                {
                    Global.recipient.Add(name);
                }
                // Purposes follow the same at-least-twice, case-insensitive rule. IsPurposeNull is
                // checked first so that null purposes are never read.
                foreach (string purpose in rows.Where(br => !br.IsPurposeNull() && !string.IsNullOrWhiteSpace(br.Purpose))
                    .GroupBy(br => br.Purpose, StringComparer.OrdinalIgnoreCase)
                    .Where(g => g.Count() > 1)
                    .Select(g => g.Key))
                {
                    Global.purpose.Add(purpose);
                }
                Global.LoadTags();
                // The empty filter expression selects every tag row, and the sort argument orders
                // them by the tag-name column.
                foreach (TagNamesRow row in Global.dataStorage.TagNames.Select("", Global.dataStorage.TagNames.TagNameColumn.ColumnName))
                {
                    Global.tags.Add(row.TagName);
                }
                sw.Stop();
            }
        }
    }

    public class StringEventArgs : EventArgs
    {
        public string Value;
        public StringEventArgs(string value)
        {
            Value = value;
        }
    }
    public class StringArrayEventArgs : EventArgs
    {
        public string[] Values;
        /// <summary>
        /// Stays null when the caller passes no tag dictionary.
        /// </summary>
        public IReadOnlyDictionary<string, string> Tags;
        public StringArrayEventArgs(string[] values, IReadOnlyDictionary<string, string> tags = null)
        {
            Values = values;
            Tags = tags;
        }
    }
    public class StorageExceptionEventArgs : EventArgs
    {
        public string Path { get; }
        public Exception Exception { get; }
        public StorageExceptionEventArgs(string path, Exception e)
        {
            Path = path;
            Exception = e;
        }
    }
    public class SelectedAccountChagnedEventArgs : EventArgs
    {
        public Guid Id { get; set; }
    }
    /// <summary>
    /// Holds the string markers stored for an entry's kind. None is the empty string.
    /// </summary>
    public class EntryType
    {
        public EntryType() { }
        public const string None = "";
        public const string Transfer = "u";
        public const string Split = "s";
    }
    /// <summary>
    /// XmlInclude makes bralevoFilter a known type for XmlSerializer. Properties marked XmlIgnore
    /// are not written as their own elements; their values live in Global.AppSettings or in the
    /// base store, each keyed by name with the default given in the getter.
    /// </summary>
    [XmlInclude(typeof(bralevoFilter))]
    [XmlRoot("bralevoSettings")]
    public class calraFenSettings : bralevoSettings<calraFenSettings>
    {
        /// <summary>
        /// Written as an ExcludedAccounts element with one File child per entry, and it starts as
        /// an empty list.
        /// </summary>
        [XmlArray("ExcludedAccounts")]
        [XmlArrayItem("File")]
        public List<string> ExcludedAccounts { get; set; } = [];

        [XmlAttribute("Version")]
        public int Version { get; set; }

        [XmlIgnore]
        public string Culture
        {
            get
            {
                return "de";
            }
            set { }
        }
        [XmlIgnore]
        public bool DonateInfo
        {
            // Read from Global.AppSettings under the property's own name, with true as the
            // fallback when nothing is stored. The other AppSettings-backed properties below
            // follow the same pattern.
            get
            {
                return Global.AppSettings.GetSetting("DonateInfo", true);
            }
            set
            {
                Global.AppSettings.StoreSetting("DonateInfo", value);
            }
        }
        [XmlIgnore]
        public DateTime LastDonateInfo
        {
            get
            {
                // Falls back to DonateReminder.NeverShown when no value is stored.
                return Global.AppSettings.GetSetting("LastDonateInfo", DonateReminder.NeverShown);
            }
            set
            {
                Global.AppSettings.StoreSetting("LastDonateInfo", value);
            }
        }
        [XmlIgnore]
        public bool ListGrouping
        {
            get
            {
                return Global.AppSettings.GetSetting("ListGrouping", true);
            }
            set
            {
                Global.AppSettings.StoreSetting("ListGrouping", value);
            }
        }
        [XmlIgnore]
        public bool ChangeByCategory
        {
            get
            {
                return Global.AppSettings.GetSetting("ChangeByCategory", false);
            }
            set
            {
                Global.AppSettings.StoreSetting("ChangeByCategory", value);
            }
        }
        /// <summary>Whether the entry fields propose a category by the trained prediction.</summary>
        [XmlIgnore]
        public bool UseML
        {
            get
            {
                return Global.AppSettings.GetSetting("UseML", false);
            }
            set
            {
                Global.AppSettings.StoreSetting("UseML", value);
            }
        }

        [XmlIgnore]
        public bool SplitInput
        {
            get
            {
                return Global.AppSettings.GetSetting("SplitInput", true);
            }
            set
            {
                Global.AppSettings.StoreSetting("SplitInput", value);
            }
        }

        [XmlIgnore]
        public bool ShowArchive
        {
            get
            {
                return Global.AppSettings.GetSetting("ShowArchive", true);
            }
            set
            {
                Global.AppSettings.StoreSetting("ShowArchive", value);
            }
        }
        [XmlIgnore]
        public bool UseAlternatingRowColor
        {
            get
            {
                return Global.AppSettings.GetSetting("UseAlternatingRowColor", false);
            }
            set
            {
                Global.AppSettings.StoreSetting("UseAlternatingRowColor", value);
            }
        }
        #region Standarts
        [XmlIgnore]
        public bool WindowMaximized
        {
            get
            {
                // From here on the values go through the base class's GetValue/SetValue instead of
                // Global.AppSettings, again with a per-key fallback.
                return GetValue<bool>("WindowMaximized", false);
            }
            set
            {
                SetValue("WindowMaximized", value);
            }
        }
        [XmlIgnore]
        public int WindowHeight
        {
            get
            {
                return GetValue<int>("WindowHeight", 0);
            }
            set
            {
                SetValue("WindowHeight", value);
            }
        }
        [XmlIgnore]
        public int WindowWidth
        {
            get
            {
                return GetValue<int>("WindowWidth", 0);
            }
            set
            {
                SetValue("WindowWidth", value);
            }
        }
        [XmlIgnore]
        public int WindowX
        {
            get
            {
                return GetValue<int>("WindowX", 0);
            }
            set
            {
                SetValue("WindowX", value);
            }
        }
        [XmlIgnore]
        public int WindowY
        {
            get
            {
                return GetValue<int>("WindowY", 0);
            }
            set
            {
                SetValue("WindowY", value);
            }
        }
        [XmlIgnore]
        public string DefaultExportPath
        {
            get { return GetValue<string>("DefaultExportPath", ""); }
            set { SetValue("DefaultExportPath", value); }
        }
        [XmlIgnore]
        public Guid RandomID
        {
            get
            {
                // Stored under the key "Id", not under the property name. When no Id is stored,
                // the fallback is a newly created Guid.
                return GetValue<Guid>("Id", Guid.NewGuid());
            }
            set
            {
                SetValue("Id", value);
            }
        }
        [XmlIgnore]
        public bool UpdateInfo
        {
            get
            {
                return GetValue<bool>("UpdateInfo", true);
            }
            set
            {
                SetValue("UpdateInfo", value);
            }
        }
        [XmlIgnore]
        public DateTime LastUpdateInfo
        {
            get
            {
                return GetValue<DateTime>("LastUpdateInfo", new DateTime(1900, 01, 01));
            }
            set
            {
                SetValue("LastUpdateInfo", value);
            }
        }
        [XmlIgnore]
        public bool OsSupportInfo
        {
            get
            {
                return GetValue<bool>("OsSupportInfo", true);
            }
            set
            {
                SetValue("OsSupportInfo", value);
            }
        }
        [XmlIgnore]
        public DateTime LastOsSupportInfo
        {
            get
            {
                return GetValue<DateTime>("LastOsSupportInfo", new DateTime(1900, 01, 01));
            }
            set
            {
                SetValue("LastOsSupportInfo", value);
            }
        }
        [XmlIgnore]
        public bool Diagnostic
        {
            get
            {
                return GetValue<bool>("Diagnostic", true);
            }
            set
            {
                SetValue("Diagnostic", value);
            }
        }
        [XmlIgnore]
        public bool DarkMode
        {
            get
            {
                return GetValue<bool>("DarkMode", false);
            }
            set
            {
                SetValue("DarkMode", value);
            }
        }
        [XmlIgnore]
        public bool AutoCategorize
        {
            get
            {
                return GetValue<bool>("AutoCategorize", true);
            }
            set
            {
                SetValue("AutoCategorize", value);
            }
        }
        [XmlIgnore]
        public bool OfferAmazonSync
        {
            get
            {
                return GetValue<bool>("OfferAmazonSync", true);
            }
            set
            {
                SetValue("OfferAmazonSync", value);
            }
        }
        #endregion
        /// <summary>
        /// XmlAnyElement collects an unmapped element named Desktop into this property, and the
        /// next attribute does the same for Web. The XML subtree of each host is therefore kept as
        /// it is.
        /// </summary>
        [XmlAnyElement("Desktop")]
        public XmlElement DesktopSection { get; set; }
        [XmlAnyElement("Web")]
        public XmlElement WebSection { get; set; }
        public FormSettings ReadSection(SettingsHost host)
            => FormSettings.FromElement(host == SettingsHost.Web ? WebSection : DesktopSection);
        public void WriteSection(SettingsHost host, FormSettings settings)
        {
            // Replaces the whole section with an element named after the host, so ReadSection for
            // the same host reads these settings back.
            if (host == SettingsHost.Web) WebSection = settings.ToElement("Web");
            else DesktopSection = settings.ToElement("Desktop");
        }

        /// <summary>
        /// Inner text of the body element with the given name. Null when absent.
        /// </summary>
        internal string ReadUnmapped(string name)
        {
            // Returns the inner text of the first element child with a matching local name, and
            // null when BodyContent is null or nothing matches.
            if (BodyContent != null)
            {
                foreach (XmlElement child in BodyContent)
                {
                    if (child.LocalName == name)
                    {
                        return child.InnerText;
                    }
                }
            }
            return null;
        }
        internal void DropUnmapped()
        {
            // After this call, ReadUnmapped returns null for every name.
            BodyContent = null;
        }

        public bool AlnerelConfigured
            => !string.IsNullOrEmpty(AlnerelApiKeyId) && !string.IsNullOrEmpty(AlnerelApiKeySecret);
        [XmlIgnore]
        public string AlnerelApiKeyId { get => GetValue("AlnerelApiKeyId", ""); set => SetValue("AlnerelApiKeyId", value); }
        [XmlIgnore]
        public string AlnerelApiKeySecret { get => GetValue("AlnerelApiKeySecret", ""); set => SetValue("AlnerelApiKeySecret", value); }
        [XmlIgnore]
        public string OneDriveApiUrl { get => GetValue("OneDriveApiUrl", Cloud.CloudConfig.OneDriveApiUrl); set => SetValue("OneDriveApiUrl", value); }
        [XmlIgnore]
        public string GoogleDriveApiUrl { get => GetValue("GoogleDriveApiUrl", Cloud.CloudConfig.GoogleDriveApiUrl); set => SetValue("GoogleDriveApiUrl", value); }
        [XmlIgnore]
        public string AlnerelApiUrl { get => GetValue("AlnerelApiUrl", Alnerel.AlnerelDownloadService.ApiUrl); set => SetValue("AlnerelApiUrl", value); }
    }
    /// <summary>
    /// Holds the criteria for the entry list. The parameterless constructor is what XmlSerializer
    /// uses to create an instance when reading.
    /// </summary>
    public class bralevoFilter
    {
        public bralevoFilter() { }
        public bralevoFilter(int _year) : this()
        {
            Year = _year;
        }

        public bool IsFilterActive()
        {
            // True when any criterion differs from the value Reset gives it. The search string
            // does not count here; IsSearchActive covers it.
            return Year != 0
                    || Month != 0
                    || Quater != 0
                    || FilterFavorites
                    || FilterObjects
                    || ShowArchive
                    || ShowNonVerified
                    || FilterEmptyCategories
                    || FilterAutoCategories
                    || FilterCategory != null
                    || ShowNonVerified
                    || FilterTag != null;
        }
        public bool IsSearchActive()
        {
            return !string.IsNullOrEmpty(SearchString);
        }
        public void Reset()
        {
            // Afterwards both IsFilterActive and IsSearchActive return false.
            Year = Month = Quater = 0;
            FilterFavorites = false;
            FilterObjects = false;
            ShowArchive = false;
            ShowNonVerified = false;
            FilterEmptyCategories = false;
            FilterAutoCategories = false;
            FilterCategory = null;
            FilterTag = null;
            SearchString = string.Empty;
        }

        /// <summary>
        /// The category and tag criteria are not serialized, so a deserialized filter has both set
        /// to null and keeps only the other criteria.
        /// </summary>
        [XmlIgnore]
        public ListItemViewModel FilterCategory { get; set; }
        [XmlIgnore]
        public ListItemViewModel FilterTag { get; set; }
        public string SearchString { get; set; }
        public int Year { get; set; }
        public int Quater { get; set; }
        public int Month { get; set; }
        public bool FilterEmptyCategories { get; set; }
        public bool FilterAutoCategories { get; set; }
        public bool FilterObjects { get; set; }
        public bool FilterFavorites { get; set; }
        public bool ShowArchive { get; set; }
        public bool ShowNonVerified { get; set; }
    }
    /// <summary>
    /// A fixed palette in which each entry pairs a display ARGB value with a version-5 ARGB value
    /// and a caption from resources.
    /// </summary>
    public class EntryColors : List<bralevoColor>
    {
        public EntryColors()
        {
            // The neutral entry has a null name and must stay at index 0, because FindByName falls
            // back to this[0].
            Add(new bralevoColor(null, 0, 0, Properties.Resources.None));
            Add(new bralevoColor("red", -3846839, -3187360, Properties.Resources.Red));
            Add(new bralevoColor("blue", -9594148, -10714188, Properties.Resources.Blue));
            Add(new bralevoColor("yellow", -471192, -16032, Properties.Resources.Yellow));
            Add(new bralevoColor("green", -9582449, -7621529, Properties.Resources.Green));
            Add(new bralevoColor("orange", -2459073, -29606, Properties.Resources.Orange));
            Add(new bralevoColor("purple", -6662242, -5941124, Properties.Resources.Purple));
        }

        /// <summary>
        /// Returns null when the Color column holds DBNull or any other value that is not a string.
        /// </summary>
        public static string NameOf(DataRow row) => row["Color"] as string;

        public static void SetName(DataRow row, string name)
        {
            // Stores null or empty as DBNull, so NameOf then gives null and FindByName maps it to
            // the neutral entry.
            row["Color"] = string.IsNullOrEmpty(name) ? (object)DBNull.Value : name;
        }

        public bralevoColor FindByName(string name)
        {
            if (!string.IsNullOrEmpty(name))
            {
                foreach (bralevoColor color in this)
                {
                    if (color.Name == name)
                    {
                        return color;
                    }
                }
            }
            // Unknown or empty name → the neutral (name:null) entry.
            return this[0];
        }

        /// <summary>
        /// The name of the entry whose stored Version5Argb matches, or null when
        /// nothing matches.
        /// </summary>
        public string NameOfVersion5Value(int argb)
        {
            // Skips the neutral entry, so the value 0 returns null. When several entries share a
            // value, the first one in the list wins.
            foreach (bralevoColor color in this)
            {
                if (color.Name != null && color.Version5Argb == argb)
                {
                    return color.Name;
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Name and both ARGB values are fixed at construction. ToString and Caption both return the
    /// caption field, which stays publicly writable.
    /// </summary>
    public class bralevoColor
    {
        public bralevoColor(string name, int displayArgb, int version5Argb, string caption)
        {
            Name = name;
            DisplayArgb = displayArgb;
            Version5Argb = version5Argb;
            this.caption = caption;
        }

        public string Name { get; }
        public int DisplayArgb { get; }
        public int Version5Argb { get; }
        public override string ToString() => caption;
        public string Caption
        {
            get { return caption; }
        }

        public string caption;
    }
    /// <summary>
    /// Holds recurrence settings as plain data with no validation. Every defaults to 0 and EndDate
    /// may be null.
    /// </summary>
    public abstract class bralevoSchedule
    {
        private int m_every;
        private bool m_WorkdayOnly;
        private DateTime m_StartDate;
        private DateTime? m_EndDate;

        public int Every
        {
            get { return m_every; }
            set { m_every = value; }
        }
        public bool WorkdayOnly
        {
            get { return m_WorkdayOnly; }
            set { m_WorkdayOnly = value; }
        }
        public DateTime StartDate
        {
            get { return m_StartDate; }
            set { m_StartDate = value; }
        }
        public DateTime? EndDate
        {
            get { return m_EndDate; }
            set { m_EndDate = value; }
        }
    }

    public class DailySchedule : bralevoSchedule
    {
    }

    public class WeeklySchedule : bralevoSchedule
    {
        /// <summary>
        /// Stays null until it is assigned.
        /// </summary>
        private bool[] m_DaysOfWeek;

        public bool[] DaysOfWeek
        {
            get { return m_DaysOfWeek; }
            set { m_DaysOfWeek = value; }
        }
    }

    public class MonthlySchedule : bralevoSchedule
    {
        /// <summary>
        /// No range check is applied, and the same holds for the yearly DayOfMonth and Month.
        /// </summary>
        private int m_DayOfMonth;

        public int DayOfMonth
        {
            get { return m_DayOfMonth; }
            set { m_DayOfMonth = value; }
        }
    }

    public class YearlySchedule : bralevoSchedule
    {
        private int m_DayOfMonth;
        private int m_Month;

        public int DayOfMonth
        {
            get { return m_DayOfMonth; }
            set { m_DayOfMonth = value; }
        }

        public int Month
        {
            get { return m_Month; }
            set { m_Month = value; }
        }
    }
}
