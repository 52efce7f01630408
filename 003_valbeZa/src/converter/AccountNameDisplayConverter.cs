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
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            bool isSecurityReq = (bool)values[1];
            bool isContractEnd = (bool)values[2];
            bool isSecurityOn = (bool)values[3];
            bool isSecLoginClosed = (bool)values[4];
            string accountName = (string)values[0];

            if (isSecurityReq)
                accountName += "*";

            string lockHint = isSecurityOn ? "🔒 " : "";
            return lockHint + accountName + (isContractEnd ? " ✅" : "");
        }

        public object[] ConvertBack(object values, Type[] targetType, object parameter, CultureInfo culture)
        {
            throw new InvalidOperationException("AccountNameDisplayConverter can only be used OneWay.");
        }
    }
}
