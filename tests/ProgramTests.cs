/*
 * Runs the built program as a separate dotnet process in a Workspace folder and judges it only by
 * its exit code, its log text and its progress file.
 */
using System.Diagnostics;
using System.Text.RegularExpressions;

using Instalador_Certificados.Services;

namespace Instalador_Certificados.Tests;

/// <summary>
/// The built program started as users start it: as an administrator (root here), in a working folder.
/// </summary>
public class ProgramTests
{
    private static int Run(string folder)
    {
        var start = new ProcessStartInfo("dotnet") { WorkingDirectory = folder };
        // The assembly holding CertificateService is the program itself, so its path is the
        // argument handed to dotnet.
        start.ArgumentList.Add(typeof(CertificateService).Assembly.Location);

        using var process = Process.Start(start)!;
        process.WaitForExit();
        return process.ExitCode;
    }

    [Fact]
    public void InstallsTheListAndAppendsTheLogOnEachRun()
    {
        string folder = Workspace.Create();
        Workspace.WriteCertificate(folder, "one.cer");
        Workspace.WriteCertificate(folder, "two.cer");
        Workspace.WriteList(folder, """
            [
              { "Name": "One", "File": "one.cer", "StoreName": "My", "StoreLocation": "CurrentUser" },
              { "Name": "Two", "File": "two.cer", "StoreName": "CA", "StoreLocation": "CurrentUser" }
            ]
            """);

        Assert.Equal(0, Run(folder));
        Assert.Contains("Proceso finalizado correctamente", Workspace.Log(folder));
        // Each run writes one Inicio: line, so one after the first run and two after the second
        // show the log is appended.
        Assert.Single(Regex.Matches(Workspace.Log(folder), "Inicio: "));

        Assert.Equal(0, Run(folder));
        Assert.Equal(2, Regex.Matches(Workspace.Log(folder), "Inicio: ").Count);
    }

    [Fact]
    public void EmptyWorkingFolderExitsWithError()
    {
        string folder = Workspace.Create();

        // Even without a certificate folder, the log and a START progress line are still written
        // before exit code 1.
        Assert.Equal(1, Run(folder));
        Assert.Contains("No existe la carpeta de certificados", Workspace.Log(folder));
        Assert.Equal(["START"], Workspace.Progress(folder));
    }
}
