using System;
using System.IO;
using System.Threading;

namespace calraFen.Storage
{
	/// <summary>
	/// Retries file operations that fail while another process briefly holds
	/// a file handle.
	/// </summary>
	public static class SharingRetry
	{
		// ERROR_SHARING_VIOLATION and ERROR_LOCK_VIOLATION.
		private const int ErrorSharingViolation = 32;
		private const int ErrorLockViolation = 33;

		/// <summary>50 + 100 + 200 + 400 = 750 ms worst case.</summary>
		private static readonly int[] DelaysMs = [50, 100, 200, 400];

		public static bool IsSharingViolation(Exception e)
		{
			// The low 16 bits of HResult hold the Win32 code. Example: 0x80070020 & 0xFFFF = 32.
			return e is IOException && (e.HResult & 0xFFFF) is ErrorSharingViolation or ErrorLockViolation;
		}

		public static T Run<T>(Func<T> operation, Action<int>? sleep = null)
		{
			sleep ??= ms => Thread.Sleep(ms);

			// At most five attempts are made. After the fourth delay the filter fails and the
			// fifth failure propagates. Any other exception propagates at once.
			for (int attempt = 0; ; attempt++)
				try
				{
					return operation();
				}
				catch (IOException e) when (IsSharingViolation(e) && attempt < DelaysMs.Length)
				{
					sleep(DelaysMs[attempt]);
				}
		}

		public static void Run(Action operation, Action<int>? sleep = null)
		{
			Run(() => { operation(); return true; }, sleep);
		}

		/// <summary>
		/// Retries a replace that fails with <see cref="IOException"/> sharing
		/// or lock violations or with <see cref="UnauthorizedAccessException"/>.
		/// </summary>
		public static void RunReplace(Action operation, Action<int>? sleep = null)
		{
			sleep ??= ms => Thread.Sleep(ms);

			for (int attempt = 0; ; attempt++)
				try
				{
					operation();
					return;
				}
				catch (Exception e) when ((IsSharingViolation(e) || e is UnauthorizedAccessException)
					&& attempt < DelaysMs.Length)
				{
					sleep(DelaysMs[attempt]);
				}
		}
	}
}
