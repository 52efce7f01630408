/*
 * Declares the internal outcomes of an upgrade check: exit, continue or restart.
 */
using System.Net.Http;
using System.Net.Http.Json;
using System.Windows;

namespace valbeZa.Upgrade;

internal enum UpgradeOutcome { Exit, Continue, Restart }
