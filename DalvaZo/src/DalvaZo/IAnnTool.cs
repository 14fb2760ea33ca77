/*
 * Declares Bind, through which a tool adds its annotation to the given AnnContainer.
 */
using Leadtools.Annotations;

namespace DalvaZo
{
    public interface IAnnTool
    {
        bool Bind(ref AnnContainer container);
    }
}
