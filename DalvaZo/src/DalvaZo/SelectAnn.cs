/*
 * Exposes the select tool to the annotation layer, but its Bind adds nothing to the container and
 * returns false.
 */
using Leadtools.Annotations;
using NetManager;

namespace DalvaZo
{
    public class SelectAnn : SelectAnnotation, IAnnTool
    {
        public bool Bind(ref AnnContainer container)
        {
            return false;
        }
    }
}
