namespace Instalador_Certificados.Models;

/// <summary>
/// One entry of certificates.json. Only File and StoreName are required by validation.
/// </summary>
public class CertificateInfo
{
    /// <summary>
    /// Nombre interno
    /// </summary>
    public string Name { get; set; } = string.Empty;

    /// <summary>
    /// Descripción para soporte
    /// </summary>
    public string Description { get; set; } = string.Empty;

    /// <summary>
    /// Nombre del archivo
    /// </summary>
    public string File { get; set; } = string.Empty;

    /// <summary>
    /// Nombre del almacén
    /// Ej:
    /// ROOT
    /// CA
    /// My
    /// </summary>
    public string StoreName { get; set; } = string.Empty;

    /// <summary>
    /// LocalMachine
    /// CurrentUser
    /// </summary>
    public string StoreLocation { get; set; } =
        "LocalMachine";
}
