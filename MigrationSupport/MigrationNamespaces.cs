// Namespaces and static classes that migrated code imports ("using" and "using static")
// for members the migration may place there; the project's code uses none of their members yet.

namespace MigrationSupport
{
    /// <summary>
    /// Kept empty; only the type's existence matters, so migrated "using static" imports compile.
    /// </summary>
    public static class GlobalMethods
    {
    }

    public static class VB6Support
    {
    }
}

namespace MigrationSupport.VBMissing
{
    public static class VBMissingMembers
    {
    }
}

namespace MigrationSupport.MissingMembers
{
    public static class MissingMembersSupport
    {
    }
}

namespace CS.VB
{
    public static class Base
    {
    }
}
