namespace Instalador_Certificados.Config;

/// <summary>
/// Program passes only Success and GeneralError to Environment.Exit.
/// </summary>
public static class ExitCodes
{
    public const int Success = 0;

    public const int GeneralError = 1;

    public const int MissingFiles = 2;

    public const int PermissionError = 3;
}
