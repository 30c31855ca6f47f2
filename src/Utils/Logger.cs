/*
 * Appends plain-text lines to a single log file, creating its folder first. Each construction adds
 * a banner with product, machine, user, OS and start time, so the file accumulates every run. Each
 * later call opens the file, appends a line and closes it again.
 */
namespace Instalador_Certificados.Utils;

public class Logger
{
    private readonly string _logFile;

    public Logger(string logFile)
    {
        _logFile = logFile;
        Initialize();
    }

    private void Initialize()
    {
        string? directory =
            Path.GetDirectoryName(_logFile);

        // A bare file name has no directory part, so no folder is created and the file is written
        // to the working directory.
        if (!string.IsNullOrEmpty(directory))
            Directory.CreateDirectory(directory);

        File.AppendAllText(
            _logFile,
            Environment.NewLine +
            "========================================" +
            Environment.NewLine +
            "Instalador de Certificados Firma Digital" +
            Environment.NewLine +
            "Empresa: OBROLIN S.A" +
            Environment.NewLine +
            "Versión: 1.26.08" +
            Environment.NewLine +
            "Equipo: " + Environment.MachineName +
            Environment.NewLine +
            "Usuario: " + Environment.UserName +
            Environment.NewLine +
            "Sistema: " + Environment.OSVersion.VersionString +
            Environment.NewLine +
            $"Inicio: {DateTime.Now:yyyy-MM-dd HH:mm:ss}" +
            Environment.NewLine +
            "========================================" +
            Environment.NewLine
        );
    }

    public void Info(string message)
    {
        Write("INFO", message);
    }

    public void Success(string message)
    {
        Write("OK", message);
    }

    public void Error(string message)
    {
        Write("ERROR", message);
    }

    public void Exception(Exception ex)
    {
        // ex.ToString() is logged, so the exception type, message, inner exceptions and stack
        // trace all appear.
        Write("ERROR", $"Excepción: {ex}");
    }

    private void Write(string level, string message)
    {
        // The level is left-aligned and padded to five characters, so messages line up after "INFO
        // ", "OK   " and "ERROR".
        string line =
            $"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] " +
            $"{level,-5} " +
            $"{message}";

        File.AppendAllText(
            _logFile,
            line + Environment.NewLine
        );
    }
}
