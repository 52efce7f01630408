/*
 * Fetches bank transactions through libfintx. LoadTransactions builds the connection details and
 * synchronizes. It then requests statements for the optional date range, using the supplied TAN
 * dialog for TAN prompts, and converts every SWIFT transaction into the app's downloaded
 * transaction type. Bank messages and one line per transaction are raised through OnNewMessage. A
 * failed synchronization or transaction request yields null instead of a list.
 */
using libfintx;
using libfintx.Data;
using libfintx.Swift;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Transaction = calraFen.Download.DownloadedTransaction;

namespace calraFen.Hbci
{
    internal class Hbci
    {
        private const string ProductId = "YOUR_FINTS_PRODUCT_ID";


        /// <summary>
        /// Raised once per bank message and once per downloaded transaction; without a subscriber
        /// the output is dropped.
        /// </summary>
        public event NewMessageEventHandler OnNewMessage;

        public async Task<List<Transaction>> LoadTransactions(TANDialog _tanDialog, string kto, string blz, string bic, string iban, string url, string hbciVersion, string userId, string pin, DateTime? startDate, DateTime? endDate)
        {
            // The product id is set in the global config before every connection.
            FinTsConfig.ProductId = ProductId;

            ConnectionDetails connectiondetails = new ConnectionDetails
            {
                Account = kto,
                Blz = Convert.ToInt32(blz),
                Bic = bic,
                Iban = iban,
                Url = url,
                HbciVersion = Convert.ToInt32(hbciVersion),
                UserId = userId,
                Pin = pin
            };

            var fintsclient = new FinTsClient(connectiondetails);

            // Synchronisierung

            var synchronization = await fintsclient.Synchronization();
            // Messages are reported before the success check, so the trace also shows the bank's
            // reason when a step fails.
            HBCIOutput(synchronization.Messages);
            if (synchronization.IsSuccess)
            {
                // Abruf Umsätze

                var getTransactions = await fintsclient.Transactions(_tanDialog, startDate, endDate);
                HBCIOutput(getTransactions.Messages);
                if (getTransactions.IsSuccess)
                {
                    var ret = new List<Transaction>();

                    // Transactions from all statements are joined into one list in statement
                    // order.
                    foreach (var statement in getTransactions.Data)
                    {
                        ret.AddRange(statement.SwiftTransactions.ConvertAll(new Converter<SwiftTransaction, Transaction>(SwiftTransactionToTransaction)));
                        foreach (SwiftTransaction item in statement.SwiftTransactions)
                        {
                            SimpleOutput("Datum: " + item.InputDate + " | Empfänger / Auftraggeber: " + item.PartnerName + " | Verwendungszweck: " + item.Text + " | Betrag: " + item.Amount);
                        }
                    }

                    return ret;
                }
            }

            return null;
        }

        /// <summary>
        /// Description prefers SVWZ, then Description, then Text; for example, an empty SVWZ and an
        /// empty Description give Text. A null or empty partner name becomes an empty string.
        /// </summary>
        public static Transaction SwiftTransactionToTransaction(SwiftTransaction st)
        {
            Transaction ret = new Transaction()
            {
                Amount = st.Amount,
                AccountCode = st.AccountCode,
                BankCode = st.BankCode,
                Description = string.IsNullOrEmpty(st.SVWZ) ? (string.IsNullOrEmpty(st.Description) ? st.Text : st.Description) : st.SVWZ,
                EndToEndId = st.EREF,
                InputDate = st.InputDate,
                PartnerName = string.IsNullOrEmpty(st.PartnerName) ? string.Empty : st.PartnerName,
                Text = st.Text,
                Typecode = st.TypeCode,
                ValueDate = st.ValueDate,
            };

            return ret;
        }


        #region Output

        private void HBCIOutput(IEnumerable<HBCIBankMessage> hbcimsg)
        {
            // Each message is formatted as code, type and text; the handler is read into a local
            // before each raise.
            foreach (var item in hbcimsg)
            {
                NewMessageEventHandler handler = OnNewMessage;
                if (handler != null)
                {
                    handler(this, new StringEventArgs($"Code: {item.Code}"
                                                    + $" | Typ: {item.Type.ToString()}"
                                                    + $" | Nachricht: {item.Message}"
                                          ));
                }
            }
        }

        private void SimpleOutput(string msg)
        {
            NewMessageEventHandler handler = OnNewMessage;
            if (handler != null)
            {
                handler(this, new StringEventArgs(msg));
            }
        }

        #endregion
    }
}
