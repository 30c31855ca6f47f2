/*
 * Checks for administrator rights, opens the log, runs the certificate service and turns its
 * boolean result into exit code 0 or 1. Any exception also ends the process with code 1.
 */
using Instalador_Certificados.Config;
using Instalador_Certificados.Services;
using Instalador_Certificados.Utils;

class Program
{
    static void Main(string[] args)
    {
        Logger? logger = null;

        try
        {
            SecurityHelper.EnsureAdministrator();

            logger = new Logger(AppPaths.LogFile);

            logger.Info($"{AppInfo.ProductName} - Versión {AppInfo.Version}");

            var service = new CertificateService(logger);

            bool success = service.Execute();

            if (success)
            {
                logger.Success("Proceso finalizado correctamente");
                Environment.Exit(ExitCodes.Success);
            }
            else
            {
                logger.Error("Proceso finalizado con errores");
                Environment.Exit(ExitCodes.GeneralError);
            }
        }
        catch (Exception ex)
        {
            // When the administrator check throws, the logger is still null, so nothing is logged.
            logger?.Exception(ex);
            Environment.Exit(ExitCodes.GeneralError);
        }
    }
}
