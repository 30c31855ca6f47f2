/*
 * Outcome of one certificate install, which CertificateService reads to choose a progress status
 * and update its counters.
 */
namespace Instalador_Certificados.Models;

public enum CertificateInstallStatus
{
    Installed,

    AlreadyInstalled,

    Error
}

public class CertificateInstallResult
{
    public string CertificateName { get; set; }
        = string.Empty;

    public CertificateInstallStatus Status
    {
        get;
        set;
    }

    public string? Message
    {
        get;
        set;
    }
}
