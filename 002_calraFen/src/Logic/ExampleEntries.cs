/*
 * Adds a fixed list of sample bookings, German or English, to one account. AddTo walks the chosen
 * table inside a creation scope that marks the rows as demo entries, and AddOne builds and inserts
 * one typed row per tuple. Afterwards the account is marked modified and a write to the entries is
 * announced. Dates start from the first day of the month two months before today, plus a random
 * jitter.
 */
using System;
using static calraFen.Data;

namespace calraFen.FirstStart
{
	/// <summary>
	/// Example bookings for the example account, one set per language. Categories are assigned by
	/// name where they exist.
	/// </summary>
	public static class ExampleEntries
	{
		/// <summary>
		/// Each row takes account.ID as its AccountID. The caller supplies the Random, so a seeded
		/// instance gives repeatable dates.
		/// </summary>
		public static void AddTo(AccountsRow account, bool english, DateTime today, Random random)
		{
			// Entries created here are marked as demo entries.
			using (Global.CreatingEntries(Analytics.EntrySource.Demo))
			{
				// Both tables hold 28 bookings with the same amounts in the same order; only the
				// day offsets and texts differ.
				foreach ((int day, string recipient, string purpose, string category, decimal value) in english ? English : German)
				{
					AddOne(account, (day, recipient, purpose, category, value), today, random);
				}
			}

			// Runs after the using block closes and all rows are added, so each notification
			// happens once per call, not once per booking.
			Global.MarkAsModified(account.ID);
			Global.OnDataWritten("entries");
		}

		private static void AddOne(AccountsRow account, (int, string, string, string, decimal) entry,
			DateTime today, Random random)
		{
			// NewEntriesRow only creates the row; it joins the table at the end, once every field
			// is set.
			EntriesRow row = Global.dataStorage.Entries.NewEntriesRow();
			row.ID = Guid.NewGuid();
			row.AccountID = account.ID;
			row.CreatedAt = DateTime.Now;
			// Example: with today in May the base is March 1, and a day of 14 plus a random 3
			// gives March 18. Random.Next(0, 10) adds 0 to 9 days, so the German offsets 2 to 45
			// reach up to 54 days past the base and the English offsets 49 to 76 up to 85.
			row.Date = new DateTime(today.Year, today.Month, 1).AddMonths(-2)
				.AddDays(entry.Item1 + random.Next(0, 10));
			// Placeholders are resolved against the booking's own date, which is why the date is
			// set first.
			row.Recipient = Global.ReplacePlaceholders(entry.Item2, row.Date);
			// The category starts out null and is replaced only when a category with that name is
			// found.
			row.SetCategoryIDNull();
			row.Purpose = Global.ReplacePlaceholders(entry.Item3, row.Date);
			row.SetBookedAtNull();
			row.Value = entry.Item5;
			// A category that does not exist leaves the booking uncategorised.
			Guid? category = Global.dataStorage.Categories.FindByName(entry.Item4);
			if (category.HasValue)
			{
				row.CategoryID = category.Value;
			}
			// The empty type makes these neither split ("s") nor type "u" rows, so the report and
			// the empty-category filter treat them as ordinary bookings.
			row.Type = "";
			Global.dataStorage.Entries.AddEntriesRow(row);
		}

