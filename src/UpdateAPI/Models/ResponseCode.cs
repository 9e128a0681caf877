/*
 * Result kinds a service reply can report; Error is negative.
 */
namespace NORRIRIA.UpdateAPI.Models
{
    public enum ResponseCode
    {
        Error = -1,
        Warning = 0,
        Success = 1,
        InvalidSession = 2,
        Information = 3,
        VersionMismatch = 4
    }
}
