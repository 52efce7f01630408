/*
 * Carries one bank's directory entry as plain properties that raise no change notifications: bank
 * code, BIC, institute, city, the Pintanaccessurl value and the protocol version. The constructor
 * drops a code or BIC given as "0", and VersionNumber turns the version text into a whole number
 * for comparisons.
 */
using System.Text.RegularExpressions;

namespace calraFen.ViewModels
{
    public class BankDetailsItemViewModel : ViewModel
    {
        private string blz = string.Empty;
        public string Blz
        {
            get
            {
                return blz;
            }
            set
            {
                blz = value;
            }
        }

        private string bic = string.Empty;
        public string Bic
        {
            get { return bic;}
            set { bic = value;}
        }

        private string institut;
        public string Institut
        {
            get { return institut; }
            set { institut = value; }
        }

        private string city;
        public string City
        {
            get { return city; }
            set { city = value; }
        }

        private string pintanaccessurl;
        public string Pintanaccessurl
        {
            get { return pintanaccessurl; }
            set { pintanaccessurl = value; }
        }

        private string version;
        public string Version
        {
            get { return version; }
            set { version = value; }
        }

        /// <summary>
        /// Takes the digit after "FinTS V", ignores the minor digit and multiplies by 100, so
        /// "FinTS V3.0" gives 300. Null, empty or any text without that pattern gives 0. The
        /// pattern is not anchored, so it may sit anywhere in the text.
        /// </summary>
        public int VersionNumber
        {
            get
            {
                if (!string.IsNullOrEmpty(Version))
                {
                    Match t = System.Text.RegularExpressions.Regex.Match(Version, @"FinTS V(\d)\.\d");
                    if (t.Groups[1].Success)
                    {
                        return int.Parse(t.Groups[1].Value) * 100;
                    }
                }
                //unknown format or version
                return 0;
            }
        }

        /// <summary>
        /// A "0" for blz or bic keeps the field's initial empty string instead of storing "0". The
        /// other values are stored as given, null included.
        /// </summary>
        public BankDetailsItemViewModel(string blz, string bic, string institut, string city, string pintanaccessurl, string version)
        {
            if(blz!="0")
            {  
                this.blz = blz;
            }

            if (bic!="0")
            {
                this.bic = bic;
            }

            this.institut = institut;
            this.city = city;
            this.pintanaccessurl = pintanaccessurl;
            this.version = version;
        }
    }
}
