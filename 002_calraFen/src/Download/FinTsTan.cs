using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace calraFen.Download {
  /// <summary>
  /// One TAN procedure the bank has approved: the code the client refers to it by, the bank's own name
  /// for it and whether a TAN medium has to be named to use it.
  /// </summary>
  public sealed class FinTsTanMethod {
    public FinTsTanMethod(string number, string name, TanMediumRequirement mediumRequirement) {
      Number = number;
      Name = name;
      MediumRequirement = mediumRequirement;
    }

    public string Number { get; }
    public string Name { get; }
    public TanMediumRequirement MediumRequirement { get; }

    /// <summary>
    /// The bank's name is preferred for display; the number is shown only when the bank gave no
    /// name.
    /// </summary>
    public override string ToString() => string.IsNullOrEmpty(Name) ? Number : Name;
  }

  /// <summary>
  /// Works out which TAN procedures a bank advertises in its HITANS and what the bank has to say about
  /// one that needs a TAN. It holds no state and reads none of the dialog: the dialog passes the
  /// segments in, this reports what is there.
  /// </summary>
  public static class FinTsTan {
    /// <summary>The elements of data group 3 that come before the first procedure's description.</summary>
    private const int GroupHeaderElements = 3;
    /// <summary>
    /// The position within a procedure's description of whether a medium has to be named to use it.
    /// </summary>
    private const int MediumRequiredElement = 18;

    /// <summary>How many elements one procedure's description takes, per HITANS version.</summary>
    private static int ElementsPerMethod(int version) {
      switch (version) {
        case 6: return 21;
        case 7: return 26;
        // Any other version cannot be split into procedures; only its first one is read.
        default: return 0;
      }
    }

    /// <summary>
    /// The procedures named by the given segments, keyed by number and merged over them: where several
    /// segments name the same procedure, the one of the higher version is kept. Sorted by number.
    /// </summary>
    public static List<FinTsTanMethod> MethodsFromHitans(
        IEnumerable<(int version, string payload)> segments) {
      Dictionary<string, (int version, FinTsTanMethod method)> byNumber =
          new Dictionary<string, (int, FinTsTanMethod)>();
      // Null segments give an empty list.
      foreach ((int version, string payload) in segments ?? Enumerable.Empty<(int version, string payload)>()) {
        foreach (FinTsTanMethod method in ParseHitans(version, payload)) {
          // A higher version replaces the procedure kept so far. With equal versions, the one seen
          // first stays.
          if (!byNumber.TryGetValue(method.Number, out (int version, FinTsTanMethod method) kept)
                  || kept.version < version)
            byNumber[method.Number] = (version, method);
        }
      }

      // Numbers are always three digits (see ParseHitans), so ordinal order is numeric order.
      return byNumber.Values.Select(v => v.method).OrderBy(m => m.Number, StringComparer.Ordinal).ToList();
    }

    /// <summary>
    /// Reads the procedures out of one HITANS payload: its data group 3 repeats once per procedure,
    /// each time with the fixed number of elements its version has.
    /// </summary>
    private static IEnumerable<FinTsTanMethod> ParseHitans(int version, string payload) {
      if (string.IsNullOrEmpty(payload))
        yield break;

      // Index 3 is data group 3, so at least four elements are needed.
      List<string> elements = SplitUnescaped(payload, '+');
      // The payload has to reach data group 3.
      if (elements.Count < 4)
        yield break;

      List<string> group = SplitUnescaped(elements[3], ':');
      int perMethod = ElementsPerMethod(version);

      // The number sits at start, the name at start + 5 and the medium flag at start + 18. With
      // version 6 (21 elements), the second procedure starts at 24 and its medium flag is at 42.
      for (int start = GroupHeaderElements; start < group.Count;) {
        string number = Unescape(group[start]);
        // The first element that is not 9 followed by two digits ends the list, including trailing
        // fields after the last procedure.
        if (!Regex.IsMatch(number, @"^9\d\d$"))
          yield break;

        // The procedure's name as the bank gives it to the customer.
        string name = start + 5 < group.Count
            ? Unescape(group[start + 5])
            : "";

        // The medium requirement is Unknown when the version's layout is unknown or the
        // description is cut short.
        TanMediumRequirement mediumRequirement = perMethod == 0
            || start + MediumRequiredElement >= group.Count
          ? TanMediumRequirement.Unknown
          : MediumRequirement(group[start + MediumRequiredElement]);

        yield return new FinTsTanMethod(number, name, mediumRequirement);
        // With an unknown layout, start jumps past the group, so only one procedure is read.
        start += perMethod == 0 ? group.Count : perMethod;
      }
    }

    private static TanMediumRequirement MediumRequirement(string value) {
      switch (value) {
        case "0": return TanMediumRequirement.NotAllowed;
        case "1": return TanMediumRequirement.Optional;
        case "2": return TanMediumRequirement.Required;
        default: return TanMediumRequirement.Unknown;
      }
    }

    /// <summary>
    /// The challenge of the first HITAN segment in the bank's response, as plain text. Null when the
    /// response holds no such segment or its challenge is blank.
    /// </summary>
    public static string Challenge(string response) {
      if (string.IsNullOrEmpty(response))
        return null;

      // Only an HITAN that opens a segment counts; the same text inside another segment's data is skipped.
      int at = response.IndexOf("HITAN:", StringComparison.Ordinal);
      // A match at position 0 opens the response and is accepted as it is. IndexOf returning -1
      // ends the loop.
      while (at > 0 && response[at - 1] != '\'')
        at = response.IndexOf("HITAN:", at + 1, StringComparison.Ordinal);
      if (at < 0)
        return null;

      // Element 0 is the segment header, so the challenge is element 4.
      List<string> elements = SplitSegment(response, at);
      if (elements.Count < 5)
        return null;

      // Unescaping comes after splitting, so an escaped '+' or ':' stays inside its element.
      string challenge = ToPlainText(Unescape(elements[4]));
      return string.IsNullOrWhiteSpace(challenge) ? null : challenge;
    }

    /// <summary>
    /// A challenge as the customer reads it: the markup a bank put into its answer kept as line breaks
    /// and lists, and the rest of it dropped.
    /// </summary>
    private static string ToPlainText(string challenge) {
      // Breaks and closing tags become newlines before the listed tags are dropped. Tags not named
      // in these patterns are left in the text.
      string text = Regex.Replace(challenge, @"<br\s*/?>|</p>|</li>", "\n", RegexOptions.IgnoreCase);
      text = Regex.Replace(text, "<li>", "• ", RegexOptions.IgnoreCase);
      text = Regex.Replace(text, @"</?(p|b|i|u|ul|ol)>", "", RegexOptions.IgnoreCase);
      // Blank lines and surrounding spaces go. For example, "<p>Bitte</p><p> TAN</p>" becomes
      // "Bitte" and "TAN" on two lines.
      return string.Join(Environment.NewLine,
          text.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0));
    }

    /// <summary>
    /// What to tell the customer about the bank's message codes. Null when no message says anything
    /// about the access, the PIN or the TAN.
    /// </summary>
    public static string Hint(IEnumerable<string> codes) {
      // Null codes count as none, and duplicate codes collapse.
      HashSet<string> found = new HashSet<string>(codes ?? Enumerable.Empty<string>());

      // The checks run in priority order: a lock outranks a wrong PIN, which outranks TAN
      // problems. Only the first match is reported.
      if (found.Contains("9931") || found.Contains("9930") || found.Contains("3931"))
        return "Ihre Bank hat den Zugang gesperrt. Lassen Sie ihn von Ihrer Bank entsperren, bevor Sie es"
             + " erneut versuchen.";
      if (found.Contains("3938"))
        return "Ihre Bank hat den Zugang vorläufig gesperrt. Entsperren Sie ihn im Online-Banking Ihrer "
             + "Bank, bevor Sie es erneut versuchen.";
      if (found.Contains("9942"))
        return "Die PIN ist falsch. Prüfen Sie die PIN, bevor Sie es erneut versuchen: Nach mehreren "
             + "falschen Eingaben sperrt Ihre Bank den Zugang.";
      if (found.Contains("9941"))
        return "Die TAN ist falsch. Starten Sie den Abruf erneut und geben Sie die neue TAN ein.";
      if (found.Contains("9943"))
        return "Diese TAN wurde schon verwendet. Starten Sie den Abruf erneut und geben Sie die neue TAN"
             + " ein.";
      if (found.Contains("9951"))
        return "Die Zeit für die Eingabe ist abgelaufen. Starten Sie den Abruf erneut.";
      return null;
    }

    /// <summary>
    /// Splits the segment starting at the given position into its data elements, up to its terminating
    /// quote. An escaped character is kept with its escape.
    /// </summary>
    private static List<string> SplitSegment(string message, int start) {
      List<string> elements = new List<string>();
      StringBuilder element = new StringBuilder();
      for (int i = start; i < message.Length; i++) {
        char c = message[i];
        // A '?' escapes the next character, which stays in the element for Unescape to remove. A
        // lone '?' at the very end is kept as an ordinary character.
        if (c == '?' && i + 1 < message.Length) {
          element.Append(c).Append(message[++i]);
          continue;
        }

        // A binary element is the introducer '@', its length in bytes, another '@' and the bytes
        // themselves; the bytes are skipped whole, since they may contain any of this text's characters.
        if (c == '@') {
          int bracket = message.IndexOf('@', i + 1);
          // Without a second '@' or a numeric length, the '@' is kept as an ordinary character.
          if (bracket > i && int.TryParse(message.AsSpan(i + 1, bracket - i - 1), out int bytes)) {
            // For "@5@abcde", i lands on 'e' and the loop's i++ moves past it, so the bytes never
            // enter the element. Math.Min stops at the message end when the length overshoots.
            i = Math.Min(message.Length, bracket + 1 + bytes) - 1;
            continue;
          }
        }

        // Only an unescaped quote ends the segment, since escaped ones were consumed above.
        if (c == '\'')
          break;
        if (c == '+') {
          elements.Add(element.ToString());
          element.Clear();
        }
        else
          element.Append(c);
      }
      // The last element is added even when empty, so the list always has at least one entry.
      elements.Add(element.ToString());
      return elements;
    }

    /// <summary>Splits a value at its separators, keeping an escaped character with its escape.</summary>
    private static List<string> SplitUnescaped(string value, char separator) {
      List<string> parts = new List<string>();
      StringBuilder part = new StringBuilder();
      for (int i = 0; i < value.Length; i++) {
        if (value[i] == '?' && i + 1 < value.Length)
          part.Append(value[i]).Append(value[++i]);
        else if (value[i] == separator) {
          parts.Add(part.ToString());
          part.Clear();
        }
        else
          part.Append(value[i]);
      }
      // The result always has at least one part; an empty value gives one empty part.
      parts.Add(part.ToString());
      return parts;
    }

    /// <summary>
    /// Each '?' that precedes a character is dropped, so "??" becomes "?".
    /// </summary>
    private static string Unescape(string value) {
      StringBuilder bytes = new StringBuilder(value.Length);
      for (int i = 0; i < value.Length; i++) {
        if (value[i] == '?' && i + 1 < value.Length)
          i++;
        bytes.Append(value[i]);
      }
      return bytes.ToString();
    }
  }
}
