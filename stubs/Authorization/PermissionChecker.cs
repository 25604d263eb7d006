// Stand-in for the Galralin framework: a plain permission system that grants exactly the permission
// names that the host lists in PermissionCheckerOptions.GrantedPermissions and refuses all others.
using Microsoft.Extensions.Options;

namespace Ixtetor.Galralin.Authorization.Permissions;

public interface IPermissionChecker
{
    Task<bool> IsGrantedAsync(string name);
}

public class PermissionCheckerOptions
{
    public HashSet<string> GrantedPermissions { get; } = new();
}

public class PermissionChecker : IPermissionChecker
{
    private readonly PermissionCheckerOptions _options;

    public PermissionChecker(IOptions<PermissionCheckerOptions> options)
    {
        _options = options.Value;
    }

    public Task<bool> IsGrantedAsync(string name)
    {
        return Task.FromResult(_options.GrantedPermissions.Contains(name));
    }
}
