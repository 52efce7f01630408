/*
 * Gathers categories, objects and rules from a data folder, taking them from the shared file when
 * it exists and otherwise from the three version 6 files. Merges several such sets, keeping the
 * first record seen for each ID, and writes the result back as one shared file or as version 6
 * files. Read gives a new GUID to each record that lacks an ID, which changes the loaded elements,
 * so later merges can tell those records apart. All file access goes through
 * Global.StorageProvider.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace calraFen.Storage
{
	/// <summary>
	/// Reads and writes a single consolidated view of the categories, objects
	/// and rules stored in the shared file or in the version 6 files.
	/// </summary>
	public static class SharedDataMerge
	{
		/// <summary>
		/// Categories, objects, rules and deletion records of one data folder
		/// or of a merge.
		/// </summary>
		public sealed record Items(
			IReadOnlyList<XElement> Categories,
			IReadOnlyList<XElement> Objects,
			IReadOnlyList<XElement> Rules)
		{
			/// <summary>
			/// Only Read (from the shared file) and Merge set deletions. Version 6 files never
			/// supply any.
			/// </summary>
			public IReadOnlyList<XElement> Deletions { get; init; } = [];

			public static Items Empty { get; } = new([], [], []);
		}

		public static Items Read(string folder)
		{
			var g = new GlobalHelper();
			var storage = Global.StorageProvider;
			var shared = Path.Combine(folder, g.FileShared);
			if (storage.FileExists(shared))
			{
				var root = Load(shared);
				return new Items(WithIds(root, "Category"), WithIds(root, "Object"), WithIds(root, "Rule"))
				{
					Deletions = Elements(root, "Deleted")
				};
			}

			// A missing or unreadable version 6 file gives an empty list, because Load returns
			// null and Elements maps null to an empty list.
			return new Items(
				WithIds(Load(Path.Combine(folder, g.FileCategoriesVersion6)), "Category"),
				WithIds(Load(Path.Combine(folder, g.FileObjectsVersion6)), "Object"),
				WithIds(Load(Path.Combine(folder, g.FileRulesVersion6)), "Rule"));
		}

		public static Items Merge(IEnumerable<Items> sets)
		{
			var categories = new List<XElement>();
			var objects = new List<XElement>();
			var rules = new List<XElement>();
			var deletions = new List<XElement>();

			var categoryIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			var objectIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			var ruleIds = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			var deletionKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

			// The first set that holds an ID wins, and IDs are compared ignoring case. Each kept
			// element is copied, so the result shares no nodes with the inputs.
			foreach (var set in sets)
			{
				foreach (var category in set.Categories)
					if (categoryIds.Add((string?)category.Attribute("ID")!))
						categories.Add(new XElement(category));

				foreach (var item in set.Objects)
					if (objectIds.Add(ObjectId(item)))
						objects.Add(new XElement(item));

				foreach (var rule in set.Rules)
					if (ruleIds.Add((string?)rule.Attribute("ID")!))
						rules.Add(new XElement(rule));

				// Deletions are deduplicated by a "Table/ID" key, so Table="Object" with ID="42"
				// gives "Object/42".
				foreach (var deleted in set.Deletions)
					if (Add(deletionKeys, (string?)deleted.Attribute("Table") + "/" + (string?)deleted.Attribute("ID")))
						deletions.Add(new XElement(deleted));
			}

			// A deletion record is dropped while any set still holds the record.
			var kept = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			// Kept keys use the same "Table/ID" form as deletion keys: a rule with ID "7" becomes
			// "Rule/7" and cancels a deletion with Table="Rule" and ID="7".
			foreach (var category in categories) kept.Add("Category/" + (string?)category.Attribute("ID"));
			foreach (var item in objects) kept.Add("Object/" + ObjectId(item));
			foreach (var rule in rules) kept.Add("Rule/" + (string?)rule.Attribute("ID"));

			deletions.RemoveAll(d => kept.Contains((string?)d.Attribute("Table") + "/" + (string?)d.Attribute("ID")));

			return new Items(categories, objects, rules) { Deletions = deletions };
		}

		public static void Write(string folder, Items items)
		{
			var g = new GlobalHelper();
			var root = new XElement("Shared",
				new XAttribute("Version", 1),
				Section("Categories", items.Categories),
				Section("Objects", items.Objects),
				Section("Rules", items.Rules));
			// The DeletedRecords element is left out entirely when there are no deletions.
			if (items.Deletions.Count > 0)
				root.Add(new XElement("DeletedRecords", items.Deletions));

			Save(Path.Combine(folder, g.FileShared), root);
		}

		public static void WriteVersion6(string folder, Items items)
		{
			var g = new GlobalHelper();
			WriteIfAny(Path.Combine(folder, g.FileCategoriesVersion6), "Categories", items.Categories);
			WriteIfAny(Path.Combine(folder, g.FileObjectsVersion6), "Objects", items.Objects);
			WriteIfAny(Path.Combine(folder, g.FileRulesVersion6), "Rules", items.Rules);
		}

		private static void WriteIfAny(string path, string name, IReadOnlyList<XElement> items)
		{
			// A file that already exists is rewritten even when its list is empty, so Read cannot
			// see stale records from it. A file that never existed is not created empty.
			if (items.Count == 0 && !Global.StorageProvider.FileExists(path))
				return;

			Save(path, Version6File(name, items));
		}

		private static bool Add(HashSet<string> ids, string id)
		{
			return string.IsNullOrEmpty(id) || ids.Add(id);
		}

		private static string ObjectId(XElement item)
		{
			// An object may carry its ID as a child element or as an attribute. The child element
			// takes precedence.
			return (string?)item.Element("ID") ?? (string?)item.Attribute("ID")!;
		}

		// Records without an identifier gain one, so that later merges can
		// recognise them.
		private static IReadOnlyList<XElement> WithIds(XElement? root, string name)
		{
			// DescendantsAndSelf finds matching elements at any depth, including the root, so
			// section wrappers and version 6 roots are skipped over.
			var items = Elements(root, name);
			foreach (var item in items)
				if (name == "Object")
				{
					// Objects gain an ID child element in first position, while categories and
					// rules gain an ID attribute.
					if (item.Element("ID") == null && item.Attribute("ID") == null)
						item.AddFirst(new XElement("ID", Guid.NewGuid()));
				}
				else if (string.IsNullOrEmpty((string?)item.Attribute("ID")))
					item.SetAttributeValue("ID", Guid.NewGuid());

			return items;
		}

		private static XElement Section(string name, IEnumerable<XElement> items)
		{
			return new XElement(name, items);
		}

		private static XElement Version6File(string name, IEnumerable<XElement> items)
		{
			return new XElement(name, new XAttribute("Version", "4"), items);
		}

		private static IReadOnlyList<XElement> Elements(XElement? root, string name)
		{
			return root?.DescendantsAndSelf(name).ToList() ?? [];
		}

		private static XElement? Load(string path)
		{
			var storage = Global.StorageProvider;
			if (!storage.FileExists(path))
				return null;

			try
			{
				using var stream = storage.OpenRead(path);
				using var reader = XmlReader.Create(stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore });
				// DTDs are ignored. An IO, access or XML error yields null, the same result as a
				// missing file.
				return XElement.Load(reader);
			}
			catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or XmlException)
			{
				return null;
			}
		}

		private static void Save(string path, XElement root)
		{
			Global.StorageProvider.WriteFile(path, stream =>
			{
				// The document is written tab-indented, with a declaration that gives only the XML
				// version.
				using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, IndentChars = "\t" }))
					new XDocument(new XDeclaration("1.0", null, null), root).Save(writer);
			});
		}
	}
}
