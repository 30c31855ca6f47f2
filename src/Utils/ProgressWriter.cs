/*
 * Keeps a small line-based progress file: START on construction, then TOTAL, one CURRENT line per
 * certificate and a FINISH line. Unlike the log, this file is overwritten on construction, so it
 * holds only the latest run.
 */
namespace Instalador_Certificados.Utils;

public class ProgressWriter
{
    private readonly string _progressFile;

    public ProgressWriter(string progressFile)
    {
        _progressFile = progressFile;
        Initialize();
    }

    private void Initialize()
    {
        string? directory =
            Path.GetDirectoryName(_progressFile);

        if (!string.IsNullOrEmpty(directory))
            Directory.CreateDirectory(directory);

        File.WriteAllText(
            _progressFile,
            "START" + Environment.NewLine
        );
    }

    public void SetTotal(int total)
    {
        Write($"TOTAL={total}");
    }

    public void Update(
        int current,
        string certificateName,
        string status)
    {
        // Each line takes the form CURRENT=index|name|status, for example
        // CURRENT=2|RootCA|ALREADY_EXISTS.
        Write(
            $"CURRENT={current}|{certificateName}|{status}"
        );
    }

    public void Finish(bool success)
    {
        Write(
            success
            ? "FINISH|SUCCESS"
            : "FINISH|ERROR"
        );
    }

    private void Write(string value)
    {
        File.AppendAllText(
            _progressFile,
            value + Environment.NewLine
        );
    }
}
