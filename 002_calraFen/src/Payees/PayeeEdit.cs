using System;
using System.Collections.Generic;
using System.Linq;
using static calraFen.Data;

namespace calraFen.Payees
{
  /// <summary>Ein Angebot an den Benutzer: „diese übrigen Zeilen haben dieselbe Struktur“.</summary>
  public sealed record PayeeOffer(string Text, IReadOnlyList<EntriesRow> Entries, string Name);

  /// <summary>Die Bearbeitungslogik der Empfänger-Spalte.
  ///   Bewusst ohne UI.
  /// Die Spalte zeigt den Anzeigenamen aus <c>Global.Payees</c>; die an die Bank gesendete
  /// Empfängerangabe bleibt erhalten, wenn nur der Anzeigename geändert wird.</summary>
  public static class PayeeEdit
  {
    /// <summary>Wird ausgelöst, wenn eine Umbenennung den übrigen Zeilen angeboten wird.</summary>
    public static event Action<PayeeOffer>? Offered;

    /// <summary>Der Anzeigetext der Zelle: eine Vereinbarung des Benutzers oder, sonst, der Name,
    /// den die Adresse selbst mitbringt.</summary>
    public static string FormText(EntriesRow row) => Global.Payees.NameOf(row);

    /// <summary>Der Hinweis unter der Zelle für eine Zeile mit erkanntem Empfänger.
    ///   <c>null</c> für eine Zeile ohne bekannte Adresse.</summary>
    public static string? Hint(EntriesRow row) => row != null && Global.Payees.IsRecognized(row)
      ? Properties.Resources.PayeeRecognized
      : null;

    /// <summary>Was die Gegenstelle mit der Zeile mitgegeben hat – daran anzuknüpfen, bevor man sich
    /// eine Angabe ausdenkt.</summary>
    public static string? OriginalText(EntriesRow row)
    {
      // Only a recognized row shows what was sent. An empty Recipient falls back to Purpose. When
      // both are empty there is no hint.
      if (!Global.Payees.IsRecognized(row)) return null;
      var sent = !row.IsRecipientNull() && row.Recipient.Length > 0 ? row.Recipient : row.IsPurposeNull() ? "" : row.Purpose;
      return sent.Length > 0
        ? string.Format(Properties.Resources.PayeeOriginalText, sent)
        : null;
    }

    /// <summary>Die Empfängerangabe, die eine Eingabe in die Zelle wirklich schreiben darf.
    /// <paramref name="renames"/> meldet, dass die Eingabe nur den Anzeigenamen betrifft und die
    /// gesendete Angabe unverändert bleibt.</summary>
    public static string RecipientToWrite(EntriesRow? existing, string typed, out bool renames)
    {
      renames = false;
      // A new row has no sent recipient to keep, so the typed text is written as it is.
      if (existing == null) return typed;
      var sent = existing.IsRecipientNull() ? "" : existing.Recipient;
      var typedTrimmed = typed.Trim();
      // wurde der Angezeigte bestätigt ⇒ das mitgesendete Exemplar
      if (string.Equals(typedTrimmed, FormText(existing).Trim(), StringComparison.Ordinal))
        return sent;
      // Clearing the cell counts as a rename only when the user had named the row. Then the sent
      // recipient stays. Otherwise the empty text is written.
      if (typedTrimmed.Length == 0)
      {
        renames = Global.Payees.IsNamedByUser(existing);
        return renames ? sent : typed;
      }
      // A recognized address, a user's own name or several rows under one address make the input a
      // display name, so the sent recipient is kept.
      if (Global.Payees.IsRecognized(existing) || Global.Payees.IsNamedByUser(existing) || Global.Payees.EntriesOf(existing).Count > 1)
      {
        renames = true;                                 // der Ersetzer behandelt die Umbenennung
        return sent;
      }
      return typed;
    }

    /// <summary>Gibt der Zeile den neuen Anzeigenamen; ein leerer Name ohne eigene Vereinbarung
    /// fällt auf den Namen der Bank zurück. Bleiben andere Zeilen derselben Adresse unter dem
    /// bisherigen Namen, wird ihnen die Umbenennung angeboten.</summary>
    public static PayeeOffer? Rename(EntriesRow row, string name)
    {
      // — Die Angebote rechnen an den Namen entlang, unter denen die Zeile bisher lief. —
      var before = Global.Payees.NameOf(row);
      // The old name and the rows under it are read before SetChosen, because the offer is about
      // the rows that ran under the old name.
      var entries = Global.Payees.EntriesOf(row);
      if (name.Trim().Length == 0 && PayeeGroups.ChosenOf(row) == null)
        name = Global.Payees.BankNameOf(row);
      // — Die Zeile verlässt die Adresse und nimmt den neuen Namen mit. —
      Global.Payees.SetChosen(new[] { row }, name);
      var now = Global.Payees.NameOf(row);
      // The offer covers the other rows still shown under the old name. Rows that already show the
      // new name are left out.
      var rest = entries.Where(r => !ReferenceEquals(r, row) && Global.Payees.NameOf(r) == before && Global.Payees.NameOf(r) != now).ToList();
      if (rest.Count == 0) return null;
      var text = rest.Count > 1
        ? string.Format(Properties.Resources.PayeeOfferOthers, rest.Count, before)
        : string.Format(Properties.Resources.PayeeOfferOther, before);
      // The name is trimmed. After an empty rename it is the bank's name that was filled in above.
      var offer = new PayeeOffer(text, rest, name.Trim());
      Offered?.Invoke(offer);
      return offer;
    }

    /// <summary>Nimmt ein Angebot an: dieselbe Vereinbarung für die übrigen Zeilen.</summary>
    public static int Accept(PayeeOffer offer)
    {
      var n = Global.Payees.SetChosen(offer.Entries, offer.Name);
      // Listeners are told only when at least one row was changed.
      if (n > 0) Global.OnDataWritten(new[] { "entriesInPlace" });
      return n;
    }
  }
}
