/*
 * Builds throwaway working folders laid out as the program expects, with certificate files and
 * certificates.json under AppPaths.Certificates, and reads back the progress and log files.
 * Parallel tests are disabled for the assembly, since Execute changes the shared current directory
 * and all tests use the same certificate stores.
 */
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

using Instalador_Certificados.Config;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Instalador_Certificados.Tests;

/// <summary>
/// A fresh temporary working folder; off Windows the program's fixed root is read relative to it.
/// </summary>
internal static class Workspace
{
    public static string Create()
    {
        string folder = Path.Combine(
            Path.GetTempPath(), "instalador-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>Writes a new self-signed certificate as a DER .cer file into the certificate folder.</summary>
    public static X509Certificate2 WriteCertificate(string folder, string file)
    {
        using var key = ECDsa.Create(ECCurve.NamedCurves.nistP256);
        // A fresh key and a random subject give each certificate its own thumbprint, so
        // certificates left in the stores by earlier runs cannot match it.
        var request = new CertificateRequest(
            "CN=test-" + Guid.NewGuid().ToString("N"), key, HashAlgorithmName.SHA256);
        using var certificate = request.CreateSelfSigned(
            DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1));

        byte[] der = certificate.Export(X509ContentType.Cert);
        Directory.CreateDirectory(Path.Combine(folder, AppPaths.Certificates));
        File.WriteAllBytes(Path.Combine(folder, AppPaths.Certificates, file), der);
        // Returns a copy loaded from the DER bytes, without the private key, because the generated
        // certificate is disposed on return; callers need only its thumbprint.
        return X509CertificateLoader.LoadCertificate(der);
    }

    public static void WriteList(string folder, string json)
    {
        Directory.CreateDirectory(Path.Combine(folder, AppPaths.Certificates));
        File.WriteAllText(Path.Combine(folder, AppPaths.Certificates, "certificates.json"), json);
    }

    public static string[] Progress(string folder) =>
        File.ReadAllLines(Path.Combine(folder, AppPaths.ProgressFile));

    public static string Log(string folder) =>
        File.ReadAllText(Path.Combine(folder, AppPaths.LogFile));
}
