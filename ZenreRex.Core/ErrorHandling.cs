/*
 * Offers a static continuation for tasks that checks whether the given task faulted.
 */
using System.Threading.Tasks;

namespace ZenreRex.Core
{
    public class ErrorHandling
    {
        public static void ContinuationAction(Task task)
        {
            if (task.IsFaulted)
            {
            }
        }
    }
}
