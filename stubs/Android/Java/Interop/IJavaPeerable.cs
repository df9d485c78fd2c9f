// Stand-in for Java.Interop.IJavaPeerable: a managed object with a Java peer.
namespace Java.Interop
{
    public interface IJavaPeerable
    {
        JniPeerMembers JniPeerMembers { get; }

        JniObjectReference PeerReference { get; }
    }
}
