/*
 * Internal contract for objects carrying a settable administrator flag.
 */
namespace DrariRia
{
    interface IAdmin
    {
        bool IsAdmin { get; set; }
    }
}
