/*
 * Installs one certificate file into a named Windows certificate store and reports the outcome as
 * a result object instead of throwing. It logs the entry, loads the certificate, opens the store
 * read-write, and adds the certificate only when no certificate with the same thumbprint is
 * already there. Exceptions from loading, opening or adding are caught, logged and turned into an
 * Error result that carries the exception message.
 */
using System.Security.Cryptography.X509Certificates;

using Instalador_Certificados.Models;
using Instalador_Certificados.Utils;

namespace Instalador_Certificados.Services;

public class CertificateInstaller
{
    private readonly Logger _logger;

    public CertificateInstaller(Logger logger)
    {
        _logger = logger;
    }

    public CertificateInstallResult Install(
        CertificateInfo certificateInfo,
        string certificateFolder)
    {
        try
        {
            string certificatePath =
                Path.Combine(
                    certificateFolder,
                    certificateInfo.File
                );

            // A missing file gives an Error result, not an exception, so the caller moves on to
            // the next certificate.
            if (!File.Exists(certificatePath))
            {
                _logger.Error(
                    "No existe el certificado: " +
                    certificatePath
                );

                return new CertificateInstallResult
                {
                    CertificateName =
                        certificateInfo.Name,

                    Status =
                        CertificateInstallStatus.Error,

                    Message =
                        "Archivo no encontrado"
                };
            }

            _logger.Info(
                "Procesando: " +
                certificateInfo.Name
            );

            _logger.Info(
                "Store: " +
                certificateInfo.StoreName
            );

            _logger.Info(
                "Ubicación: " +
                certificateInfo.StoreLocation
            );

            using X509Certificate2 cert =
                X509CertificateLoader
                    .LoadCertificateFromFile(
                        certificatePath
                    );

            _logger.Info(
                "Thumbprint: " +
                cert.Thumbprint
            );

            using X509Store store =
                new(
                    certificateInfo.StoreName,
                    GetStoreLocation(
                        certificateInfo.StoreLocation
                    )
                );

            // Read-write access is needed for the Add below; if opening fails, the catch turns the
            // failure into an Error result.
            store.Open(
                OpenFlags.ReadWrite
            );

            // Matching by thumbprint with validOnly false finds the certificate even when it is
            // expired or untrusted, so reruns report AlreadyInstalled instead of adding it again.
            var existing =
                store.Certificates.Find(
                    X509FindType.FindByThumbprint,
                    cert.Thumbprint,
                    false
                );

            // A single match is enough to count as already installed, and the store is left
            // unchanged.
            if (existing.Count > 0)
            {
                _logger.Success(
                    "Certificado ya instalado " +
                    "previamente: " +
                    certificateInfo.Name
                );

                return new CertificateInstallResult
                {
                    CertificateName =
                        certificateInfo.Name,

                    Status =
                        CertificateInstallStatus
                            .AlreadyInstalled,

                    Message =
                        "Certificado ya instalado"
                };
            }

            store.Add(cert);

            _logger.Success(
                "Certificado instalado correctamente: " +
                certificateInfo.Name
            );

            return new CertificateInstallResult
            {
                CertificateName =
                    certificateInfo.Name,

                Status =
                    CertificateInstallStatus.Installed,

                Message =
                    "Certificado instalado correctamente"
            };
        }
        catch (Exception ex)
        {
            // The log gets the full exception, including its stack trace, while the result keeps
            // only ex.Message.
            _logger.Exception(ex);

            return new CertificateInstallResult
            {
                CertificateName =
                    certificateInfo.Name,

                Status =
                    CertificateInstallStatus.Error,

                Message =
                    ex.Message
            };
        }
    }

    /// <summary>
    /// Only "CurrentUser", in any letter case, selects the user store; any other text, including a
    /// misspelling, falls back to LocalMachine.
    /// </summary>
    private StoreLocation GetStoreLocation(
        string location)
    {
        if (location.Equals(
                "CurrentUser",
                StringComparison.OrdinalIgnoreCase))
            return StoreLocation.CurrentUser;

        return StoreLocation.LocalMachine;
    }
}
