using System.Security.Cryptography.X509Certificates;

namespace FennoVex.Droid.Services.Certificate
{
    /// <summary>
    /// Used to check Secure Certificates
    /// https://docs.microsoft.com/ru-ru/dotnet/api/system.security.cryptography.x509certificates.x509Certificate2.X509Certificate2(System.Byte)
    /// </summary>
    public interface ICertificateValidationService
    {
        /// <summary>
        /// Adds custom Certificate Authority
        /// </summary>
        void AddCertificateAuthority(X509Certificate2 certificateAuthority);

        /// <summary>
        /// Check if the certificate is valid
        /// </summary>
        bool ValidateCertificate(X509Certificate2 certificateToValidate);


        /// <summary>
        /// Checks if provided certificate has the expected host
        /// </summary>
        bool ValidateHost(X509Certificate2 certificate, string host);
    }
}
