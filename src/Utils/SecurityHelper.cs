/*
 * Checks whether the current Windows identity is in the built-in Administrators role, and
 * EnsureAdministrator turns a negative answer into an UnauthorizedAccessException.
 */
using System.Runtime.Versioning;
using System.Security.Principal;

namespace Instalador_Certificados.Utils;

[SupportedOSPlatform("windows")]
public static class SecurityHelper
{
    public static bool IsAdministrator()
    {
        using WindowsIdentity identity =
            WindowsIdentity.GetCurrent();

        WindowsPrincipal principal =
            new(identity);

        // Under UAC, a non-elevated token returns false here even for an administrator account.
        return principal.IsInRole(
            WindowsBuiltInRole.Administrator
        );
    }

    public static void EnsureAdministrator()
    {
        if (!IsAdministrator())
            throw new UnauthorizedAccessException(
                "El instalador requiere permisos de administrador."
            );
    }
}
