/*
 * Generic contract for passing a model of type M to Bind.
 */
namespace Passwords.Controllers
{
    public interface IViewBinding<M>
    {
        void Bind(M model);
    }
}
