/*
 * Reads the certificate list from a JSON array file and rejects the whole list when the file is
 * missing or empty, or when an entry has no file or store name. Failures are thrown as exceptions
 * for the caller to handle.
 */
using System.Text.Json;

using Instalador_Certificados.Models;

namespace Instalador_Certificados.Services;

public class CertificateLoader
{
    private readonly string _configurationFile;

    public CertificateLoader(string configurationFile)
    {
        _configurationFile = configurationFile;
    }

    public List<CertificateInfo> Load()
    {
        if (!File.Exists(_configurationFile))
            throw new FileNotFoundException(
                "No existe el archivo de configuración: "
                + _configurationFile
            );

        string json =
            File.ReadAllText(_configurationFile);

        // Property names match in any letter case, so "file" and "File" both fill
        // CertificateInfo.File.
        var certificates =
            JsonSerializer.Deserialize<
                List<CertificateInfo>
            >(json,
            new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true
            });

        // A JSON null literal gives null and "[]" gives an empty list; both are rejected.
        if (certificates == null ||
            certificates.Count == 0)
        {
            throw new Exception(
                "El archivo de certificados no contiene registros."
            );
        }

        Validate(certificates);

        return certificates;
    }

    private void Validate(
        List<CertificateInfo> certificates)
    {
        // The first bad entry throws and stops the load; Name and Description are not checked.
        foreach (var item in certificates)
        {
            if (string.IsNullOrWhiteSpace(item.File))
            {
                throw new Exception(
                    "Existe un certificado sin nombre de archivo."
                );
            }

            if (string.IsNullOrWhiteSpace(item.StoreName))
            {
                throw new Exception(
                    "El certificado " +
                    item.File +
                    " no tiene almacén definido."
                );
            }
        }
    }
}
