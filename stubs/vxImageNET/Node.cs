// Stand-in for vxImageNET (the camera SDK wrapper's GenICam node handle), written for this project.
namespace vxImageNET
{
    public class Node
    {
        public Cvb.GenApi.NODE Handle;
        public Node(Cvb.GenApi.NODE handle) { Handle = handle; }
        public static implicit operator Cvb.GenApi.NODE(Node n) => n == null ? default(Cvb.GenApi.NODE) : n.Handle;
    }
}
