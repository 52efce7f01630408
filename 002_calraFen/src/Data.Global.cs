#nullable disable
using System;
using System.Data;

namespace calraFen {

    // The members of the DataSet that work with the program's state in Global (the current account,
    // formula evaluation, the list of modified accounts).
    public partial class Data {

        public partial class EntriesDataTable {

			#region Findet ein Duplikat dieser Buchung in den geladenen Datensätzen

			/// <summary>
			/// Findet ein Duplikat dieser Buchung in den geladenen Datensätzen, also einen anderen
			/// Datensatz des aktuellen Kontos mit gleichem Betrag. Stimmt das Datum eines Eintrags
			/// mit dem Valutadatum überein, wird dieser Eintrag sofort zurückgegeben. Stimmt es nur
			/// mit dem Buchungsdatum überein, wird der erste solche Eintrag gemerkt und zurückgegeben,
			/// falls kein Eintrag mit passendem Valutadatum gefunden wird.
			/// </summary>
			/// <param name="bookingDate">Buchungsdatum</param>
			/// <param name="valueDate">Valutadatum</param>
			/// <param name="amount">Betrag</param>
			/// <returns>Datenzeile der passenden Buchung. KEIN EIGENES REFERENZOBJEKT!</returns>
			public Data.EntriesRow GetDuplicate(DateTime bookingDate, DateTime valueDate, Decimal amount)
			{
				// Only rows of the account selected in Global count. The id is read once, before
				// the loop.
				Guid accountID = Global.CurrentAccount.ID;
                // This holds the first booking-date match. Any value-date match found later still
                // wins. Example: same amount on the 3rd and the 5th, bookingDate 3rd, valueDate
                // 5th: the 5th row is returned even if the 3rd comes first.
                Data.EntriesRow closestMatch = null;

				// Duplikate gibt es nur, wenn die Buchungen, sichtbare sind, also nur auf dem gerade
				// gewählten Konto.
				foreach (Data.EntriesRow myEntriesRow in Rows)
					if (!((myEntriesRow.RowState == DataRowState.Detached)
						|| (myEntriesRow.RowState == DataRowState.Deleted)
						|| (myEntriesRow.IsAccountIDNull())
						|| (myEntriesRow.AccountID != accountID)
						|| (myEntriesRow.IsValueNull())     		// Jede Buchung braucht einen Betrag.
						|| (myEntriesRow.Value != amount)           // Das Vorzeichen muss auch stimmen.
						|| (myEntriesRow.IsDateNull())))     		// Muss immer einen Wert haben.
						   											// BookedAt darf null sein.
					{
						// Datum stimmt mit dem Valutadatum überein.
						// → perfekter Treffer, sofort zurückgeben
						if (myEntriesRow.Date.Date == valueDate.Date)
							return myEntriesRow;

						// Datum stimmt nur mit dem Buchungsdatum überein – ersten solchen Treffer
						// merken, ein Treffer auf das Valutadatum hat Vorrang.
						if (myEntriesRow.Date.Date == bookingDate.Date && closestMatch == null)
							closestMatch = myEntriesRow;
					}

				return closestMatch;
			}
			#endregion
        }

        public partial class OrdersRow {

            /// <summary>
            /// Books the order's next entry on <see cref="NextInsertAtNew"/>: placeholders in recipient and purpose
            /// replaced and the amount formula evaluated for that date. Moves the order on to its next date.
            /// </summary>
            /// <returns>The new entry; null when the amount formula cannot be evaluated.</returns>
            public EntriesRow CreateEntry() {
                Data data = (Data)Table.DataSet;
                // Read before CalculateNextInsertAt below moves NextInsertAtNew on to the
                // following date.
                DateTime date = NextInsertAtNew;
                decimal value;
                try {
                    // When the formula fails, nothing changes: no row is added, the order does not
                    // advance and the account is not marked.
                    value = Global.EvaluateDateFormula(IsValueFormulaNull() ? "" : ValueFormula, date);
                }
                catch (Exception) {
                    return null;
                }

                EntriesRow entry = data.Entries.NewEntriesRow();
                entry.ID = Guid.NewGuid();
                // The new entry sorts after every entry known so far.
                entry.Sorter = data.Entries.NextSorter();
                entry.AccountID = AccountID;
                entry.Date = date;
                // CreatedAt is the moment of booking; Date is the scheduled day.
                entry.CreatedAt = DateTime.Now;
                entry.Recipient = Global.ReplacePlaceholders(IsRecipientNull() ? "" : Recipient, date);
                entry.Purpose = Global.ReplacePlaceholders(IsPurposeNull() ? "" : Purpose, date);
                entry.Value = value;
                // Category and colour are copied only when set, so the entry's columns otherwise
                // stay null.
                if (!IsCategoryIDNull()) {
                    entry.CategoryID = CategoryID;
                }
                if (!IsColorNull()) {
                    entry.Color = Color;
                }
                // FindLastInseredAt finds this order's entries through this link.
                entry.OrderID = ID;
                data.Entries.AddEntriesRow(entry);

                // This must come before CalculateNextInsertAt, which searches from the day after
                // LastInsertedAt.
                LastInsertedAt = date;
                CalculateNextInsertAt();
                Global.MarkAsModified(AccountID);
                return entry;
            }

            /// <summary>
            /// Leaves out the next date: the order goes on as if its entry had been made.
            /// </summary>
            public void Skip() {
                // No entry is made, so FindLastInseredAt will not see the skipped date.
                LastInsertedAt = NextInsertAtNew;
                CalculateNextInsertAt();
                Global.MarkAsModified(AccountID);
            }
        }
    }
}
