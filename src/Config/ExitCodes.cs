namespace Instalador_Certificados.Config;

/// <summary>
/// Program passes literal 0 and 1 to Environment.Exit, and only those two values are ever returned.
/// </summary>
public static class ExitCodes
{
    public const int Success = 0;

    public const int GeneralError = 1;

    public const int MissingFiles = 2;

    public const int PermissionError = 3;
}
