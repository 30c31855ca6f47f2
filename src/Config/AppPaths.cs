/*
 * Fixed folder layout under one root on drive C: the certificates and their JSON list go in one
 * subfolder, and the log and progress files go in Logs. Each property is recomputed on every
 * access.
 */
namespace Instalador_Certificados.Config;

public static class AppPaths
{
    public static string Root =>
        @"C:\Firma Digital";

    public static string Certificates =>
        Path.Combine(Root, "certificados");

    public static string Logs =>
        Path.Combine(Root, "Logs");

    public static string LogFile =>
        Path.Combine(Logs,
            "InstallCertificates.log");

    public static string ProgressFile =>
        Path.Combine(
            Logs,
            "InstallCertificates.progress"
        );
}