		// German: day, recipient, purpose, category, value.
		private static readonly (int, string, string, string, decimal)[] German =
		[
			(2, "Schule", "Außerschulische Aktivitäten", "Sport & Hobby", -40),
			(3, "Schule", "Schulgebühren", "Schule & Nachhilfe", -100),
			(4, "Ticketsonline", "Konzerte", "Kultur & Ausgehen", -40),
			(5, "Theaterhaus", "Theaterbesuche", "Kultur & Ausgehen", -150),
			(6, "Arbeitgeber GmbH", "Einkommen 2", "Gehalt", 2300),
			(7, "Stadtkino", "Kino", "Kultur & Ausgehen", -28),
			(8, "Müller", "Musik (CDs, Downloads usw.)", "Medien & Abos", -30),
			(9, "FC Musterhausen", "Sportveranstaltungen", "Sport & Hobby", -40),
			(10, "Arbeitgeber Ag", "Einkommen 1", "Gehalt", 3800),
			(11, "Videowelt", "Video/DVD (Kauf)", "Medien & Abos", -50),
			(12, "Müller", "Video/DVD (Verleih)", "Medien & Abos", -20),
			(14, "Adeke", "Lebensmittel", "Supermarkt", -120),
			(15, "Hilfswerk", "Spenden 1", "Spenden", -100),
			(16, "Nothilfe", "Spenden 2", "Spenden", -25),
			(17, "Satellit Deutschland", "Kabel-/Satellitenfernsehen", "Internet & Telefon", -100),
			(21, "Hausbank", "Hypothek oder Miete", "Miete", -1700),
			(22, "Satellit Deutschland", "Online-/Internet-Service", "Internet & Telefon", -100),
			(23, "Satellit Deutschland", "Telefon (Mobil)", "Internet & Telefon", -60),
			(24, "Satellit Deutschland", "Telefon (Festnetz)", "Internet & Telefon", -39),
			(26, "Stadtverwaltung Musterhausen", "Müllabfuhr und Recycling", "Nebenkosten", -22),
			(33, "Futternapf", "Essen", "Haustier", -75),
			(36, "Finanzamt", "Einkommensteuer", "Steuern", -300),
			(37, "SV Musterhausen", "Bus/Taxi", "Öffentliche Verkehrsmittel", -150),
			(40, "Landratsamt", "KFZ-Steuer", "Kfz-Steuer & Gebühren", -25),
			(41, "Werkstatt Huber", "Wartung", "Wartung & Ersatzteile", -50),
			(42, "Werkstatt Huber", "Fahrzeugkosten", "Wartung & Ersatzteile", -450),
			(44, "Bella Napoli", "Abendessen", "Restaurant & Café", -53),
			(45, "Kantine", "Mittagessen", "Restaurant & Café", -5),
		];

		// English: day, recipient, purpose, category, value.
		private static readonly (int, string, string, string, decimal)[] English =
		[
			(49, "School", "Extracurricular activities", "Sport & hobby", -40),
			(50, "School", "School fees", "School & tutoring", -100),
			(51, "Ticketsonline", "Concerts", "Culture & going out", -40),
			(52, "Theater house", "Theater visits", "Culture & going out", -150),
			(53, "Employer", "Income 2", "Salary", 2300),
			(54, "City cinema", "Movie theater", "Culture & going out", -28),
			(55, "Mueller", "Music (CDs, downloads, etc.)", "Media & subscriptions", -30),
			(56, "FC Musterhausen", "Sports events", "Sport & hobby", -40),
			(57, "Employer Ag", "Income 1", "Salary", 3800),
			(58, "Videowelt", "Video / DVD (Purchase)", "Media & subscriptions", -50),
			(59, "Mueller", "Video / DVD (rental)", "Media & subscriptions", -20),
			(60, "Adeke", "Food", "Groceries", -120),
			(61, "Charity", "Donations 1", "Donations", -100),
			(62, "Emergency help", "Donations 2", "Donations", -25),
			(63, "Satellite Germany", "Cable / satellite television", "Internet & phone", -100),
			(64, "House bank", "Mortgage or rent", "Rent", -1700),
			(65, "Satellite Germany", "Online / internet service", "Internet & phone", -100),
			(66, "Satellite Germany", "Phone (Mobile)", "Internet & phone", -60),
			(67, "Satellite Germany", "Telephone (fixed line)", "Internet & phone", -39),
			(68, "City Administration of Musterhausen", "Refuse collection and recycling", "Utilities", -22),
			(69, "Feeding cup", "Food", "Pets", -75),
			(70, "Financial Department", "Income tax", "Taxes", -300),
			(71, "SV Musterhausen", "Bus / taxi", "Public transport", -150),
			(72, "Country council", "Vehicle tax", "Car tax & fees", -25),
			(73, "Workshop Huber", "maintenance", "Service & parts", -50),
			(74, "Workshop Huber", "Vehicle costs", "Service & parts", -450),
			(75, "Bella Napoli", "Dinner", "Restaurant & café", -53),
			(76, "Canteen", "Lunch", "Restaurant & café", -5),
		];
	}
}
