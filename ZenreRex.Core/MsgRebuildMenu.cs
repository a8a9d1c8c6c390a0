/*
 * Parameterless message type that carries no data beyond its own type.
 */
namespace ZenreRex.Core
{
    public class MsgRebuildMenu
    {
        public MsgRebuildMenu()
        {
        }
    }
}
