/*
 * A ResourceMover subtype adding no members; it behaves as its base.
 */
namespace CodeBase.ResourceCode
{
    public class ToyResourceMover : ResourceMover
    {
        
    }
}
