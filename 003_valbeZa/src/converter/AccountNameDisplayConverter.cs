using System;
using System.Globalization;
using System.Windows.Data;

namespace valbeZa.Converters
{
    /// <summary>
    /// Builds the displayed account name: a marker for a security requirement, a lock
    /// prefix when security is on and a check mark when the contract has ended.
    /// </summary>
    public class AccountNameDisplayConverter : IMultiValueConverter
    {
        /// <summary>
        /// Expects at least five bound values: 0 name, 1 security requirement, 2 contract end, 3
        /// security on. A missing or non-bool flag counts as false.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool isSecurityReq = values[1] is bool req && req;
            bool isContractEnd = values[2] is bool end && end;
            bool isSecurityOn = values[3] is bool on && on;
            bool isSecLoginClosed = values[4] is bool closed && closed;
            string accountName = values[0] as string ?? "";

            if (isSecurityReq)
                accountName += "*";

            string lockHint = isSecurityOn ? "🔒 " : "";
            // E.g. "Giro" with all flags set gives "🔒 Giro* ✅".
            return lockHint + accountName + (isContractEnd ? " ✅" : "");
        }

        public object[] ConvertBack(object values, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException("AccountNameDisplayConverter can only be used OneWay.");
        }
    }
}
