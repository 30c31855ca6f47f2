// Stand-in for the Windows certificate store (X509Store), since .NET's own LocalMachine stores
// are read-only off Windows. Compiled into the program only off Windows.
// Each store is a folder holding one DER .cer file per certificate, named by thumbprint:
// LocalMachine under the common application-data folder, CurrentUser under the user's
// application-data folder, in x509stores/<store name in lower case>, so store names match
// ignoring case as on Windows.
namespace System.Security.Cryptography.X509Certificates;

internal sealed class X509Store : IDisposable
{
    private readonly string _folder;

    public X509Store(string storeName, StoreLocation storeLocation)
    {
        var root = storeLocation == StoreLocation.LocalMachine
            ? Environment.SpecialFolder.CommonApplicationData
            : Environment.SpecialFolder.ApplicationData;

        _folder = Path.Combine(
            Environment.GetFolderPath(root),
            "x509stores",
            storeName.ToLowerInvariant());
    }

    public X509Certificate2Collection Certificates { get; } = new();

    public void Open(OpenFlags flags)
    {
        Directory.CreateDirectory(_folder);

        foreach (var file in Directory.GetFiles(_folder, "*.cer"))
            Certificates.Add(X509CertificateLoader.LoadCertificateFromFile(file));
    }

    public void Add(X509Certificate2 certificate)
    {
        File.WriteAllBytes(
            Path.Combine(_folder, certificate.Thumbprint + ".cer"),
            certificate.Export(X509ContentType.Cert));

        Certificates.Add(certificate);
    }

    public void Dispose()
    {
    }
}
