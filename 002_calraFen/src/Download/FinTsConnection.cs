/*
 * Sorts a failed bank call into a BankConnectionFailure by walking the exception and its inner
 * exceptions, then turns that category into a German message for the user. Classify picks the
 * category and Explain gives its text, returning null for None.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;

namespace calraFen.Download {
  /// <summary>
  /// Classifies a failed bank call and explains it as something the user can act on.
  /// </summary>
  public static class FinTsConnection {
    public static BankConnectionFailure Classify(Exception error) {
      // The first exception in the chain that matches decides; a chain with none of these types
      // gives None.
      for (Exception current = error; current != null; current = current.InnerException) {
        // A ProtocolError means the server sent an error answer, so it counts as refused; any
        // other status counts as no answer.
        if (current is WebException web)
          return web.Status == WebExceptionStatus.ProtocolError
              ? BankConnectionFailure.Refused
              : BankConnectionFailure.NoAnswer;
        // A status code means the bank sent an HTTP answer; without one, no reply arrived.
        if (current is HttpRequestException http)
          return http.StatusCode == null
              ? BankConnectionFailure.NoAnswer
              : BankConnectionFailure.Refused;
        if (current is SocketException || current is TimeoutException)
          return BankConnectionFailure.NoAnswer;
      }
      return BankConnectionFailure.None;
    }

    public static string Explain(BankConnectionFailure failure) {
      switch (failure) {
        case BankConnectionFailure.NoAnswer:
          return "Ihre Bank hat nicht geantwortet.\n\nPrüfen Sie Ihre Internetverbindung und versuchen "
               + "Sie es später erneut. Bleibt es dabei, prüfen Sie in den Kontoeinstellungen die "
               + "HBCI-Adresse.";
        case BankConnectionFailure.Refused:
          return "Ihre Bank hat die Verbindung abgelehnt.\n\nVersuchen Sie es später erneut. Bleibt es "
               + "dabei, prüfen Sie in den Kontoeinstellungen die HBCI-Adresse, oder fragen Sie Ihre "
               + "Bank, ob der Zugang über HBCI für Sie freigeschaltet ist.";
        default:
          return null;
      }
    }
  }
}
