/*
 * Fixed product name, company and version strings; Program logs the name and version at startup.
 */
namespace Instalador_Certificados.Config;

public static class AppInfo
{
    public const string ProductName =
        "Instalador de Certificados Firma Digital";

    public const string Company =
        "OBROLIN S.A";

    public const string Version =
        "1.26.08";
}
