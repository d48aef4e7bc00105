/*
 * Contract for objects that carry a readable and settable string identifier.
 */
namespace ElleLia.Helpers
{
    public interface IUuid
    {
        string UUID
        {
            get;
            set;
        }
    }
}
