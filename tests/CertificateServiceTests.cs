/*
 * Drives CertificateService in-process against a fresh Workspace folder and checks three outcomes.
 * A bad or missing list is refused before any entry is counted. Good entries land in their named
 * stores and report ALREADY_EXISTS on a second run. One missing file fails only its own entry.
 * Results are read back from the progress file, the log and the certificate stores.
 */
using System.Security.Cryptography.X509Certificates;

using Instalador_Certificados.Config;
using Instalador_Certificados.Services;
using Instalador_Certificados.Utils;

namespace Instalador_Certificados.Tests;

public class CertificateServiceTests
{
    /// <summary>
    /// Switches the process-wide current directory to the workspace for the run, because the
    /// service and its Logger receive the relative AppPaths values; the finally restores it even if
    /// Execute throws.
    /// </summary>
    private static bool Execute(string folder)
    {
        string previous = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(folder);
        try
        {
            return new CertificateService(new Logger(AppPaths.LogFile)).Execute();
        }
        finally
        {
            Directory.SetCurrentDirectory(previous);
        }
    }

    private static bool IsInStore(X509Certificate2 certificate, string storeName, StoreLocation location)
    {
        using X509Store store = new(storeName, location);
        store.Open(OpenFlags.ReadWrite);
        // Matches by thumbprint without requiring a valid chain (the false argument) and demands
        // exactly one hit, so a duplicate copy in the store would also fail.
        return store.Certificates
            .Find(X509FindType.FindByThumbprint, certificate.Thumbprint, false).Count == 1;
    }

    [Theory]
    [InlineData(null, "No existe el archivo de configuración")]
    [InlineData("[]", "no contiene registros")]
    [InlineData("null", "no contiene registros")]
    [InlineData("""[{ "Name": "a", "StoreName": "My" }]""", "sin nombre de archivo")]
    [InlineData("""[{ "Name": "a", "File": "a.cer" }]""", "no tiene almacén definido")]
    [InlineData("[{", "JsonException")]
    public void RefusesABadListBeforeAnyStore(string? json, string reason)
    {
        string folder = Workspace.Create();
        Directory.CreateDirectory(Path.Combine(folder, AppPaths.Certificates));
        if (json != null)
            Workspace.WriteList(folder, json);

        // A lone START line means the service stopped before writing TOTAL; a null json writes no
        // list at all, while the JSON literal null is refused like an empty array.
        Assert.False(Execute(folder));
        Assert.Equal(["START"], Workspace.Progress(folder));
        Assert.Contains(reason, Workspace.Log(folder));
    }

    [Fact]
    public void InstallsIntoEachStoreThenFindsThemAlreadyThere()
    {
        string folder = Workspace.Create();
        var machine = Workspace.WriteCertificate(folder, "machine.cer");
        var user = Workspace.WriteCertificate(folder, "user.cer");
        Workspace.WriteList(folder, """
            [
              { "Name": "Machine", "File": "machine.cer", "StoreName": "ROOT" },
              { "Name": "User", "File": "user.cer", "StoreName": "My", "StoreLocation": "currentuser" }
            ]
            """);

        Assert.True(Execute(folder));
        Assert.Equal(
            ["START", "TOTAL=2", "CURRENT=1|Machine|INSTALLED", "CURRENT=2|User|INSTALLED", "FINISH|SUCCESS"],
            Workspace.Progress(folder));
        Assert.True(IsInStore(machine, "ROOT", StoreLocation.LocalMachine));
        Assert.True(IsInStore(user, "My", StoreLocation.CurrentUser));

        // The progress file holds only this run's lines, so it is rewritten each run; the Machine
        // entry, which has no StoreLocation, was found in LocalMachine.
        Assert.True(Execute(folder));
        Assert.Equal(
            ["START", "TOTAL=2", "CURRENT=1|Machine|ALREADY_EXISTS", "CURRENT=2|User|ALREADY_EXISTS", "FINISH|SUCCESS"],
            Workspace.Progress(folder));
    }

    [Fact]
    public void MissingFileFailsOnlyItsEntry()
    {
        string folder = Workspace.Create();
        Workspace.WriteCertificate(folder, "first.cer");
        Workspace.WriteCertificate(folder, "third.cer");
        Workspace.WriteList(folder, """
            [
              { "Name": "First", "File": "first.cer", "StoreName": "CA" },
              { "Name": "Second", "File": "second.cer", "StoreName": "CA" },
              { "Name": "Third", "File": "third.cer", "StoreName": "CA" }
            ]
            """);

        // second.cer is never written, yet Third still installs; the single failure makes the
        // result false and the last line FINISH|ERROR.
        Assert.False(Execute(folder));
        Assert.Equal(
            ["START", "TOTAL=3", "CURRENT=1|First|INSTALLED", "CURRENT=2|Second|ERROR", "CURRENT=3|Third|INSTALLED", "FINISH|ERROR"],
            Workspace.Progress(folder));
    }
}
