/*
 * Holds a fixed upper limit of sixteen cameras as a shared read-only value.
 */
namespace Gecko {
    public static class Constant {
        public static readonly int MAXIMUM_CAMERAS = 16;
    }
}
