// Stand-in for ModernHttpClient, which no package registry serves: the phone's native HTTP stack.
// On these machines the framework's own handler does the work.
using System.Net.Http;

namespace ModernHttpClient
{
    public class NativeMessageHandler : HttpClientHandler
    {
    }
}
