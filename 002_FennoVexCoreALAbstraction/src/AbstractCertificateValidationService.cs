using System;
using System.Collections.Generic;

namespace FennoVex.Core.AL.Abstraction
{
    /// <summary>
    /// Base for the platform certificate checks: reads host names out of a certificate's subject
    /// alternative names.
    /// </summary>
    public abstract class AbstractCertificateValidationService
    {
        private static readonly string[] DnsPrefixes = { "DNS Name=", "DNS:" };

        /// <summary>
        /// Gives the DNS names of the formatted subject alternative name extension, e.g.
        /// "DNS Name=a.com\r\nDNS Name=b.com" or "DNS:a.com, DNS:b.com" both give a.com and b.com;
        /// other name types are skipped.
        /// </summary>
        protected List<string> ParseSubjectAlternativeNames(string sanPlainText)
        {
            var hosts = new List<string>();

            if (string.IsNullOrWhiteSpace(sanPlainText))
            {
                return hosts;
            }

            foreach (var entry in sanPlainText.Split(new[] { '\r', '\n', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var name = entry.Trim();
                foreach (var prefix in DnsPrefixes)
                {
                    if (name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                    {
                        hosts.Add(name.Substring(prefix.Length).Trim());
                        break;
                    }
                }
            }

            return hosts;
        }
    }
}
