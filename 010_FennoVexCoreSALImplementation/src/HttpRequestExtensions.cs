/*
 * Stores and reads a per-request timeout in the request's Properties bag under a single key, so
 * later handlers can take it from the request itself.
 */
using System;
using System.Net.Http;

namespace FennoVex.Core.SAL.Implementation {
	public static class HttpRequestExtensions {
		private static string TimeoutPropertyKey = "RequestTimeout";

		public static void SetTimeout(this HttpRequestMessage request, TimeSpan? timeout) {
			if (request == null) {
				throw new ArgumentNullException(nameof(request));
			}

			// A null timeout is stored as null under the key, and GetTimeout then reads it back as
			// no timeout.
			request.Properties[TimeoutPropertyKey] = timeout;
		}

		public static TimeSpan? GetTimeout(this HttpRequestMessage request) {
			if (request == null) {
				throw new ArgumentNullException(nameof(request));
			}

			// A missing key or a value that is not a TimeSpan both give null.
			if (request.Properties.TryGetValue(TimeoutPropertyKey, out var timeout) && timeout is TimeSpan) {
				return (TimeSpan)timeout;
			}

			return null;
		}

	}

}
