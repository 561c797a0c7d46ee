/*
 * Validates server certificates against a set of registered certificate authorities and checks
 * that a host appears among a certificate's subject alternative names. Authorities are added one
 * at a time with AddCertificateAuthority and kept in a list. ValidateCertificate tries them in
 * insertion order and succeeds as soon as one of them anchors the certificate's chain.
 * ValidateHost extracts the SAN extension as formatted text and passes it to
 * ParseSubjectAlternativeNames before looking for the host.
 */
using FennoVex.Core.AL.Abstraction;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;

namespace FennoVex.Droid.Services.Certificate
{
    public class CertificateValidationService : AbstractCertificateValidationService, ICertificateValidationService
    {
        /// <summary>
        /// Filled only by AddCertificateAuthority; while the list is empty, every certificate fails
        /// validation.
        /// </summary>
        private List<X509Certificate2> _certificateAuthorities;
        public CertificateValidationService()
        {
            _certificateAuthorities = new List<X509Certificate2>();
        }
        private string GetSubjectAlternativeNames(X509Certificate2 certificate)
        {
            var sanPlainText = string.Empty;

            foreach (var extension in certificate.Extensions)
            {
                if (extension.Oid.Value == "2.5.29.17") //Расшифровка можно получить у "certificate.NETFramework" класса "SubjectAlternativeNameExtension"
                {
                    var asnData = new System.Security.Cryptography.AsnEncodedData(extension.Oid, extension.RawData);
                    sanPlainText = asnData.Format(multiLine: true);
                }
            }
            return sanPlainText;
        }

        private static bool ValidateCertificate(X509Certificate2 authority, X509Certificate2 certificateToValidate)
        {
            X509Chain chain = new X509Chain();
            // Unknown-root errors are allowed so a private authority missing from the device trust
            // store can still complete the chain; the thumbprint check below is what ties the
            // chain to this authority.
            chain.ChainPolicy.VerificationFlags = X509VerificationFlags.AllowUnknownCertificateAuthority;
            chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
            chain.ChainPolicy.ExtraStore.Add(authority);

            bool isChainValid = chain.Build(certificateToValidate);

            if (!isChainValid)
            {
                string[] errors = chain.ChainStatus
                    .Select(x => String.Format("{0} ({1})", x.StatusInformation.Trim(), x.Status))
                    .ToArray();

                string certificateErrorsString = "Unknown errors.";

                if (errors != null && errors.Length > 0)
                {
                    certificateErrorsString = String.Join(", ", errors);
                }

                return false;
            }

            // A chain that built successfully through some other root is still rejected unless
            // this authority's thumbprint appears among the chain elements.
            bool anyMatch = chain.ChainElements
               .Cast<X509ChainElement>()
               .Any(x => x.Certificate.Thumbprint == authority.Thumbprint);

            if (!anyMatch) return false;

            return true;
        }

        public void AddCertificateAuthority(X509Certificate2 certificateAuthority)
        {
            if (certificateAuthority == null)
                throw new ArgumentNullException(nameof(certificateAuthority));

            _certificateAuthorities.Add(certificateAuthority);
        }

        public bool ValidateCertificate(X509Certificate2 certificateToValidate)
        {
            if (certificateToValidate == null)
                throw new ArgumentNullException(nameof(certificateToValidate));

            var result = false;

            // Authorities are tried in the order they were added, and the first one that validates
            // ends the loop.
            foreach (var item in _certificateAuthorities)
            {
                result = ValidateCertificate(item, certificateToValidate);
                if (result)
                    return result;
            }

            return result;
        }

        public bool ValidateHost(X509Certificate2 certificate, string host)
        {
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));

            if (String.IsNullOrWhiteSpace(host))
                throw new ArgumentException("Host can't be null, empty or consits only of white-spaces ", nameof(host));

            // The certificate is copied into a new X509Certificate2 before its extensions are
            // read.
            var sanPlainText = GetSubjectAlternativeNames(new X509Certificate2(certificate));
            var hosts = ParseSubjectAlternativeNames(sanPlainText);
            return hosts.Contains(host);
        }
    }
}
