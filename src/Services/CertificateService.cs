/*
 * Runs one full installation pass. It checks that the certificate folder and its certificates.json
 * exist, loads the list, installs each entry in order, and writes both log lines and a line-based
 * progress file. The ProgressWriter is created in the constructor, so the progress file is reset
 * to START as soon as the service exists, even if Execute stops early. Execute returns true only
 * when no certificate ended in Error, and certificates that were already installed count as
 * success.
 */
using System.Diagnostics;

using Instalador_Certificados.Config;
using Instalador_Certificados.Models;
using Instalador_Certificados.Utils;

namespace Instalador_Certificados.Services;

public class CertificateService
{
    private readonly Logger _logger;
    private readonly ProgressWriter _progress;

    public CertificateService(Logger logger)
    {
        _logger = logger;

        _progress =
            new ProgressWriter(
                AppPaths.ProgressFile
            );
    }

    public bool Execute()
    {
        var stopwatch = Stopwatch.StartNew();

        try
        {
            string certificateFolder =
                AppPaths.Certificates;

            string configurationFile =
                Path.Combine(
                    certificateFolder,
                    "certificates.json"
                );

            // Early returns here leave the progress file with only its START line, with no TOTAL
            // or FINISH line.
            if (!Directory.Exists(certificateFolder))
            {
                _logger.Error(
                    "No existe la carpeta de certificados: " +
                    certificateFolder
                );

                return false;
            }

            if (!File.Exists(configurationFile))
            {
                _logger.Error(
                    "No existe el archivo de configuración: " +
                    configurationFile
                );

                return false;
            }

            var loader =
                new CertificateLoader(
                    configurationFile
                );

            // Load throws on unreadable, empty or invalid configuration; the catch below logs the
            // exception and returns false, and no FINISH line is written to the progress file.
            var certificates =
                loader.Load();

            _logger.Info(
                $"Certificados encontrados: " +
                $"{certificates.Count}"
            );

            _progress.SetTotal(
                certificates.Count
            );

            var installer =
                new CertificateInstaller(
                    _logger
                );

            bool allSuccess = true;

            int total = certificates.Count;
            // current is one-based and serves as both the log counter and the CURRENT value in the
            // progress file.
            int current = 1;

            int installed = 0;
            int alreadyExists = 0;
            int errors = 0;

            foreach (var cert in certificates)
            {
                _logger.Info(
                    $"[{current}/{total}] " +
                    "Iniciando instalación"
                );

                var result =
                    installer.Install(
                        cert,
                        certificateFolder
                    );

                // Example with three entries that are new, already present and failing: the
                // counters end at installed 1, alreadyExists 1 and errors 1, the progress lines
                // carry INSTALLED, ALREADY_EXISTS and ERROR, and Execute returns false.
                switch (result.Status)
                {
                    case CertificateInstallStatus.Installed:

                        _progress.Update(
                            current,
                            cert.Name,
                            "INSTALLED"
                        );

                        installed++;

                        break;

                    case CertificateInstallStatus.AlreadyInstalled:

                        _progress.Update(
                            current,
                            cert.Name,
                            "ALREADY_EXISTS"
                        );

                        alreadyExists++;

                        break;

                    case CertificateInstallStatus.Error:

                        _progress.Update(
                            current,
                            cert.Name,
                            "ERROR"
                        );

                        errors++;

                        allSuccess = false;

                        break;
                }

                current++;
            }

            stopwatch.Stop();

            _logger.Info(
                "========================================");

            _logger.Info(
                "Resumen de instalación");

            _logger.Info(
                $"Total certificados: {total}");

            _logger.Info(
                $"Instalados: {installed}");

            _logger.Info(
                $"Ya existentes: {alreadyExists}");

            _logger.Info(
                $"Errores: {errors}");

            // Elapsed time is printed in seconds with two decimals.
            _logger.Info(
                $"Tiempo total: " +
                $"{stopwatch.Elapsed.TotalSeconds:F2} " +
                "segundos");

            _logger.Info(
                "========================================");

            // FINISH is written only when the loop completes, and its SUCCESS or ERROR matches the
            // return value.
            _progress.Finish(allSuccess);

            return allSuccess;
        }
        catch (Exception ex)
        {
            _logger.Exception(ex);

            return false;
        }
    }
}
